/*
 * Holds the current design: at most one top, bottom and belt, left and right sleeves, and the
 * placed accessories. The accessories are kept both in a list and in a dictionary keyed by model
 * name. The Set* part methods swap in a new part but keep the previous part's pattern, so colours
 * and patterns carry over to the new shape. SetValues takes a shallow snapshot of another Dress.
 * SetDesign re-instantiates the stored accessories in the scene, and RemoveDesign hides the parts
 * and destroys the accessory objects. Several methods act on GlobalVariables.dress rather than on
 * this instance, so they expect that to be the live dress.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DressDesigner
{
    public class Dress
    {
        public List<Accessories> lisOfAccessories;
        /// <summary>
        /// Keyed by the accessory model's GameObject name; UpdateDescription and SetDesign rely on
        /// that key.
        /// </summary>
        public Dictionary<string, Accessories> dicOfAccessories;
        public Accessories currentAccesoriesForPlaceing;
        public DressTop dressTop;
        public DressBottom dressBottom;
        public Sleeve sleeveLeft, sleeveRight;
        public Belt belt;

        public Pattern currentMaterialForEditing;

        public Dress()
        {
            dicOfAccessories = new Dictionary<string, Accessories>();
            lisOfAccessories = new List<Accessories>();
        }

        /// <summary>
        /// The keys match the typeOfDress strings set by the Set* part methods. Any other value,
        /// such as "Center", returns null.
        /// </summary>
        public DressParts GetPartOfDress(string partOfDress)
        {
            switch (partOfDress)
            {
                case "DressBottoms":
                    return dressBottom;

                case "DressTops":
                    return dressTop;

                case "DressBelts":
                    return belt;

                case "DressLeftSleeves":
                    return sleeveLeft;

                case "DressRightSleeves":
                    return sleeveRight;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Each part that exists is hidden, not destroyed. For each accessory, the model is
        /// destroyed and both collections are cleared.
        /// </summary>
        public void RemoveDesign()
        {
            if (dressBottom != null)
            {
                dressBottom.Hide();
            }

            if (dressTop != null)
            {
                dressTop.Hide();
            }

            if (belt != null)
            {
                belt.Hide();
            }
 
            if (sleeveLeft != null)
            {
                sleeveLeft.Hide();
            }

            if (sleeveRight != null)
            {
                sleeveRight.Hide();
            }

            if (dicOfAccessories != null)
            {
                foreach (Accessories acc in dicOfAccessories.Values)
                {
                    // For non-rhinestone accessories, the normal and main textures on the shared
                    // material are destroyed immediately. The model itself goes through Destroy,
                    // which Unity defers to the end of the frame.
                    if (!acc.isRhinestone)
                    {
                        if (acc.refToMaterial.GetTexture("_BumpMap") != null)
                            MonoBehaviour.DestroyImmediate(acc.refToMaterial.GetTexture("_BumpMap"));
                        if (acc.refToMaterial.GetTexture("_MainTex") != null)
                            MonoBehaviour.DestroyImmediate(acc.refToMaterial.GetTexture("_MainTex"));
                    }

                    MonoBehaviour.Destroy(acc.refToModel);
                }

                lisOfAccessories.Clear();
                dicOfAccessories.Clear();
            }

            currentMaterialForEditing = null;
            currentAccesoriesForPlaceing = null;
        }

        /// <summary>
        /// The list and the dictionary are both rebuilt fresh from d's accessories. Two accessories
        /// with the same model name make Add throw.
        /// </summary>
        public void SetValues(Dress d)
        {
            lisOfAccessories = new List<Accessories>();
            dicOfAccessories = new Dictionary<string, Accessories>();
            foreach (Accessories acc in d.dicOfAccessories.Values)
            {
                lisOfAccessories.Add(acc);
                dicOfAccessories.Add(acc.refToModel.name, acc);
            }

            dressTop = d.dressTop;
            dressBottom = d.dressBottom;
            belt = d.belt;
            sleeveLeft = d.sleeveLeft;
            sleeveRight = d.sleeveRight;
        }

        /// <summary>
        /// Each stored accessory is copied into GlobalVariables.dress.currentAccesoriesForPlaceing
        /// and instantiated again. The new instance takes the stored rotation and position, and the
        /// list and dictionary are then rebuilt from the new instances.
        /// </summary>
        public void SetDesign()
        {
            List<Accessories> tempListOfAccessories = new List<Accessories>();
            if (dicOfAccessories != null)
            {
                foreach (Accessories acc in dicOfAccessories.Values)
                {
                    // The part name is set globally first so that the instantiation places the
                    // accessory on the same part it was stored on.
                    GlobalVariables.typeOfDressPart = acc.placedOnDressPart;
                    GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
                    GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(acc);

                    // The next lines read GlobalVariables.currentAccessories, so
                    // InstantiateCurrentAccessoriesForPlaceing has to set it after it is nulled
                    // here.
                    GlobalVariables.currentAccessories = null;
                    GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().InstantiateCurrentAccessoriesForPlaceing(true, false);
                    GlobalVariables.currentAccessories.refToModel.transform.rotation = acc.rotationForLerping;
                    GlobalVariables.currentAccessories.refToModel.transform.localPosition = acc.position;

                    tempListOfAccessories.Add(GlobalVariables.currentAccessories);
                }

                // The new instances are collected in a temporary list and only swapped in after
                // the loop, because changing a dictionary while enumerating it throws.
                dicOfAccessories.Clear();
                lisOfAccessories.Clear();
                foreach (Accessories acc in tempListOfAccessories)
                {
                    dicOfAccessories.Add(acc.refToModel.name, acc);
                    lisOfAccessories.Add(acc);
                }

                GlobalVariables.currentAccessories = null;
                GlobalVariables.dress.currentAccesoriesForPlaceing = null;
            }

            GlobalVariables.typeOfDressPart = "Center";

            // With a belt present, the camera's look-at target becomes the centre of the belt
            // collider's bounds.
            if (belt != null && belt.refToModel != null)
            {
                Vector3 finalPos = belt.refToModel.transform.GetComponent<Collider>().bounds.center;
                GameObject.Find("ScriptsHolder").GetComponent<CameraMenager>().currentLookAt = finalPos;
            }
        }

        /// <summary>
        /// Picks the pattern of the selected accessory, or of the part named by
        /// GlobalVariables.typeOfDressPart when no accessory is selected, and stores it in
        /// currentMaterialForEditing as a side effect. It then returns the id for the requested
        /// slot: "RedColor" gives color1's id, "GreenColor" color2's and "BlueColor" color3's.
        /// Unknown names return -1.
        /// </summary>
        public int ReturnIdForMaterialPart(string materialPart)
        {
            Pattern tempPattern;
            if (GlobalVariables.currentAccessories == null)
            {
                tempPattern = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat;
            }
            else
            {
                tempPattern = GlobalVariables.currentAccessories.refToDressMat;
            }
            currentMaterialForEditing = tempPattern;

            int indexForTakingRightElementFromList = -1;
            switch (materialPart)
            {
                case "RedColor":
                    indexForTakingRightElementFromList = currentMaterialForEditing.color1.id;
                    break;

                case "GreenColor":
                    indexForTakingRightElementFromList = currentMaterialForEditing.color2.id;
                    break;

                case "BlueColor":
                    indexForTakingRightElementFromList = currentMaterialForEditing.color3.id;
                    break;

                case "Pattern":
                    indexForTakingRightElementFromList = currentMaterialForEditing.id;
                    break;

                case "Detail":
                    indexForTakingRightElementFromList = currentMaterialForEditing.detailMap.id;
                    break;
            }

            return indexForTakingRightElementFromList;
        }

        /// <summary>
        /// Removes only from the dictionary; the list keeps the entry. A missing key is ignored.
        /// </summary>
        public void RemoveFromList(string nameOfAcc)
        {
            dicOfAccessories.Remove(nameOfAcc);
        }

        /// <summary>
        /// The loop does not stop at a match, so with duplicate names the last index wins. The
        /// result is -1 when nothing matches.
        /// </summary>
        public int ReturnIndexForAccessories(string accName) 
        {
            int index = -1;
            
            for (int e = 0; e < lisOfAccessories.Count; e++)
            {
                if (lisOfAccessories[e].refToModel.name == accName)
                {
                    index = e;
                }
            }

            return index;
        }

        public void SetDressBottom(DressBottom db)
        {
            // The new pattern starts as a copy of the outgoing bottom's pattern, or of the
            // incoming part's own pattern when there was no bottom. After that the incoming part's
            // normal map, AO map, material and AO intensity replace the copied ones.
            Pattern tempMat = new Pattern();
            if (dressBottom != null)
            {
                dressBottom.Hide();
                tempMat.SetValues(dressBottom.refToDressMat);
            }
            else
            {
                tempMat.SetValues(db.refToDressMat);
            }

            db.LoadTextures_AO_N();
            tempMat.LoadTextures();

            dressBottom = db;
            tempMat.normalMap = db.normalMap;
            tempMat.ambientOcclusionMap = db.ambientOcclusionMap;
            tempMat.material = db.refToMaterial;
            tempMat.aoIntensity = db.aoIntensity;
            tempMat.typeOfDress = "DressBottoms";
            dressBottom.SetRefToDressMaterial(tempMat);
            dressBottom.Show();
        }

        /// <summary>
        /// Sleeves are handled first. Without a current sleeve, the top's first sleeve is set, or
        /// null when it has none. With a current sleeve, that same sleeve object is shown or hidden
        /// depending on whether the new top lists any sleeves.
        /// </summary>
        public void SetDressTop(DressTop dt)
        {

            if (sleeveLeft == null)
            {
                if (dt.listLeftSleeves.Count != 0)
                {
                    GlobalVariables.dress.SetLeftSleeve(dt.listLeftSleeves[0]);
                }
                else 
                {
                    GlobalVariables.dress.SetLeftSleeve(null);
                }
            }
            else if (dt.listLeftSleeves.Count != 0)
            {
                sleeveLeft.Show();
            }
            else if (dt.listLeftSleeves.Count == 0)
            {
                GlobalVariables.dress.sleeveLeft.Hide(); 
            }

            if (sleeveRight == null)
            {
                if (dt.listRightSleeves.Count != 0)
                {
                    GlobalVariables.dress.SetRightSleeve(dt.listRightSleeves[0]);
                }
                else
                {
                    GlobalVariables.dress.SetRightSleeve(null);
                }
            }
            else if (dt.listRightSleeves.Count != 0)
            {
                sleeveRight.Show();
            }
            else if (dt.listRightSleeves.Count == 0)
            {
                GlobalVariables.dress.sleeveRight.Hide();
            }

            // The pattern carry-over works as in SetDressBottom: the old top's pattern values move
            // to the new top, and its maps and material come from the new top.
            Pattern tempMat = new Pattern();
            if (dressTop != null)
            {
                tempMat.SetValues(dressTop.refToDressMat);
                dressTop.Hide();
            }
            else
            {
                tempMat.SetValues(dt.refToDressMat);
            }

            dt.LoadTextures_AO_N();
            tempMat.LoadTextures();

            dressTop = dt;
            tempMat.normalMap = dressTop.normalMap;
            tempMat.ambientOcclusionMap = dressTop.ambientOcclusionMap;
            tempMat.material = dressTop.refToMaterial;
            tempMat.aoIntensity = dressTop.aoIntensity;
            tempMat.typeOfDress = "DressTops";
            dressTop.SetRefToDressMaterial(tempMat);
            dressTop.Show();
        }

        public void SetBelt(Belt b)
        {
            Pattern tempMat = new Pattern();
            if (belt != null)
            {
                tempMat.SetValues(belt.refToDressMat);
                belt.Hide();
            }
            else
            {
                tempMat.SetValues(b.refToDressMat);
            }

            b.LoadTextures_AO_N();
            tempMat.LoadTextures();

            belt = b;
            tempMat.normalMap = belt.normalMap;
            tempMat.ambientOcclusionMap = belt.ambientOcclusionMap;
            tempMat.material = belt.refToMaterial;
            tempMat.aoIntensity = belt.aoIntensity;
            tempMat.typeOfDress = "DressBelts";
            belt.SetRefToDressMaterial(tempMat);
            belt.Show();
        }

        public void SetLeftSleeve(Sleeve ls) 
        {
            // tempMat stays null when there is neither a current sleeve nor ls, and in that case
            // nothing is set.
            Pattern tempMat = null;

            if (sleeveLeft != null)
            {
                tempMat = new Pattern();
                tempMat.SetValues(sleeveLeft.refToDressMat);
                sleeveLeft.Hide();
            }
            else if (ls != null)
            {
                tempMat = new Pattern();
                tempMat.SetValues(ls.refToDressMat);
            }

            if (ls != null && tempMat != null)
            {
                ls.LoadTextures_AO_N();
                tempMat.LoadTextures();

                sleeveLeft = ls;
                tempMat.normalMap = sleeveLeft.normalMap;
                tempMat.ambientOcclusionMap = sleeveLeft.ambientOcclusionMap;
                tempMat.material = sleeveLeft.refToMaterial;
                tempMat.aoIntensity = sleeveLeft.aoIntensity;
                tempMat.typeOfDress = "DressLeftSleeves";
                
                sleeveLeft.Show();
                sleeveLeft.SetRefToDressMaterial(tempMat);
            }

            // With ls null, the field still points to the old sleeve and only its visibility
            // changes.
            if (ls == null && sleeveLeft != null) 
            {
                sleeveLeft.Hide();
            }
        }

        /// <summary>
        /// Works like SetLeftSleeve, but with rs null an existing right sleeve is only hidden by
        /// the first branch and stays assigned.
        /// </summary>
        public void SetRightSleeve(Sleeve rs) 
        {
            Pattern tempMat = null;

            if (sleeveRight != null)
            {
                tempMat = new Pattern();
                tempMat.SetValues(sleeveRight.refToDressMat);
                sleeveRight.Hide();
            }
            else if (rs != null) 
            {
                tempMat = new Pattern();
                tempMat.SetValues(rs.refToDressMat);
            }

            if (rs != null && tempMat != null)
            {
                rs.LoadTextures_AO_N();
                tempMat.LoadTextures();

                sleeveRight = rs;
                tempMat.normalMap = sleeveRight.normalMap;
                tempMat.ambientOcclusionMap = sleeveRight.ambientOcclusionMap;
                tempMat.material = sleeveRight.refToMaterial;
                tempMat.aoIntensity = sleeveRight.aoIntensity;
                tempMat.typeOfDress = "DressRightSleeves";

                sleeveRight.SetRefToDressMaterial(tempMat);
                sleeveRight.Show();
            }
        }
    }

}
