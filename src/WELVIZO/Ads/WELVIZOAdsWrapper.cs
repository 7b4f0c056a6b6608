/*
 * Rate-limits ad requests through one wrapper instance. ShowAds makes sure a wrapper exists and
 * the settings are loaded, refuses while Time.time is below nextAdCanBePlayedAt, sends the request
 * to the method for its ad type, then restarts the cooldown from settings.minimumTimeBetweenAds.
 * Each per-type method repeats the same check and restart, so calling one directly, as the editor
 * buttons do, is held to the same cooldown.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace WELVIZO.Ads
{
    public partial class WELVIZOAdsWrapper : Singleton<WELVIZOAdsWrapper>
    {
        public static WELVIZOAdsSettings settings;

        /// <summary>
        /// Time.time before which no ad may show. It is -1 until Start or the first ad sets it.
        /// </summary>
        [SerializeField][ReadOnly] float nextAdCanBePlayedAt = -1f;
        void Start()
        {
            // 0 lets an ad show at once, because Time.time is never below 0. The cooldown of an ad
            // shown before Start is kept.
            nextAdCanBePlayedAt = Mathf.Max(nextAdCanBePlayedAt, 0f);
            Initilize();
        }
        /// <summary>
        /// Set only after a successful load, so after a missing asset every later Initilize call
        /// tries Resources.Load again.
        /// </summary>
        private static bool hasBeenInitilized = false;
        public static void Initilize()
        {
            if (hasBeenInitilized == false)
            {
                settings = Resources.Load<WELVIZOAdsSettings>(WELVIZOAdsSettings.DATA_LOCATION);
                if(settings == null)
                {
                    ConsoleLog.PrintError("Could not find Ads settings. Please create it from the Tools menu and keep it in: " + WELVIZOAdsSettings.DATA_LOCATION);
                    return;
                }

                ConsoleLog.Print("Ads Initlized");
                hasBeenInitilized = true;
                
            }
        }

        #region Show Ad Methods
        public static bool ShowAds(AdType type, UnityAction<AdResult> AdFinished = null)
        {
            // A wrapper is created on demand, so this static entry point also works when no
            // wrapper is present yet.
            if (Exist == false)
                Create(false);
            // A wrapper created here has not run Start, so the settings may not be loaded yet.
            Initilize();

            // Checked before dispatch, so a refused request neither reaches a Show method nor
            // restarts the cooldown.
            if(instance.nextAdCanBePlayedAt > Time.time)
            {
                return false;
            }

            switch (type)
            {
                case AdType.Video:
                    instance.ShowAd(AdFinished);
                    break;
                case AdType.RewardVideo:
                    instance.ShowRewardAd(AdFinished);
                    break;
                case AdType.Banner:
                    instance.ShowBannerAd(AdFinished);
                    break;
                case AdType.Personalized:
                    instance.ShowPersonalizedAd(AdFinished);
                    break;
            }
            // The instance method has already set this same value, because Time.time does not
            // change within a frame.
            WorkOutNextAdShowTime();
            return true;
        }

        /// <summary>
        /// Example: at Time.time 100 with minimumTimeBetweenAds 30 this gives 130. A request at
        /// 129.9 is refused and one at 130 goes ahead, because the check is a strict greater-than.
        /// </summary>
        static void WorkOutNextAdShowTime()
        {
            instance.nextAdCanBePlayedAt = Time.time + settings.minimumTimeBetweenAds;
        }

        public void ShowAd()
        {
            ShowAd(null);
        }

        [EditorButton()]
        public bool ShowAd(UnityAction<AdResult> adResult = null)
        {
            // Reads the cooldown through the static instance rather than this, so every caller
            // shares one cooldown.
            if (instance.nextAdCanBePlayedAt > Time.time)
            {
                return false;
            }

            WorkOutNextAdShowTime();
            return true;
        }

        public void ShowRewardAd()
        {
            ShowRewardAd(null);
        }
        [EditorButton()]
        public bool ShowRewardAd(UnityAction<AdResult> adResult = null)
        {
            if (instance.nextAdCanBePlayedAt > Time.time)
            {
                return false;
            }

            WorkOutNextAdShowTime();
            return true;
        }

        public void ShowBannerAd()
        {
            ShowBannerAd(null);
        }
        [EditorButton()]
        public bool ShowBannerAd(UnityAction<AdResult> adResult = null)
        {
            if (instance.nextAdCanBePlayedAt > Time.time)
            {
                return false;
            }

            WorkOutNextAdShowTime();
            return true;
        }
        [EditorButton()]
        public bool ShowPersonalizedAd(UnityAction<AdResult> adResult = null)
        {
            if (instance.nextAdCanBePlayedAt > Time.time)
            {
                return false;
            }

            WorkOutNextAdShowTime();
            return true;
        }

        #endregion

        private static void AdFinished(AdResult result)
        {
            ConsoleLog.Print(result);
        }

        /// <summary>
        /// Failed is 0, so a default AdResult reads as Failed.
        /// </summary>
        public enum AdResult
        {
             Failed = 0, Skipped, Finished
        }

        /// <summary>
        /// Video is 0, so a default AdType asks for a plain video ad.
        /// </summary>
        public enum AdType
        {
            Video = 0, RewardVideo, Banner, Personalized
        }

    }
}
