using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DressDesigner
{
    /// <summary>
    /// Places ribbons and rhinestones on the dress part being edited and edits the selected one:
    /// drag on the part to move it, the MeasureRotate and MeasureScale sliders, next/previous,
    /// undo, delete, finish and match sleeves. Accessory models sit on layer 12, dress parts on
    /// layer 8.
    /// </summary>
    public class AccessoriesMenager : MonoBehaviour
    {
        // the next pick in the ChangeAccessories menu replaces the model of the current accessory
        public bool changeMesh;
        // overlap warning by the Animator bool "WrongPos" instead of the WrongPosition material
        public bool ANIMATE_WRONG_POSITION;

        MenuMenager menuMenagerScript;
        ScrollManagerD scrollManagerScript;
        RotationOfModel rotationOfModelScript;
        Camera mainCamera;

        RaycastHit hitForPlaceing;
        Vector3 downPosition, lastPosition;
        bool dragging, moved, returning, refreshingSliders;

        void Awake()
        {
            menuMenagerScript = GetComponent<MenuMenager>();
            scrollManagerScript = GetComponent<ScrollManagerD>();
            rotationOfModelScript = GetComponent<RotationOfModel>();
            mainCamera = GameObject.Find("3dScene").transform.Find("CameraHolder").Find("3DCamera").GetComponent<Camera>();
        }

        void Update()
        {
            Accessories acc = GlobalVariables.currentAccessories;
            if (dragging && Input.GetMouseButtonUp(0))
            {
                dragging = false;
                rotationOfModelScript.disableBothRotations = false;
                if (moved && acc != null && !acc.stopMove)
                {
                    RecordAccessories(acc);
                }
            }

            // An overlap (DescriptionForAccessories) or an undo sets stopMove: the move is blocked
            // and the accessory goes back to its recorded place until they part.
            if (acc != null && acc.stopMove)
            {
                acc.ReturnToModelLastPositionScaleRot();
                returning = true;
                return;
            }
            if (returning)
            {
                returning = false;
                if (acc != null)
                {
                    RecordAccessories(acc);
                    RefreshSliders(acc);
                }
            }

            string menu = menuMenagerScript.CurrentMenu.name;
            if (GlobalVariables.clickedOnGUI || (menu != "SelectModels" && menu != "EditAccessories" && menu != "AddAccessories"))
            {
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                downPosition = lastPosition = Input.mousePosition;
                moved = false;
                GameObject clicked = Parser.RaycastFunction(Input.mousePosition, 1 << 12, mainCamera);
                dragging = acc != null && menu == "EditAccessories" && clicked != null && clicked.transform.parent.gameObject == acc.refToModel;
                if (dragging)
                {
                    rotationOfModelScript.disableBothRotations = true;
                }
            }

            RaycastHit hit;
            if (dragging && Input.mousePosition != lastPosition && RaycastPart(acc.placedOnDressPart, out hit))
            {
                lastPosition = Input.mousePosition;
                PlaceOnHit(acc.refToModel.transform, hit);
                moved = true;
            }

            if (Input.GetMouseButtonUp(0) && Vector3.Distance(downPosition, Input.mousePosition) < 5.0f)
            {
                if (GlobalVariables.dress.currentAccesoriesForPlaceing != null && !changeMesh)
                {
                    // One pick places one accessory, and the controls open on it.
                    if (RaycastPart(GlobalVariables.typeOfDressPart, out hitForPlaceing))
                    {
                        InstantiateCurrentAccessoriesForPlaceing(false, false);
                        GlobalVariables.dress.currentAccesoriesForPlaceing = null;
                        if (menu != "EditAccessories")
                        {
                            menuMenagerScript.ShowMenu(GameObject.Find("Canvas").transform.Find("EditAccessories").GetComponent<Menu>());
                        }
                        SelectAccessories(GlobalVariables.currentAccessories);
                    }
                }
                else if (menu == "EditAccessories")
                {
                    GameObject clicked = Parser.RaycastFunction(Input.mousePosition, 1 << 12, mainCamera);
                    Accessories tapped;
                    if (clicked != null && GlobalVariables.dress.dicOfAccessories.TryGetValue(clicked.transform.parent.name, out tapped) && tapped.placedOnDressPart == GlobalVariables.typeOfDressPart)
                    {
                        SelectAccessories(tapped);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the accessory described by dress.currentAccesoriesForPlaceing on the part named
        /// by typeOfDressPart, registers it in the dress and the part and makes it
        /// GlobalVariables.currentAccessories. onSavedPlace: at its stored position, angles,
        /// rotationZ and scale (restore, sleeve copy); otherwise at the tapped point of the part.
        /// mirrored: the stored place mirrored across X (the copy for the opposite sleeve).
        /// </summary>
        public void InstantiateCurrentAccessoriesForPlaceing(bool onSavedPlace, bool mirrored)
        {
            Accessories source = GlobalVariables.dress.currentAccesoriesForPlaceing;
            DressParts part = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart);
            // A fresh object gets its own instantiateId, which the overlap triggers match on.
            Accessories acc = new Accessories();
            acc.SetValues(source);
            acc.placedOnDressPart = GlobalVariables.typeOfDressPart;

            GameObject go = Instantiate(source.refToModel);
            go.name = acc.name + "_" + acc.instantiateId;
            go.transform.SetParent(part.refToModel.transform, false);
            go.SetActive(true);
            Transform model = go.transform.Find("Model");
            if (onSavedPlace)
            {
                Vector3 position = source.position;
                Quaternion rotation = Quaternion.Euler(source.localEulerAngles.x, source.localEulerAngles.y, source.localEulerAngles.z);
                float rotationZ = source.rotationZ;
                if (mirrored)
                {
                    position.x *= -1;
                    rotation.x *= -1;
                    rotation.w *= -1;
                    rotationZ *= -1;
                }
                go.transform.localPosition = position;
                go.transform.localRotation = rotation;
                model.localEulerAngles = new Vector3(0.0f, 0.0f, rotationZ);
                model.localScale = new Vector3(source.scale, source.scale, source.scale);
            }
            else
            {
                PlaceOnHit(go.transform, hitForPlaceing);
            }

            // Each accessory gets its own material, which its pattern or colour is written into.
            acc.refToModel = go;
            acc.refToMaterial = Instantiate(acc.refToMaterial);
            model.GetComponent<MeshRenderer>().sharedMaterial = acc.refToMaterial;
            DescriptionForAccessories description = model.GetComponent<DescriptionForAccessories>();
            description.currentMaterial = acc.refToMaterial;
            description.SetAccessories(acc);

            GlobalVariables.dress.lisOfAccessories.Add(acc);
            GlobalVariables.dress.dicOfAccessories.Add(go.name, acc);
            part.AddAccessories(acc);
            GlobalVariables.currentAccessories = acc;

            acc.refToDressMat.material = acc.refToMaterial;
            acc.refToDressMat.normalMap = acc.normalMap;
            acc.refToDressMat.ambientOcclusionMap = acc.ambientOcclusionMap;
            acc.refToDressMat.LoadTextures();
            acc.SetMaterial();
            RecordAccessories(acc);
        }

        // MeasureRotate slider (0-360): Z rotation of the accessory's model
        public void RotateAccessories(float angle)
        {
            Accessories acc = GlobalVariables.currentAccessories;
            if (refreshingSliders || acc == null || acc.stopMove)
            {
                return;
            }
            acc.refToModel.transform.Find("Model").localEulerAngles = new Vector3(0.0f, 0.0f, angle);
            acc.SetLastRotation();
        }

        // MeasureScale slider: scale of the accessory's model
        public void ScaleAccessories(float scale)
        {
            Accessories acc = GlobalVariables.currentAccessories;
            if (refreshingSliders || acc == null || acc.stopMove)
            {
                return;
            }
            acc.refToModel.transform.Find("Model").localScale = new Vector3(scale, scale, scale);
            acc.SetLastScale();
        }

        public void NextAccessories()
        {
            ChangeSelection(1);
        }

        public void PreviousAccessories()
        {
            ChangeSelection(-1);
        }

        // Back to the oldest state the accessory's history keeps (Accessories.ReturnToModelLast*).
        public void UndoAccessories()
        {
            if (GlobalVariables.currentAccessories != null)
            {
                GlobalVariables.currentAccessories.stopMove = true;
            }
        }

        public void DeleteAccessories()
        {
            Accessories acc = GlobalVariables.currentAccessories;
            if (acc == null)
            {
                return;
            }
            List<Accessories> list = GlobalVariables.dress.GetPartOfDress(acc.placedOnDressPart).listOfAccessories;
            int index = list.IndexOf(acc);
            RemoveAccessories(acc);
            GlobalVariables.currentAccessories = null;
            if (list.Count > 0)
            {
                SelectAccessories(list[index % list.Count]);
            }
            else
            {
                menuMenagerScript.HideNextPreviousAcc(true);
            }
        }

        public void FinishEditingAccessories()
        {
            GlobalVariables.currentAccessories = null;
            GlobalVariables.dress.currentAccesoriesForPlaceing = null;
            menuMenagerScript.DeselectRotateScaleAcc();
            menuMenagerScript.BackToLastMenu();
        }

        // Opens the ChangeAccessories menu: the next pick in the scroll swaps the current model.
        public void ChangeAccessories()
        {
            if (GlobalVariables.currentAccessories == null)
            {
                return;
            }
            changeMesh = true;
            // RefreshScroll copies the current accessory into this one while changeMesh is set;
            // it is cleared again so that no tap places a copy.
            GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
            menuMenagerScript.ShowMenu(GameObject.Find("Canvas").transform.Find("ChangeAccessories").GetComponent<Menu>());
            scrollManagerScript.RefreshScroll(GlobalVariables.typeOfAccessories);
            GlobalVariables.dress.currentAccesoriesForPlaceing = null;
        }

        // MatchSleeves button: the other sleeve takes this sleeve's material and a mirrored copy
        // of its accessories instead of its own.
        public void MatchSleeves()
        {
            string other = GlobalVariables.typeOfDressPart == "DressLeftSleeves" ? "DressRightSleeves" : "DressLeftSleeves";
            Sleeve sleeve = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart) as Sleeve;
            DressParts target = GlobalVariables.dress.GetPartOfDress(other);
            if (sleeve == null || target == null || !target.show)
            {
                return;
            }
            GlobalVariables.currentAccessories = null;
            while (target.listOfAccessories.Count > 0)
            {
                RemoveAccessories(target.listOfAccessories[0]);
            }
            target.MatchMaterialAndPatternWith(sleeve);
            sleeve.MatchSleeveAccessories(other);
        }

        void ChangeSelection(int step)
        {
            DressParts part = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart);
            Accessories acc = GlobalVariables.currentAccessories;
            if (part == null || part.listOfAccessories.Count == 0 || (acc != null && acc.stopMove))
            {
                return;
            }
            int count = part.listOfAccessories.Count;
            int index = part.listOfAccessories.IndexOf(acc);
            // With nothing selected, next gives the first and previous the last.
            if (index == -1 && step < 0)
            {
                index = 0;
            }
            SelectAccessories(part.listOfAccessories[(index + step + count) % count]);
            rotationOfModelScript.RotateModelToCurrentAccessories();
        }

        void SelectAccessories(Accessories acc)
        {
            GlobalVariables.currentAccessories = acc;
            GlobalVariables.typeOfAccessories = acc.isRhinestone ? "Rhinestones" : "Ribbons";
            // Ribbons edit their material, rhinestones their colour.
            menuMenagerScript.HideMaterialButtonAccEdit(acc.isRhinestone);
            menuMenagerScript.HideChangeColorofAccButton(!acc.isRhinestone);
            menuMenagerScript.HideNextPreviousAcc(GlobalVariables.dress.GetPartOfDress(acc.placedOnDressPart).listOfAccessories.Count < 2);
            RefreshSliders(acc);
        }

        void RefreshSliders(Accessories acc)
        {
            Transform model = acc.refToModel.transform.Find("Model");
            refreshingSliders = true;
            menuMenagerScript.measureRotateSlider.GetComponent<Slider>().value = model.localEulerAngles.z;
            menuMenagerScript.measureScaleSlider.GetComponent<Slider>().value = model.localScale.x;
            refreshingSliders = false;
        }

        // Records the current place in the accessory's history and its stored values.
        void RecordAccessories(Accessories acc)
        {
            acc.localEulerAngles = acc.refToModel.transform.localEulerAngles;
            acc.SetLastPosition();
            acc.SetLastGlobalRotation();
            acc.SetLastRotation();
            acc.SetLastScale();
        }

        void RemoveAccessories(Accessories acc)
        {
            GlobalVariables.dress.GetPartOfDress(acc.placedOnDressPart).RemoveFromList(acc.instantiateId);
            GlobalVariables.dress.lisOfAccessories.Remove(acc);
            GlobalVariables.dress.RemoveFromList(acc.refToModel.name);
            Destroy(acc.refToModel);
        }

        bool RaycastPart(string typeOfDressPart, out RaycastHit hit)
        {
            hit = new RaycastHit();
            DressParts part = GlobalVariables.dress.GetPartOfDress(typeOfDressPart);
            return part != null && Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit, 500, 1 << 8) && hit.collider.gameObject == part.refToModel;
        }

        void PlaceOnHit(Transform accessory, RaycastHit hit)
        {
            accessory.position = hit.point;
            // -forward is the accessory's outward normal (RotationOfModel.RotateModelToCurrentAccessories).
            accessory.forward = -hit.normal;
        }
    }
}
