/*
 * Converts a physical drag distance in centimetres into the event system's pixel drag threshold,
 * so a drag starts after the same finger travel at any screen density.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Scroll settings
/// </summary>
public class O_ScrollSens : MonoBehaviour
{
    const float inchToCm = 2.54f;

    [SerializeField]
    EventSystem eventSystem;

    [SerializeField]
    float dragThresholdCM = 0.5f;



    void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // Example: 0.5 cm at 320 dpi gives 0.5 * 320 / 2.54, about 62.99, truncated to 62
            // pixels.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

    void Awake()
    {
        SetDragThreshold();
    }
}
