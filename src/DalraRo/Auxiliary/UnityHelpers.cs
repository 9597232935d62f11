/*
 * Builds vectors whose x, y and z are each drawn independently by Random.Range(min, max).
 */
using UnityEngine;

namespace DalraRo.Auxiliary{

    public static class UnityHelpers {

        public static Vector3 RandomVector3(float min, float max){
            return new Vector3(Random.Range(min, max), Random.Range(min, max), Random.Range(min, max));
        }

    }

}
