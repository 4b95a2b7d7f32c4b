/*
 * Drives the store screen, which OpenStore opens with a 2.1 s wait. After that, each Next or
 * Previous click needs a one second wait before its card shows. Prices read as cash or gold, and
 * buying spends from the starting 100 cash and 10 gold. In-app buys go through AdsManager and
 * complete only once StorePays is set.
 */
using FPSWeapons;
using SelnoRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The store opens on the first card, Carbine.
    /// </summary>
    public class StoreTests : GameTest
    {
        private void OpenStore() => Do("MainMenuController OnStoreButtonClick", "wait 2.1");

        [Fact]
        public void Buying_TakesCashFirst_ThenGold_ElseShowsNotEnough()
        {
            // Two Next clicks reach the shotgun at 100 $ or 30 gold. With 100 cash it is paid in
            // cash, leaving 0 cash and the 10 gold.
            OpenStore();
            Do("StoreScreen OnNextButtonClick", "wait 1", "StoreScreen OnNextButtonClick", "wait 1");
            Assert.Contains("ShotgunPrice: 100 $   |   30Gold", screen);
            Do("StoreScreen OnBuyButtonClick");
            Assert.Contains("ShotgunPrice: Purchased", screen);
            Assert.Contains("Cash: 0\n  Gold: 10", screen);
            Assert.DoesNotContain("BuyButton: BUY", screen);
            // The sniper is then paid in gold alone, which leaves 2 gold.
            Do("StoreScreen OnNextButtonClick", "wait 1", "StoreScreen OnBuyButtonClick");
            Assert.Contains("SniperPrice: Purchased", screen);
            Assert.Contains("Cash: 0\n  Gold: 2", screen);
            // Two more Next clicks reach the pistol at 500 $ or 20 gold. With 0 cash and 2 gold
            // neither balance is enough, so the panel shows and Pistol stays 0.
            Do("StoreScreen OnNextButtonClick", "wait 1", "StoreScreen OnNextButtonClick", "wait 1", "StoreScreen OnBuyButtonClick");
            Assert.Contains("PistolPrice: 500 $   |   20Gold", screen);
            Assert.Contains("NotEnoughPanel: NOT ENOUGH CASH OR GOLD", screen);
            Assert.Equal(0, PlayerPrefs.GetInt("Pistol"));
        }

        [Fact]
        public void NextAndPrevious_SlideTheCardsAndShowTheMatchingModel_OncePerCooldown()
        {
            // A resting place that the slides miss by rounding.
            Obj("MainPos").transform.localPosition = new Vector3(0.1f, 0, 0);
            OpenStore();
            Assert.Contains("CarbineInHand: Carbine IN HAND", screen);
            Assert.DoesNotContain("Sniper", screen);
            // Two quick Prev clicks inside the cooldown count once, and the card comes to rest on
            // the marked spot within four decimals.
            Do("StoreScreen OnPrevButtonClick", "StoreScreen OnPrevButtonClick", "wait 1");
            Assert.Contains("SniperInHand: Sniper IN HAND\n  SniperName: Sniper", screen);
            Assert.DoesNotContain("Carbine", screen);
            Assert.Equal(0.1f, Obj("Sniper").transform.localPosition.x, 4);
            Do("StoreScreen OnNextButtonClick", "wait 1");
            Assert.Contains("CarbineInHand: Carbine IN HAND\n  CarbineName: Carbine\n  CarbinePrice: Purchased", screen);
            Do("StoreScreen OnNextButtonClick", "wait 1");
            Assert.Contains("PistolInHand: Pistol IN HAND\n  PistolName: Pistol", screen);
            // The zoom element is not shown for the pistol.
            Assert.DoesNotContain("zoom: ZOOM", screen);
        }

        [Fact]
        public void Select_StoresTheShownWeapon_AndInAppBuysItOnlyWhenPaid()
        {
            OpenStore();
            // Selecting the third card saves CurrentGun as 2, counted from 0 with the carbine
            // first, and marks only the shotgun as selected.
            Do("StoreScreen OnNextButtonClick", "wait 1", "StoreScreen OnNextButtonClick", "wait 1", "StoreScreen OnSelectButtonClick");
            Assert.Equal(2, PlayerPrefs.GetInt("CurrentGun"));
            Assert.True(Get<WeaponDetail>("Shotgun").isSelected);
            Assert.False(Get<WeaponDetail>("Carbine").isSelected);
            // An unpaid in-app request is logged with its product id and the card stays buyable.
            // Once the store pays, the shotgun is bought without touching the 100 cash or 10 gold.
            Assert.Contains("BuyButton: BUY", Do("StoreScreen OnInAppButtonClick"));
            Assert.Contains("AdsManager.PurchaseProduct(weapon_shotgun)", log.ToString());
            AdsManager.Instance.StorePays = true;
            Assert.Contains("ShotgunPrice: Purchased", Do("StoreScreen OnInAppButtonClick"));
            Assert.Contains("Cash: 100\n  Gold: 10", screen);
        }

        [Fact]
        public void Video_PaysCash_HintsShowOnlyTheFirstTime_AndPlayOpensMissions()
        {
            OpenStore();
            // Buy hints show on the first store visit, and the video adds 100 cash to reach 200.
            // After Play opens missions and the menu reloads, a second visit shows no hints.
            Assert.Contains("BuyHints: BUY A WEAPON WITH CASH OR GOLD", screen);
            Assert.Contains("Cash: 200", Do("StoreScreen OnWatchVideoButtonClick"));
            Assert.Contains("MissionsScreen: MISSIONS", Do("StoreScreen PlayButton", "wait 1.1"));
            Do("LoadingScreen Level 0", "wait 0.1");
            OpenStore();
            Assert.Contains("StoreScreen: STORE", screen);
            Assert.DoesNotContain("BuyHints", screen);
        }
    }
}
