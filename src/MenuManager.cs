/*
 * Drives the main menu. Start restores the saved audio, effects, name and score display, resets
 * the per-run statics and stored run values, and checks whether ads have been bought away. Button
 * handlers toggle the options, leaderboard and name panels through paired bool flags, where true
 * means the panel is closed and the next call opens it. Update waits a short time after Play
 * before moving to the PreGame scene, builds the leaderboard rows once scores arrive, and keeps
 * asking for the purchase state until the store reports it. Purchase events reach the handlers
 * only between OnEnable and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EasyMobile;

public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Seconds since Play was pressed. Play resets it, and Update acts on it only while play is
	/// true.
	/// </summary>
	float timer;
	/// <summary>
	/// Each flag is true while its panel is closed, so the next call to Options, LeaderboardLaunch
	/// or NameUpdate opens that panel. Update quits on Escape only while both options and
	/// leaderboard are closed.
	/// </summary>
	bool options = true, leaderboard = true, nameUpdate = true;
	bool play = false;
	public RectTransform optionsRect;
	public Image audioImage, fxImage;
	public Button playButton;
	public Text score;
	/// <summary>
	/// Audio sources on mCamObj. Index 1 is the click sound every button handler plays, so the
	/// camera needs at least two sources.
	/// </summary>
	AudioSource[] sounds;
	public static int playCount = 0;
	
	public GameObject leaderBoard,parentBoard;
	private dreamloLeaderBoard dl;
	public Text leaderLoadingText;
	public GameObject listItems;

	public GameObject nameInput;
	public InputField nameInputText;
	public Text NameShow;
	
	private bool loadList = false;
	private List<dreamloLeaderBoard.Score> scoreList; 

	public Text coinsText;

	public static int prevCoins = 0;
	
	public static int tutLevel = 0;

	public GameObject mCamObj, removeAdButton;
	/// <summary>
	/// Ad-removal state: 0 while the store is not yet initialized, 1 when Remove_Ads is not owned,
	/// and 2 when it is owned and ads are removed. Update keeps checking only while it is 0.
	/// </summary>
	public int adRemove = 0;

	void Start() {
		tutLevel = 0;
		playCount = 0;
		prevCoins = 0;
		dl = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
		dl.AddScore("_",0);
		
		// Clears the stored values under ScoreSave and DistSave each time the menu starts.
		PlayerPrefs.SetInt("ScoreSave",0);
		PlayerPrefs.SetInt("DistSave",0);
		// With no saved name, the input opens straight away and nameUpdate is set to false, so the
		// first NameUpdate call saves the name instead of opening the panel again.
		if(PlayerPrefs.HasKey("Name")){
			nameInput.SetActive(false);
		}else{
			nameInput.SetActive(true);
			nameUpdate = false;
		}
		QualitySettings.vSyncCount = 0;
		sounds = mCamObj.GetComponents<AudioSource>();
		score.text = PlayerPrefs.GetInt("AmbientOcculsion", 0).ToString();
		optionsRect.gameObject.SetActive(false);

		// Reapplies the saved audio choice: 0 greys the icon and pauses the listener, and a
		// missing key counts as 1, on.
		if(PlayerPrefs.GetInt("Audio",1) == 0){
			audioImage.color  = new Color32(138,138,138,255); 
			AudioListener.pause = true;
		}else{
			audioImage.color  = new Color32(255,255,255,255); 
			AudioListener.pause = false;
		}
		if(PlayerPrefs.GetInt("PostFX",1) == 0){
			fxImage.color  = new Color32(60,60,60,255); 
		}

		// Update's timer adds Time.deltaTime, which is scaled by timeScale. A value of 0 would
		// stop the scene change after Play from ever happening.
		Time.timeScale = 1;
		
		// If the store is not initialized yet, adRemove stays 0 and Update repeats this check each
		// frame.
		if(InAppPurchasing.IsInitialized()){
			if(InAppPurchasing.IsProductOwned("Remove_Ads")){
				adRemove = 2;
				Advertising.RemoveAds();
				removeAdButton.gameObject.SetActive(false);
			}else{
				adRemove = 1;
			}
		}
	}
	
	void Awake(){
		// Awake runs before Start, so the count stored under ViewPort is shown before the first
		// frame.
		coinsText.text = PlayerPrefs.GetInt("ViewPort",0).ToString();
	}

	void OnEnable(){
		// Each subscription is paired with a removal in OnDisable, so the static store events stop
		// calling this menu once it is disabled or destroyed.
		InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
		InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
	}
	
	void OnDisable(){
		InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
		InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// Play sets timer to 0, so the scene loads on the first frame after more than two seconds
		// have passed.
		if(play && timer > 2){
			SceneManager.LoadScene("PreGame");
		}
		
		if(Input.GetKeyUp(KeyCode.Escape) && leaderboard && options){
			Application.Quit();
		}

		// The rows are built once after the panel opens. If the list is still empty, loadList
		// stays true, the list is read again and the check runs again next frame.
		if(loadList){
			if(scoreList.Count == 0){
                ConfigFileMgr.SetTextContent(leaderLoadingText, "LeaderLoadingText");
				scoreList = dl.ToListHighToLow();
			}else{
				leaderLoadingText.text = string.Empty;
				// Rows are capped at 200. The close branch of LeaderboardLaunch uses the same cap
				// when destroying them.
				int total = 200, current = 0;
				foreach (dreamloLeaderBoard.Score s in scoreList) {
					GameObject g = Instantiate(listItems,Vector3.zero,Quaternion.Euler(0,0,0),parentBoard.transform);
					// For the top three ranks the rank number is blanked and child 1, 2 or 3 of
					// the rank holder is shown instead. From rank 4 on the number itself is
					// written, so the fifth score reads 5.
					if((current+1)==1){
						g.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
						g.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
					}else if((current+1)==2){
						g.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
						g.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(true);
					}else if((current+1)==3){
						g.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
						g.transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
					}else{
						g.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = (current+1).ToString();
					}
					g.transform.GetChild(2).GetComponent<Text>().text = s.shortText.ToString();
					g.transform.GetChild(3).GetComponent<Text>().text = s.score.ToString();
					// The player's own entry is matched by UniqueName, not by the display name.
					// Its background and its child 1 image are both tinted white at alpha 102.
					if(s.playerName==PlayerPrefs.GetString("UniqueName")){
						g.GetComponent<Image>().color = new Color32(255,255,255,102);
						g.transform.GetChild(1).GetComponent<Image>().color = new Color32(255,255,255,102);
					}
					
					current++;
					if(current >= total){
						break;
					}
				}
				loadList = false;
			}
		}

		// Same ownership check as in Start, repeated until the store has initialized. It stops
		// once adRemove leaves 0.
		if(adRemove == 0){
			if(InAppPurchasing.IsInitialized()){
				if(InAppPurchasing.IsProductOwned("Remove_Ads")){
					Advertising.RemoveAds();
					removeAdButton.gameObject.SetActive(false);
					adRemove = 2;
				}else{
					adRemove = 1;
				}
			}
		}

	}

	public void TutorialSceneLoad(){
		SceneManager.LoadScene("MainGameTutorial");
	}

	public void Play(){
		// Resetting timer starts the two-second wait counted in Update. Disabling the button keeps
		// it from being pressed again during the wait.
		timer = 0;
		play = true;
		playButton.enabled = false;
		sounds[1].Play();
	}
	
	public void Options(){

		// The shown name is refreshed on each call, so a name saved through NameUpdate appears the
		// next time the panel opens.
		NameShow.text = PlayerPrefs.GetString("Name");
		sounds[1].Play();

	
		if(options){
			optionsRect.gameObject.SetActive(true);
			options = false;
		}else{
			optionsRect.gameObject.SetActive(false);
			options = true;
			// Preferences changed through Audio and FX are written to disk when the options panel
			// closes.
			PlayerPrefs.Save();
		}

	}

	public void Audio(){

		// A missing Audio key counts as on, so the first press turns sound off. Pausing
		// AudioListener silences all audio, not only the menu's.
		if(PlayerPrefs.GetInt("Audio",1) == 1){
			PlayerPrefs.SetInt("Audio",0);
			audioImage.color  = new Color32(138,138,138,255); 
			AudioListener.pause = true;
		}else{
			PlayerPrefs.SetInt("Audio", 1); 
			audioImage.color  = new Color32(255,255,255,255); 
			AudioListener.pause = false;
		}
		sounds[1].Play();
	}
	
	/// <summary>
	/// Only stores the PostFX choice and tints the icon. Nothing in this class applies the effect
	/// itself.
	/// </summary>
	public void FX(){
		sounds[1].Play();
		if(PlayerPrefs.GetInt("PostFX",1) == 1){
			PlayerPrefs.SetInt("PostFX"	, 0);
			fxImage.color  = new Color32(60,60,60,255); 
		}else{
			PlayerPrefs.SetInt("PostFX"	, 1);
			fxImage.color  = new Color32(255,255,255,255); 
		}
	}

	public void LeaderboardLaunch(){
		sounds[1].Play();
		if(leaderboard){
			leaderBoard.SetActive(true);
			// Opening reads whatever the leaderboard holds now. If that list is empty, Update
			// keeps reading it each frame until scores arrive.
			scoreList = dl.ToListHighToLow();
			leaderboard = false;
			loadList = true; 
		}else{
			// This local list is the one the rows were built from, so it sets how many rows get
			// destroyed when the panel closes. No rows are built while the panel is closed.
			List<dreamloLeaderBoard.Score> scoreList = this.scoreList; 
			loadList = false;
			if(scoreList.Count == 0){
                ConfigFileMgr.SetTextContent(leaderLoadingText, "MenuManagerLeaderLoadingText");
			}else{
				leaderLoadingText.text = string.Empty;
				int total = 200, current = 0;
				foreach (dreamloLeaderBoard.Score s in scoreList) {
					// Destroy takes effect at the end of the frame, so the children keep their
					// indices while the loop walks through them by position.
					if(parentBoard.transform.childCount > 0){
						Destroy(parentBoard.transform.GetChild(current).gameObject);
					}
					current++;
					if(current >= total){
						break;
					}
				}
			}
			leaderBoard.SetActive(false);
			leaderboard = true;
		}
	}
	
	public void NameUpdate(){
		
		sounds[1].Play();
		if(nameUpdate){

			nameInput.SetActive(true);
			nameUpdate = false;
		}else{

			PlayerPrefs.SetString("Name",nameInputText.text);
			// UniqueName is made only once, from the first name entered plus a random number from
			// 100 to 99998; for example, Sam plus 4821 gives Sam4821. Later renames change Name
			// but keep this key, so the submitted entry and the row highlight in Update stay tied
			// to it.
			if(!PlayerPrefs.HasKey("UniqueName")){
				PlayerPrefs.SetString("UniqueName",nameInputText.text + UnityEngine.Random.Range(100,99999).ToString());
			}
			// Submits the stored score under the unique key, with the display name passed
			// alongside it.
			dl.AddScore(PlayerPrefs.GetString("UniqueName"),PlayerPrefs.GetInt("AmbientOcculsion"),0,PlayerPrefs.GetString("Name"));

			nameInput.SetActive(false);
			nameUpdate = true;
			NameShow.text = PlayerPrefs.GetString("Name");
		}
	}
	
	public void RatingButton(){
		sounds[1].Play();
		if(Application.platform == RuntimePlatform.Android){
			Application.OpenURL("market://details?id=APP_ID_PLACEHOLDER");
		}else{
			Application.OpenURL("https://www.microsoft.com/store/apps/STORE_APP_ID_PLACEHOLDER");
		}
	}
	
	public void Tutorial(){
		// Sets the value stored under ViewPort to 1000. coinsText is not refreshed here.
		PlayerPrefs.SetInt("ViewPort", 1000);
	}
	
	public void Facebook(){
		Application.OpenURL("https://www.facebook.com/ExampleStudioPage/?fref=ts");
	}
	public void Twitter(){
		Application.OpenURL("https://twitter.com/examplestudio");
	}
	
	public void Quit(){
		sounds[1].Play();
		Application.Quit();
	}

	/// <summary>
	/// Does nothing until the store is initialized. If ownership was never resolved, it checks once
	/// more and buys only when Remove_Ads is not owned; otherwise it goes straight to the purchase.
	/// </summary>
	public void NoAdsIAP(){
		var allProducts = InAppPurchasing.GetAllIAPProducts();
		if(!InAppPurchasing.IsInitialized()){
			return;
		}
		if(adRemove == 0){
			if(EasyMobile.InAppPurchasing.IsProductOwned("Remove_Ads")){
				Advertising.RemoveAds();
				removeAdButton.gameObject.SetActive(false);
				adRemove = 2;
				return;
			}else{
				adRemove = 1;
			}
		}
		PurchaseNoads();
	}

	public void PurchaseNoads(){
		InAppPurchasing.Purchase("Remove_Ads");
	}

	/// <summary>
	/// Only the Remove_Ads product is handled. It removes ads and hides the button without changing
	/// adRemove.
	/// </summary>
	void PurchaseCompletedHandler(IAPProduct _prod) {
		switch(_prod.Name){
			case "Remove_Ads":
				Advertising.RemoveAds();
				removeAdButton.gameObject.SetActive(false);
			break;
		}
	}
	
	void PurchaseFailedHandler(IAPProduct _prod) {
	}
}
