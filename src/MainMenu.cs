/*
 * Runs the main menu scene. Start copies saved progress from PlayerPrefs into the UI and static
 * fields: lives, coins, chosen bike, control scheme, music state, unlocked levels and stars. After
 * that, Update routes the Escape key and MainMenuButtons routes button strings to panel switches,
 * garage browsing, purchases and settings. Static fields such as CurrentLevel, CurrentBike,
 * Currentlives and isAcceleormeter hold the player's choices when LevelSelection loads the next
 * scene asynchronously. BackPressOPerations steps one panel back based on which panel is active,
 * and AdsManager.Instance is asked to show or hide ads along the way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// LevelSelection clears this on its first run outside the isAdmobinMenu path, so that path
    /// asks for an interstitial only once while the app runs. Being static, it survives scene
    /// loads.
    /// </summary>
    public static bool MenuBool = true;
    /// <summary>
    /// LevelSelection sets this just before loading the next scene; it is static so it outlives the
    /// menu scene.
    /// </summary>
    public static int CurrentLevel = 1;

    //MainMenuPanels
    public GameObject NewGamePanel;
    public GameObject LevelSelctionPanel;
    public GameObject garagePanel;
    /// <summary>
    /// Two pages of level buttons. Page 0 takes levels 0 to 14 and page 1 takes levels 15 onward,
    /// shifted down by 15. The first three children of each button are its star images.
    /// </summary>
    public GameObject[] LevelChildSelctionPanel;
    public GameObject StoreUpgradePanel;
    public GameObject QuitPanel;
    public GameObject MCamera;
    public GameObject BikePaltform;

    private static MainMenu instance;

    public static MainMenu Instance
    {
        get
        {
            // This lazy lookup only matters before Start runs, because Start assigns the field
            // directly.
            if (instance == null)
                instance = FindObjectOfType<MainMenu>();
            return instance;
        }
    }

    public GameObject settingPanel;
    public GameObject LoadingPanel;
    public Text hintsText;
    public GameObject LockedText;
    public static bool isrewardCoins = false;

    //MusicOn-Off Button
    public Button musicButton;
    /// <summary>
    /// True means audio plays. The stored "music" int is the inverse: 0 for on, 1 for off.
    /// </summary>
    private bool isMusic;
    public Sprite[] MusicOnOffSprite;

    private bool isGarage;
    //Level-Star-Sprite-Array
    public Sprite[] LevelStarSprite;

    //Bike-Number
    public static int CurrentBike;

    //Lives
    public static int Currentlives;
    /// <summary>
    /// The saved "lives" count, added on top of each bike's base lives whenever Currentlives is
    /// computed.
    /// </summary>
    public static int ReusableLives;

    //Temp-Code
    public string[] temp;

    public Button Handle;
    public Button Gravity;
    public GameObject[] ControlImage;
    //Main controls
    public GameObject ControlObj;
    /// <summary>
    /// Mirrors the stored "control" string. When true, the Handle button is interactable and
    /// isAcceleormeter is set.
    /// </summary>
    private bool isControl = false;

    public Text backText;

    public static GamePlayDesign instance2;

    //Coins-Gametext_UI
    public Text coinsText;
    public Text LivesText;

    public static MainMenu instance1;

    /// <summary>
    /// Garage cursor into Bikes and into the store panel's first child. It wraps at both ends and
    /// is written to "bikes" only by "select".
    /// </summary>
    private int bikeIndex;
    public GameObject[] Bikes;

    /// <summary>
    /// Static copy of the control choice, set in Start and on each "control" toggle.
    /// </summary>
    public static bool isAcceleormeter;

    void Start()
    {
        // Assigned eagerly so Instance never has to search the scene once the menu has started.
        instance = this;

        // When either flag is set on return from gameplay, the menu opens on the level list
        // instead of the title panel.
        if (GamePlayDesign.LevelPanel)
        {
            NewGamePanel.SetActive(false);
            LevelSelctionPanel.SetActive(true);
            backText.text = "LEVELS";
        }

        if (GamePlayDesign.isLevelComplete)
        {
            NewGamePanel.SetActive(false);
            LevelSelctionPanel.SetActive(true);
            backText.text = "LEVELS";
        }

        // Reads 0 when no lives have been saved.
        ReusableLives = PlayerPrefs.GetInt("lives", 0);
        LivesText.text = ReusableLives + " Lives";


        // Star pickups, the star counter and the checkpoint flag are cleared on every menu entry,
        // so the next level starts with none collected.
        GamePlayDesign.isStar[0] = false;
        GamePlayDesign.isStar[1] = false;
        GamePlayDesign.isStar[2] = false;
        isrewardCoins = false;
        coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        // Bike 0 is marked as owned on every start, so it is always selectable; its price,
        // bikeIndex * 5000, is 0 anyway.
        PlayerPrefs.SetInt("bike0", 1);
        BodyTrigger.Star = 0;
        isGarage = false;
        GamePlayDesign.isCheckPointCollected = false;

        //Bike
        foreach (var bike in Bikes)
        {
            bike.SetActive(false);
        }

        // "bikes" must stay below Bikes.Length and below the store child count, or this throws.
        // The menu starts from the saved bike.
        bikeIndex = CurrentBike = PlayerPrefs.GetInt("bikes");
        Bikes[PlayerPrefs.GetInt("bikes")].SetActive(true);
        StoreUpgradePanel.transform.GetChild(0).GetChild(PlayerPrefs.GetInt("bikes")).gameObject.SetActive(true);

        // Any stored value other than "true", including a missing key, selects the gravity
        // control. isControl starts from the saved value, so the first "control" toggle flips it.
        isControl = PlayerPrefs.GetString("control") == "true";
        Handle.interactable = (PlayerPrefs.GetString("control") == "true") ? true : false;
        Gravity.interactable = (PlayerPrefs.GetString("control") == "true") ? false : true;


        // A saved "true" shows ControlImage[1] and sets the accelerometer flag; anything else
        // shows ControlImage[0] and clears the flag.
        if (Handle.interactable)
        {
            ControlImage[0].SetActive(false);
            ControlImage[1].SetActive(true);
            isAcceleormeter = true;
        }
        else
        {
            ControlImage[0].SetActive(true);
            ControlImage[1].SetActive(false);
            isAcceleormeter = false;
        }

        // A missing "music" key reads as 0, so music is on by default. AudioListener.pause
        // silences every audio source at once.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            isMusic = true;
            musicButton.image.sprite = MusicOnOffSprite[0];
            AudioListener.pause = false;
        }
        else
        {
            isMusic = false;
            musicButton.image.sprite = MusicOnOffSprite[1];
            AudioListener.pause = true;
        }

        // levels runs now and again 0.1 s later. Invoke finds the method by its name string, so
        // renaming levels breaks the delayed call.
        levels();
        Invoke("levels", 0.1f);
        // hints loops forever until this GameObject is deactivated or the component is destroyed.
        StartCoroutine(hints());
    }

    private void Update()
    {
        //Back-Button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackPressOPerations();
        }
    }

    /// <summary>
    /// BackPressOPerations calls this by name through Invoke, 0.2 s after it opens the quit panel.
    /// </summary>
    void showQuitAds()
    {
        
        AdsManager.Instance.QuitAD();
    }

    /// <summary>
    /// Unlocks the buttons for levels 0 through the saved "levels" value, inclusive, and lights up
    /// stars from "star&lt;i&gt;". It then hides the star images of every button still locked.
    /// Example: "levels" = 16 unlocks all of page 0 plus page 1 children 0 and 1 (i = 15 and 16). A
    /// value of 30 or more makes GetChild throw on page 1.
    /// </summary>
    void levels()
    {
        for (int i = 0; i <= PlayerPrefs.GetInt("levels"); i++)
        {
            if (i < 15)
            {
                LevelChildSelctionPanel[0].transform.GetChild(i).GetComponent<Button>().interactable = true;
                print(i + " : " + PlayerPrefs.GetInt("star" + i));
                // Stars are cumulative. A stored 2 switches the first two star images to
                // LevelStarSprite[1] and leaves the third as it was.
                if (PlayerPrefs.GetInt("star" + i) >= 1)
                {
                    LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = LevelStarSprite[1];
                }
                if (PlayerPrefs.GetInt("star" + i) >= 2)
                {
                    LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = LevelStarSprite[1];
                }
                if (PlayerPrefs.GetInt("star" + i) >= 3)
                {
                    LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = LevelStarSprite[1];
                }
            }
            else
            {
                LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetComponent<Button>().interactable = true;
                print(i + " : " + PlayerPrefs.GetInt("star" + i));
                if (PlayerPrefs.GetInt("star" + i) >= 1)
                {
                    LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetChild(0).GetComponent<Image>().sprite = LevelStarSprite[1];
                }
                if (PlayerPrefs.GetInt("star" + i) >= 2)
                {
                    LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetChild(1).GetComponent<Image>().sprite = LevelStarSprite[1];
                }
                if (PlayerPrefs.GetInt("star" + i) >= 3)
                {
                    LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetChild(2).GetComponent<Image>().sprite = LevelStarSprite[1];
                }
            }
        }

        // This pass depends on the first pass having already set interactable. Buttons left
        // non-interactable by the scene have all three star images hidden.
        for (int i = 0; i < 15; i++)
        {
            if (!LevelChildSelctionPanel[0].transform.GetChild(i).GetComponent<Button>().interactable)
            {
                LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < 15; i++)
        {
            if (!LevelChildSelctionPanel[1].transform.GetChild(i).GetComponent<Button>().interactable)
            {
                LevelChildSelctionPanel[1].transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                LevelChildSelctionPanel[1].transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                LevelChildSelctionPanel[1].transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    //BUTTON-OPERATIONS
    public void shareBtnClicked()
    {
        SocialNetworks.ShareURL("Xtreme Trail Stunt Racing", "https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID");
    }
    public void moreBtnClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Placeholder%20Publisher&hl=en");
    }

    /// <summary>
    /// One handler for every menu button, dispatched on the string assigned to the button. isGarage
    /// is reset first and only the garage-related branches set it again; an unknown string does
    /// nothing beyond that reset.
    /// </summary>
    public void MainMenuButtons(string ButtonName)
    {
        isGarage = false;

        if (ButtonName == "career")
        {
            NewGamePanel.SetActive(false);
            LevelSelctionPanel.SetActive(true);
            backText.text = "LEVELS";
            AdsManager.Instance.showBanner();
        }
        else if (ButtonName == "garage")
        {
            isGarage = true;
            NewGamePanel.SetActive(false);
            garagePanel.SetActive(true);
            backText.text = "GARAGE";
            AdsManager.Instance.hideBanner();
            AdsManager.Instance.hideLargeNativeAd();

        }
        else if (ButtonName == "setting")
        {
            NewGamePanel.SetActive(false);
            settingPanel.SetActive(true);
            AdsManager.Instance.showBanner();
            AdsManager.Instance.showNativeAds("large");
            backText.text = "Setting";
        }
        else if (ButtonName == "music")
        {
            isMusic = !isMusic;
            if (isMusic)
            {
                PlayerPrefs.SetInt("music", 0);
                musicButton.image.sprite = MusicOnOffSprite[0];
                AudioListener.pause = false;
            }
            else
            {

                PlayerPrefs.SetInt("music", 1);
                musicButton.image.sprite = MusicOnOffSprite[1];
                AudioListener.pause = true;
            }
        }
        else if (ButtonName == "Lback")
        {
            // Swaps the two level pages. If neither page is active, nothing changes.
            if (LevelChildSelctionPanel[0].activeSelf)
            {
                LevelChildSelctionPanel[0].SetActive(false);
                LevelChildSelctionPanel[1].SetActive(true);
            }
            else if (LevelChildSelctionPanel[1].activeSelf)
            {
                LevelChildSelctionPanel[0].SetActive(true);
                LevelChildSelctionPanel[1].SetActive(false);
            }
        }
        else if (ButtonName == "back")
        {
            BackPressOPerations();
        }
        else if (ButtonName == "control")
        {
            // The new value is saved as "true" or "false", the same strings Start compares
            // against, so the choice is restored on the next launch.
            isControl = !isControl;
            Handle.interactable = isControl ?  true : false;
            Gravity.interactable = isControl ? false : true;

            PlayerPrefs.SetString("control", (isControl) ? "true" : "false");

            if (Handle.interactable)
            {
                ControlImage[0].SetActive(false);
                ControlImage[1].SetActive(true);
                isAcceleormeter = true;
            }
            else
            {
                ControlImage[0].SetActive(true);
                ControlImage[1].SetActive(false);
                isAcceleormeter = false;

            }
        }
        else if (ButtonName == "nextB")
        {
            // Every bike model and every store card is hidden first, so exactly one of each is
            // visible after the index moves. The store's first child must have at least as many
            // children as Bikes.
            foreach (var bike in Bikes)
            {
                bike.SetActive(false);
            }

            foreach (Transform bikeStore in StoreUpgradePanel.transform.GetChild(0))
            {
                bikeStore.gameObject.SetActive(false);
            }

            isGarage = true;

            bikeIndex++;
            // Wraps forward: with 3 bikes, index 2 becomes 0.
            if (bikeIndex > (Bikes.Length - 1))
            {
                bikeIndex = 0;
            }

            //Bike-StoreUI
            Bikes[bikeIndex].SetActive(true);
            StoreUpgradePanel.transform.GetChild(0).GetChild(bikeIndex).gameObject.SetActive(true);

            // A bike not stored as owned (any value other than 1) disables the child 3 button and
            // shows child 4 with the price bikeIndex * 5000; for example, bike 2 shows 10000. An
            // owned bike enables child 3 and hides the price.
            if (PlayerPrefs.GetInt("bike" + bikeIndex) != 1)
            {
                StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = false;
                StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(true);
                StoreUpgradePanel.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (bikeIndex * 5000) + string.Empty;
            }
            else
            {
                StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = true;
                StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(false);
            }
        }
        else if (ButtonName == "prevB")
        {
            foreach (var bike in Bikes)
            {
                bike.SetActive(false);
            }
            foreach (Transform bikeStore in StoreUpgradePanel.transform.GetChild(0))
            {
                bikeStore.gameObject.SetActive(false);
            }
            isGarage = true;


            bikeIndex--;
            // Wraps backward: index 0 becomes Bikes.Length - 1.
            if (bikeIndex < 0)
            {
                bikeIndex = Bikes.Length - 1;
            }

            //Bike-StoreUI
            Bikes[bikeIndex].SetActive(true);
            StoreUpgradePanel.transform.GetChild(0).GetChild(bikeIndex).gameObject.SetActive(true);

            if (PlayerPrefs.GetInt("bike" + bikeIndex) != 1)
            {
                StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = false;
                StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(true);
                StoreUpgradePanel.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (bikeIndex * 5000) + string.Empty;
            }
            else
            {
                StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = true;
                StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(false);
            }
        }
        else if (ButtonName == "select")
        {
            StoreUpgradePanel.SetActive(false);
            NewGamePanel.SetActive(true);
            // Saves the garage cursor as the current bike. Lives are 2 for bike 0, 4 for bike 1
            // and 8 for any other, plus ReusableLives; bike 2 with 3 saved lives gives 11.
            PlayerPrefs.SetInt("bikes", bikeIndex);
            CurrentBike = bikeIndex;
            Currentlives = bikeIndex == 0 ? 2 : (bikeIndex == 1 ? 4 : 8);
            Currentlives = Currentlives + ReusableLives;
        }
        else if (ButtonName == "sound")
        {
            BackPressOPerations();
        }
        else if (ButtonName == "purchase")
        {
            isGarage = true;
            print(bikeIndex + ":" + (bikeIndex * 5000));
            // The price is bikeIndex * 5000. With bike 1 and 6000 coins the purchase succeeds and
            // leaves 1000; with 4000 coins it fails. On success, ownership and the new balance are
            // written and the price button is hidden.
            if (PlayerPrefs.GetInt("coins") >= (bikeIndex * 5000))
            {
                StoreUpgradePanel.transform.GetChild(4).gameObject.SetActive(false);
                StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = true;
                PlayerPrefs.SetInt("bike" + bikeIndex, 1);
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - (bikeIndex * 5000));
                coinsText.text = PlayerPrefs.GetInt("coins").ToString();

            }
            else
            {
                // On failure, the show coroutine (started by name) displays LockedText for 1 s,
                // and HideCoins hides store child 5 again after 1 s.
                StartCoroutine("show");
                StoreUpgradePanel.transform.GetChild(5).gameObject.SetActive(true);
                Invoke("HideCoins", 1f);
            }
        }
        else if (ButtonName == "quit")
        {
            NewGamePanel.SetActive(false);
            QuitPanel.SetActive(true);
        }
        else if (ButtonName == "quitYes")
        {
            Application.Quit();
        }
        else if (ButtonName == "close")
        {
            // Hides NewGamePanel child 10, the same panel that rewardFail shows.
            NewGamePanel.transform.GetChild(10).gameObject.SetActive(false);
        }
        else if (ButtonName == "reward")
        {
            // The ad call is not awaited. rewardCoins checks the "GetReward" flag once, 1 s later.
            AdsManager.Instance.ShowUnityRewardAndAppLovinReward();
            Invoke("rewardCoins", 1f);
        }
        else if (ButtonName == "rateUs")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID");
        }
    }

    IEnumerator show()
    {
        LockedText.SetActive(true);
        yield return new WaitForSeconds(1f);
        LockedText.SetActive(false);
    }

    public void rewardCoins()
    {
        // The flag is cleared and saved before the 100 coins are added, so one granted reward pays
        // out once.
        if (PlayerPrefs.GetString("GetReward").Equals("true"))
        {
            PlayerPrefs.SetString("GetReward", "false");
            PlayerPrefs.Save();
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 100);
            coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        }
    }

    public void rewardFail()
    {     
        NewGamePanel.transform.GetChild(10).gameObject.SetActive(true);
    }

    /// <summary>
    /// Reloads the saved lives into both the label and ReusableLives; a missing key reads as 0 for
    /// both.
    /// </summary>
    public void SetLives()
    {
        LivesText.text = PlayerPrefs.GetInt("lives") + " Lives";
        ReusableLives = PlayerPrefs.GetInt("lives", 0);
    }

    /// <summary>
    /// Invoked by name 1 s after a failed purchase.
    /// </summary>
    private void HideCoins()
    {
        StoreUpgradePanel.transform.GetChild(5).gameObject.SetActive(false);
    }

    /// <summary>
    /// Lives are rebuilt from bikeIndex, which Start takes from the stored "bikes" value and the
    /// garage arrows change. Both branches load the next scene index.
    /// </summary>
    public void LevelSelection(int levelNum)
    {
        // isAdmobinMenu decides whether an interstitial is requested on every level pick or only
        // once while the app runs, through MenuBool.
        if (!GamePlayDesign.isAdmobinMenu)
        {
            CurrentLevel = levelNum;
            // Loads the scene right after the current one in build order, so the gameplay scene
            // must follow the menu scene.
            Application.LoadLevelAsync(Application.loadedLevel + 1);
            LoadingPanel.SetActive(true);

            // Same lives rule as "select": bike 1 with 2 saved lives gives 6.
            Currentlives = bikeIndex == 0 ? 2 : (bikeIndex == 1 ? 4 : 8);
            Currentlives = Currentlives + ReusableLives;

            if (MenuBool)
            {
                MenuBool = false;
                Debug.Log("MenuAd");
                AdsManager.Instance.ShowInterstitail();
            }
        }
        else
        {
            CurrentLevel = levelNum;
            Application.LoadLevelAsync(Application.loadedLevel + 1);
            LoadingPanel.SetActive(true);
            Currentlives = bikeIndex == 0 ? 2 : (bikeIndex == 1 ? 4 : 8);
            Currentlives = Currentlives + ReusableLives;

            Debug.Log("AdShowed");
            AdsManager.Instance.ShowInterstitail();
        }
        // The banner is hidden in both branches before the next scene takes over.
        AdsManager.Instance.hideBanner();
    }

    /// <summary>
    /// Back navigation. Panels are checked in a fixed order and only the first active one is
    /// handled. The title panel opens the quit panel, the store returns to the level list, and the
    /// other panels return to the title. If no listed panel is active, nothing happens.
    /// </summary>
    private void BackPressOPerations()
    {
        if (NewGamePanel.activeSelf)
        {
            NewGamePanel.SetActive(false);
            QuitPanel.SetActive(true);

            AdsManager.Instance.showBanner();
            AdsManager.Instance.showNativeAds("large");
            // The quit ad is requested 0.2 s after the banner and native ad requests.
            Invoke("showQuitAds", 0.2f);
        }
        else if (garagePanel.activeSelf)
        {
            garagePanel.SetActive(false);
            NewGamePanel.SetActive(true);
            backText.text = string.Empty;
        }
        else if (LevelSelctionPanel.activeSelf)
        {
            LevelSelctionPanel.SetActive(false);
            NewGamePanel.SetActive(true);
            backText.text = string.Empty;
            AdsManager.Instance.hideBanner();
        }
        else if (StoreUpgradePanel.activeSelf)
        {
            StoreUpgradePanel.SetActive(false);
            LevelSelctionPanel.SetActive(true);
            backText.text = "LEVELS";
            AdsManager.Instance.showBanner();
        }
        else if (QuitPanel.activeSelf)
        {
            QuitPanel.SetActive(false);
            NewGamePanel.SetActive(true);
            AdsManager.Instance.hideBanner();
            AdsManager.Instance.hideLargeNativeAd();
        }
        else if (settingPanel.activeSelf)
        {
            settingPanel.SetActive(false);
            backText.text = string.Empty;
            NewGamePanel.SetActive(true);
            AdsManager.Instance.hideBanner();
            AdsManager.Instance.hideLargeNativeAd();
        }
    }

    IEnumerator hints()
    {
        while (true)
        {
            // The int Range upper bound is exclusive, so every hint can be drawn. temp must not be
            // empty.
            int i = Random.Range(0, temp.Length);
            hintsText.text = temp[i];
            // Shows a new random hint every 3 s.
            yield return new WaitForSeconds(3f);
        }
    }
}
