using UnityEngine;
using UnityEngine.EventSystems;

public class EventTest : MonoBehaviour
{
    private const float inchToCm = 2.54f;
    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private float dragThresholdCM = 0.5f; // 1/2 of a centimetre 

    #region Unity lifecycle

    private void Start()
    {
        if (eventSystem == null)
        {
            eventSystem = GetComponent<EventSystem>();
        }
        SetDragThreshold();
    }

    #endregion

    private void SetDragThreshold()
    {
        if (eventSystem != null && Screen.dpi > 0)
        {
            // Converts centimetres to pixels via dots per inch: 0.5 cm at 320 dpi is 0.5 * 320 /
            // 2.54 = 62 pixels; if Screen.dpi reports 0 the EventSystem keeps its own threshold.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}
