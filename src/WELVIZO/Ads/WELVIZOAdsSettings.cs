/*
 * Asset that the ads wrapper loads from Resources at DATA_LOCATION; minimumTimeBetweenAds is the
 * cooldown, in seconds of Time.time, that the wrapper keeps between ads.
 */
using UnityEngine;

namespace WELVIZO.Ads
{
    [CreateAssetMenu(menuName = "WELVIZO/AdSettings", fileName = "AdsSettings")]
    public partial class WELVIZOAdsSettings : ScriptableObject
    {
        public const string DATA_LOCATION = "WELVIZO/AdsSettings";

        public WELVIZOAdsWrapper.AdNetwork adNetwork;
        public AddSettings iosSettings;
        public AddSettings andriodSettings;

        public bool isTestMode = true;

        public float minimumTimeBetweenAds = 30;
    }
}
