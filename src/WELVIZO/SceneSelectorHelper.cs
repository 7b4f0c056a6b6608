/*
 * Serializable wrapper around one scene name string marked with SceneSelector.
 */
using System;

namespace WELVIZO
{
    [Serializable]
    public class SceneSelectorHelper
    {
        [SceneSelector]
        public string scene;
    }
}
