/*
 * Serializable pairing of an easing type and an in/out mode, both enums from EasingLerps, stored
 * as one field.
 */
using System;

namespace WELVIZO {
    [Serializable]
    public class EasingLerp {
        public EasingLerps.EasingLerpsType lerpType;
        public EasingLerps.EasingInOutType inoutType;

        public EasingLerp() {
        }

        public EasingLerp(EasingLerps.EasingLerpsType lerpType, EasingLerps.EasingInOutType inOutType) {
            this.lerpType = lerpType;
            this.inoutType = inOutType;
        }
    }
}
