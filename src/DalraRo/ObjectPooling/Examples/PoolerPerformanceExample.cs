/*
 * Compares the per-frame cost of reusing pooled instances with Instantiate and Destroy. The toggle
 * picks the mode, and the slider sets how many objects are handled each frame. The label shows
 * that count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalraRo.ObjectPooling.Examples
{
    public class PoolerPerformanceExample : MonoBehaviour
    {
        public Text objectCountText;
        public Toggle toggle;
        public Slider slider;
        public GameObject prefab;
        public int objectsPerFrame;
        [Tooltip("Try to enable and see how the performance drops.")]
        public bool setParent;
        bool enablePooling;
        GameObjectPool pool;
        string originalText;


        void Start()
        {
            pool = GameObjectPooler.GetPool(prefab, null, setParent);
            // Prefabricate is asked for objectsPerFrame instances up front.
            GameObjectPooler.Prefabricate(prefab, objectsPerFrame, null, true);

            enablePooling = toggle.isOn;
            toggle.onValueChanged.AddListener(v => enablePooling = v);

            slider.value = objectsPerFrame;
            // The cast truncates, so 12.7 becomes 12.
            slider.onValueChanged.AddListener(v => objectsPerFrame = (int)v);

            // Keeping the original text lets Update append the count to a fixed label instead of a
            // growing string.
            originalText = objectCountText.text;
        }
        void Update()
        {
            objectCountText.text = originalText + objectsPerFrame;

            if (enablePooling)
            {
                for (int i = 0; i < objectsPerFrame; i++)
                {
                    // Each popped instance is returned at once, so the pool's size stays level
                    // from frame to frame.
                    pool.Inactivate(pool.Pop(), null);
                }
            }
            else
            {
                for (int i = 0; i < objectsPerFrame; i++)
                {
                    Destroy(Instantiate(prefab));
                }
            }
        }
    }
}
