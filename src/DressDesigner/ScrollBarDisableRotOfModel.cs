/*
 * Sets the shared clickedOnGUI flag while the pointer is held on this UI element, so dragging it
 * does not rotate the model, and clears it on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DressDesigner
{
    public class ScrollBarDisableRotOfModel : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
    {
        void Awake()
        {
        }

        void Update()
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            GlobalVariables.clickedOnGUI = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            GlobalVariables.clickedOnGUI = false;
        }
    }
}
