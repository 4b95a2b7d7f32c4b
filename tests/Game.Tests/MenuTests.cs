/*
 * Checks the main menu scene through text commands that name a scene object and a method, with
 * "wait" steps letting game time pass. Each call to Do returns the screen as indented "Name: TEXT"
 * lines, while `screen` and `log` hold the latest screen and the calls recorded so far. Screen
 * switches appear only after a fade, so most steps add "wait 1.1" before reading the new screen.
 * Saved values are read back through PlayerPrefs. Store payments complete only after
 * AdsManager.Instance.StorePays is set to true.
 */
using System;
using System.Collections;
using System.Reflection;
using FPSWeapons;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Runs on a fresh start with nothing done: 100 cash, 10 gold, looping menu music and the
        /// banner, and no remove-ads offer on a first visit.
        /// </summary>
        [Fact]
        public void Start_ShowsTheMainMenuWithStartingBalancesMusicAndBanner()
        {
            Assert.Contains("  MainScreen: MAIN MENU\n", screen);
            Assert.Contains("  Cash: 100\n", screen);
            Assert.Contains("  Gold: 10\n", screen);
            Assert.Contains("Music plays MainMenu (loop)", log.ToString());
            Assert.Contains("AdsManager.ShowBanner()", log.ToString());
            Assert.DoesNotContain("ShowRemoveAdsPopUp", log.ToString());
        }

        [Fact]
        public void Commands_NamingNoObjectOrMethod_PrintOneErrorLine()
        {
            // An unknown object or method yields one error line in place of the screen, and the
            // next wait still shows the balances, so the game keeps running.
            Assert.Equal("error: no object Nobody\n", Do("Nobody SetActive true"));
            Assert.Equal("error: MainMenuController has no method Fly\n", Do("MainMenuController Fly"));
            Assert.Contains("Cash: 100", Do("wait 0.1"));
        }

        [Fact]
        public void Screens_ChangeAfterTheFade_BackReturns_AndExitYesQuits()
        {
            // The click alone leaves MAIN MENU showing, and only after the 1.1 s wait has the
            // store replaced it, so a check made too early reads the old screen.
            Do("MainMenuController OnNewGameButtonClick");
            Assert.Contains("MainScreen: MAIN MENU", screen);
            Assert.Contains("StoreScreen: STORE", Do("wait 1.1"));
            Assert.DoesNotContain("MainScreen", screen);
            // A quick second click waits for one switch only, so Back still returns.
            Assert.Contains("MissionsScreen: MISSIONS", Do("MainMenuController OnMissionButtonClick", "wait 0.5", "MainMenuController OnMissionButtonClick", "wait 1.1"));
            // Back from Missions lands on Store, the screen shown before the double click.
            Assert.Contains("StoreScreen: STORE", Do("MainMenuController OnBackButtonClick", "wait 1.1"));
            Assert.Contains("MoreGamesScreen: MORE GAMES", Do("MainMenuController OnMoreGameClick", "wait 1.1"));
            Assert.Contains("MainScreen: MAIN MENU", Do("MainMenuController OnMenuButtonClick", "wait 1.1"));
            // Back from the main menu, reached through the menu button, opens the exit prompt with
            // its YES button instead of another screen.
            Do("MainMenuController OnBackButtonClick", "wait 1.1");
            Assert.Contains("ExitScreen: EXIT GAME?\n  ExitYes: YES", screen);
            // Quitting is seen only through Application.quitting, and the handler is removed right
            // after the click so later quits cannot set this test's flag.
            bool quit = false;
            Action onQuit = () => quit = true;
            Application.quitting += onQuit;
            Do("MainMenuController OnExitYesButtonClick");
            Application.quitting -= onQuit;
            Assert.True(quit);
        }

        [Fact]
        public void Settings_SlidersStoreTheVolumes_AndLinksOpenTheirAddress()
        {
            Assert.Contains("SettingsScreen: SETTINGS", Do("MainMenuController OnSetingsButtonClick", "wait 1.1"));
            // The sliders are set first and the change handlers are called afterwards, as a
            // player's drag would raise them, so the handlers have the new values to read and
            // save.
            Do("SoundSlider set_value 0.25", "MainMenuController OnSoundVolumeChange", "MusicSlider set_value 0.5", "MainMenuController OnMusicVolumeChange");
            // Each volume persists under its own key, and the music volume also reaches the Music
            // source at once.
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundVolume"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
            Assert.Equal(0.5f, Get<AudioSource>("Music").volume);
            Do("MainMenuController OnRateUsButtonClick", "MainMenuController NewsAndUpdates");
            // The rating link is built from Application.identifier, so the check follows whatever
            // app id the build carries.
            Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=" + Application.identifier, log.ToString());
            Assert.Contains("Application.OpenURL http://www.studio.example/", log.ToString());
        }

        [Fact]
        public void InfoPanel_OpensAndCloses()
        {
            // The info panel is driven only by the Animator's Open flag: OpenMenuPanel sets it
            // true and CloseMenuPanel sets it false.
            Animator info = Get<Animator>("InfoPanel");
            Do("MainMenuController OpenMenuPanel");
            Assert.True(info.GetBool("Open"));
            Do("MainMenuController CloseMenuPanel");
            Assert.False(info.GetBool("Open"));
        }

        [Fact]
        public void Video_PaysFiveGold_AndRemoveAdsIsBoughtOnlyWhenPaid()
        {
            // One watched video adds 5 gold to the starting 10, which gives 15.
            Assert.Contains("Gold: 15", Do("MainMenuController OnWatchVideoClick"));
            // With StorePays still false, the purchase leaves RemoveAds unsaved, and the same call
            // saves "true" only once the store pays.
            Do("MainMenuController PurchaseInApp remove_ads");
            Assert.Equal("", PlayerPrefs.GetString("RemoveAds"));
            AdsManager.Instance.StorePays = true;
            Do("MainMenuController PurchaseInApp remove_ads");
            Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        }

        [Fact]
        public void RemoveAdsOffer_ComesOnALaterVisit_UnlessBought()
        {
            // A counter of 2 before the menu loads again makes the offer show and resets the
            // counter to 0. The reload must also leave a single SoundController.
            PlayerPrefs.SetInt("RemoveAdsPopUp", 2);
            Do("LoadingScreen Level 0", "wait 0.1");
            Assert.Contains("AdsManager.ShowRemoveAdsPopUp()", log.ToString());
            Assert.Equal(0, PlayerPrefs.GetInt("RemoveAdsPopUp"));
            Assert.Single(Object.FindObjectsOfType<SoundController>());
            // The counter is the same, but with RemoveAds bought the menu still loads and the
            // offer is skipped. The log is cleared first so that only this visit's calls are
            // searched.
            PlayerPrefs.SetInt("RemoveAdsPopUp", 2);
            PlayerPrefs.SetString("RemoveAds", "true");
            log.GetStringBuilder().Clear();
            Do("LoadingScreen Level 0", "wait 0.1");
            Assert.Contains("MainScreen: MAIN MENU", screen);
            Assert.DoesNotContain("ShowRemoveAdsPopUp", log.ToString());
        }

        [Fact]
        public void Missions_ShowCountsLocksAndPopUps_AndPlayLoadsMapTwo()
        {
            // A resting place that the pop-up's fly-in from Mission1 misses by rounding.
            Obj("MissionPopUp").transform.position = new Vector3(0.1f, 0, 0);
            // Mission1 sits 10 units away, so the pop-up has a real distance to fly in from.
            Obj("Mission1").transform.position = new Vector3(10, 0, 0);
            Do("MainMenuController OnMissionButtonClick", "wait 1.1");
            // With nothing unlocked yet, set one counts 1 of 15 and set two reads Locked.
            Assert.Contains("SetOneCount: 01/15\n  SetTwoCount: Locked", screen);
            // A locked mission still opens the pop-up, titled LOCKED and without a PLAY button.
            Do("MissionSetOne SetActive true", "Mission2 OpenMission");
            Assert.Contains("Mission1: Mission :1\n  Mission2: Locked", screen);
            Assert.Contains("PopUpTitle: LOCKED", screen);
            Assert.DoesNotContain("PlayButton", screen);
            Assert.Contains("PopUpTitle: MISSION :1", Do("Mission1 OpenMission"));
            Assert.Contains("PlayButton: PLAY", screen);
            Do("wait 1");
            // After one second the pop-up ends at full scale even though its position misses by
            // rounding. MissionSelection also has no routines left, read by reflection from
            // MonoBehaviour's non-public routines field, so the fly-in ends instead of running on.
            Assert.Equal(Vector3.one, Obj("MissionPopUp").transform.localScale);
            Assert.Empty((IList)typeof(MonoBehaviour).GetField("routines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<MissionSelection>()));
            // Play shows LOADING at once and saves mission 1 as current. The next short wait
            // removes the menu and loads the map whose handler is named Map2.
            Assert.Contains("LoadingScreen: LOADING", Do("MissionSelection OnPlayButtonClick"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentMission"));
            Do("wait 0.1");
            Assert.Null(Object.FindObjectOfType<MainMenuController>());
            Assert.Equal("Map2", Object.FindObjectOfType<MissionHandler>().name);
        }

        [Fact]
        public void Missions_AboveFifteenUnlocked_OpenTheSecondSet()
        {
            // With 22 unlocked, set one is full at 15/15 and set two gets 22 − 15 = 7, padded to
            // 07. Mission 22 opens while 23 stays locked.
            PlayerPrefs.SetInt("UnlockedMission", 22);
            Do("MainMenuController OnMissionButtonClick", "wait 1.1");
            Assert.Contains("SetOneCount: 15/15\n  SetTwoCount: 07/15", screen);
            Assert.Contains("Mission22: Mission :22\n  Mission23: Locked", Do("MissionSetTwo SetActive true"));
        }
    }
}
