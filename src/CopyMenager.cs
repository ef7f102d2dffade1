using System.Collections.Generic;
using UnityEngine;
using DressDesigner;

/// <summary>
/// CopyMenu: copies the pattern and colours of the part being edited (typeOfDressPart) onto the
/// parts whose toggle buttons (Canvas/CopyMenu/&lt;part&gt;, child "Selected") are on.
/// </summary>
public class CopyMenager : MonoBehaviour
{
    List<string> partsForCopy = new List<string>();

    public void SelectPartForCopy(string typeOfDressPart)
    {
        if (!partsForCopy.Remove(typeOfDressPart))
        {
            partsForCopy.Add(typeOfDressPart);
        }
        CopyButton(typeOfDressPart).Find("Selected").gameObject.SetActive(partsForCopy.Contains(typeOfDressPart));
    }

    public void CopyMaterials()
    {
        DressParts source = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart);
        if (source != null)
        {
            foreach (string typeOfDressPart in partsForCopy)
            {
                DressParts part = GlobalVariables.dress.GetPartOfDress(typeOfDressPart);
                // A hidden part (e.g. a sleeve the top does not have) is skipped.
                if (part != null && part.show && part != source)
                {
                    part.MatchMaterialAndPatternWith(source);
                }
            }
        }
        // Going back to SelectModels calls CloseCopyMenu.
        GetComponent<MenuMenager>().ShowMenu(GameObject.Find("Canvas").transform.Find("SelectModels").GetComponent<Menu>());
    }

    public void CloseCopyMenu()
    {
        foreach (string typeOfDressPart in partsForCopy)
        {
            CopyButton(typeOfDressPart).Find("Selected").gameObject.SetActive(false);
        }
        partsForCopy.Clear();
    }

    Transform CopyButton(string typeOfDressPart)
    {
        return GameObject.Find("Canvas").transform.Find("CopyMenu").Find(typeOfDressPart);
    }
}
