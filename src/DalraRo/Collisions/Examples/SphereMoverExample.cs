/*
 * Drags a 3D rigidbody with the left mouse button. While the button is held and no UI element is
 * selected, a raycast from the main camera against only the TransparentFX layer moves the object
 * to the hit's x and y and keeps its z. During the drag gravity is off and all motion is frozen;
 * on release gravity returns and only rotation stays frozen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DalraRo.Collisions.Examples{
    public class SphereMoverExample : MonoBehaviour {
        Rigidbody _rigidbody;

        private void Awake() {
            _rigidbody = GetComponent<Rigidbody>();
        }

        private void Update() {
            if(Input.GetMouseButton(0) && EventSystem.current.currentSelectedGameObject==null){
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hitInfo, Mathf.Infinity, 1 << LayerMask.NameToLayer("TransparentFX"))) {
                    Debug.DrawLine(Vector3.zero, hitInfo.point, Color.red);
                    _rigidbody.useGravity = false;
                    _rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                    transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, transform.position.z);
                }
            }
            else{
                _rigidbody.useGravity = true;
                _rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            }
        }
    }

}
