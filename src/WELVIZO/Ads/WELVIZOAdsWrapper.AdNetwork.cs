namespace WELVIZO.Ads
{
    public partial class WELVIZOAdsWrapper
    {
        /// <summary>
        /// The ad service the settings choose. Stored by number in the settings asset.
        /// </summary>
        public enum AdNetwork
        {
        }
    }
}
