// Stand-in for the ad, in-app purchase and analytics services (not their SDKs): no network and no
// store. Each call is logged with its arguments; a rewarded video completes, a purchase answers
// unpaid, and no price is known.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FPSWeapons.Advertisements
{
    public delegate void RewardedVideoCallBack(RewardVideoResults result, RewardType type, int ammount);
    public delegate void ItemPurchased(bool result, string productID);
}

namespace FPSWeapons
{
    using Advertisements;

    public enum RewardType { Cash, Gold }
    public enum RewardVideoResults { Completed, Skipped, Failed }

    public class AdsManager
    {
        private static AdsManager _instance;
        public static AdsManager Instance => _instance ?? (_instance = new AdsManager());

        public event RewardedVideoCallBack OnRewardedVideoCallBack;
        public event ItemPurchased OnItemPurchased;

        /// <summary>
        /// False unless a test's own call sets it: then purchases are answered as paid.
        /// </summary>
        public bool StorePays { get; set; }

        private static void Log(string call, params object[] args) => Debug.Log("AdsManager." + call + "(" + string.Join(", ", args) + ")");

        public void ShowBanner() => Log(nameof(ShowBanner));
        public void HideBanner() => Log(nameof(HideBanner));
        public void SetCanvas(GameObject canvas) => Log(nameof(SetCanvas), canvas.name);
        public void SetEvent(string eventName) => Log(nameof(SetEvent), eventName);
        public void SetEventWithParam(string eventName, Dictionary<string, object> parameters) =>
            Log(nameof(SetEventWithParam), eventName, string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        public void OnGamePause() => Log(nameof(OnGamePause));
        public void OnGameFail() => Log(nameof(OnGameFail));
        public void OnGameComplete() => Log(nameof(OnGameComplete));
        public void OnHomeButton() => Log(nameof(OnHomeButton));
        public void OnReplayButton() => Log(nameof(OnReplayButton));
        public void OnLoading() => Log(nameof(OnLoading));
        public void OnExitScreen() => Log(nameof(OnExitScreen));
        public void OnMoreGames() => Log(nameof(OnMoreGames));
        public void OnSettingsScreen() => Log(nameof(OnSettingsScreen));
        public void ShowRemoveAdsPopUp() => Log(nameof(ShowRemoveAdsPopUp));

        public void ShowUnityAds_RewardedVideo(RewardType type, int ammount)
        {
            Log(nameof(ShowUnityAds_RewardedVideo), type, ammount);
            OnRewardedVideoCallBack?.Invoke(RewardVideoResults.Completed, type, ammount);
        }

        public void PurchaseProduct(string sku)
        {
            Log(nameof(PurchaseProduct), sku);
            OnItemPurchased?.Invoke(StorePays, sku);
        }

        public string GetLocalizedPrice(string sku)
        {
            Log(nameof(GetLocalizedPrice), sku);
            return "";
        }
    }
}
