/*
 * Runs a shop-and-objectives screen. Start loads a coin balance, three booster counts and three
 * objective states from PlayerPrefs. UI buttons then spend coins on boosters, collect objective
 * rewards and start rewarded ads, and every change is written back to the same keys. Update
 * redraws the counters each frame from the fields, so handlers only change fields and the labels
 * follow. Ad rewards arrive later through EasyMobile events, and the claimMoreCoin flag decides
 * whether a completed ad pays the fixed claim bonus or the shrinking per-view reward.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EasyMobile;

public class CoinsAdsManager : MonoBehaviour
{
    public Text coinsText;
    /// <summary>
    /// Coin balance, read from and saved to the "ViewPort" PlayerPrefs key everywhere in this
    /// class.
    /// </summary>
    int coins;
    /// <summary>
    /// Booster counts, each capped at 5 by Buy and saved under "SB", "CB" and "DB".
    /// </summary>
    int scoreBooster;
    int coinBooster;
    int distanceBooster;
    public Text scoreBoosterText;
    public Text coinBoosterText;
    public Text distanceBoosterText;
    /// <summary>
    /// Desired visibility of messageBox; Update applies it every frame, so this flag decides
    /// whether the box stays open.
    /// </summary>
    bool showMessage;
    public Text info;
    public GameObject messageBox;
    bool adValue = false;
    public GameObject adScreen;
    public Text playerTitle;
    /// <summary>
    /// Count of ad views paid through the per-view path; it is not saved, so it restarts from its
    /// serialized value whenever the component is created, and each view lowers the next payout.
    /// </summary>
    public int adViewCount = 1;
    /// <summary>
    /// Current objective number per slot, defaulting to 1; ObjectiveTextDraw maps 1 to 12 to text
    /// keys.
    /// </summary>
    int obj1No;
    int obj2No;
    int obj3No;
    /// <summary>
    /// Completion flag per slot; only the value 1 counts as completed, which enables CollectReward
    /// and the completed text.
    /// </summary>
    int obj1Tr;
    int obj2Tr;
    int obj3Tr;
    public Text obj1Text;
    public Text obj2Text;
    public Text obj3Text;
    public static int generalObs=0; 
    public static int tooClose = 0; 
    public static int nearMiss =0;  
    public GameObject ClaimCoinMessageBox; 
    /// <summary>
    /// Set when the player asks for the extra claim bonus by ad, so the next completed ad pays 30
    /// coins instead of the per-view reward; cleared on completion or skip.
    /// </summary>
    public bool claimMoreCoin =false;
    public GameObject EarnRewardText;
    void Start()
    {
        // Reads all saved state before the first Update, so the labels never show unloaded values;
        // missing keys give objective number 1, not completed, zero boosters and zero coins.
        obj1No = PlayerPrefs.GetInt("obj1No",1);
        obj2No = PlayerPrefs.GetInt("obj2No",1);
        obj3No = PlayerPrefs.GetInt("obj3No",1);
        obj1Tr = PlayerPrefs.GetInt("obj1Tr",0);
        obj2Tr = PlayerPrefs.GetInt("obj2Tr",0);
        obj3Tr = PlayerPrefs.GetInt("obj3Tr",0);
        playerTitle.text = PlayerPrefs.GetString("Name");
        scoreBooster = PlayerPrefs.GetInt("SB",0);
        coinBooster = PlayerPrefs.GetInt("CB",0);
        distanceBooster =PlayerPrefs.GetInt("DB",0);
        coins = PlayerPrefs.GetInt("ViewPort");

        // Objective texts are drawn only here and after CollectReward, not every frame.
        ObjectiveTextDraw();
    }
    void Update()
    {
        if (showMessage)
        {
            messageBox.gameObject.SetActive(true);
        }
        else
        {
            messageBox.gameObject.SetActive(false);
        }

        // Labels are rebuilt from the fields each frame, so methods that change counts never touch
        // the Text components.
        coinsText.text = coins.ToString();
        scoreBoosterText.text = scoreBooster.ToString();
        coinBoosterText.text = coinBooster.ToString();
        distanceBoosterText.text = distanceBooster.ToString();

        // In Unity the Android back button also reports as Escape.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("MainMenu");
        }
        // The earn-reward prompt is visible only while a rewarded ad is loaded, matching the ready
        // check in PlayAds.
        if(Advertising.IsRewardedAdReady()==false)
        {
            EarnRewardText.gameObject.SetActive(false);
        }
        else
        {
        EarnRewardText.gameObject.SetActive(true);

        }
    }
    /// <summary>
    /// Sets each slot's text through ConfigFileMgr by key. A completed slot shows the completed
    /// text and tints its image; otherwise the key follows the objective number, and numbers
    /// outside 1 to 12 fall to the empty key. For example, obj2No 4 with obj2Tr 0 gives
    /// TaskContentobj2No_4 with a grey image.
    /// </summary>
    void ObjectiveTextDraw()
    {
        //OBJECTİVE TEXTS ***
        if (obj1Tr != 1)
        {
            if(obj1No==1)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_1");
            else if(obj1No==2)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_2");
            else if(obj1No==3)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_3");
            else if(obj1No==4)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_4");
            else if(obj1No==5)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_5");
            else if(obj1No==6)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_6");
            else if(obj1No==7)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_7");
            else if(obj1No==8)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_8");
            else if(obj1No==9)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_9");
            else if(obj1No==10)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_10");
            else if(obj1No==11)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_11");
            else if(obj1No==12)
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_12");
            else
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_empty");
        
         // The image is found by hierarchy: child 1 of the text's parent, then its first child
         // twice. Reordering those objects breaks this lookup.
         obj1Text.transform.parent.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.grey;
        }

        else
         {
            ConfigFileMgr.SetTextContent(obj1Text,"TaskContentobj1No_completed");
            // Fixed completion colour, in contrast to the grey used for open objectives.
            obj1Text.transform.parent.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(44,208,177,255) ;
        }
        

        if (obj2Tr != 1)
        {
            if(obj2No==1)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_1");
            else if(obj2No==2)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_2");
            else if(obj2No==3)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_3");
            else if(obj2No==4)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_4");
            else if(obj2No==5)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_5");
            else if(obj2No==6)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_6");
            else if(obj2No==7)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_7");
            else if(obj2No==8)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_8");
            else if(obj2No==9)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_9");
            else if(obj2No==10)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_10");
            else if(obj2No==11)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_11");
            else if(obj2No==12)
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_12");
            else
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_empty");
        
        
         obj2Text.transform.parent.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.grey;
        }       
        
        else
        {   
            ConfigFileMgr.SetTextContent(obj2Text,"TaskContentobj2No_completed");
            obj2Text.transform.parent.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(44,208,177,255) ;
        }


        if (obj3Tr != 1)
        {
            if(obj3No==1)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_1");
            else if(obj3No==2)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_2");
            else if(obj3No==3)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_3");
            else if(obj3No==4)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_4");
            else if(obj3No==5)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_5");
            else if(obj3No==6)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_6");
            else if(obj3No==7)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_7");
            else if(obj3No==8)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_8");
            else if(obj3No==9)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_9");
            else if(obj3No==10)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_10");
            else if(obj3No==11)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_11");
            else if(obj3No==12)
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_12");
            else
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_empty");
        
        
         obj3Text.transform.parent.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.grey;
        }       
        else
        {   
            ConfigFileMgr.SetTextContent(obj3Text,"TaskContentobj3No_completed");
            obj3Text.transform.parent.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(44,208,177,255) ;
        }

    }
    /// <summary>
    /// Spends coins on one booster. Item 1 costs 100, items 2 and 3 cost 10, and each count stops
    /// at 5. The coin check comes before the cap check, so a player short of coins sees the
    /// not-enough message even at the cap. Any other itemNo changes nothing but still saves.
    /// </summary>
    public void Buy(int itemNo)
    {

        if (itemNo == 1) //SCORE
        {

            if (coins >= 100)
            {
                if (scoreBooster < 5)
                {
                    scoreBooster++;
                    // Coins and the count are written together, so neither is stored without the
                    // other.
                    coins = coins - 100;
                    PlayerPrefs.SetInt("ViewPort",coins);
                    PlayerPrefs.SetInt("SB",scoreBooster);

                    
                   // The message gets twice the new count; for example, the third purchase shows
                   // 6.
                   ShowMessage(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageBuyScore"),(2*scoreBooster).ToString()));
                  

                   
                }
                else
                {
                    ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageLimit"));
                  
                }

            }
            else
            {
                ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageNotEnoughCoins"));   
              
            }

        }
        if (itemNo == 2) //COIN
        {
            if (coins >= 10)
            {
                if (coinBooster < 5)
                {
                    coinBooster++;
                    coins = coins - 10;
                    PlayerPrefs.SetInt("ViewPort",coins);
                    PlayerPrefs.SetInt("CB",coinBooster);
                   
               
                    ShowMessage(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageBuyCoin"),(2*coinBooster).ToString()));
                  





                 }
                else
                {
                    ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageLimit"));
                   
                }

            }
            else

            {
                ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageNotEnoughCoins"));
               
            }

        }
        
        if (itemNo == 3) //DISTANCE
        {
            if (coins >= 10)
            {
                if (distanceBooster < 5)
                {
                    distanceBooster++;
                    coins = coins - 10;
                    PlayerPrefs.SetInt("ViewPort",coins);
                    PlayerPrefs.SetInt("DB",distanceBooster);
                  
            
                    ShowMessage(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageBuyDistance"),(2*distanceBooster).ToString()));
                 





                 }
                else
                {
                    ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageLimit"));
                }

            }
            else

            {
                ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageNotEnoughCoins"));
            }

        }

         // Flushes the PlayerPrefs writes to disk once, for whichever branch ran.
         PlayerPrefs.Save();
    }


    public void Play()
    {
        SceneManager.LoadScene("PreGameShop");
    }
    public void Back()
    {
        SceneManager.LoadScene("MainMenu");

    }

    /// <summary>
    /// Activates the box at once as well as through the flag, so it appears in the same frame; the
    /// text goes through ConfigFileMgr with the extra argument 1.
    /// </summary>
    public void ShowMessage(string message)
    {
        showMessage = true;
        messageBox.gameObject.SetActive(true);
        
        ConfigFileMgr.SetShowMessageContent(info,message,1);
     
      
    }
    /// <summary>
    /// Only clears the flag; Update hides the box on the next frame.
    /// </summary>
    public void CloseMessage()
    {
        showMessage = false;
    }

    public void ScoreBoosterInfo()
    {
        ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageScoreBoosterInfo"));
    }
    public void CoinBoosterInfo()
    {
        ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageCoinBoosterInfo"));
    }
    public void ObjectivesInfo()
    {
        ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageObjectivesInfo"));
    }
    //- ADVERTISING ***
    void OnEnable()
    {
        
       // Advertising events are static, so handlers are added here and removed in OnDisable;
       // without removal, a disabled or destroyed manager would still receive ad callbacks.
       Advertising.RewardedAdSkipped += OnRewardedAdSkipped;
        Advertising.RewardedAdCompleted += OnRewardedAdCompleted;
        
    }
    void OnDisable()
    {
        Advertising.RewardedAdSkipped -= OnRewardedAdSkipped;
        Advertising.RewardedAdCompleted -= OnRewardedAdCompleted;
    }
   
   /// <summary>
   /// Pays for a finished rewarded ad. In claim mode it adds 30 coins and closes the claim box
   /// without touching adViewCount; otherwise it pays a per-view amount that shrinks as adViewCount
   /// grows.
   /// </summary>
   void OnRewardedAdCompleted(RewardedAdNetwork arg1, AdLocation arg2)
   {
        if(claimMoreCoin)
        {
            coins=coins+30;
            ShowMessage(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageReceived15Coins"),"30"));
            claimMoreCoin =false;
            ClaimCoinMessageBox.gameObject.SetActive(false);
        }
        else
        {

        // 10 / adViewCount is integer division done before CeilToInt: a count of 1 pays 10, 2 pays
        // 5, 3 pays 3, and 4 or 5 pay 2. From 6 on the quotient is 1 or 0, so the else branch pays
        // the minimum of 1.
        if (Mathf.CeilToInt((10 / adViewCount))>1) //CeilToInt  like celing
        {
            coins = coins + Mathf.CeilToInt((10 / adViewCount));
            ShowMessage(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageEarnCoin"),Mathf.CeilToInt((10 / adViewCount)).ToString()));
        }
        else
        {
            coins += 1;

            ShowMessage(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageEarnCoin"),(1.ToString()))) ;
        }
        adViewCount += 1;
        }
        // The balance is stored after both branches.
        PlayerPrefs.SetInt("ViewPort", coins);

   }

   /// <summary>
   /// A skipped ad cancels claim mode, so a later ad can't pay the claim bonus.
   /// </summary>
   void OnRewardedAdSkipped(RewardedAdNetwork arg1, AdLocation arg2)
   {
       
       claimMoreCoin =false;
   }

    /// <summary>
    /// Does nothing when no rewarded ad is loaded; the payout happens later in
    /// OnRewardedAdCompleted.
    /// </summary>
    public void PlayAds()
    {

        if (Advertising.IsRewardedAdReady())
        {

            Advertising.ShowRewardedAd();
        }
    }

    public void DistanceBoosterInfo()
    {
        ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageDistanceBoosterInfo"));
    }



    /// <summary>
    /// Collects a completed objective. It advances that slot to its next number, clears the
    /// completion flag, saves both and opens the claim box, where the player picks ClaimCoin or
    /// ClaimMoreCoin. An incomplete slot only shows a message. For example, obj1No 3 with obj1Tr 1
    /// becomes obj1No 4 with obj1Tr 0.
    /// </summary>
    public void CollectReward(int objNum)
    {
        
        if(objNum==1)
        {
            if(obj1Tr==1)
            {
            obj1No+=1;
            obj1Tr=0;
            PlayerPrefs.SetInt("obj1Tr",0);
            PlayerPrefs.SetInt("obj1No",obj1No);

             ClaimCoinMessageBox.gameObject.SetActive(true);
            }

            else
            ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageNotCompleted"));
        }
        if(objNum==2)
        {
            if(obj2Tr==1)
            {
            obj2No+=1;
            obj2Tr=0;
            PlayerPrefs.SetInt("obj2Tr",0);
            PlayerPrefs.SetInt("obj2No",obj2No);

            ClaimCoinMessageBox.gameObject.SetActive(true);
            }

            else
            ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageNotCompleted"));
        }
        if(objNum==3)
        {
            if(obj3Tr==1)
            {
            obj3No+=1;
            obj3Tr=0;
            PlayerPrefs.SetInt("obj3Tr",0);
            PlayerPrefs.SetInt("obj3No",obj3No);
           

            ClaimCoinMessageBox.gameObject.SetActive(true);
            }

            else
            ShowMessage(ConfigFileMgr.GetContentByKey("ShowMessageNotCompleted"));
        }
      
        
        // Redraws so the collected slot shows its new objective text and grey image.
        ObjectiveTextDraw();
    }

    /// <summary>
    /// Plain claim: adds 15 coins, saves the balance and closes the claim box.
    /// </summary>
    public void ClaimCoin()
    {
        ShowMessage(string.Format(ConfigFileMgr.GetContentByKey("ShowMessageReceived15Coins"),(15.ToString())));
        coins+=15;
        PlayerPrefs.SetInt("ViewPort",coins);
        ClaimCoinMessageBox.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sets claim mode only when an ad is ready, so the flag isn't left set when nothing plays; the
    /// 30-coin payout and the closing of the box happen in OnRewardedAdCompleted.
    /// </summary>
    public void ClaimMoreCoin()
    {
        if (Advertising.IsRewardedAdReady())
        {

            Advertising.ShowRewardedAd();
            claimMoreCoin =true;
        }
    }
}
