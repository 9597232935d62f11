/*
 * Binds a UI Toggle to a TriggerEventPropagator's useFiltering. Switching it on also turns the
 * paired otherToggle off and clears useOnDisablePropagator, because the propagator's Update forces
 * useFiltering false while that flag is set.
 */
using UnityEngine.UI;

namespace DalraRo.Collisions.Examples {
    [UnityEngine.RequireComponent(typeof(Toggle))]
    public class FilterToggleExample : UnityEngine.MonoBehaviour {

        public TriggerEventPropagator propagator;
        public Toggle otherToggle;

        private void Awake() {
            Toggle toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener((v)=>{
                propagator.useFiltering = v;
                if(v && otherToggle!=null){
                    otherToggle.isOn = false;
                    propagator.useOnDisablePropagator = false;
                }
            });
        }
    }

}
