/*
 * A carousel store for weapons. Next and Prev clicks move currentIndex with wraparound and show
 * that weapon. They set a flag that Update uses to slide the new weapon to mainPos while the old
 * one slides away and is hidden. A purchase spends cash first and gold second, or goes through an
 * in-app purchase; a rewarded video adds cash. Both use AdsManager handlers that unsubscribe after
 * one callback. The chosen weapon's index is kept in PlayerPrefs under "CurrentGun" and read back
 * in Start.
 */
using FPSWeapons;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SelnoRel
{
    public class WeaponsStore : MonoBehaviour
    {
        /*====================================================INSTANCE VARIABLES:*/
        public int currentIndex;
        public int previousIndex;
        public List<WeaponDetail> weapons;
        public MenuPlayer menuPlayer;

        /// <summary>
        /// OnEnable and OnDisable swap these two, so the store backdrop shows only while this
        /// component is enabled.
        /// </summary>
        [SerializeField] GameObject bgObject, storeBgObject;
        [SerializeField]
        [Range(0f, 5f)]
        float nextWeaponTime = 1.0f;
        /// <summary>
        /// Holds the Time.time at which the next Next or Prev click is accepted; each accepted
        /// click pushes it nextWeaponTime seconds ahead.
        /// </summary>
        float tempWeaponTime;
        public Transform mainPos, startPos, endPos;
        public float speed = 2.0f;
        /// <summary>
        /// Shared lerp factor from 0 to 1 for whichever slide is running; each click resets it.
        /// </summary>
        public float tempSpeed;
        public bool isNextLerp = false;
        public bool isPrevLerp = false;
        public GameObject notEnoughPanel,buyButton;
        [SerializeField] GameObject inAppButton;
        [SerializeField] Text inAppPriceText;

        [SerializeField] GameObject buyHintsPopup;

        private void OnEnable()
        {
            bgObject.SetActive(false);
            storeBgObject.SetActive(true);
        }
        private void OnDisable()
        {
            bgObject.SetActive(true);
            storeBgObject.SetActive(false);
        }

        private void Start()
        {
            int id = PlayerPrefs.GetInt("CurrentGun", 0);
            if (id >= 0)
            {
                weapons[id].isSelected = true;
            }

            // Starting at the last weapon so the Next step below wraps to the first weapon to show,
            // with the cooldown, sound and buttons set up the same way as a click.
            currentIndex = weapons.Count - 1;
            OnNextButtonClick();
            // The hints popup appears only the first time the store starts.
            ShowHintsPopUp();
        }
        private void Update()
        {
            if (isNextLerp)
            {
                NextPlayAnimation();
            }
            if (isPrevLerp)
            {
                PrevPlayAnimation();
            }
        }

        public void OnNextButtonClick()
        {

            // Clicks during the cooldown are ignored entirely, with no sound and no index change.
            if (Time.time < tempWeaponTime)
                return;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            tempWeaponTime = Time.time + nextWeaponTime;
            previousIndex = currentIndex;
            // With 5 weapons, index 4 becomes 5, which wraps to 0.
            currentIndex++;
            if (currentIndex >= weapons.Count)
            {
                currentIndex = 0;
            }

            weapons[currentIndex].gameObject.SetActive(true);
            weapons[currentIndex].Show();
            // The list index is cast straight to InventoryType, so the weapons list must follow
            // that enum's order.
            menuPlayer.ActiveGun((InventoryType)currentIndex);
            SetBuyAndSelectButton();
            isNextLerp = true;
            tempSpeed = 0;
        }

        public void OnPrevButtonClick()
        {
            if (Time.time < tempWeaponTime)
                return;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            tempWeaponTime = Time.time + nextWeaponTime;
            previousIndex = currentIndex;
            // Setting the index to Count before decrementing wraps it: with 5 weapons, index 0
            // becomes 5 and then 4.
            if (currentIndex <= 0)
            {
                currentIndex = weapons.Count;
            }
            currentIndex--;
            weapons[currentIndex].gameObject.SetActive(true);
            weapons[currentIndex].Show();
            menuPlayer.ActiveGun((InventoryType)currentIndex);
            isPrevLerp = true;
            SetBuyAndSelectButton();
            tempSpeed = 0;
        }

        public void NextPlayAnimation()
        {
            // The factor grows by fixedDeltaTime * speed on each Update call rather than by frame
            // time. With 0.02 and speed 2 it adds 0.04 per call, so the slide ends after 25 calls.
            tempSpeed += Time.fixedDeltaTime * speed;
            weapons[currentIndex].transform.localPosition = Vector3.Lerp(startPos.localPosition, mainPos.localPosition, tempSpeed);
            // On Next the new weapon enters from startPos while the old one leaves from mainPos
            // toward endPos.
            weapons[previousIndex].transform.localPosition = Vector3.Lerp(mainPos.localPosition, endPos.localPosition, tempSpeed);

            // Lerp clamps at 1, so the slide ends once the factor reaches it; the positions are not
            // compared, since they can miss their targets by rounding. The outgoing weapon is then
            // hidden.
            if (tempSpeed >= 1)
            {
                isNextLerp = false;
                weapons[previousIndex].gameObject.SetActive(false);
                tempSpeed = 0;
            }

        }
        public void PrevPlayAnimation()
        {
            tempSpeed += Time.fixedDeltaTime * speed;
            // On Prev the direction reverses: the new weapon enters from endPos.
            weapons[currentIndex].transform.localPosition = Vector3.Lerp(endPos.localPosition, mainPos.localPosition, tempSpeed);
            // The outgoing weapon lerps from its own current position toward startPos, so it moves
            // fast first and slows down. It reaches startPos when the factor hits 1.
            weapons[previousIndex].transform.localPosition = Vector3.Lerp(weapons[previousIndex].transform.localPosition, startPos.localPosition, tempSpeed);

            if (tempSpeed >= 1)
            {
                weapons[previousIndex].gameObject.SetActive(false);
                isPrevLerp = false;
                tempSpeed = 0;
            }

        }

        #region Buy
        public void OnBuyButtonClick()
        {
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            // Cash is tried first; gold is used only when cash falls short. For example, price 500
            // with cash 300, and goldPrice 40 with gold 50, spends 40 gold.
            if (MainMenuController.Instance.GetTotalCash() >= weapons[currentIndex].price)
            {
                // Passes the negated price, the same call the video reward makes with a positive
                // amount.
                MainMenuController.Instance.SetTotalCash(-weapons[currentIndex].price);
                AdsManager.Instance.SetEventWithParam("Weapon Store", new Dictionary<string, object> { { "Buy From Cash :", weapons[currentIndex].price } });
                weapons[currentIndex].Purchased();
                SetBuyAndSelectButton();
            }
            else if (MainMenuController.Instance.GetTotalGold() >= weapons[currentIndex].goldPrice)
            {
                MainMenuController.Instance.SetTotalGold(-weapons[currentIndex].goldPrice);
                weapons[currentIndex].Purchased();
                AdsManager.Instance.SetEventWithParam("Weapon Store", new Dictionary<string, object> { { "Buy From Gold :", weapons[currentIndex].goldPrice } });
                SetBuyAndSelectButton();
            }
            else
            {
                // When neither balance covers the price, nothing is spent and only this panel
                // opens.
                notEnoughPanel.SetActive(true);
            }
        }


        #endregion

        #region InApp
        /// <summary>
        /// Logic for Inapp
        /// </summary>
        public void OnInAppButtonClick()
        {
            // The handler is subscribed before the purchase starts so the result is caught; the
            // handler removes itself once it runs.
            AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(weapons[currentIndex].getSKU());
        }

        private void Instance_OnItemPurchased(bool _result, string _productID)
        {
            // A failed result, or a SKU no weapon matches, gives null. Matching by SKU rather than
            // currentIndex unlocks the bought weapon even if the player has scrolled since.
            WeaponDetail purchasedWeapon = _result ? weapons.Find(w => w.getSKU() == _productID) : null;
            if (purchasedWeapon != null)
            {
                purchasedWeapon.Purchased();
                AdsManager.Instance.SetEventWithParam("InAPP Store", new Dictionary<string, object> { { _productID, 1 } });
                SetBuyAndSelectButton();
                Debug.Log("Purchased "+ _productID);
            }
            else
            {
                Debug.Log("Purchased " + _productID);
            }

            // The handler unsubscribes on success and on failure, so each click handles one
            // callback.
            AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
        }


        #endregion
        /// <summary>
        /// Logic for select selecting the weapons
        /// </summary>
        public void OnSelectButtonClick()
        {
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            // Every weapon's flag is cleared before the current one is marked.
            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].isSelected)
                {
                    weapons[i].isSelected = false;
                }
            }
            weapons[currentIndex].Selected();
            // Start reads this index back to flag the saved weapon.
            PlayerPrefs.SetInt("CurrentGun", currentIndex);
            SetBuyAndSelectButton();
        }
        private void SetBuyAndSelectButton()
        {
            if (weapons[currentIndex].isSelected)
            {
            }
            else if (!weapons[currentIndex].isSelected && weapons[currentIndex].isPurchased)
            {
            }

            // An owned weapon hides both buy buttons. Otherwise both show, with the label built
            // from GetInappPrice, except when that returns exactly "0.99".
            if (weapons[currentIndex].isPurchased)
            {
                buyButton.SetActive(false);
                inAppButton.SetActive(false);
            }
            else
            {
                buyButton.SetActive(true);
                inAppButton.SetActive(true);
                if (weapons[currentIndex].GetInappPrice() != "0.99")
                {
                    inAppPriceText.text = "BUY :" + weapons[currentIndex].GetInappPrice();
                }
                else
                {
                    inAppPriceText.text = "BUY :" + currentIndex + " $";
                }

            }
        }


        #region WatchVideo
        /// <summary>
        /// Logic for Video ads.
        /// </summary>
        public void OnWatchVideoButtonClick()
        {
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            // Asks for a video worth 100 cash; the type and amount come back in the callback.
            AdsManager.Instance.OnRewardedVideoCallBack += WatchVideoReward;
            AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Cash, 100);
        }

        private void WatchVideoReward(RewardVideoResults result, RewardType type, int ammount)
        {
            // Only a completed video pays out, in gold or cash as the type says; any other result
            // only unsubscribes.
            if (result.Equals(RewardVideoResults.Completed))
            {
                if (type.Equals(RewardType.Gold))
                {
                    MainMenuController.Instance.SetTotalGold(ammount);
                }
                else if (type.Equals(RewardType.Cash))
                {
                    MainMenuController.Instance.SetTotalCash(ammount);
                }
                AdsManager.Instance.SetEventWithParam("watch Video", new Dictionary<string, object> { { type.ToString(), ammount } });
            }
            AdsManager.Instance.OnRewardedVideoCallBack -= WatchVideoReward;
        }
        public void PlayButton()
        {
            MainMenuController.Instance.OnMissionButtonClick();
        }
        #endregion

        private void ShowHintsPopUp()
        {
            // The "BuyHints" key is 0 until the popup has been shown once; it is then set to 1 so
            // later visits keep the popup hidden.
            int showHints = PlayerPrefs.GetInt("BuyHints", 0);
            if (showHints == 1)
            {
                buyHintsPopup.SetActive(false);
            }
            else
            {
                buyHintsPopup.SetActive(true);
                PlayerPrefs.SetInt("BuyHints", 1);
            }
        }
    }
}
