/*
 * Drags a 2D rigidbody with the left mouse button. While the button is held and no UI element is
 * selected, a 3D physics raycast from the main camera, masked to the single TransparentFX layer,
 * places the object at the hit's x and y and keeps its own z. During the drag gravity is zeroed
 * and all motion is frozen. On release gravityScale returns to normalGravityScale and only
 * rotation stays frozen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DalraRo.Collisions.Examples{
    public class CircleMoverExample : MonoBehaviour {
        Rigidbody2D _rigidbody;
        public float normalGravityScale = 1;

        private void Awake() {
            _rigidbody = GetComponent<Rigidbody2D>();
        }

        private void Update() {
            if(Input.GetMouseButton(0) && EventSystem.current.currentSelectedGameObject==null){
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hitInfo, Mathf.Infinity, 1 << LayerMask.NameToLayer("TransparentFX"))) {
                    Debug.DrawLine(Vector3.zero, hitInfo.point, Color.red);
                    _rigidbody.gravityScale = 0;
                    _rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
                    transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, transform.position.z);
                }
            }
            else{
                _rigidbody.gravityScale = normalGravityScale;
                _rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
        }
    }

}
