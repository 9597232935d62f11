/*
 * Sets the application target frame rate once at Start from m_frameRate, after clamping it to 1 to
 * 120.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SetFameRate : MonoBehaviour
{
    [Range(0, 60)] [FormerlySerializedAs("_FrameRate")]
    public int m_frameRate = 60;

    void Start()
    {
        SetValue();
    }

    void SetValue()
    {
        // The inspector allows 0 to 60; the clamp raises 0 to 1.
        m_frameRate = Mathf.Clamp(m_frameRate, 1, 120);
        Application.targetFrameRate = m_frameRate;
    }
}
