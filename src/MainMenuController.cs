/*
 * Drives the main menu, which keeps a list of screen objects with one shown at a time. Button
 * clicks switch screens after a one-second delay, and the screen being left is remembered so the
 * back button can return to it. Start fills the volume sliders and the currency texts from
 * SoundController and PlayerPrefs, and decides whether to show the remove-ads pop-up. Cash and
 * gold live in PlayerPrefs and change only by adding a delta, which also refreshes their text.
 * Mission loading, rewarded videos and purchases go through AdsManager, with a handler subscribed
 * before each request.
 */
using FPSWeapons;
using Generic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Lazy singleton. The first read of Instance searches the scene and caches the result; while
    /// none is found it stays null, and the next read searches again.
    /// </summary>
    private static MainMenuController _instance;
    public static MainMenuController Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = GameObject.FindObjectOfType<MainMenuController>();
            }
            return _instance;
        }
    }
    [HideInInspector]
    public MissionSelection missionSelection;
    [Header("Unlock All")]
    public bool unlockAll;

    /// <summary>
    /// Indexed by the screen numbers the handlers pass: 1 for the menu button, 2 for missions, 3
    /// for new game and store, 4 for loading, 5 for more games, 6 for settings, and 0 for the exit
    /// button.
    /// </summary>
    public List<GameObject> screens;
    /// <summary>
    /// Starts at 1, so the screen at index 1 is treated as the one open when the scene starts.
    /// </summary>
    private int currentIndex = 1;
    /// <summary>
    /// Holds one step of history only, because each switch overwrites it with the screen being
    /// left.
    /// </summary>
    private int previousIndex;

    public Slider soundSlider;
    public Slider musicSlider;
    public GameObject infoPanel;
    private Animator infoAnim;

    public Text cashText;
    public Text goldText;

    [SerializeField]
    private List<Image> buttonHoverImage;
    [SerializeField]
    private Sprite hoverSprite;
    [SerializeField]
    private Sprite normalSprite;
    // Use this for initialization
    private void Start()
    {
        SoundController.Instance.ClearSoundList();
        soundSlider.value = SoundController.Instance.soundVolume;
        musicSlider.value = SoundController.Instance.musicVolume;
        SoundController.Instance.PlayMusic(SoundController.SoundType.MainMenu);
        // Adding zero writes the stored totals back and shows them; on a first run these are the
        // defaults of 100 cash and 10 gold.
        SetTotalCash(0);
        SetTotalGold(0);
        AdsManager.Instance.ShowBanner();
        AdsManager.Instance.SetCanvas(gameObject);
        if (unlockAll)
        {
            UnlockAllLevels();

        }


        AdsManager.Instance.ShowBanner();
        AdsManager.Instance.SetEvent("Main Menu..");

        // The remove-ads purchase handler stores "true" here, which skips the pop-up entirely.
        if (!PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            // With no stored count the default of 1 shows nothing. At 2 or more the pop-up shows
            // and the count resets to 0.
            if (PlayerPrefs.GetInt("RemoveAdsPopUp", 1) >= 2)
            {
                AdsManager.Instance.ShowRemoveAdsPopUp();
                PlayerPrefs.SetInt("RemoveAdsPopUp", 0);
            }
        }

    }
    private void UnlockAllLevels()
    {
        // Thirty unlocked covers both sets of 15 in MissionSelection. Cash is added, not set, so
        // each Start with unlockAll raises it by another 90000.
        PlayerPrefs.SetInt("UnlockedMission", 30);
        SetTotalCash(90000);
    }

    /// <summary>
    /// Switches at once, with no click sound and no delay, so the loading screen appears before the
    /// scene load begins.
    /// </summary>
    public void OpenScreen(int index, bool isWait)
    {
        if (currentIndex.Equals(index))
        {
            return;
        }
        // If the older screen is still active it is turned off as well, so only one screen stays
        // visible.
        if (screens[previousIndex].activeInHierarchy)
        {
            screens[previousIndex].SetActive(false);
        }
        screens[currentIndex].SetActive(false);
        // Must come before currentIndex is overwritten, or the screen being left would be lost.
        previousIndex = currentIndex;
        currentIndex = index;
        screens[currentIndex].SetActive(true);

        ChangeHover(currentIndex);

    }
    public void OpenScreen(int index)
    {
        if (currentIndex.Equals(index))
        {
            return;
        }
        SoundController.Instance.PlaySound(SoundController.SoundType.Click);
        // Started by name so that a quick second click stops the switch still waiting.
        StopCoroutine("ScreenChange");
        StartCoroutine("ScreenChange", index);
    }
    /// <summary>
    /// Waits one second of scaled time before swapping; each click handler calls
    /// ScreenFader.Instance.Fade just before OpenScreen.
    /// </summary>
    IEnumerator ScreenChange(int index)
    {
        yield return new WaitForSeconds(1);
        if (screens[previousIndex].activeInHierarchy)
        {
            screens[previousIndex].SetActive(false);
        }
        screens[currentIndex].SetActive(false);
        previousIndex = currentIndex;
        currentIndex = index;
        screens[currentIndex].SetActive(true);
        ChangeHover(currentIndex);
        StopCoroutine("ScreenChange");
    }
    public void OnBackButtonClick()
    {
        // From the menu, back goes to screen 0, the one the exit button opens. Elsewhere it
        // returns to previousIndex. For example, going from menu 1 to missions 2 leaves
        // previousIndex at 1. Back then opens 1 and sets previousIndex to 2, and a second back
        // from 1 opens 0.
        if (currentIndex.Equals(1))
        {
            previousIndex = 0;
            AdsManager.Instance.OnExitScreen();
        }

        ScreenFader.Instance.Fade();
        OpenScreen(previousIndex);

    }
    public void OnNewGameButtonClick()
    {
        ScreenFader.Instance.Fade();
        OpenScreen(3);
    }
    public void OnStoreButtonClick()
    {
        ScreenFader.Instance.Fade();
        OpenScreen(3);
    }
    public void OnMenuButtonClick()
    {
        ScreenFader.Instance.Fade();
        OpenScreen(1);
    }
    public void OnExitButtonClick()
    {
        ScreenFader.Instance.Fade();
        OpenScreen(0);
        AdsManager.Instance.OnExitScreen();
    }

    public void OnMissionButtonClick()
    {
        ScreenFader.Instance.Fade();
        OpenScreen(2);
    }

    public void OnLoadLevelAditive(int _currentMission)
    {
        AdsManager.Instance.OnLoading();
        AdsManager.Instance.SetEvent("Loading GamePlay");
        OpenScreen(4, false);
        screens[4].GetComponent<Loading>().Level(1);
        // Missions 16 and up load the scene at build index 3 and the rest load index 2, both added
        // on top of the menu scene.
        if (_currentMission > 15)
        {
            SceneManager.LoadScene(3, LoadSceneMode.Additive);
            return;
        }

        SceneManager.LoadScene(2, LoadSceneMode.Additive);
    }

    public void OnLoadLevel()
    {
        AdsManager.Instance.OnLoading();
        AdsManager.Instance.SetEvent("Loading GamePlay");
        OpenScreen(4, false);
        screens[4].GetComponent<Loading>().Level(1);
    }
    public void OnExitYesButtonClick()
    {
        AdsManager.Instance.OnExitScreen();
        Application.Quit();
    }
    public void OnMoreGameClick()
    {
        ScreenFader.Instance.Fade();
        OpenScreen(5);
        AdsManager.Instance.ShowBanner();
        AdsManager.Instance.SetEvent("More Games ..");
        AdsManager.Instance.OnMoreGames();
    }
    public void OnRateUsButtonClick()
    {
        SoundController.Instance.PlaySound(SoundController.SoundType.Click);
        // The store page address is built from Application.identifier, the app's own bundle id.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void OnSetingsButtonClick()
    {
        ScreenFader.Instance.Fade();
        OpenScreen(6);
        AdsManager.Instance.OnSettingsScreen();
    }
    public void OnSoundVolumeChange()
    {
        SoundController.Instance.SetSoundVolume(soundSlider.value);
    }
    public void OnMusicVolumeChange()
    {
        SoundController.Instance.SetMusicVolume(musicSlider.value);
    }
    public void GooglePlayGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Developer&hl=en");
    }
    public void HelpCenter()
    {
        Application.OpenURL("http://www.studio.example/");
    }
    public void NewsAndUpdates()
    {
        HelpCenter();
    }

    public void OnShareButtonClick()
    {
        
    }

    public void OnWatchVideoClick()
    {
        SoundController.Instance.PlaySound(SoundController.SoundType.Click);
        // Subscribes before the request so the result is caught; WatchVideoReward removes itself
        // afterwards.
        AdsManager.Instance.OnRewardedVideoCallBack += WatchVideoReward;
        AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Gold, 5);
    }
    void WatchVideoReward(RewardVideoResults result, RewardType type, int ammount)
    {
        // Only a Completed result pays out, and the amount is added as a delta to the matching
        // currency.
        if (result.Equals(RewardVideoResults.Completed))
        {
            if (type.Equals(RewardType.Gold))
            {
                SetTotalGold(ammount);
            }
            else if (type.Equals(RewardType.Cash))
            {
                SetTotalCash(ammount);
            }
            var lParams = new Dictionary<string, object>();
            lParams.Add(type.ToString(), ammount);
            AdsManager.Instance.SetEventWithParam("watch Video", lParams);
        }
        // Runs for every result, so a skipped or failed video also detaches the handler.
        AdsManager.Instance.OnRewardedVideoCallBack -= WatchVideoReward;
    }

    public void OpenMenuPanel()
    {
        // The Animator is fetched on first use, and the "Open" check keeps repeated clicks from
        // logging the event again.
        if (!infoAnim)
        {
            infoAnim = infoPanel.GetComponent<Animator>();
        }
        if (!infoAnim.GetBool("Open"))
        {
            infoAnim.SetBool("Open", true);
            AdsManager.Instance.SetEvent("settings");
            AdsManager.Instance.OnSettingsScreen();
        }
    }
    public void CloseMenuPanel()
    {
        if (!infoAnim)
        {
            infoAnim = infoPanel.GetComponent<Animator>();
        }
        if (infoAnim.GetBool("Open"))
        {
            infoAnim.SetBool("Open", false);
        }
    }
    public int GetTotalCash()
    {
        return PlayerPrefs.GetInt("TotalCash", 100);
    }
    /// <summary>
    /// Takes a change, not a total. With 100 stored, SetTotalCash(250) saves 350 and shows "350"; a
    /// negative value subtracts.
    /// </summary>
    public void SetTotalCash(int cash)
    {
        int lCashTemp = GetTotalCash() + cash;
        PlayerPrefs.SetInt("TotalCash", lCashTemp);
        cashText.text = lCashTemp.ToString();
    }
    public int GetTotalGold()
    {
        return PlayerPrefs.GetInt("TotalGold", 10);
    }
    public void SetTotalGold(int gold)
    {
        int lGoldTemp = GetTotalGold() + gold;
        PlayerPrefs.SetInt("TotalGold", lGoldTemp);

        goldText.text = lGoldTemp.ToString();

    }
    private void ChangeHover(int id)
    {
        MonoBehaviour.print(id);
        // Null entries in the list are skipped, and every image other than the one at id gets the
        // normal sprite.
        for (int i = 0; i < buttonHoverImage.Count; i++)
        {
            if (i == id && buttonHoverImage[i])
            {
                buttonHoverImage[i].sprite = hoverSprite;
                MonoBehaviour.print("here");
            }
            else if (buttonHoverImage[i])
            {
                buttonHoverImage[i].sprite = normalSprite;
            }
        }
    }
    public void PurchaseInApp(string sku)
    {
        // Subscribes before the purchase call so the result reaches Instance_OnItemPurchased.
        AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
        AdsManager.Instance.PurchaseProduct(sku);
    }

    private void Instance_OnItemPurchased(bool _result, string _productID)
    {
        if (_result)
        {
            // Any successful product id sets this flag, which Start reads to skip the remove-ads
            // pop-up.
            PlayerPrefs.SetString("RemoveAds", "true");

            var lParams = new Dictionary<string, object>();
            lParams.Add("Remove ads purchased", 1);
            AdsManager.Instance.SetEventWithParam("REMOVE ADS", lParams);
        }
        Debug.Log("Purchaed " + _productID);
    }


}
