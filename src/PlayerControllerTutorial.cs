/*
 * Runs the tutorial level. The player climbs by itself, and while a horizontal input is held the
 * pointer slides sideways and stretches a line from a start node to an end node. Update reads
 * input, moves the pointer, and opens or finishes that line through the start and end flags. It
 * then calls PlayerMovement, which walks the player along the line using the touched, startFollow
 * and moveSignal flags it shares with Update. Height thresholds show device-specific instructions
 * and then load the main game. Each trigger hit reloads the scene and raises MenuManager.tutLevel,
 * which Start checks to leave the tutorial from three on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EasyMobile;

public class PlayerControllerTutorial : MonoBehaviour
{
    /// <summary>
    /// Set to this object in Start; every player movement writes to its transform.
    /// </summary>
    GameObject rigidBod;
    public GameObject pointer;
    public GameObject lineDraw;
    /// <summary>
    /// start is true while no segment is being drawn, and the first frame of input spawns a new
    /// line and clears it; end stays true from that spawn until input stops and the segment is
    /// finished.
    /// </summary>
    bool start = true;
    bool end;
    GameObject objStart, objEnd;
    public GameObject node;
    /// <summary>
    /// transparent hides the end node while dragging, and opaque shows it once the segment is
    /// finished.
    /// </summary>
    Color32 transparent = new Color32(255, 255, 255, 0);
    Color32 opaque = new Color32(255, 255, 255, 255);
    /// <summary>
    /// When false, the pointer is locked and tinted changeColor while the player travels a finished
    /// line; it turns true again when the player reaches the end node.
    /// </summary>
    bool moveSignal = true;
    Color32 changeColor = new Color32(255, 0, 0, 60);
    /// <summary>
    /// touched is set by PlayerMovement on any horizontal input; startFollow turns true once the
    /// player has reached the line start and is heading for the end.
    /// </summary>
    bool startFollow, touched;
    public GameObject Sprite;
    Color32 orgColor;
    public GameObject SplashOne, SplashTwo;
    public GameObject explosion;
    /// <summary>
    /// Holds which half of the screen the last press landed on, and keeps that value between
    /// presses.
    /// </summary>
    string side = string.Empty;
    private float horTouch;
    public ParticleSystem endAnim;
    /// <summary>
    /// When true, Update pins the player to pos and hides the sprite, and PlayerMovement slows time
    /// instead of moving the player.
    /// </summary>
    private bool hit;
    private Vector2 pos;
    private int Score, Coins;
    public GameObject insPC, insMob;

    public GameObject letsStart;

    void Start()
    {
        // behaviour for tutorial - hide the start message and mute audio
        letsStart.SetActive(false);
        // Marks the tutorial as played, so ShopManager.Play loads MainGame instead of
        // MainGameTutorial on later runs.
        PlayerPrefs.SetInt("FirstGame", 1);
        AudioListener.pause = true;
        Time.timeScale = 1;
        // Captured before any tint so that Update can restore the pointer's color.
        orgColor = pointer.GetComponent<SpriteRenderer>().color;
        rigidBod = gameObject;
        pointer.transform.GetChild(0).gameObject.SetActive(false);

        // tutLevel goes up on each trigger hit in OnTriggerEnter2D; from three on the tutorial is
        // skipped.
        if (MenuManager.tutLevel >= 3)
        {
            SceneManager.LoadScene("MainGame");
        }

    }

    // Update is called once per frame
    void Update()
    { 

        // The height checks run every frame, so above 80 the instructions are switched on and then
        // off again in the same frame.
        if (transform.position.y > 10)
        {
            if (SystemInfo.deviceType != DeviceType.Desktop)
            {
                insMob.SetActive(true);
            }
            else
            {
                insPC.SetActive(true);
            }
        }

        if (transform.position.y > 80)
        {
            insMob.SetActive(false);
            insPC.SetActive(false);
        }

        if (transform.position.y > 86)
        {
            letsStart.SetActive(true);
        }

        if (transform.position.y > 105)
        {
            SceneManager.LoadScene("MainGame");
        }
  
        if (hit)
        {
            rigidBod.transform.position = pos;
            Sprite.GetComponent<SpriteRenderer>().color = new Color32(0, 0, 0, 0);
        }
  
        //horizontal movement on left and right sides
        if(Input.GetMouseButtonDown(0))
        {
            // A press on the right half sets side to "Left" and a press on the left half sets
            // "Right"; a press exactly at the midpoint leaves side unchanged.
            if (Input.mousePosition.x > Screen.width / 2)
            {
                side = "Left";
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x < Screen.width / 2)
            {
                side = "Right";
            }
        }

        // While the button is held, horTouch eases toward +1 for "Left" or -1 for "Right" by a
        // tenth of the gap per frame, giving 0, 0.1, 0.19, 0.271 and so on; releasing resets it to
        // 0 at once, and it stays 0 if no press has set side.
        if (Input.GetMouseButton(0))
        {
            if (side == "Left")
            {
                horTouch = Mathf.Lerp(horTouch, 1, 0.1f);
            }
            else if(side=="Right")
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

        // The pointer's color shows whether it is locked.
        if (moveSignal)
        {
            pointer.GetComponent<SpriteRenderer>().color = orgColor;
        }
        else
        {
            pointer.GetComponent<SpriteRenderer>().color = changeColor;
        }

        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            if (moveSignal)  // non-mobile devices
            {
                if (Input.GetAxis("Horizontal") != 0)
                {
                    // The pointer moves by the axis at 8 units per second plus horTouch at 10
                    // units per second; the second line builds on the result of the first.
                    pointer.transform.position = new Vector3(pointer.transform.position.x + Input.GetAxis("Horizontal") * 8 * Time.deltaTime, pointer.transform.position.y, pointer.transform.position.z);
                    pointer.transform.position = new Vector3(pointer.transform.position.x + horTouch * 10 * Time.deltaTime, pointer.transform.position.y, pointer.transform.position.z);
                    // First frame of a drag: a line and a fixed node spawn at the pointer, the
                    // line's first point is pinned there, and a second node becomes objEnd, which
                    // follows the pointer until release; nodes sit at z -5.9 and line points at
                    // -5.8.
                    if (start)
                    {
                        objStart = Instantiate(lineDraw, pointer.transform.position, Quaternion.Euler(0, 0, 0));
                        Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(0, 0, 0));
                        objStart.GetComponent<LineRenderer>().SetPosition(0, new Vector3(objStart.transform.position.x, objStart.transform.position.y, -5.8f));
                        objEnd = Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(0, 0, 0));
                        start = false;
                        end = true;
                    }
                    // Each drag frame keeps objEnd hidden under the pointer and stretches the
                    // line's second point to it.
                    objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);
                    objEnd.GetComponent<SpriteRenderer>().color = transparent;
                    pointer.transform.GetChild(0).gameObject.SetActive(true);
                    objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.8f));
                }

                // On release, start is reset so the next drag spawns a new line, and an open
                // segment is finished with its end node shown at the pointer; if the player has
                // already reacted to the drag, the pointer locks until the end node is reached.
                if (Input.GetAxis("Horizontal") == 0)
                {
                    start = true;
                    if (end)
                    {
                        pointer.transform.GetChild(0).gameObject.SetActive(false);
                        objEnd.GetComponent<SpriteRenderer>().color = opaque;
                        objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);
                        objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(objEnd.transform.position.x, objEnd.transform.position.y, -5.8f));
                        end = false;
                        if (touched)
                        {
                            moveSignal = false;
                        }
                    }
                }
            }
        }
        else  // mobile devices
        {
            // Mirrors the desktop branch, but the drag depends on horTouch, the axis adds a tenth
            // of its value per frame, and horTouch moves the pointer at 8 units per second.
            if (moveSignal)
            {
                if (horTouch != 0)
                {
                    pointer.transform.position = new Vector3(pointer.transform.position.x + Input.GetAxis("Horizontal") / 10, pointer.transform.position.y, pointer.transform.position.z);
                    pointer.transform.position = new Vector3(pointer.transform.position.x + horTouch * 8 * Time.deltaTime, pointer.transform.position.y, pointer.transform.position.z);
                    if (start)
                    {
                        objStart = Instantiate(lineDraw, pointer.transform.position, Quaternion.Euler(0, 0, 0));
                        Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(0, 0, 0));
                        objStart.GetComponent<LineRenderer>().SetPosition(0, new Vector3(objStart.transform.position.x, objStart.transform.position.y, -5.8f));
                        objEnd = Instantiate(node, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f), Quaternion.Euler(0, 0, 0));
                        start = false;
                        end = true;
                    }
                    objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);
                    objEnd.GetComponent<SpriteRenderer>().color = transparent;
                    pointer.transform.GetChild(0).gameObject.SetActive(true);
                    objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.8f));
                }

                if (horTouch == 0)
                {
                    start = true;
                    if (end)
                    {
                        pointer.transform.GetChild(0).gameObject.SetActive(false);
                        objEnd.GetComponent<SpriteRenderer>().color = opaque;
                        objEnd.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y, -5.9f);
                        objStart.GetComponent<LineRenderer>().SetPosition(1, new Vector3(objEnd.transform.position.x, objEnd.transform.position.y, -5.8f));
                        end = false;
                        if (touched)
                        {
                            moveSignal = false;
                        }
                    }
                }
            }
        }

        // Runs after the line handling, so movement sees this frame's objStart, objEnd and
        // touched.
        PlayerMovement();
    }

    /// <summary>
    /// Chooses this frame's motion: climbing when idle, walking to objStart and then objEnd once a
    /// drag has been seen, or, when hit, slowing the time scale to zero.
    /// </summary>
    private void PlayerMovement()
    {
        if (!hit)
        {
            if (SystemInfo.deviceType == DeviceType.Desktop)
            {
                // With no input and no line being followed, the player climbs 9 units per second,
                // but only when there is no line yet or the line's start lies below the player.
                if (Input.GetAxis("Horizontal") == 0)
                {
                    if (!startFollow)
                    {
                        if(objStart == null || objStart.transform.position.y < rigidBod.transform.position.y)
                        rigidBod.transform.position = Vector2.MoveTowards(rigidBod.transform.position, 
                            new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y + 9), 9 * Time.deltaTime);
                    }

                }
                else
                {
                    // Any horizontal input starts line following.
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
                            rigidBod.transform.position = Vector2.MoveTowards(rigidBod.transform.position, 
                                new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y + 9), 9 * Time.deltaTime);
                    }
                }
                else
                {
                    touched = true;
                }
            }

            //player movement following line
            if (touched)
            {
                // First leg: move at 10 units per second to objStart in x and y, keeping z.
                // MoveTowards lands exactly on a target within one step, so arrival is reached; it
                // flips startFollow, hides the sprite's first child and plays the first splash.
                if (!startFollow)
                {
                    if (new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y) != new Vector2(objStart.transform.position.x, objStart.transform.position.y))
                    {
                        rigidBod.transform.position = Vector3.MoveTowards(rigidBod.transform.position, new Vector3(objStart.transform.position.x, objStart.transform.position.y,
                        rigidBod.transform.position.z), 10 * Time.deltaTime);
                    }
                    else
                    {
                        startFollow = true;
                        Sprite.transform.GetChild(0).gameObject.SetActive(false);
                        SplashOne.GetComponent<Animation>().Play();
                    }
                }
                else
                {
                    // Second leg: on reaching objEnd, every follow flag resets and the pointer
                    // unlocks.
                    if (new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y) != new Vector2(objEnd.transform.position.x, objEnd.transform.position.y))
                    {
                        rigidBod.transform.position = Vector3.MoveTowards(rigidBod.transform.position, new Vector3(objEnd.transform.position.x, objEnd.transform.position.y,
                        rigidBod.transform.position.z), 10 * Time.deltaTime);
                    }
                    else
                    {
                        startFollow = false;
                        Sprite.transform.GetChild(0).gameObject.SetActive(true);
                        touched = false;
                        moveSignal = true;
                    }
                }
            }
            else
            {
                // Finishes a trip to objEnd that is still under way after touched has been
                // cleared, with the same arrival reset.
                if (startFollow)
                {
                    if (new Vector2(rigidBod.transform.position.x, rigidBod.transform.position.y) != new Vector2(objEnd.transform.position.x, objEnd.transform.position.y))
                    {
                        rigidBod.transform.position = Vector3.MoveTowards(rigidBod.transform.position, new Vector3(objEnd.transform.position.x, objEnd.transform.position.y,
                        rigidBod.transform.position.z), 10 * Time.deltaTime);
                    }
                    else
                    {
                        startFollow = false;
                        Sprite.transform.GetChild(0).gameObject.SetActive(true);
                        touched = false;
                        moveSignal = true;
                    }
                }
            }
        }
        else
        {
            // Time scale drops by half of the scaled frame time each frame and is clamped at 0, so
            // each step shrinks as time slows.
            if (Time.timeScale > 0)
            {
                Time.timeScale -= Time.deltaTime / 2;
                if (Time.timeScale < 0)
                {
                    Time.timeScale = 0;
                }
            }
        }
    }

    /// <summary>
    /// Any trigger contact reloads the current scene and counts one tutorial attempt; the increment
    /// runs before the scene switches.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // increment in tutorial
        MenuManager.tutLevel++;
    }

    public void Home()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Starts a fresh main game and clears the play count, saved score and distance, and the three
    /// CoinsAdsManager counters.
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene("MainGame");
        MenuManager.playCount = 0;
        PlayerPrefs.SetInt("ScoreSave", 0);
        PlayerPrefs.SetInt("DistSave", 0);
        CoinsAdsManager.nearMiss = 0;
        CoinsAdsManager.generalObs = 0;
        CoinsAdsManager.tooClose = 0;
    }
}
