/*
 * Keeps the analytics consent flags and the output kind in a saveable asset loaded from Resources
 * at DATA_LOCATION. Each flag setter saves the asset, and the CanSend setter also lets the
 * analytics wrapper try its initialization again.
 */
using UnityEngine;
using WELVIZO.SaveLoad;

using WELVIZO.Analytics.Internal;

namespace WELVIZO.Analytics
{
    [CreateAssetMenu(menuName = "WELVIZO/AnalyticsSettings", fileName = "AnaltyicsSettings")]
    public class AnalyticsSettings : SaveableScriptableObject
    {
        public const string DATA_LOCATION = "WELVIZO/AnaltyicsSettings";

        [SerializeField][ReadOnly] private bool canSend = false;
        public bool CanSend { get => canSend; 
                              set{    canSend = value; 
                                      // Initilize only completes once CanSend is true, so turning
                                      // consent on here completes it. Turning consent off does not
                                      // undo it, which is why every send method checks CanSend as
                                      // well.
                                      AnalyticsWrapper.Initilize();
                                      SaveObj();
                                 }
                            }
        [SerializeField][ReadOnly] private bool beenSet = false;
        public bool BeenSet{get => beenSet; 
                            set {   beenSet = value;
                                    SaveObj(); }
                           }
        [SerializeField] private AnalyticsWrapper.OutputType output = AnalyticsWrapper.OutputType.text;

        [EditorButton()]
        static void EDITOR_ForceInitilize()
        {
            AnalyticsWrapper.Initilize();
        }

        public AnalyticsWrapper.OutputType Output { get => output; set => output = value; }

        /// <summary>
        /// Both flags are forced to false before the base OnEnable runs.
        /// </summary>
        protected override void OnEnable()
        {
            canSend = false;
            beenSet = false;
            base.OnEnable();
        }
    }
}
