using System.Collections.Generic;
using UnityEngine;

namespace ShoeDesigner
{
    /// <summary>
    /// Rebuilds the material scroll for MaterialMenager.groupName ("Metal", "Sole" or
    /// "OtherParts"). Each copy of scrollItem gets its material on LazyLoadManager, which hands it
    /// to the ScrollItem once the copy scrolls into view.
    /// </summary>
    public class ScrollManagerSD : MonoBehaviour
    {
        /// <summary>
        /// The inactive template, three levels under the ScrollRect that carries LazyLoadManager
        /// (ScrollRect/viewport/content/template).
        /// </summary>
        public GameObject scrollItem;

        public void RefreshScroll()
        {
            string groupName = GetComponent<MaterialMenager>().groupName;
            List<SubstanceMaterial> materials = GlobalVariablesSD.listOfMaterialsForOtherParts;
            if (groupName == "Metal")
            {
                materials = GlobalVariablesSD.listOfMaterialsForMetal;
            }
            else if (groupName == "Sole")
            {
                materials = GlobalVariablesSD.listOfMaterialsForSole;
            }

            Transform content = scrollItem.transform.parent;
            foreach (Transform child in content)
            {
                // Old items are switched off at once, so the visibility pass below skips them
                // before Destroy takes effect at the end of the frame.
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(false);
                    Destroy(child.gameObject);
                }
            }

            foreach (SubstanceMaterial mat in materials)
            {
                GameObject item = Instantiate(scrollItem, content, true);
                item.name = "Material_" + mat.id;
                LazyLoadManager lazyLoad = item.GetComponent<LazyLoadManager>();
                if (groupName == "Metal")
                {
                    lazyLoad.metalMat = mat;
                }
                else if (groupName == "Sole")
                {
                    lazyLoad.soleMat = mat;
                }
                else
                {
                    lazyLoad.otherPartsMat = mat;
                }
                item.SetActive(true);
            }

            Vector3 position = content.localPosition;
            position.x = 0;
            content.localPosition = position;
            // Fills the items now in view at once; the list may not have moved.
            content.parent.parent.GetComponent<LazyLoadManager>().ChangedPosition();
        }
    }
}
