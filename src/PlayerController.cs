/*
 * Runs one play session of the game. Each frame it moves a pointer sideways from touch, mouse or
 * keys, draws a line from where input began to where it was released, and moves the player first
 * to the line's start and then to its end, drifting upward while idle. FixedUpdate casts rays to
 * both sides to reward close passes by obstacles, and OnTriggerEnter2D collects coins or records a
 * crash. After a crash, PlayerMovement slows time and, on one frame only, saves score, coins, best
 * score and missions to PlayerPrefs before showing the finish screen. Revive and Restart reload
 * the scene and hand the carried score, distance and coins to the next Start through PlayerPrefs
 * and MenuManager's static fields.
 */
using UnityEngine;
using UnityEngine.UI;

using EasyMobile;

using UnityEngine.SceneManagement;

/// <summary>
/// Must sit on the player object itself, because Start makes this object the one that is moved
/// along the line. The object needs at least seven AudioSource components, since aud is indexed up
/// to 6.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Start assigns this same object here. All player motion writes its transform position
	/// directly rather than using physics forces.
	/// </summary>
	GameObject rigidBod;
	//Variables--------------------------------------------
	public GameObject pointer;

	public GameObject lineDraw;
	/// <summary>
	/// start is true while the next input should begin a new line. end is true from that moment
	/// until release closes the line, so the release step runs once per line.
	/// </summary>
	private bool start = true,end;



	/// <summary>
	/// objStart is the spawned line object; its position is the line's first point and the player's
	/// first target. objEnd is the end marker; it follows the pointer while input is held and
	/// becomes the player's second target.
	/// </summary>
	GameObject objStart, objEnd;
	public GameObject node;

	/// <summary>
	/// False while the player heads to objStart. True once it has reached objStart and is moving on
	/// to objEnd.
	/// </summary>
	bool startFollow;

	Color32 transparent = new Color32(255, 255, 255, 0);

	Color32 opaque = new Color32(255, 255, 255, 255);

	// Impact Settings
	bool moveSignal = true;        // For altering spaceship move signal

	/// <summary>
	/// Pointer tint used while moveSignal is false: red at alpha 60 of 255.
	/// </summary>
	Color32 changeColor = new Color32(255, 0, 0, 60);            // Change Color of spaceship
	/// <summary>
	/// PlayerMovement sets this whenever input is non-zero and clears it when the player reaches
	/// the line end. While it is true, releasing input clears moveSignal, which locks out further
	/// drawing.
	/// </summary>
	bool touched;                                       // For checking whether the screen is touched

	public GameObject Sprite;
	/// <summary>
	/// The pointer's colour as read in Start, restored whenever drawing is allowed again.
	/// </summary>
	Color32 orgColor;

	public GameObject SplashOne, SplashTwo, explosion;
	/// <summary>
	/// Makes the end-of-run bookkeeping in PlayerMovement run on a single frame after a crash.
	/// </summary>
	bool setScore = true;

	/// <summary>
	/// Eased sideways input in the range -1 to 1. Update builds it from which half of the screen
	/// the press went down on, and it is 0 whenever nothing is held or the game is paused.
	/// </summary>
	float horTouch;

	public ParticleSystem endAnim;

	/// <summary>
	/// hit is set by any trigger that is not a coin. pos is where the player was at that moment,
	/// and Update pins the player there from then on.
	/// </summary>
	bool hit;
	Vector2 pos;

	/// <summary>
	/// Update recomputes this every frame from coins, pass awards, mini coins and the carried
	/// score. After a crash it is scaled once by the score booster.
	/// </summary>
	int Score;

	int Coins;

	public Text ScoreText;
	public GameObject finishScreen;
	public Text finishScore, finishHighScore;
	/// <summary>
	/// Indexed by role: 0 is paused on pause and at the finish and played on resume; 1 plays on
	/// reaching a line's start or end; 2 on a crash; 3 on a coin; 4 on the menu buttons; 5 on a
	/// pass award; 6 on a mini coin.
	/// </summary>
	AudioSource[] aud;

	public Text Instructions;
	public Text InstructionsPC;

	public GameObject explode;

	/// <summary>
	/// The scene's leaderboard, found in Start. The best score is sent to it at the end of the run.
	/// </summary>
	dreamloLeaderBoard dl;

	public Text floatingScore;

	/// <summary>
	/// Results of the two sideways rays cast in FixedUpdate.
	/// </summary>
	RaycastHit2D left, right;

	/// <summary>
	/// True once either ray has seen an obstacle, and stays true until the award for that pass is
	/// given.
	/// </summary>
	bool hitObs;
	/// <summary>
	/// Running total of all pass awards this run; it forms part of Score.
	/// </summary>
	int hitScore;

	public ParticleSystem miniPart;

	/// <summary>
	/// Static, so it survives scene reloads. It counts finished runs in the app session and decides
	/// when the interstitial ad is shown.
	/// </summary>
	public static int finishGameCount = 1;
	int miniCoins;

	/// <summary>
	/// Holds "Left" or "Right" from the last press. The labels are not tied to the screen half: the
	/// right half stores "Left", which moves the pointer toward +x.
	/// </summary>
	string side;

	public GameObject pauseScreen;
	public Text coinText;

	public Text distanceText;

	public Text ReviveScreenCoins;

	/// <summary>
	/// Banked coin total read in Start, before this run's coins are added. The revive screen and
	/// Revive add it to Coins.
	/// </summary>
	int tempSavedCoins;

	public GameObject ReviveObj;

	/// <summary>
	/// Score carried from the crashed run through the ScoreSave key. It is 0 after Restart.
	/// </summary>
	int prevScore;

	public Text coinPayable;

	/// <summary>
	/// Cleared by NoRevive so that the revive panel is not shown again during this crash.
	/// </summary>
	bool showRevive = true;

	/// <summary>
	/// Distance carried through the DistSave key and added to the player's current y for every
	/// distance readout.
	/// </summary>
	int prevDistance;
	public Text coinsAmountFinal;

	public Text distanceAmountFinal;

	/// <summary>
	/// Booster levels read in Start. A non-zero level applies a factor of 2 × level. The stored
	/// keys are zeroed at the finish, on Revive and on NoRevive, so a booster lasts one run.
	/// </summary>
	int scoreBooster, coinsBooster, distanceBooster;
	public Text scoreBoosterText, coinBoosterText, distanceBoosterText;
	public GameObject SBDisplay, CBDisplay, DBDisplay;

	/// <summary>
	/// Final score kept for Revive, which subtracts the coin part before saving it as the score to
	/// carry forward.
	/// </summary>
	int ScoreClamped;

	/// <summary>
	/// Panel that Revive shows when the player cannot afford the revive cost.
	/// </summary>
	public GameObject notEnoughCoins;

	GameObject characters;

	public GameObject charMods;

	/// <summary>
	/// Index of the character child to show. It should lie within the number of children under the
	/// character holder.
	/// </summary>
	int selectedChar;

	/// <summary>
	/// Mission number for each of the three slots, read from PlayerPrefs with a default of 1.
	/// Numbers 1 to 12 have their own text; any other number shows the empty entry.
	/// </summary>
	int obj1No, obj2No, obj3No;
	/// <summary>
	/// Completion flag for each slot; it becomes 1 when that slot's mission is done and is stored
	/// in PlayerPrefs at the same moment.
	/// </summary>
	int obj1Tr, obj2Tr, obj3Tr;
	public Text obj1Text, obj2Text, obj3Text;
	public Text obj1TextPause, obj2TextPause, obj3TextPause;

	public GameObject doubleCoinButton;

	Color insCol = Color.white;

	/// <summary>
	/// Closest distances seen by the left and right rays during the current pass. Both are reset to
	/// 10 after each award.
	/// </summary>
	float hitDistance = 10, hitDistanceRight = 10;

	/// <summary>
	/// True while the game runs and false while paused. Steering from the mouse only works while it
	/// is true.
	/// </summary>
	bool pause = true;

	/// <summary>
	/// Four character tints, picked by the CharColor key.
	/// </summary>
	Color32[] colorPalet = new Color32[4];

	/// <summary>
	/// Lets LiveCheckMissionStatus complete slot 1 once per run, so it does not rewrite PlayerPrefs
	/// every frame.
	/// </summary>
	bool obj1Save = true;

	/// <summary>
	/// Restores saved missions, character, colour, boosters, carried score, distance and coins, and
	/// puts the UI in its running state. It sets time scale back to 1 because a crash or pause may
	/// have left it lower before the scene reloaded.
	/// </summary>
	void Start()
	{
		obj1No = PlayerPrefs.GetInt("obj1No", 1);
		obj2No = PlayerPrefs.GetInt("obj2No", 1);
		obj3No = PlayerPrefs.GetInt("obj3No", 1);

		obj1Tr = PlayerPrefs.GetInt("obj1Tr", 0);
		obj2Tr = PlayerPrefs.GetInt("obj2Tr", 0);
		obj3Tr = PlayerPrefs.GetInt("obj3Tr", 0);

		selectedChar = PlayerPrefs.GetInt("SelectedChar", 0);

		colorPalet[0] = new Color32(3, 156, 222, 255);
		colorPalet[1] = new Color32(242, 72, 82, 255);
		colorPalet[2] = new Color32(251, 174, 69, 255);
		colorPalet[3] = new Color32(114, 96, 169, 255);

		// Must be 0 to 3 to index the four-entry palette.
		int colorIndex = PlayerPrefs.GetInt("CharColor", 0);

		// Tints the first child of every child of charMods with the chosen colour.
		for(int i = 0; i < charMods.transform.childCount; i++)
        {
			charMods.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().color = colorPalet[colorIndex];
		}

		// The second child of Sprite holds one object per character. Only the one at the saved
		// index stays active.
		characters = Sprite.transform.GetChild(1).gameObject;

		for(int i = 0; i < characters.transform.childCount; i++)
        {
			if(i == selectedChar)
            {
				characters.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
				characters.transform.GetChild(i).gameObject.SetActive(false);
			}
        }

		showRevive = true;

		// Coins carried over from a crash when this run came from Revive; 0 after Restart.
		Coins = MenuManager.prevCoins;

		ReviveObj.SetActive(false);

		notEnoughCoins.SetActive(false);

		scoreBooster = PlayerPrefs.GetInt("SB", 0);
		coinsBooster = PlayerPrefs.GetInt("CB", 0);
		distanceBooster = PlayerPrefs.GetInt("DB", 0);
		// A booster at level 0 has its display destroyed. Otherwise the display shows its
		// multiplier; for example, level 2 shows 4.
		if (scoreBooster == 0)
		{
			Destroy(SBDisplay);
		}
		else
		{
			SBDisplay.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (scoreBooster * 2).ToString();
		}

		if (coinsBooster == 0)
		{
			Destroy(CBDisplay);
		}
		else
		{
			CBDisplay.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (coinsBooster * 2).ToString();
		}

		if (distanceBooster == 0)
		{
			Destroy(DBDisplay);
		}
		else
		{
			DBDisplay.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (distanceBooster * 2).ToString();
		}

		scoreBoosterText.text = scoreBooster.ToString();
		coinBoosterText.text = coinsBooster.ToString();
		distanceBoosterText.text = distanceBooster.ToString();

		prevScore = PlayerPrefs.GetInt("ScoreSave", 0);
		prevDistance = PlayerPrefs.GetInt("DistSave", 0);

		// The ViewPort key holds the banked coins: the finish adds to it and Revive spends from
		// it.
		tempSavedCoins = PlayerPrefs.GetInt("ViewPort", 0);

		pauseScreen.SetActive(false);

		floatingScore.color = new Color32(0,0,0,0);

		dl = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
		dl.AddScore("_", 0);

		// A playCount of 0 marks a fresh start. Setting it to 2 makes the first revive cost 5^2 =
		// 25 coins and keeps the instructions visible, since they are hidden only when playCount
		// is above 2.
		if (MenuManager.playCount == 0)
		{
			MenuManager.playCount = 2;
		}

		Instructions.color = insCol;

		aud = GetComponents<AudioSource>();

		finishScreen.SetActive(false);

		// An Audio setting of 1, or no stored setting at all, lets sound play; any other value
		// pauses the listener.
		if (PlayerPrefs.GetInt("Audio", 1) == 1)
		{
			AudioListener.pause = false;
		}
		else
		{
			AudioListener.pause = true;
		}
		Time.timeScale = 1;
		orgColor = pointer.GetComponent<SpriteRenderer>().color;
		rigidBod = gameObject;

		// The pointer's first child is shown only while a line is being drawn.
		pointer.transform.GetChild(0).gameObject.SetActive(false);
	}

	/// <summary>
	/// Scores close passes. Each ray tracks the nearest obstacle distance, and once an obstacle has
	/// been seen, the next non-obstacle hit on the left ray pays 50 − 10 × that distance.
	/// </summary>
	void FixedUpdate()
	{
		// Both rays start 1.1 units out from the player's centre on each side and reach 100 units.
		left = Physics2D.Raycast(transform.position + new Vector3(-1.1f, 0, 0), Vector2.left, 100f);

		right = Physics2D.Raycast(transform.position + new Vector3(1.1f, 0, 0), -Vector2.left, 100f);

		if (right.collider != null)
		{
			if (right.transform.tag == "Obs")
			{
				// Distances are measured from 1 unit beside the centre, and only a smaller value
				// replaces the stored minimum.
				if (Vector2.Distance(transform.position + new Vector3(1, 0, 0), right.point) < hitDistanceRight)
				{
					hitDistanceRight = Vector2.Distance(transform.position + new Vector3(1, 0, 0), right.point);
				}
				hitObs = true;

			}
		}

		if (left.collider != null)
		{
			if (left.transform.tag == "Obs")
			{
				if (Vector2.Distance(transform.position + new Vector3(-1, 0, 0), left.point) < hitDistance)
				{
					hitDistance = Vector2.Distance(transform.position + new Vector3(-1, 0, 0), left.point);
				}

				hitObs = true;
			}
			else
			{
				// The pass is scored only when the left ray hits a collider not tagged Obs. While
				// the left ray hits nothing, the pass stays open.
				if (hitObs)
				{
					floatingScore.GetComponent<Animation>().Play();
					aud[5].Play();
					floatingScore.transform.position = new Vector2(pointer.transform.localPosition.x, floatingScore.transform.position.y);

					// The award uses whichever side came closer.
					if (hitDistanceRight < hitDistance)
					{
						hitDistance = hitDistanceRight;
					}
					// Example: a closest distance of 0.2 gives 50 − 2 = 48, above 47, so it counts
					// as a near miss. A distance of 0.4 gives 46, counted as too close. A distance
					// of 1 gives a plain +40.
					if ((int)(50 - hitDistance * 10) > 47)
					{
						ConfigFileMgr.SetShowMessageContent(floatingScore, string.Format(ConfigFileMgr.GetContentByKey("PlayerController_NearMiss"), (int)(50 - hitDistance * 10)), 1);

						CoinsAdsManager.nearMiss++;
						CoinsAdsManager.generalObs++;
					}
					else if((int)(50 - hitDistance * 10) > 45)
                    {
						ConfigFileMgr.SetShowMessageContent(floatingScore, string.Format(ConfigFileMgr.GetContentByKey("PlayerController_TooClose"), (int)(50 - hitDistance * 10)), 1);

						CoinsAdsManager.tooClose++;
						CoinsAdsManager.generalObs++;
					}
					else
                    {
						floatingScore.text = "+" + ((int)(50 - hitDistance * 10)).ToString();
						CoinsAdsManager.generalObs++;
					}
					hitScore += (int)(50 - hitDistance * 10);

					hitObs = false;
					// Resets the minimums to 10 so the next pass is measured from scratch.
					hitDistance = 10;
					hitDistanceRight = 10;
				}
			}
		}
	}

	float timerSS = 0;
	int SSCount;
	/// <summary>
	/// Runs the frame in a fixed order: UI text, input reading, line drawing, then PlayerMovement.
	/// Drawing must come first, because PlayerMovement reads objStart as soon as input is non-zero.
	/// </summary>
	void Update()
	{
		// SSCount rises once per second of scaled time. The remainder above 1 second is dropped at
		// each reset.
		timerSS += Time.deltaTime;
		if (timerSS > 1)
		{
			timerSS = 0;
			SSCount++;
		}

		// Both mission calls run every frame, so mission text and the live slot-1 checks stay
		// current.
		ObjectivesShow();

		LiveCheckMissionStatus();

		// Revive cost is 5 to the power of playCount; for example, playCount 3 costs 125.
		coinPayable.text = ((int)Mathf.Pow(5, MenuManager.playCount)).ToString();

		//Score text update
		distanceText.text = ((int)transform.position.y + prevDistance).ToString();

		coinText.text = Coins.ToString();

		// Shows the coins Revive can spend: this run's coins plus the bank read in Start.
		ReviveScreenCoins.text = (Coins + tempSavedCoins).ToString();

		// Each frame one of the two instruction texts is hidden, depending on the device type.
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			Instructions.gameObject.SetActive(false);
		}
		else
		{
			InstructionsPC.gameObject.SetActive(false);
		}

		if (MenuManager.playCount > 2)
		{
			InstructionsPC.gameObject.SetActive(false);
			Instructions.gameObject.SetActive(false);
		}

		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D))
		{
			InstructionsPC.gameObject.SetActive(false);
			Instructions.gameObject.SetActive(false);
		}

		// Example: 3 coins, 90 from passes, 4 mini coins and no carried score give 300 + 90 + 20 +
		// 0 = 410.
		Score = (Coins * 100) + hitScore + (miniCoins * 5) + prevScore;

		ScoreText.text = (Score).ToString();

		// After a crash the player is held at the crash point and its sprite is made fully
		// transparent.
		if (hit)
		{
			rigidBod.transform.position = pos;
			Sprite.GetComponent<SpriteRenderer>().color = new Color32(0, 0, 0, 0);
		}

		// The two checks compare the press against the screen's half-width and only take effect
		// while the game is running.
		if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.x > Screen.width / 2 && pause)
			{
				side = "Left";
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.x < Screen.width / 2 && pause)
			{
				side = "Right";
			}
		}

		// horTouch eases 10% toward ±1 per frame, giving 0.1, 0.19, 0.271 and so on from rest. It
		// drops straight to 0 on release or pause.
		if (Input.GetMouseButton(0) && pause)
		{
			if (side == "Left")
			{
				horTouch = Mathf.Lerp(horTouch, 1, 0.1f);
			}
			else if (side == "Right")
			{
				horTouch = Mathf.Lerp(horTouch, -1, 0.1f);
			}
			else
			{
				horTouch = 0;
			}
		}
		else
		{
			horTouch = 0;
		}

		if (moveSignal == true)
		{
			pointer.GetComponent<SpriteRenderer>().color = orgColor;
		}
		else
		{
			pointer.GetComponent<SpriteRenderer>().color = changeColor;
		}

		// On handheld devices, drawing follows the Horizontal axis, while the pointer moves by
		// both that axis and horTouch.
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			// For checking query whether moving signal is set true
			if (moveSignal == true)
			{
				// For checking touch events
				if (Input.GetAxis("Horizontal") != 0)
				{
					// Moves the pointer by the axis at 8 units per second, then by horTouch at 10
					// units per second.
					pointer.transform.position = new Vector3(pointer.transform.position.x + Input.GetAxis("Horizontal") * 8 * Time.deltaTime,
						pointer.transform.position.y, pointer.transform.position.z);

					pointer.transform.position = new Vector3(pointer.transform.position.x + horTouch * 10 * Time.deltaTime,
						pointer.transform.position.y, pointer.transform.position.z);


					// First frame of input: spawns the line at the pointer, a visible start node,
					// and an end node that will follow the pointer.
					if (start)
					{
						// Dragging start
						objStart = Instantiate(lineDraw, pointer.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));

						Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(new Vector3(0, 0, 0)));
						objStart.GetComponent<LineRenderer>().SetPosition(0, new Vector3(objStart.transform.position.x, objStart.transform.position.y, -5.8f));

						// Dragging end
						objEnd = Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(new Vector3(0, 0, 0)));
						start = false;
						end = true;
					}

					// Drag transform
					objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);
					// The end node stays transparent while dragging and turns opaque on release.
					objEnd.GetComponent<SpriteRenderer>().color = transparent;

					// LineRenderer update
					pointer.transform.GetChild(0).gameObject.SetActive(true);

					// Update the end of line to the current position of pointer
					objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.8f));
				}

				// If no touch detected
				if (Input.GetAxis("Horizontal") == 0)
				{
					// On release, the next input will start a new line. The end block runs only if
					// a line is open.
					start = true;

					if (end)
					{
						pointer.transform.GetChild(0).gameObject.SetActive(false);
						objEnd.GetComponent<SpriteRenderer>().color = opaque;
						objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);

						// Line renderer update the start to end position of pointer
						objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(objEnd.transform.position.x, objEnd.transform.position.y, -5.8f));
						end = false;

						// If signal touched then change the move signal
						if (touched == true)
						{
							// Drawing stays locked until PlayerMovement brings the player to this
							// line's end and sets moveSignal back to true.
							moveSignal = false;
						}
					}
				}
			}
		}
		else
		{

			// Off handheld devices, the line is driven by horTouch only, and drawing also requires
			// the game to be running.
			if (moveSignal == true && pause)
			{
				// For checking touch events
				if (horTouch != 0)
				{
					// The keyboard axis adds a fixed tenth of a unit per frame, not scaled by
					// time. horTouch then adds 8 units per second on top.
					pointer.transform.position = new Vector3(pointer.transform.position.x + Input.GetAxis("Horizontal") / 10,
						pointer.transform.position.y, pointer.transform.position.z);

					pointer.transform.position = new Vector3(pointer.transform.position.x + horTouch * 8 * Time.deltaTime,
						pointer.transform.position.y, pointer.transform.position.z);


					if (start)
					{
						// Dragging start
						objStart = Instantiate(lineDraw, pointer.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));

						Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(new Vector3(0, 0, 0)));
						objStart.GetComponent<LineRenderer>().SetPosition(0, new Vector3(objStart.transform.position.x, objStart.transform.position.y, -5.8f));

						// Dragging end
						objEnd = Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(new Vector3(0, 0, 0)));
						start = false;
						end = true;
					}

					// Drag transform
					objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);
					objEnd.GetComponent<SpriteRenderer>().color = transparent;

					// LineRenderer update
					pointer.transform.GetChild(0).gameObject.SetActive(true);

					// Update the end of line to the current position of pointer
					objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.8f));
				}

				// If no touch detected
				if (horTouch == 0)
				{
					start = true;

					if (end)
					{
						pointer.transform.GetChild(0).gameObject.SetActive(false);
						objEnd.GetComponent<SpriteRenderer>().color = opaque;
						objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);

						// Line renderer update the start to end position of pointer
						objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(objEnd.transform.position.x, objEnd.transform.position.y, -5.8f));
						end = false;

						// If signal touched then change the move signal
						if (touched == true)
						{
							moveSignal = false;
						}
					}
				}
			}
		}

		PlayerMovement();
	}

	/// <summary>
	/// Completes slot-1 missions 9 and 10 during the run rather than at the finish. obj1Save makes
	/// the save happen only once per run.
	/// </summary>
	void LiveCheckMissionStatus()
    {
		if (obj1Save)
		{
			if (obj1No == 9)
			{
				// Mission 9 needs boosted coins of at least 5 while y is 200 or less. For example,
				// booster level 1 with 3 coins gives 3 × 2 × 1 = 6. With no booster the product is
				// 0 and the mission cannot complete.
				if (Coins * 2 * coinsBooster >= 5)
				{
					if (((int)transform.position.y) <= 200)
					{
						obj1Tr = 1;

						PlayerPrefs.SetInt("obj1Tr", 1);

						obj1Save = false;
					}
				}
			}

			if (obj1No == 10)
			{
				// Mission 10 completes on reaching y 200 with no coins or mini coins collected.
				if (((int)transform.position.y) >= 200)
				{
					if (Coins <= 0 && miniCoins <= 0)
					{
						obj1Tr = 1;

						PlayerPrefs.SetInt("obj1Tr", 1);

						obj1Save = false;
					}
				}
			}
		}
	}
	/// <summary>
	/// Each frame, picks a text key by mission number for each slot and writes it to both the
	/// in-game and pause texts. A completed slot shows its completed entry instead.
	/// </summary>
	void ObjectivesShow()
    {
		if (obj1Tr != 1)
		{
			if (obj1No == 1)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_1");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_1");
			}
			else if (obj1No == 2)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_2");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_2");
			}
			else if (obj1No == 3)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_3");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_3");
			}
			else if (obj1No == 4)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_4");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_4");
			}
			else if (obj1No == 5)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_5");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_5");
			}
			else if (obj1No == 6)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_6");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_6");
			}
			else if (obj1No == 7)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_7");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_7");
			}
			else if (obj1No == 8)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_8");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_8");
			}
			else if (obj1No == 9)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_9");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_9");
			}
			else if (obj1No == 10)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_10");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_10");
			}
			else if (obj1No == 11)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_11");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_11");
			}
			else if (obj1No == 12)
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_12");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_12");
			}
			else
			{
				ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_empty");
				ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_empty");
			}
		}
		else
		{
			ConfigFileMgr.SetTextContent(obj1Text, "TaskContentobj1No_completed2");
			ConfigFileMgr.SetTextContent(obj1TextPause, "TaskContentobj1No_completed2");
		}

		if (obj2Tr != 1)
		{
			if (obj2No == 1)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_1");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_1");
			}
			else if (obj2No == 2)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_2");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_2");
			}
			else if (obj2No == 3)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_3");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_3");
			}
			else if (obj2No == 4)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_4");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_4");
			}
			else if (obj2No == 5)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_5");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_5");
			}
			else if (obj2No == 6)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_6");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_6");
			}
			else if (obj2No == 7)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_7");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_7");
			}
			else if (obj2No == 8)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_8");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_8");
			}
			else if (obj2No == 9)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_9");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_9");
			}
			else if (obj2No == 10)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_10");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_10");
			}
			else if (obj2No == 11)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_11");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_11");
			}
			else if (obj2No == 12)
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_12");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_12");
			}
			else
			{
				ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_empty");
				ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_empty");
			}
		}
		else
		{
			ConfigFileMgr.SetTextContent(obj2Text, "TaskContentobj2No_completed2");
			ConfigFileMgr.SetTextContent(obj2TextPause, "TaskContentobj2No_completed2");
		}

		if (obj3Tr != 1)
		{
			if (obj3No == 1)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_1");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_1");
			}
			else if (obj3No == 2)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_2");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_2");
			}
			else if (obj3No == 3)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_3");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_3");
			}
			else if (obj3No == 4)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_4");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_4");
			}
			else if (obj3No == 5)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_5");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_5");
			}
			else if (obj3No == 6)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_6");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_6");
			}
			else if (obj3No == 7)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_7");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_7");
			}
			else if (obj3No == 8)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_8");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_8");
			}
			else if (obj3No == 9)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_9");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_9");
			}
			else if (obj3No == 10)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_10");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_10");
			}
			else if (obj3No == 11)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_11");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_11");
			}
			else if (obj3No == 12)
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_12");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_12");
			}
			else
			{
				ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_empty");
				ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_empty");
			}
		}
		else
		{
			ConfigFileMgr.SetTextContent(obj3Text, "TaskContentobj3No_completed2");
			ConfigFileMgr.SetTextContent(obj3TextPause, "TaskContentobj3No_completed2");
		}
	}

	/// <summary>
	/// Escape toggles pause. Until a crash, this moves the player: it drifts up while idle, heads
	/// to the line's start and then its end. After a crash, it slows time, runs the finish
	/// bookkeeping once and shows the finish screen.
	/// </summary>
	void PlayerMovement()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Pause();
		}

		if (!hit)
		{
			if (SystemInfo.deviceType == DeviceType.Handheld)
			{
				if (Input.GetAxis("Horizontal") == 0)
				{
					if (!startFollow)
					{
						// Drifts upward at 9 units per second: the target is always 9 units ahead,
						// so each step is a full 9 × deltaTime. The drift happens only while no
						// line exists or the line starts below the player.
						if (objStart == null || objStart.transform.position.y < rigidBod.transform.position.y)
						{
							rigidBod.transform.position = Vector2.MoveTowards(rigidBod.transform.position, new Vector2(
												rigidBod.transform.position.x,
												rigidBod.transform.position.y + 9),
												9 * Time.deltaTime);
						}
					}
				}
				else
				{
					// Any non-zero input starts the follow sequence, which reads objStart. Update
					// has already spawned objStart earlier in this frame.
					touched = true;
				}
			}
			else
			{
				if (horTouch == 0)
				{
					if (!startFollow)
					{
						if (objStart == null || objStart.transform.position.y < rigidBod.transform.position.y)
						{
							rigidBod.transform.position = Vector2.MoveTowards(rigidBod.transform.position, new Vector2(
												rigidBod.transform.position.x,
												rigidBod.transform.position.y + 9),
												9 * Time.deltaTime);
						}
					}
				}
				else
				{
					touched = true;
				}
			}

			if (touched == true)
			{
				if (!startFollow)
				{
					// Phase one moves toward the line start at 10 units per second. It compares x
					// and y only, because the player keeps its own z.
					if (new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y)
						!= new Vector2(objStart.transform.position.x, objStart.transform.position.y))
					{
						rigidBod.transform.position = Vector3.MoveTowards(rigidBod.transform.position,
							new Vector3(objStart.transform.position.x, objStart.transform.position.y, rigidBod.transform.position.z),
							10 * Time.deltaTime);
					}
					else
					{
						// Arrival at the start: the player switches target to objEnd, hides
						// Sprite's first child and plays the splash.
						startFollow = true;

						Sprite.transform.GetChild(0).gameObject.SetActive(false);
						SplashOne.GetComponent<Animation>().Play();

						aud[1].Play();
					}
				}
				else
				{
					if (new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y)
						!= new Vector2(objEnd.transform.position.x, objEnd.transform.position.y))
					{
						rigidBod.transform.position = Vector3.MoveTowards(rigidBod.transform.position,
							new Vector3(objEnd.transform.position.x, objEnd.transform.position.y, rigidBod.transform.position.z),
							10 * Time.deltaTime);
					}
					else
					{

						// Arrival at the end: the player's child is shown again, the sequence
						// resets, and drawing is unlocked.
						startFollow = false;

						Sprite.transform.GetChild(0).gameObject.SetActive(true);

						touched = false;
						moveSignal = true;

						aud[1].Play();
					}
				}
			}
			else
			{
				if (startFollow)
				{
					if (new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y)
						!= new Vector2(objEnd.transform.position.x, objEnd.transform.position.y))
					{
						rigidBod.transform.position = Vector3.MoveTowards(rigidBod.transform.position,
							new Vector3(objEnd.transform.position.x, objEnd.transform.position.y, rigidBod.transform.position.z),
							10 * Time.deltaTime);
					}
					else
					{
						startFollow = false;

						Sprite.transform.GetChild(0).gameObject.SetActive(true);

						touched = false;
						moveSignal = true;

						aud[1].Play();
					}
				}
			}
		}
		else
		{
			// Crash branch: hides the characters and lowers time scale by half the frame time each
			// frame, clamped at 0.
			characters.SetActive(false);
			if (Time.timeScale > 0)
			{
				Time.timeScale -= Time.deltaTime / 2;

				if (Time.timeScale < 0)
				{
					Time.timeScale = 0;
				}

				// The revive panel appears once time has slowed below 0.8, unless NoRevive was
				// chosen.
				if (Time.timeScale < 0.8f && showRevive)
				{
					ReviveObj.gameObject.SetActive(true);
				}
			}

			// Runs on the first frame after the crash, before the revive panel appears, so Revive
			// later sees these saved values.
			if (setScore)
			{
				if (coinsBooster != 0)
				{
					// Booster factors multiply in place. For example, 4 coins with coin booster
					// level 1 become 8, and this boosted value is what gets banked.
					Coins *= 2 * coinsBooster;
				}

				if (scoreBooster != 0)
				{
					Score *= 2 * scoreBooster;
				}

				coinsAmountFinal.text = Coins.ToString();
				// The shown distance is scaled by the distance booster. checkMissionStatus parses
				// this text back, so the distance missions use the boosted value.
				int finalDistance = (int)transform.position.y + prevDistance;
				if (distanceBooster != 0)
				{
					distanceAmountFinal.text = (finalDistance * 2 * distanceBooster).ToString();
				}
				else
				{
					distanceAmountFinal.text = finalDistance.ToString();
				}

				finishScore.text = Score.ToString();

				// Keeps the boosted score for Revive to rebuild the carried score.
				ScoreClamped = Score;

				AFScore(Score);

				finishHighScore.text = PlayerPrefs.GetInt("AmbientOcculsion", 0).ToString();

				// Adds this run's boosted coins to the bank before any revive spends from it.
				int bankedCoins = PlayerPrefs.GetInt("ViewPort", 0);

				PlayerPrefs.SetInt("ViewPort", Coins + bankedCoins);
				// The AmbientOcculsion key holds the best score. A new best also completes slot-2
				// mission 3.
				if (Score > PlayerPrefs.GetInt("AmbientOcculsion", 0))
				{
					PlayerPrefs.SetInt("AmbientOcculsion", Score);
					finishHighScore.text = Score.ToString();
					if (obj2No == 3)
					{
						obj2Tr = 1;

						PlayerPrefs.SetInt("obj2Tr", 1);
					}
				}

				dl.AddScore(PlayerPrefs.GetString("UniqueName"),
					PlayerPrefs.GetInt("AmbientOcculsion"), 0, PlayerPrefs.GetString("Name"));

				setScore = false;

				aud[0].Pause();
				PlayerPrefs.Save();

				// Must run after distanceAmountFinal has been set above, because the slot-3 checks
				// parse that text.
				checkMissionStatus();

				PlayerPrefs.SetInt("DB", 0);

				PlayerPrefs.SetInt("SB", 0);

				PlayerPrefs.SetInt("CB", 0);

				// The double-coin button appears only when there are coins, and its label shows
				// twice the amount.
				if(Coins <= 0)
				{
					doubleCoinButton.gameObject.SetActive(false);
				}
				else
				{
					doubleCoinButton.gameObject.SetActive(true);
					doubleCoinButton.transform.GetChild(0).GetComponent<Text>().text = (2 * Coins).ToString();
				}

				// With the counter starting at 1, the interstitial is tried from the third
				// finished run in a session onward.
				if (finishGameCount > 2)
				{
					ShowInterstitialAd();
				}
				finishGameCount++;
			}
			finishScreen.SetActive(true);
		}
	}

	/// <summary>
	/// Tracks every threshold the score has reached, each only once per device. For example, 1250
	/// fires 300, 500, 800, 1000 and 1200; a score below 300 fires nothing.
	/// </summary>
	public void AFScore(int score)
    {
		if (score < 300)
		{
			return;
		}
		if (score >= 300)
		{
			AFScoreTrackEvent(300);
		}

		if (score >= 500)
		{
			AFScoreTrackEvent(500);
		}

		if (score >= 800)
        {
			AFScoreTrackEvent(800);
        }
        if (score >= 1000)
        {
			AFScoreTrackEvent(1000);
        }
        if (score >= 1200)
        {
			AFScoreTrackEvent(1200);
        }
        if (score >= 1500)
        {
			AFScoreTrackEvent(1500);
        }
        if (score >= 1700)
        {
			AFScoreTrackEvent(1700);
        }
        if (score >= 2000)
        {
			AFScoreTrackEvent(2000);
        }
        if (score >= 2300)
        {
			AFScoreTrackEvent(2300);
        }
        if (score >= 2600)
        {
			AFScoreTrackEvent(2600);
        }
        if (score >= 2900)
        {
			AFScoreTrackEvent(2900);
        }
        if (score >= 3200)
        {
			AFScoreTrackEvent(3200);
        }
        if (score >= 3500)
        {
			AFScoreTrackEvent(3500);
        }
        if (score >= 3800)
        {
			AFScoreTrackEvent(3800);
        }
        if (score >= 4200)
        {
			AFScoreTrackEvent(4200);
        }
        if (score >= 4500)
        {
			AFScoreTrackEvent(4500);
        }
	}

	/// <summary>
	/// Builds a key such as "score500". It sends the event and marks the key in PlayerPrefs only
	/// while that key is still 0.
	/// </summary>
	public void AFScoreTrackEvent(int score)
    {
		string setName = "score" + score.ToString();
		int scoreSettingValue = PlayerPrefs.GetInt(setName, 0);
		if(scoreSettingValue == 0)
        {
			AFWrapper.TrackEvent(setName, "1");
			PlayerPrefs.SetInt(setName, 1);
		}
    }

	/// <summary>
	/// Checks end-of-run missions for all three slots against the run's final values. Slot-1
	/// missions 9 and 10 are handled by LiveCheckMissionStatus, and slot-2 mission 3 by the
	/// new-best check.
	/// </summary>
	void checkMissionStatus()
    {
		if (obj1No == 1)
		{
			if (Coins >= 3)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 2)
		{
			if (miniCoins >= 6)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 3)
		{
			if (CoinsAdsManager.generalObs >= 5)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 4)
		{
			if (Coins >= 5)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 5)
		{
			if (Coins <= 0)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 6)
		{
			if (coinsBooster >= 1)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 7)
		{
			// Unlike mission 2, this one needs exactly 6 mini coins, not at least 6.
			if (miniCoins == 6)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 8)
		{
			// Uses Coins after the coin booster has been applied, so with a booster the raw count
			// is multiplied first.
			if (Coins == 12)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 11)
		{
			if (coinsBooster >= 2)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}
		else if (obj1No == 12)
		{
			if (coinsBooster >= 3)
			{
				obj1Tr = 1;

				PlayerPrefs.SetInt("obj1Tr", 1);
			}
		}

		if (obj2No == 1)
		{
			if (Score > 300)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}
		else if (obj2No == 2)
		{
			if (CoinsAdsManager.generalObs >= 3)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}

		else if (obj2No == 4)
		{
			if (Score >= 1200)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}
		else if (obj2No == 5)
		{
			if (MenuManager.playCount >= 3)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}

		else if (obj2No == 6)
		{
			// Score is also after the score booster, so only a boosted total between 801 and 899
			// counts.
			if (Score > 800 && Score < 900)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}

		else if (obj2No == 7)
		{
			if (scoreBooster >= 1)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}

		else if (obj2No == 8)
		{
			if (CoinsAdsManager.tooClose >= 1)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}
		else if (obj2No == 9)
		{
			if (scoreBooster >= 1 && Score >= 6000)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}
		else if (obj2No == 10)
		{
			if (CoinsAdsManager.tooClose >= 3)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}
		else if (obj2No == 11)
		{
			if (Score > 2000 && Score < 2100)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}
		else if (obj2No == 12)
		{
			if (CoinsAdsManager.nearMiss >= 1)
			{
				obj2Tr = 1;

				PlayerPrefs.SetInt("obj2Tr", 1);
			}
		}

		// Distance missions compare the boosted distance parsed from the finish text.
		if (obj3No == 1)
		{
			if (int.Parse(distanceAmountFinal.text) >= 300)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 2)
		{
			if (distanceBooster >= 1)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 3)
		{
			if (int.Parse(distanceAmountFinal.text) <= 150)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 4)
		{
			if (distanceBooster >= 2)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 5)
		{
			if (int.Parse(distanceAmountFinal.text) >= 1000)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 6)
		{
			if (int.Parse(distanceAmountFinal.text) >= 500 && int.Parse(distanceAmountFinal.text) <= 550)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 7)
		{
			if (distanceBooster >= 3)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 8)
		{
			if (int.Parse(distanceAmountFinal.text) >= 800 && distanceBooster == 0)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 9)
		{
			if (int.Parse(distanceAmountFinal.text) >= 5000)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 10)
		{
			if (distanceBooster >= 5)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 11)
		{
			if (int.Parse(distanceAmountFinal.text) >= 1000 && distanceBooster == 0)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
		else if (obj3No == 12)
		{
			if (int.Parse(distanceAmountFinal.text) >= 2000 && distanceBooster == 1)
			{
				obj3Tr = 1;

				PlayerPrefs.SetInt("obj3Tr", 1);
			}
		}
	}

	/// <summary>
	/// Coins and mini coins are collected. Any other trigger ends the run by setting hit and
	/// recording the crash position.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Coins")
		{
			explode.GetComponent<ConstantPosEx>().pos = transform.position;
			explode.GetComponent<ParticleSystem>().Play();

			// The coin object is destroyed after a short delay rather than at once.
			Destroy(col.gameObject, 0.15f);
			Coins++;

			aud[3].Play();

			// If the floating text is still animating, the new award is appended on a new line so
			// quick pickups stack. Otherwise the text is moved above the pointer and replaced.
			if (floatingScore.GetComponent<Animation>().IsPlaying("FloatingScoreAnim"))
			{
				floatingScore.GetComponent<Animation>().Play();

				floatingScore.text = floatingScore.text + "\n" + ("+" + (100).ToString());
			}
			else
			{
				floatingScore.GetComponent<Animation>().Play();

				floatingScore.transform.position = new Vector2(pointer.transform.localPosition.x, floatingScore.transform.position.y);
				floatingScore.text = "+" + (100).ToString();
			}
		}

		else if (col.tag == "MiniCoins")
		{
			miniPart.transform.GetComponent<ConstantPosEx>().pos = transform.position;
			miniPart.Play();

			aud[6].Play();

			Destroy(col.gameObject, 0.05f);

			miniCoins++;

			if (floatingScore.GetComponent<Animation>().IsPlaying("FloatingScoreAnim"))
			{
				floatingScore.GetComponent<Animation>().Play();

				floatingScore.text = floatingScore.text + "\n" + ("+" + (5).ToString());
			}
			else
			{
				floatingScore.GetComponent<Animation>().Play();

				floatingScore.transform.position = new Vector2(pointer.transform.localPosition.x, floatingScore.transform.position.y);
				floatingScore.text = "+" + (5).ToString();
			}
		}

		else
		{
			// Crash: plays the end effect, stores the position that Update will hold, and removes
			// Sprite's first child if it still exists.
			aud[2].Play();

			pos = rigidBod.transform.position;

			endAnim.Play();

			hit = true;

			if(Sprite.transform.childCount > 0)
            {
				Destroy(Sprite.transform.GetChild(0).gameObject);
            }
		}
	}

	/// <summary>
	/// Before a crash, this toggles between paused and running by switching time scale between 0
	/// and 1. After a crash, the same call returns to the main menu.
	/// </summary>
	public void Pause()
	{
		if (!hit)
		{
			if (pause)
			{
				Time.timeScale = 0;
				pauseScreen.SetActive(true);
				pause = false;
				aud[0].Pause();
			}
			else
			{
				Time.timeScale = 1;
				pauseScreen.SetActive(false);
				pause = true;
				aud[0].Play();
			}
		}
		else
		{
			SceneManager.LoadScene("MainMenu");
		}
	}

	public void Home()
	{
		aud[4].Play();
		SceneManager.LoadScene("MainMenu");
	}

	/// <summary>
	/// Clears everything carried between revives — playCount, saved score and distance, pass
	/// counters and carried coins — so the reloaded scene starts a fresh run.
	/// </summary>
	public void Restart()
	{
		aud[4].Play();
		SceneManager.LoadScene("MainGame");
		MenuManager.playCount = 0;

		PlayerPrefs.SetInt("ScoreSave", 0);
		PlayerPrefs.SetInt("DistSave", 0);

		CoinsAdsManager.nearMiss = 0;
		CoinsAdsManager.generalObs = 0;
		CoinsAdsManager.tooClose = 0;

		PlayerPrefs.SetInt("ScoreSave", 0);
		PlayerPrefs.SetInt("DistSave", 0);

		MenuManager.prevCoins = 0;
	}

	/// <summary>
	/// Example: with playCount 2, 3 coins and a bank of 60 that already includes them, the cost of
	/// 25 leaves 35. Since 35 ≥ 3, 3 coins are carried and 300 is taken off a score of 410, saving
	/// 110. The next Start then rebuilds 300 + 110 = 410.
	/// </summary>
	public void Revive()
	{
		if (Coins + tempSavedCoins >= Mathf.Pow(5, MenuManager.playCount))
		{
			// The revived run shows the distance shown now plus its own y, so distance continues
			// from the crash point.
			PlayerPrefs.SetInt("DistSave", (int)transform.position.y + prevDistance);

			int bankedCoins = PlayerPrefs.GetInt("ViewPort", 0);

			bankedCoins -= (int)Mathf.Pow(5, MenuManager.playCount);

			PlayerPrefs.SetInt("ViewPort", bankedCoins);

			// The carried coins are limited to what is left in the bank after paying. That same
			// amount is taken out of the saved score so Start's coin term adds it back.
			if (bankedCoins >= Coins)
			{
				MenuManager.prevCoins = Coins;
				ScoreClamped -= Coins * 100;
			}
			else
			{
				MenuManager.prevCoins = bankedCoins;
				ScoreClamped -= bankedCoins * 100;
			}

			PlayerPrefs.SetInt("ScoreSave", ScoreClamped);

			SceneManager.LoadScene("MainGame");
			// Each revive raises the next revive's cost by a factor of 5.
			MenuManager.playCount++;

			PlayerPrefs.SetInt("DB", 0);

			PlayerPrefs.SetInt("SB", 0);

			PlayerPrefs.SetInt("CB", 0);
		}
		else
		{
			notEnoughCoins.SetActive(true);
		}
	}

	/// <summary>
	/// Declining hides the panel for the rest of this crash and clears the booster keys.
	/// </summary>
	public void NoRevive()
	{
		ReviveObj.SetActive(false);
		showRevive = false;

		PlayerPrefs.SetInt("DB", 0);

		PlayerPrefs.SetInt("SB", 0);

		PlayerPrefs.SetInt("CB", 0);
	}

	/// <summary>
	/// The bonus is granted in OnRewardedAdCompleted, not here. If no ad is ready, nothing happens.
	/// </summary>
	public void DoubleCoinShowRewardAd()
	{
		if (EasyMobile.Advertising.IsRewardedAdReady())
		{
			EasyMobile.Advertising.ShowRewardedAd();
		}
	}

	/// <summary>
	/// Skips entirely once ads are removed, and otherwise shows an interstitial only if one is
	/// ready.
	/// </summary>
	public void ShowInterstitialAd()
	{
		if (EasyMobile.Advertising.IsAdRemoved())
		{
			return;
		}
		if (EasyMobile.Advertising.IsInterstitialAdReady())
		{
			EasyMobile.Advertising.ShowInterstitialAd();
		}
	}

	/// <summary>
	/// The handlers subscribe through the static Advertising events while the object is enabled.
	/// OnDisable removes them so a controller from a reloaded scene is not called.
	/// </summary>
	void OnEnable()
	{
		Advertising.RewardedAdSkipped += OnRewardedAdSkipped;
		Advertising.RewardedAdCompleted += OnRewardedAdCompleted;
		Advertising.InterstitialAdCompleted += OnInterstitialAdCompleted;
	}

	void OnDisable()
	{
		// Unregister callbacks
		Advertising.RewardedAdSkipped -= OnRewardedAdSkipped;
		Advertising.RewardedAdCompleted -= OnRewardedAdCompleted;
		Advertising.InterstitialAdCompleted -= OnInterstitialAdCompleted;
	}

	void OnInterstitialAdCompleted(InterstitialAdNetwork arg1, AdLocation arg2)
	{

	}

	/// <summary>
	/// Coins were already banked once at the finish. Adding them again makes the banked reward
	/// twice the run's coins, which matches the label shown.
	/// </summary>
	void OnRewardedAdCompleted(RewardedAdNetwork arg1, AdLocation arg2)
	{
		coinsAmountFinal.text = (2 * Coins).ToString();
		int bankedCoins = PlayerPrefs.GetInt("ViewPort", 0);
		PlayerPrefs.SetInt("ViewPort", Coins + bankedCoins);

		doubleCoinButton.gameObject.SetActive(false);
	}

	void OnRewardedAdSkipped(RewardedAdNetwork arg1, AdLocation arg2)
	{

	}
}
