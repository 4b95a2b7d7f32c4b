/*
 * Shows one weapon's store card: its name, its price or a Purchased label, and six stat bars.
 * Ownership lives in PlayerPrefs under the weapon type's name and counts once the value is 1.
 * Start marks the default weapon owned, and SetDetail reads ownership back and redraws; Show,
 * Selected and Purchased all redraw through SetDetail.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FPSWeapons;

namespace SelnoRel
{
    public class WeaponDetail : MonoBehaviour
    {
        [SerializeField]
        private InventoryType type;
        public int price;
        public int goldPrice;
        [SerializeField]
        private string sku;
        /// <summary>
        /// Each stat runs from 0 to 100 and drives one bar. A value of 0 hides its row, except
        /// damage, whose row is never hidden.
        /// </summary>
        [Range(0, 100)]
        [SerializeField]
        private int damage;
        [Range(0, 100)]
        [SerializeField]
        private int fireRate;
        [Range(0, 100)]
        [SerializeField]
        private int accuracy;
        [Range(0, 100)]
        [SerializeField]
        private int ammo;
        [Range(0, 100)]
        [SerializeField]
        private int zoom;
        [Range(0, 100)]
        [SerializeField]
        private int range;

        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text priceText;

        [SerializeField]
        private Image damageFiller;
        [SerializeField]
        private Image fireRateFiller;
        [SerializeField]
        private Image accuracyFiller;
        [SerializeField]
        private Image ammoFiller;
        [SerializeField]
        private Image zoomFiller;
        [SerializeField]
        private Image rangeFiller;

        public bool isPurchased;
        public bool isDefault;
        public bool isSelected;
        private void Start()
        {
            // The default weapon is written as owned before the first draw, so it reads
            // "Purchased" even on a first run.
            if (isDefault)
            {
                PlayerPrefs.SetInt(type.ToString(), 1);
            }
            SetDetail();
        }
        public void SetDetail()
        {
            HideProperties();

            // Only a stored 1 counts as owned. A missing key reads as 0.
            if (PlayerPrefs.GetInt(type.ToString(), 0).Equals(1))
            {
                priceText.text = "Purchased";
                isPurchased = true;
            }
            else
            {
                isPurchased = false;
                // For example, price 500 and gold 20 give "500 $   |   20Gold".
                priceText.text = price.ToString() + " $   |   " + goldPrice.ToString() + "Gold";
            }


            // Dividing by the float 100.0f turns 75 into 0.75; integer division would give 0.
            damageFiller.fillAmount = damage / 100.0f;
            fireRateFiller.fillAmount = fireRate / 100.0f;
            accuracyFiller.fillAmount = accuracy / 100.0f;
            ammoFiller.fillAmount = ammo / 100.0f;
            zoomFiller.fillAmount = zoom / 100.0f;
            rangeFiller.fillAmount = range / 100.0f;

            nameText.text = type.ToString();

        }
        public void Show()
        {
            SetDetail();
        }

        /// <summary>
        /// Each row is the filler's grandparent. A stat below 1 hides its row, and any other value
        /// shows the row again, so redraws stay correct after the values change.
        /// </summary>
        private void HideProperties()
        {
            if (fireRate < 1)
            {
                fireRateFiller.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                fireRateFiller.transform.parent.parent.gameObject.SetActive(true);
            }
            if (accuracy < 1)
            {
                accuracyFiller.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                accuracyFiller.transform.parent.parent.gameObject.SetActive(true);
            }
            if (ammo < 1)
            {
                ammoFiller.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                ammoFiller.transform.parent.parent.gameObject.SetActive(true);
            }
            if (zoom < 1)
            {
                zoomFiller.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                zoomFiller.transform.parent.parent.gameObject.SetActive(true);
            }
            if (range < 1)
            {
                rangeFiller.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                rangeFiller.transform.parent.parent.gameObject.SetActive(true);
            }
        }
        public void Hide()
        {

        }
        public void Purchased()
        {
            // Saves ownership, then logs the enum's underlying value and name before redrawing.
            PlayerPrefs.SetInt(type.ToString(), 1);
            var lParams = new Dictionary<string, object>();
            lParams.Add("Buy Weapon", type.GetHashCode());
            lParams.Add(type.ToString(), 1);
            AdsManager.Instance.SetEventWithParam("Weapon Store", lParams);
            SetDetail();
        }
        public void Selected()
        {
            isSelected = true;
            SetDetail();
        }

        public string GetInappPrice()
        {
            // Asks AdsManager for the store price of this sku in the local currency.
            return AdsManager.Instance.GetLocalizedPrice(sku);
        }
        public string getSKU()
        {
            return sku;
        }
    }
}
