/*
 * Tests of a running mission, each starting from the fresh game that GameTest builds and entering
 * mission 1 through PlayMission. Checks fall into four kinds: the captured console log, where the
 * stub AudioSource and AdsManager write "name plays clip (loop)" and "AdsManager.Call(args)"
 * lines; the returned screen text; PlayerPrefs; and component fields read straight from the
 * hierarchy. Game time moves only while timeScale is above 0, so waits during a pause leave
 * coroutines and timers held.
 */
using FPSWeapons;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class GameplayTests : GameTest
    {
        [Fact]
        public void Playing_StartsTheHudMusicAndFirstPopUp_AndCountsTheVisit()
        {
            PlayMission(1);
            Assert.Contains("Music plays GamePlay (loop)", log.ToString());
            Assert.Contains("AdsManager.HideBanner()", log.ToString());
            Assert.Equal(2, PlayerPrefs.GetInt("RemoveAdsPopUp"));
            Assert.Contains("FPSHUD: FPS HUD", screen);
            Assert.DoesNotContain("KillCount", screen);
            Assert.Equal(1f, Get<Image>("CrossHair").color.r);
            // The two waits bracket the pick-weapon pop-up. It is still closed 1.3 s after
            // PlayMission's own 0.1 s wait, and open 0.3 s later.
            Assert.DoesNotContain("PopUpTitle", Do("wait 1.3"));
            Assert.Contains("PopUpTitle: Pick Weapon\n  PopUpButton: WEAPON\n  PickWeapon: PICKWEAPON", Do("wait 0.3"));
        }

        [Fact]
        public void IconAnimation_EndsOnATargetMissedByRounding_AndRestoresTheIcon()
        {
            PlayMission(1);
            Vector3 rest = Obj("Icon").transform.position;
            // Vector3 equality is exact, so the position check after the wait fails if the icon
            // ends on a Lerp result that rounding leaves off its rest point.
            GameController.Instance.uiController.IconAnimation(new Vector3(10, 0, 0), new Vector3(0.1f, 0, 0), 2);
            Assert.Equal("Pistol", Get<Image>("Icon").sprite.name);
            Do("wait 1");
            Assert.Equal(rest, Obj("Icon").transform.position);
            Assert.Equal("EmptyHand", Get<Image>("Icon").sprite.name);
        }

        [Fact]
        public void HudButtons_SetThePlayerSettings()
        {
            PlayMission(1);
            // Fire and jump take the pressed state as an argument. Aim has none, and its second
            // call below clears it.
            Do("UIController OnFire1Button true", "UIController OnJumpButton true", "UIController OnCrouchButton", "UIController OnAimButton");
            GameController.PlayerSettings settings = GameController.Instance.playerSettings;
            Assert.True(settings.fire1 && settings.jump && settings.crouch && settings.aim);
            Do("UIController OnAimButton", "UIController OnFire1Button false");
            Assert.False(settings.aim || settings.fire1);
        }

        [Fact]
        public void Pause_StopsTime_AndResumeAppliesTheSliders()
        {
            // Set before the mission starts, so the pause slider must show this stored value
            // rather than a default.
            PlayerPrefs.SetFloat("Sensitivity", 0.7f);
            PlayMission(1);
            Assert.Contains("Pause: PAUSED", Do("UIController OnPausedButtonClick"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0.7f, Get<Slider>("SensitivitySlider").value);
            Assert.Equal(1f, Get<Slider>("MusicSlider").value);
            // With timeScale at 0 each frame adds no game time, so three waited seconds bring the
            // pending pop-up no closer.
            Assert.DoesNotContain("PopUpTitle", Do("wait 3"));
            Do("MusicSlider set_value 0.3", "Pause OnResumeButtonClick");
            Assert.DoesNotContain("Pause: PAUSED", screen);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"));
            // Pause came 0.1 s into the mission, so at most 1.6 s of the pop-up's delay can
            // remain; a wait of 1.6 s reaches it.
            Assert.Contains("PopUpTitle: Pick Weapon", Do("wait 1.6"));
        }

        [Fact]
        public void Pause_ReplayLoadsTheMissionAgain_AndHomeLoadsTheMenu()
        {
            PlayMission(1);
            GameController first = GameController.Instance;
            Assert.Contains("Loading: LOADING", Do("UIController OnPausedButtonClick", "Pause OnReplayButtonClick"));
            // A scene load takes effect only at the start of the next frame, so the new
            // GameController appears only after this wait.
            Do("wait 0.1");
            Assert.NotSame(first, GameController.Instance);
            Assert.Equal("Map2", Object.FindObjectOfType<MissionHandler>().name);
            Do("UIController OnPausedButtonClick", "Pause OnHomeButtonClick", "wait 0.1");
            Assert.Contains("MainScreen: MAIN MENU", screen);
            // Home must undo the pause's timeScale of 0.
            Assert.Equal(1f, Time.timeScale);
            // FindObjectOfType searches only live objects in the hierarchy, so null means the
            // mission's controller was destroyed by the menu's Single load.
            Assert.Null(Object.FindObjectOfType<GameController>());
        }

        [Fact]
        public void Inventory_OpensAndCloses_AndAChosenWeaponShowsItsIconAndHidesTheHint()
        {
            PlayMission(1);
            Animator panel = Get<Animator>("InventoryPanel");
            Do("UIController OnInventoryButtonClick");
            Assert.True(panel.GetBool("Open"));
            Assert.Contains("WeaponHint: PICK A WEAPON FIRST", Do("UIController ShowWeaponIndicator"));
            Do("UIController SwitchWeapon 2");
            Assert.False(panel.GetBool("Open"));
            Assert.Equal("Pistol", Get<Image>("Icon").sprite.name);
            Assert.DoesNotContain("WeaponHint", screen);
        }

        [Fact]
        public void Shield_TurnsOnMagicModeWithACountdown_UntilItRunsOut()
        {
            PlayMission(1);
            // The countdown reads 01 after 0.1 s of a 1.5 s shield.
            Assert.Contains("ShieldTime: 00 : 01", Do("UIController ActivePlayerShield 1.5", "wait 0.1"));
            Assert.Equal(playercontroller.DamageType.MagicMode, GameController.Instance.playerController.damageType);
            // About 1.4 s of the first shield remain. Magic mode still holding after 1.6 s shows
            // that the new second is added to the remainder (1.4 + 1 = 2.4 s). A restart at 1 s,
            // or an ignored call, would have ended it by then.
            Do("UIController ActivePlayerShield 1", "wait 1.6");
            Assert.Equal(playercontroller.DamageType.MagicMode, GameController.Instance.playerController.damageType);
            Assert.DoesNotContain("ShieldTime", Do("wait 1"));
            Assert.Equal(playercontroller.DamageType.Normal, GameController.Instance.playerController.damageType);
        }

        [Fact]
        public void Boundary_FailsTheMission_OnceOnly()
        {
            PlayMission(1);
            Do("Player OnTriggerEnter Boundary");
            Assert.Contains("GameFail: MISSION FAILED\n  FailMessage: Don't go out side the boundry line", screen);
            Assert.True(GameController.Instance.isGameOver);
            Do("Player OnTriggerEnter Boundary");
            // Counts whole log lines, so a second trigger after game over must not call OnGameFail
            // again.
            Assert.Single(log.ToString().Split('\n'), line => line == "AdsManager.OnGameFail()");
        }
    }
}
