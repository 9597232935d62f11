/*
 * Abstract component base that holds one PathManager reference for subclasses and the inspector.
 */
using UnityEngine;
using SWS;

namespace ZenveZa
{
    public abstract class BaseTurnManager : MonoBehaviour
    {
        [Tooltip("Tất cả enemy trong turn đi theo path này")]
        public PathManager path;
    }
}
