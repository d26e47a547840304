/*
 * Runs the character shop. It loads coins, owned characters as a bitmask, the selected character
 * and a color index from PlayerPrefs, then paints each child of charHolder as buy, select or
 * selected. BuyChar selects an owned character or spends coins on a new one, saves the result and
 * redraws through RefreshCharItems. Results appear in a message box that Update keeps in step with
 * showMessageBox. Rewarded ads add coins through a handler subscribed while the component is
 * enabled, and Play opens the tutorial or the main game depending on whether the tutorial has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EasyMobile;

public class ShopManager : MonoBehaviour
{
    public Text coinsText;
    int coins;
    public GameObject charHolder;
    int boughtChars, selectedChar;
    /// <summary>
    /// The saved "CharColor" index picks one of these four body colors.
    /// </summary>
    Color32[] colorPalet = new Color32[4];
    Color32 currentButtonColor;

    public GameObject messageBox;
    bool showMessageBox;
    public Text infoText;
    bool adValue;
    public GameObject adScreen;
    private int tutLoad;
    public GameObject EarnRewardText;

    /// <summary>
    /// Counts rewarded ads completed by this instance, and each reward shrinks as it grows; it
    /// restarts at 1 whenever the shop is recreated.
    /// </summary>
    private int adViewCount = 1;

    void Start()
    {
        adScreen.SetActive(false);
        tutLoad = PlayerPrefs.GetInt("FirstGame", 0);
        // Coins live under the key "ViewPort", the same key written after purchases and rewards.
        coins = PlayerPrefs.GetInt("ViewPort", 0);
        colorPalet[0] = new Color32(3, 156, 222, 255);
        colorPalet[1] = new Color32(242, 72, 82, 255);
        colorPalet[2] = new Color32(251, 172, 69, 255);
        colorPalet[3] = new Color32(114, 96, 169, 255);
        // The first character's button color is the base; the selected character's button keeps
        // its red and green and sets blue to full.
        currentButtonColor = charHolder.transform.GetChild(0).GetChild(3).GetComponent<Image>().color;
        // Bit i marks character i as owned, and the default of 1 owns character 0 only; for
        // example, 5 (binary 101) owns characters 0 and 2.
        boughtChars = PlayerPrefs.GetInt("Chars", 1);
        selectedChar = PlayerPrefs.GetInt("SelectedChar", 0);
        int colorIndex = PlayerPrefs.GetInt("CharColor", 0);
        for (int i = 0; i < charHolder.transform.childCount; i++)
        {
            // Each character child uses a fixed layout: 1/0/0 is the tinted image, 2/0 is the
            // price object, 2/1 is the owned label, and 3 is the button with its text at child 0.
            charHolder.transform.GetChild(i).GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = colorPalet[colorIndex];
            if ((boughtChars & (1 << i)) == (1 << i))
            {
                ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>(), "ShopTextSelect");
                ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(i).GetChild(2).GetChild(1).GetComponent<Text>(), "AlreadyBuyText");
                // Owned characters lose their price object.
                Destroy(charHolder.transform.GetChild(i).GetChild(2).GetChild(0).gameObject);
                if (selectedChar == i)
                {
                    ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>(), "ShopTextSelected");
                    charHolder.transform.GetChild(i).GetChild(3).GetComponent<Image>().color = new Color32(currentButtonColor.r, currentButtonColor.g, 255, 255);
                }
            }
            else
            {
                ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>(), "ShopTextBuy");
                charHolder.transform.GetChild(i).GetChild(3).GetComponent<Image>().color = currentButtonColor;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape hides the ad screen and goes back to PreGame.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (adScreen)
            {
                adScreen.SetActive(false);
            }
            SceneManager.LoadScene("PreGame");
        }
        // Visibility is applied every frame, so MessageBoxClose only has to clear the flag.
        if (showMessageBox)
        {
            messageBox.gameObject.SetActive(true);
        }
        else
        {
            messageBox.gameObject.SetActive(false);
        }
        coinsText.text = coins.ToString();
        // The reward prompt shows only while a rewarded ad is ready.
        if (!Advertising.IsRewardedAdReady())
        {
            EarnRewardText.gameObject.SetActive(false);
        }
        else
        {
            EarnRewardText.gameObject.SetActive(true);
        }


    }

    public void Play()
    {
        // The tutorial controller sets FirstGame to 1, so 0 means the tutorial has not run;
        // LoadScene takes effect after this frame, so the ad screen shows until the switch.
        if (tutLoad == 0)
        {
            SceneManager.LoadScene("MainGameTutorial");
            adScreen.SetActive(true);
        }
        else
        {
            SceneManager.LoadScene("MainGame");
            adScreen.SetActive(true);
        }
    }

    public void Back()
    {
        SceneManager.LoadScene("PreGame");
    }

    /// <summary>
    /// num indexes the four-entry palette, so only 0 to 3 are valid.
    /// </summary>
    public void colorSelect(int num)
    {
        PlayerPrefs.SetInt("CharColor", num);
        for (int i = 0; i < charHolder.transform.childCount; i++)
        {
            charHolder.transform.GetChild(i).GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = colorPalet[num];
        }
    }

    public void BuyChar(int charNum)
    {
        // An owned character is only selected; no coins change.
        if ((boughtChars & (1 << charNum)) == (1 << charNum))
        {
            selectedChar = charNum;
            PlayerPrefs.SetInt("SelectedChar", selectedChar);
            RefreshCharItems();
        }
        else
        {
            // The price comes from the price object's text, and int.Parse throws if that text is
            // not a number.
            if (coins >= int.Parse(charHolder.transform.GetChild(charNum).GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text))
            {
                coins -= int.Parse(charHolder.transform.GetChild(charNum).GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text);
                PlayerPrefs.SetInt("ViewPort", coins);
                // Adding the bit is the same as setting it, because this branch runs only when the
                // bit is clear.
                boughtChars += (1 << charNum);
                selectedChar = charNum;
                PlayerPrefs.SetInt("SelectedChar", selectedChar);
                PlayerPrefs.SetInt("Chars", boughtChars);
                ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(charNum).GetChild(2).GetChild(1).GetComponent<Text>(), "AlreadyBuyText");
                // With the price object gone and the bit set, later calls for this character take
                // the owned branch.
                Destroy(charHolder.transform.GetChild(charNum).GetChild(2).GetChild(0).gameObject);
                RefreshCharItems();
                MessageBoxShow(ConfigFileMgr.GetContentByKey("MessageBoxShowBuyNewCharacter"));
            }
            else
            {
                MessageBoxShow(ConfigFileMgr.GetContentByKey("MessageBoxShowNotEnoughCoin"));
            }
        }
    }

    /// <summary>
    /// Shows the box at once and sets the flag so Update keeps it visible.
    /// </summary>
    public void MessageBoxShow(string message)
    {
        showMessageBox = true;
        messageBox.gameObject.SetActive(true);
        ConfigFileMgr.SetShowMessageContent(infoText, message, 1);
    }

    /// <summary>
    /// The box hides on the next Update.
    /// </summary>
    public void MessageBoxClose()
    {
        showMessageBox = false;
    }

    /// <summary>
    /// Repaints only the button texts and colors; images and price objects are left untouched.
    /// </summary>
    public void RefreshCharItems()
    {
        for (int i = 0; i < charHolder.transform.childCount; i++)
        {
            if ((boughtChars & (1 << i)) == (1 << i))
            {
                ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>(), "ShopTextSelect");
                if (selectedChar == i)
                {
                    ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>(), "ShopTextSelected");
                    charHolder.transform.GetChild(i).GetChild(3).GetComponent<Image>().color = new Color32(currentButtonColor.r, currentButtonColor.g, 255, 255);
                }
                else
                {
                    charHolder.transform.GetChild(i).GetChild(3).GetComponent<Image>().color = currentButtonColor;
                }
            }
            else
            {
                ConfigFileMgr.SetTextContent(charHolder.transform.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>(), "ShopTextBuy");
                charHolder.transform.GetChild(i).GetChild(3).GetComponent<Image>().color = currentButtonColor;
            }
        }
    }

    //Show ads
    public void PlayAds()
    {
        // Does nothing when no rewarded ad is ready.
        if (Advertising.IsRewardedAdReady())
        {
            Advertising.ShowRewardedAd();
        }
        else
            return;
    }

    /// <summary>
    /// Paired with OnDisable so the static ad events stop calling this shop once it is disabled.
    /// </summary>
    private void OnEnable()
    {
        Advertising.RewardedAdSkipped += OnRewardedAdSkipped;
        Advertising.RewardedAdCompleted += OnRewardedAdCompleted;
    }

    private void OnDisable()
    {
        Advertising.RewardedAdSkipped -= OnRewardedAdSkipped;
        Advertising.RewardedAdCompleted -= OnRewardedAdCompleted;
    }

    /// <summary>
    /// The reward uses integer division of 10 by the view count: view 1 gives 10, 2 gives 5, 3
    /// gives 3, 4 and 5 give 2, and from 6 on the else branch grants 1.
    /// </summary>
    private void OnRewardedAdCompleted(RewardedAdNetwork network, AdLocation location)
    {
        if (Mathf.CeilToInt(10 / adViewCount) > 1)
        {
            coins += Mathf.CeilToInt(10 / adViewCount);
            MessageBoxShow(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageEarnCoin"), Mathf.CeilToInt(10 / adViewCount).ToString()));
        }
        else
        {
            coins += 1;
            MessageBoxShow(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageEarnCoin"), 1.ToString()));
        }
        PlayerPrefs.SetInt("ViewPort", coins);
        adViewCount++;
    }

    /// <summary>
    /// A skipped ad grants nothing.
    /// </summary>
    private void OnRewardedAdSkipped(RewardedAdNetwork network, AdLocation location)
    {
    }

}
