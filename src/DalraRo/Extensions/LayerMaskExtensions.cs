/*
 * A layer is contained when its bit is already set; for example, mask 5 with layer 2 gives 5|4 =
 * 5, so true.
 */
using UnityEngine;

namespace DalraRo.Extensions {
    public static class LayerMaskExtensions{

        public static bool Contains(this LayerMask mask, int layer){
            return mask == (mask | (1 << layer));
        }

    }

}
