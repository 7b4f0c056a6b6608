using System;

namespace WELVIZO.Ads
{
    public partial class WELVIZOAdsSettings
    {
        /// <summary>
        /// Per-platform ad settings; Serializable so the asset stores them inline.
        /// </summary>
        [Serializable]
        public class AddSettings
        {
        }
    }
}
