/*
 * Sits both on a ScrollRect and on each item inside its content, and hides the Image components of
 * items scrolled out of view, showing them again when they come back. On the ScrollRect, Awake
 * hooks ChangedPosition to scroll value changes. That method compares each active item's running
 * offset with the visible range and sets the item's own show or hide flag. Each item's LateUpdate
 * then enables or disables the images it collected. The pointer and drag handlers set
 * GlobalVariablesSD.disableGUI, which stops RotationOfModel from handling input while the list is
 * touched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ShoeDesigner
{
    public class ScrollBarDisableRotOfModel : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBeginDragHandler, IEndDragHandler
    {

        /// <summary>
        /// Collected lazily and null until FindImagesToDisable first runs; only images that are
        /// enabled at collection time are kept.
        /// </summary>
        List<Image> disabledElements;
        /// <summary>
        /// Set by the parent list's ChangedPosition and read in every LateUpdate.
        /// </summary>
        public bool showDisabledElements;
        public bool hideDisabledElements;

        ScrollRect scrollR;
        RectTransform rectTransform;

        public void DisableImages()
        {
            if (disabledElements == null)
            {
                FindImagesToDisable(gameObject);
            }

            foreach (Image tmp in disabledElements)
            {
                tmp.enabled = false;
            }
        }

        private float spacing = 0;
        void Awake()
        {
           




            // Only the object carrying the ScrollRect sets up position tracking; items skip this.
            if (transform.GetComponent<ScrollRect>() != null)
            {
                scrollR = this.transform.GetComponent<ScrollRect>();
                GetSpaceing();

                rectTransform = scrollR.transform as RectTransform;

                this.transform.GetComponent<ScrollRect>().onValueChanged.AddListener(delegate { ChangedPosition(); });
            }


        }

        void GetSpaceing()
        {
            // Reads the spacing from the ScrollRect's first child. If that child has a
            // GridLayoutGroup, its horizontal spacing replaces any earlier value.
            if(transform.GetChild(0).GetComponent<HorizontalOrVerticalLayoutGroup>() != null)
            {
                spacing = transform.GetChild(0).GetComponent<HorizontalOrVerticalLayoutGroup>().spacing;
            }

            if (transform.GetChild(0).GetComponent<GridLayoutGroup>() != null)
            {
                spacing = transform.GetChild(0).GetComponent<GridLayoutGroup>().spacing.x;
            }

        }

        void LateUpdate()
        {
            // If both flags are set, the hide loop runs second and wins for that frame.
            if (showDisabledElements && disabledElements != null)
            {
                foreach (Image tmp in disabledElements)
                {
                    tmp.enabled = true;
                }
            }


            if (hideDisabledElements)
            {
                if (disabledElements != null)
                {
                    foreach (Image tmp in disabledElements)
                    {
                        tmp.enabled = false;
                    }
                }
                else
                {
                    // The first hide request only collects the images; they are disabled on the
                    // next frame.
                    FindImagesToDisable(this.gameObject);
                }
            }

        }


        public void FindImagesToDisable(GameObject root)
        {

            // Calling this again discards the previous collection.
            disabledElements = new List<Image>();

            if (root.GetComponent<Image>() != null && root.GetComponent<Image>().enabled)
            {
                disabledElements.Add(root.GetComponent<Image>());
            }

            FindImagesToDisableRec(root);



        }
        public void FindImagesToDisableRec(GameObject root)
        {

            foreach (Transform child in root.transform)
            {
                // A child named Selected is not collected, but its own children still are, because
                // the recursion sits outside this test.
                if (child.GetComponent<Image>() != null && child.name != "Selected" && child.GetComponent<Image>().enabled)
                {
                    disabledElements.Add(child.GetComponent<Image>());
                }

                FindImagesToDisableRec(child.gameObject);
            }
        }

        public void ChangedPosition()
        {
            int itemsMaxCount = this.transform.GetComponent<ScrollRect>().transform.GetChild(0).transform.childCount;

            itemsMaxCount--;

            float minOffset = 0;

            // Positions at or below 0.001 are treated as the start. Example: content 2000 wide, a
            // viewport 800 wide and position 0.5 give minOffset 600 and maxOffset 1400.
            if (scrollR.horizontalNormalizedPosition > 0.001f)
            {
                minOffset = (scrollR.content.rect.width - rectTransform.rect.width) * scrollR.horizontalNormalizedPosition;
            }
            float maxOffset = minOffset + rectTransform.rect.width;

            

            float childWidth = transform.GetComponent<ScrollRect>().transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().rect.width;
            float leftCurrentChildPos = 0 ;
            // Both running edges advance by each active item's width plus spacing, so the right
            // edge stays one step ahead of the left. With items 200 wide and spacing 20, each step
            // is 220, and the first item gets left 220 and right 440.
            float rightCurrentChildPos = childWidth + spacing;
            
           
            foreach (Transform child in transform.GetComponent<ScrollRect>().transform.GetChild(0).transform)
            {
                if (child.gameObject.activeSelf)
                {
                    childWidth = child.GetComponent<RectTransform>().rect.width + spacing;
                    leftCurrentChildPos += childWidth;
                    rightCurrentChildPos += childWidth;

                    // An item is hidden when both edges exceed maxOffset plus a step, or both fall
                    // below minOffset plus a step. With the numbers above, the left threshold is
                    // 820, so the third item at 660 and 880 stays shown. The right threshold is
                    // 1620, so the eighth item at 1760 and 1980 is hidden. Every active item needs
                    // this component.
                    if (((leftCurrentChildPos > maxOffset + childWidth) && ((rightCurrentChildPos > maxOffset + childWidth)))
                        || ((leftCurrentChildPos < minOffset + childWidth) && ((rightCurrentChildPos < minOffset + childWidth))) )
                    {
                        child.GetComponent<ScrollBarDisableRotOfModel>().hideDisabledElements = true;
                        child.GetComponent<ScrollBarDisableRotOfModel>().showDisabledElements = false;
                    }
                    else
                    {
                        child.GetComponent<ScrollBarDisableRotOfModel>().hideDisabledElements = false;
                        child.GetComponent<ScrollBarDisableRotOfModel>().showDisabledElements = true;
                    }
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            GlobalVariablesSD.disableGUI = true;
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            GlobalVariablesSD.disableGUI = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            GlobalVariablesSD.disableGUI = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // After a drag, OnEndDrag clears the flag, so this clears it only for a plain tap.
            if (!eventData.dragging)
            {
                GlobalVariablesSD.disableGUI = false;
            }
            
        }


    }
}
