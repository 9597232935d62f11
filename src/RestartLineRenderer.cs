/*
 * Stores the LineRenderer's first two points at Awake and puts them back on every enable, undoing
 * changes made while it was active.
 */
using UnityEngine;
public class RestartLineRenderer : MonoBehaviour
{
    LineRenderer line;
    Vector3 pos0;
    Vector3 pos1;
    void Awake()
    {
        line = GetComponent<LineRenderer>();
        pos0 = line.GetPosition(0);
        pos1 = line.GetPosition(1);
    }

    void OnEnable()
    {
        line.SetPosition(0, pos0);
        line.SetPosition(1, pos1);
    }
}
