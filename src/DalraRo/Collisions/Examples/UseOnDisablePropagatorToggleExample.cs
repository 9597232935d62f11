/*
 * Binds a UI Toggle to a TriggerEventPropagator's useOnDisablePropagator. Switching it on also
 * turns the paired otherToggle off and clears useFiltering, since the two removal strategies are
 * kept exclusive.
 */
using UnityEngine.UI;

namespace DalraRo.Collisions.Examples {
    [UnityEngine.RequireComponent(typeof(Toggle))]
    public class UseOnDisablePropagatorToggleExample : UnityEngine.MonoBehaviour {

        public TriggerEventPropagator propagator;
        public Toggle otherToggle;

        private void Awake() {
            Toggle toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener((v)=>{
                propagator.useOnDisablePropagator = v;
                if(v && otherToggle!=null){
                    otherToggle.isOn = false;
                    propagator.useFiltering = false;
                }
            });
        }
    }

}
