/*
 * Plays the early missions on their maps through text commands. Each mission's pop-up appears
 * after about 1.5 s, its yes button starts the mission, and trigger or kill commands finish it.
 * PickUpNext and KillEnemyWaves replay one pick-up mission and the enemy wave, so later tests can
 * reach the helicopter and the end. Shadow objects mark the spots where pick-ups and enemies
 * appear, and PlayerPrefs hold the rewards that outlast the run.
 */
using FPSWeapons;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Both maps list PickWeapon, PickHealth, PickShield, SimpleEnemy, HeliEnemy, GameOver.
    /// </summary>
    public class MissionTests : GameTest
    {
        /// <summary>
        /// Waits for the next pick-up pop-up, accepts it, then touches PickUp1, which serves every
        /// pick-up kind.
        /// </summary>
        private void PickUpNext() => Do("wait 1.5", "UIController CutomPopUpYesButtonClick", "Player OnTriggerEnter PickUp1");

        /// <summary>
        /// Accepts the enemy pop-up, lets the first two enemies come in, and kills one. It then
        /// waits 0.6 s for the third and kills two more to reach the target of three.
        /// </summary>
        private void KillEnemyWaves() => Do("wait 1.5", "UIController CutomPopUpYesButtonClick", "wait 1", "MissionHandler EnemyKilled", "wait 0.6", "MissionHandler EnemyKilled", "MissionHandler EnemyKilled");

        [Fact]
        public void PickUps_AppearAtTheNearestShadowOfTheirKind_AndGiveWeaponHealthAndShield()
        {
            PlayMission(1);
            // Touching the pick-up before accepting the pop-up does not count: the carbine mission
            // is still shown afterwards.
            Do("wait 1.5", "Player OnTriggerEnter PickUp1", "UIController CutomPopUpYesButtonClick");
            Assert.Contains("CarbinePickUp: CARBINE PICKUP", screen);
            Assert.DoesNotContain("PopUpTitle", screen);
            // The pick-up is placed on CarbineShadow's spot, and that shadow is hidden meanwhile.
            Assert.Equal(Obj("CarbineShadow").transform.position, Obj("PickUp1").transform.position);
            Assert.False(Obj("CarbineShadow").activeSelf);
            Do("Player OnTriggerEnter PickUp1");
            Assert.Equal("Carbine", Get<Image>("Icon").sprite.name);
            Assert.False(Obj("PickUp1").activeSelf);
            // The health pick-up reuses PickUp1 at the health shadow and leaves the carbine as the
            // held weapon.
            Assert.Contains("HealthPickUp: HEALTH PICKUP", Do("wait 1.5", "UIController CutomPopUpYesButtonClick"));
            Assert.Equal(Obj("HealthShadow").transform.position, Obj("PickUp1").transform.position);
            Do("Player OnTriggerEnter PickUp1");
            Assert.Equal("Carbine", Get<Image>("Icon").sprite.name);
            Assert.Contains("ShieldPickUp: SHIELD PICKUP", Do("wait 1.5", "UIController CutomPopUpYesButtonClick"));
            Do("Player OnTriggerEnter PickUp1");
            // Taking the shield switches the player's damage type to MagicMode.
            Assert.Equal(playercontroller.DamageType.MagicMode, GameController.Instance.playerController.damageType);
            Assert.Contains("PopUpTitle: Enemies", Do("wait 1.5"));
        }

        [Fact]
        public void Enemies_ComeInReachTwoAtATime_AndTheKillTargetMovesTheMissionsOn()
        {
            PlayMission(1);
            PickUpNext();
            PickUpNext();
            PickUpNext();
            // One second after accepting, two of the three enemies are up, the first on
            // EnemyShadow1's spot, and the count starts at 00 / 03.
            Do("wait 1.5", "UIController CutomPopUpYesButtonClick", "wait 1");
            Assert.Contains("Enemy1: ENEMY\n  Enemy2: ENEMY\n  FPSHUD", screen);
            Assert.Contains("KillCount: 00 / 03", screen);
            Assert.Equal(Obj("EnemyShadow1").transform.position, Obj("Enemy1").transform.position);
            // A kill plus 0.6 s brings in Enemy3. The shadows stay visible and Enemy4 stays
            // hidden.
            Do("MissionHandler EnemyKilled", "wait 0.6");
            Assert.Contains("KillCount: 01 / 03", screen);
            Assert.Contains("Enemy3: ENEMY", screen);
            Assert.True(Obj("EnemyShadow1").activeSelf);
            Assert.True(Obj("EnemyShadow4").activeSelf);
            Assert.False(Obj("Enemy4").activeSelf);
            // The third kill ends the wave: the kill count leaves the HUD, and the helicopter
            // mission is announced 1.5 s later.
            Do("MissionHandler EnemyKilled", "MissionHandler EnemyKilled");
            Assert.DoesNotContain("KillCount", screen);
            Assert.Contains("PopUpTitle: Helicopter", Do("wait 1.5"));
        }

        [Fact]
        public void Enemies_ReachingTheTargetBetweenSpawns_StopsTheWave()
        {
            PlayMission(1);
            PickUpNext();
            PickUpNext();
            PickUpNext();
            // All four enemy places in reach.
            Obj("Player").transform.position = new Vector3(7.5f, 0, 4);
            // Two kills, each followed by a 0.5 s wait, leave a third enemy up.
            Do("wait 1.5", "UIController CutomPopUpYesButtonClick", "wait 0.1", "MissionHandler EnemyKilled", "wait 0.5", "MissionHandler EnemyKilled", "wait 0.5");
            Assert.True(Obj("Enemy3").activeSelf);
            // The target is reached while the wave waits to spawn its fourth enemy.
            Do("MissionHandler EnemyKilled", "wait 1.5");
            // Reaching three kills in the gap ends the wave, so the pending fourth enemy never
            // appears.
            Assert.Contains("PopUpTitle: Helicopter", screen);
            Assert.False(Obj("Enemy4").activeSelf);
            Assert.True(Obj("EnemyShadow1").activeSelf);
        }

        [Fact]
        public void Helicopter_DropsSoldiersAndLeaves_TheirKillsCompleteTheMissions_AndTheNextMissionOpens()
        {
            PlayMission(1);
            PickUpNext();
            PickUpNext();
            PickUpNext();
            KillEnemyWaves();
            // The helicopter mission counts 00 / 02 with no soldier out yet.
            Assert.Contains("Helicopter: HELICOPTER", Do("wait 1.5", "UIController CutomPopUpYesButtonClick"));
            Assert.Contains("KillCount: 00 / 02", screen);
            Assert.False(Obj("Enemy4").activeSelf);
            // After 2.6 s Enemy5 stands on HelicopterShadow's spot and Enemy4 is active again,
            // while Enemy6 has not come.
            Do("wait 2.6");
            Assert.Equal(Obj("HelicopterShadow").transform.position, Obj("Enemy5").transform.position);
            Assert.True(Obj("Enemy4").activeSelf);
            Assert.False(Obj("Enemy6").activeSelf);
            Assert.DoesNotContain("HELICOPTER", Do("wait 2"));
            // Two kills end the last mission. The summary counts 5 kills, 3 + 2, and the saved
            // totals rise from 100 and 10 to 600 cash and 15 gold.
            Do("MissionHandler EnemyKilled", "MissionHandler EnemyKilled", "wait 1.6");
            Assert.Contains("GameComplete: MISSION COMPLETE\n  Kills: 5", screen);
            Assert.Equal(600, PlayerPrefs.GetInt("TotalCash"));
            Assert.Equal(15, PlayerPrefs.GetInt("TotalGold"));
            // Going home through pause shows mission 2 unlocked, and the menu balances match the
            // saved totals.
            Do("UIController OnPausedButtonClick", "Pause OnHomeButtonClick", "wait 0.1", "MainMenuController OnMissionButtonClick", "wait 1.1");
            Assert.Contains("SetOneCount: 02/15", screen);
            Assert.Contains("Cash: 600\n  Gold: 15", screen);
        }

        [Fact]
        public void SkyDiver_FallsToTheGroundTarget_ThenTheMissionsStartInTheFpsRig()
        {
            // Mission 16, allowed by unlocking 16, plays on the map whose handler is named Map3.
            PlayerPrefs.SetInt("UnlockedMission", 16);
            PlayMission(16);
            Assert.Equal("Map3", FindHandler().name);
            // The mission starts in the helicopter view with the sky diver HUD, the FPS rig off,
            // the cross hair's red channel at 0 and the mini map culling mask at 2.
            Assert.Contains("SkyDiverHUD: SKY DIVER HUD\n  HelicopterCamera: HELICOPTER VIEW", screen);
            Assert.DoesNotContain("FPSHUD", screen);
            Assert.False(Obj("FPS").activeSelf);
            Assert.Equal(0f, Get<Image>("CrossHair").color.r);
            Assert.Equal(2, Get<Camera>("MiniMapCamera").cullingMask);
            // The rig is moved off first, so the later position check proves it is put on
            // LandingPoint when the fall ends.
            Obj("FPS").transform.position = new Vector3(5, 5, 5);
            Assert.DoesNotContain("FPSHUD", Do("wait 1.5"));
            // After 2.5 s in all, the FPS HUD replaces the helicopter view and the mini map mask
            // becomes 1.
            Do("wait 1");
            Assert.Contains("FPSHUD: FPS HUD", screen);
            Assert.DoesNotContain("HELICOPTER VIEW", screen);
            Assert.Equal(Obj("LandingPoint").transform.position, Obj("FPS").transform.position);
            Assert.Equal(1, Get<Camera>("MiniMapCamera").cullingMask);
            Assert.Contains("PopUpTitle: Pick Weapon", Do("wait 1.5"));
        }

        private static MissionHandler FindHandler() => Object.FindObjectOfType<MissionHandler>();
    }
}
