/*
 * On Awake, hands the assigned data set to Deserializer.Deserialize.
 */
using NewUI;
using UnityEngine;

namespace NewUI
{
    public class InitData : MonoBehaviour
    {
        public SerializableSet data;
        private void Awake()
        {
            Deserializer.Deserialize(data);
            
        }
    }
}
