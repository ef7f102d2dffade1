/*
 * Places, selects, drags, copies, rotates, scales and removes ribbon and rhinestone pieces on a 3D
 * shoe model, and steers the camera's zoom and look-at point while doing so. Initialize must run
 * first: it caches scene objects and sprite tables and records the start colours of the tint
 * materials. LateUpdate then runs each frame: it plays the tint animation, eases the camera field
 * of view toward FOV, aims the camera, turns the model toward a new piece and turns mouse presses
 * into placing, picking or dragging. Placed pieces are keys of
 * GlobalVariablesSD.currentShoe.accessories, each mapped to the name of the shoe mesh it sits on.
 * The RemoveAccessoriesFor methods use that name to drop pieces whose part is swapped out, while
 * the scroll of piece and colour buttons is rebuilt from the UiCanvasMainMenu hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ShoeDesigner
{
    /// <summary>
    /// Scene component holding the selection state (currentAccessories, lastSelectedAccess,
    /// idOfAccessories) that its public methods and LateUpdate share. Public methods are called
    /// from menu code, and every path that looks up the camera, menus or sliders expects Initialize
    /// to have run in the MainMenuSD scene.
    /// </summary>
    public class AccessoriesMenager : MonoBehaviour
    {
        /// <summary>
        /// While false, LateUpdate calls AnimateTint each frame until timer passes
        /// durationOfAnimation, then sets it back to true; Initialize starts it as true, so no tint
        /// runs until something clears it.
        /// </summary>
        public bool animatedTint;
        /// <summary>
        /// Maps tint progress (timer / durationOfAnimation, 0 to 1) to the blend factor used on
        /// each frame of AnimateTint.
        /// </summary>
        public AnimationCurve startAnimationCurve;
        /// <summary>
        /// Materials to tint, each with the main and specular colours it fades toward when the
        /// BuildMode4 menu is open.
        /// </summary>
        public List<MaterialAndColors> materialsForTint;

        /// <summary>
        /// Colours each tint material had when Initialize ran, matched later by material name so
        /// ResetTint and the fade-back can restore them.
        /// </summary>
        private List<MaterialNameAndColors> materialsForTintStartValues;
        /// <summary>
        /// Seconds spent in the current tint animation; LateUpdate resets it to 0 once it passes
        /// durationOfAnimation.
        /// </summary>
        private float timer;
        public float durationOfAnimation;
        public Material diamondMaterial;
        /// <summary>
        /// Forces RefreshScrollHolder to rebuild the button scroll even when the piece type has not
        /// changed; Initialize sets it and each rebuild clears it.
        /// </summary>
        public bool refresh;
        private MenuManager menuManagerScript;
        private RotationOfModel rotationOfModelScript;
        private ModelMenagerSD modelMenagerScript;
        /// <summary>
        /// "ribbons", "rhinestones" or empty; decides which catalogue list CreateAccessories
        /// searches, and empty means both are tried.
        /// </summary>
        public string typeOfAccessories;
        private Camera camera;
        /// <summary>
        /// Catalogue id of the piece a click will place; -1 means none is chosen, and LateUpdate
        /// then places nothing.
        /// </summary>
        public int idOfAccessories;
        public bool playedTutorial;
        /// <summary>
        /// Raycast result shared by the placement code in LateUpdate and DisableRotation(Vector3),
        /// which overwrites it on each call.
        /// </summary>
        private RaycastHit hit;
        /// <summary>
        /// Mouse position at the last pick or drag step; a drag only moves the piece when the
        /// pointer has moved since then.
        /// </summary>
        private Vector3 lastPosition;
        /// <summary>
        /// Piece being dragged or just created; ChangeAccesoriesPosition moves only this object,
        /// and mouse release sets it back to null.
        /// </summary>
        private GameObject currentAccessories;
        /// <summary>
        /// Selected piece: the target of rotate, scale, copy, colour and remove, and the point the
        /// camera follows while zoomed.
        /// </summary>
        private GameObject lastSelectedAccess;
        private Animator menuForControls;
        private Animator selectRing;
        private GameObject selectedHolder;
        public UnityEngine.UI.Slider rotateSlider;
        public UnityEngine.UI.Slider scaleSlider;
        /// <summary>
        /// Slider value at the last applied rotation; RotateCurrentAccess turns by the change since
        /// this value, not by the absolute slider value.
        /// </summary>
        private float lastRotateSliderValue;
        public GameObject center;
        public GameObject centarOfBackShoe;
        public GameObject centarOfBackSole;
        public GameObject centarOfFrontShoe;
        public GameObject centarOfFrontSole;
        public GameObject centarOfFrontShoeBoot;
        /// <summary>
        /// Layer masks built in Initialize as bit shifts, for example 1 &lt;&lt; 11 = 2048 selects
        /// layer 11 only.
        /// </summary>
        public int modelLayer;
        public int accessoriesLayer;
        public int uiLayer;
        public int disableRotationLayer;
        /// <summary>
        /// While true, LateUpdate ignores mouse presses for picking and placing; Initialize sets it
        /// and DisableAccessoriesSelection changes it.
        /// </summary>
        public bool disableSelection;
        /// <summary>
        /// Look-at point used while a piece is selected; LateUpdate eases it toward the piece when
        /// zooming in and toward center when zooming out.
        /// </summary>
        public Vector3 startFocusAccesPosition;
        /// <summary>
        /// Look-at point used in model focus; LateUpdate eases it toward endFocusModelPosition,
        /// which SetFocus sets to the centre of the chosen shoe part.
        /// </summary>
        public Vector3 startFocusModelPosition;
        public Vector3 endFocusModelPosition;
        /// <summary>
        /// Part name from the previous SetFocus call; empty means SetFocus has not yet been called
        /// since Initialize.
        /// </summary>
        private string previusType;
        /// <summary>
        /// When true and no piece is selected, LateUpdate aims the camera at the chosen shoe part
        /// instead of at a piece.
        /// </summary>
        private bool modelFocus;
        private Quaternion endRotation;
        /// <summary>
        /// Degrees the rotation holder still has to turn about world Y; GetAngleOfRotation sets it
        /// and LateUpdate spends it at 100 degrees per second.
        /// </summary>
        public float angle;
        /// <summary>
        /// Field-of-view targets in degrees for zooming on boots, shoes and single pieces; Zoom
        /// copies one into FOV.
        /// </summary>
        public int zoomINBoot = 32;
        public int zoomOUTBoot = 58;
        public int zoomINShoe = 17;
        public int zoomOUTShoe = 28;
        public int zoomINAccessory = 7;
        public int zoomOUTAccessory = 28;
        /// <summary>
        /// Target field of view; LateUpdate eases the camera toward it and Zoom is the main writer.
        /// </summary>
        public float FOV;
        /// <summary>
        /// zoomed turns true once an inward zoom has settled, zooming is true while the camera is
        /// more than 0.1 degrees from FOV, and zoomIN records whether the last easing step narrowed
        /// the view.
        /// </summary>
        public bool zoomed;
        public bool zooming;
        public bool zoomIN;
        public GameObject rotationHolder;
        /// <summary>
        /// Button sprites keyed by sprite name, so RefreshScrollHolder can find the picture for a
        /// catalogue entry by the entry's name.
        /// </summary>
        private Dictionary<string, Sprite> rhineStonesSprites;
        private Dictionary<string, Sprite> ribboneSprites;
        private ParticleSystem glitter;
        public GameObject accessoriesButton;
        public GameObject fbNative;
        /// <summary>
        /// Colour chosen in the colour scroll; the next placed piece takes it, and null leaves the
        /// catalogue colour.
        /// </summary>
        private MaterialColorSD lastColorSelected;
        public GameObject colorButton;
        /// <summary>
        /// Set by RefreshColors when the scroll holds colour buttons; the next RefreshScrollHolder
        /// then clears the chosen colour and type so the piece buttons are rebuilt.
        /// </summary>
        public bool refreshedColors;

        /// <summary>
        /// Must run before LateUpdate and the public methods: it resolves the scene objects and
        /// fills the caches and defaults they read.
        /// </summary>
        public void Initialize()
        {
            // The glitter effect is only looked up outside the Main scene; AnimateTint uses it
            // without a null check.
            if (SceneManager.GetActiveScene().name != "Main scene")
            {
                glitter = GameObject.Find("Glitter").GetComponent<ParticleSystem>();
                glitter.Stop();
            }
            animatedTint = true;
            // Start colours are stored before any tint runs. A material without _Color or
            // _SpecColor leaves that entry at whatever MaterialNameAndColors sets by default.
            materialsForTintStartValues = new List<MaterialNameAndColors>();
            foreach (MaterialAndColors item in materialsForTint)
            {
                MaterialNameAndColors newMat = new MaterialNameAndColors();

                if (item.material.HasProperty("_Color"))
                {
                    newMat.mainColor = item.material.GetColor("_Color");
                }
                if (item.material.HasProperty("_SpecColor"))
                {
                    newMat.specularColor = item.material.GetColor("_SpecColor");
                }

                newMat.materialName = item.material.name;
                materialsForTintStartValues.Add(newMat);
            }
            rhineStonesSprites = new Dictionary<string, Sprite>();
            // Resources.LoadAll returns every sprite under the folder; Dictionary.Add throws if
            // two sprites share a name.
            Sprite[] loadedRhineStoneSprites = Resources.LoadAll<Sprite>("ShoeDesigner/Textures/RhineStones");
            foreach (Sprite item in loadedRhineStoneSprites)
            {
                rhineStonesSprites.Add(item.name,item);
            }


            ribboneSprites = new Dictionary<string, Sprite>();
            Sprite[] loadedRibboneSprites = Resources.LoadAll<Sprite>("ShoeDesigner/Textures/Ribbons");
            foreach (Sprite item in loadedRibboneSprites)
            {
                ribboneSprites.Add(item.name, item);
            }
            idOfAccessories = -1;
            playedTutorial = false;
            zoomed = false;
            zooming = false;
            zoomIN = false;
            // The camera starts aimed at the zoomed-out shoe view (zoomOUTShoe, 28 by default).
            FOV = zoomOUTShoe;
            refresh = true;

            Transform rotationHolderTransform = null;
            GameObject centers = null;
            // The Main scene only gets the rotation holder and centres; the camera, menus and menu
            // manager stay unset there, which is why LateUpdate returns when menuManagerScript is
            // null and Zoom returns in that scene.
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                rotationHolderTransform = GameObject.Find("3dScene/Shoes").transform.Find("RotationHolder");
            }
            else
            {
                rotationHolderTransform = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder");
                menuForControls = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("Controls").GetComponent<Animator>();
                selectRing = rotationHolderTransform.Find("Decorations").Find("SelectedHolder").Find("Selected").GetComponent<Animator>();
                menuManagerScript = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
                // The rotate slider's current value becomes the baseline so the first slider move
                // turns the piece only by the change.
                lastRotateSliderValue = rotateSlider.value;
                centers = rotationHolderTransform.Find("Centers").gameObject;
                center = centers.transform.Find("Center").gameObject;
                camera = gameObject.GetComponent<Camera>();
                camera.transform.LookAt(center.transform.position);
                // Not in the Main scene, where LoadFromLastSave has already filled it.
                GlobalVariablesSD.currentShoe.accessories = new Dictionary<GameObject,string>();
            }
            selectedHolder = rotationHolderTransform.Find("Decorations").Find("SelectedHolder").gameObject;
            // Centres are looked up again here so both scenes get them, not just the non-Main
            // branch above.
            centers = rotationHolderTransform.Find("Centers").gameObject;
            center = centers.transform.Find("Center").gameObject;
            centarOfBackShoe = centers.transform.Find("CentarOfBackShoe").gameObject;
            centarOfBackSole = centers.transform.Find("CentarOfBackSole").gameObject;
            centarOfFrontShoe = centers.transform.Find("CentarOfFrontShoe").gameObject;
            centarOfFrontSole = centers.transform.Find("CentarOfFrontSole").gameObject;
            previusType = string.Empty;
            rotationHolder = rotationHolderTransform.gameObject;
            startFocusAccesPosition = center.transform.position;
            startFocusModelPosition = center.transform.position;
            endFocusModelPosition = center.transform.position;
            disableSelection = true;
            hit = new RaycastHit();
            endRotation = new Quaternion(0, 1, 0, 0);
            // Masks: 1 << 11 is the model, 1 << 5 is UI and 1 << 10 is placed pieces, so rays
            // aimed at one layer ignore the others.
            modelLayer = 1 << 11;
            uiLayer = 1 << 5;
            accessoriesLayer = 1 << 10;
            rotationOfModelScript = rotationHolderTransform.GetComponent<RotationOfModel>();
            modelMenagerScript = gameObject.GetComponent<ModelMenagerSD>();
            lastSelectedAccess = null;
        }

        void Start()
        {
        }
        /// <summary>
        /// Cycles the selection through the placed pieces in the dictionary's key order, wrapping
        /// at both ends. The index is found by scanning the keys; if the current selection is not
        /// among them the scan ends at Count, so with 3 pieces left gives index 2 (the last) and
        /// right gives 4, which wraps to 0 (the first).
        /// </summary>
        public void MoveLeft(bool left)
        {
            // Keys are copied to a list so they can be indexed.
            List<GameObject> acc = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
            if (GlobalVariablesSD.currentShoe.accessories.Count > 0)
            {
                int id = 0;
                foreach (GameObject item in acc)
                {
                    if (item == lastSelectedAccess)
                        break;
                    id++;
                }
                if (left)
                {
                    id--;
                    if (id < 0)
                        id = acc.Count - 1;
                }
                else
                {
                    id++;
                    if (id > acc.Count - 1)
                        id = 0;
                }
                lastSelectedAccess = acc[id];

                // idOfAccessories and the scroll are synced to the newly selected piece's
                // catalogue id and type, so the matching button gets marked.
                idOfAccessories = lastSelectedAccess.GetComponent<AccessoriesDescription>().idOfAccessoires;
                RefreshScrollHolder(lastSelectedAccess.GetComponent<AccessoriesDescription>().typeOfAccessories);
                RefreshSelect();
                // The rotate slider is re-centred at 0.5. RotateCurrentAccess turns by the
                // difference from lastRotateSliderValue, so that is re-centred first.
                lastRotateSliderValue = 0.5f;
                rotateSlider.value = 0.5f;
                // The scale slider mirrors the piece's x scale, since ScaleCurrentAccess keeps all
                // three axes equal.
                scaleSlider.value = lastSelectedAccess.transform.localScale.x;
                // Sets angle so LateUpdate turns the model until the selected piece faces the
                // camera.
                GetAngleOfRotation(lastSelectedAccess.transform);
            }
        }
        /// <summary>
        /// Removes the selected piece, not the newest one: lastRemovedName starts as the last key's
        /// name and is replaced by the selection's name when the scan finds it. Afterwards the
        /// newest remaining piece becomes the selection, or, if none is left, the module images and
        /// hasAccessoryMat are cleared.
        /// </summary>
        public void RemoveLastAccessory()
        {
            if (GlobalVariablesSD.currentShoe.accessories.Count != 0 && lastSelectedAccess != null)
            {
                List<GameObject> acc = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
                // Removing the only piece first leaves model focus and zooms out.
                if(acc.Count == 1)
                {
                    modelFocus = false;
                    Zoom(false);
                }
                string lastRemovedName = acc[acc.Count - 1].name;
                int id = 0;
                foreach (GameObject item in acc)
                {
                    if (item == lastSelectedAccess)
                    {
                        lastRemovedName = acc[id].name;
                        break;
                    }
                    id++;
                }

                // Walks backward so RemoveAt does not shift unvisited entries; every entry whose
                // id equals the piece's catalogue id is removed.
                for (int i = GlobalVariablesSD.currentShoe.listOfAccessories.Count - 1 ; i >= 0; i--)
                {
                    if (GlobalVariablesSD.currentShoe.listOfAccessories[i].id == lastSelectedAccess.GetComponent<AccessoriesDescription>().idOfAccessoires)
                        GlobalVariablesSD.currentShoe.listOfAccessories.RemoveAt(i);
                }

                GlobalVariablesSD.currentShoe.accessories.Remove(lastSelectedAccess);
                Debug.Log("-------------------------REMOVE " + lastSelectedAccess.name);
                // The object is found by name under Decorations/Created; the lookup throws if no
                // child has that name.
                GameObject decorationsHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("Created").gameObject;
                GameObject lastCreatedAcc = decorationsHolder.transform.Find(lastRemovedName).gameObject;
                // The camera's model focus starts from where the removed piece was, so it eases
                // away from that spot.
                startFocusModelPosition = lastCreatedAcc.transform.position;
                Destroy(lastCreatedAcc);
                GlobalVariablesSD.currentShoe.DeleteRefToRightLeft();
                acc = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
                // The last remaining key becomes the new selection.
                if (acc.Count > 0)
                {
                    lastSelectedAccess = acc[acc.Count - 1];
                    idOfAccessories = lastSelectedAccess.GetComponent<AccessoriesDescription>().idOfAccessoires;
                    RefreshScrollHolder(lastSelectedAccess.GetComponent<AccessoriesDescription>().typeOfAccessories);
                    RefreshSelect();
                }
                else
                {
                    ClearNameOfAccessories();
                    GlobalVariablesSD.currentShoe.hasAccessoryMat = false;
                }

            }
        }
        /// <summary>
        /// Only raises alert 3 when pieces exist; it removes nothing itself.
        /// </summary>
        public void RemoveAllAccess()
        {
            if (GlobalVariablesSD.currentShoe.accessories.Count != 0)
            {
                menuManagerScript.ShowAlert(3);
            }
        }
        /// <summary>
        /// Removes every placed piece and resets zoom, module images and both accessory
        /// collections.
        /// </summary>
        public void RemoveAllAccessFromModel()
        {
            // Keys are copied because DeleteAccessoriesFromModelAndList removes entries from the
            // dictionary, which would break a direct enumeration.
            List<GameObject> acc = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
            foreach (GameObject item in acc)
            {
                DeleteAccessoriesFromModelAndList(item);
            }
            modelFocus = false;
            Zoom(false);
            ClearNameOfAccessories();
            GlobalVariablesSD.currentShoe.DeleteRefToRightLeft();
            GlobalVariablesSD.currentShoe.hasAccessoryMat = false;
            GlobalVariablesSD.currentShoe.listOfAccessories.Clear();
        }
        /// <summary>
        /// Places a copy of the selected piece next to it. It tests four points one bounds width
        /// right or left, or one bounds height up or down, of the piece's renderer centre, and uses
        /// the first whose screen ray hits an allowed model material without passing through
        /// another piece. With the centre at x 0.2 and a width of 0.05, the right point is x 0.25.
        /// If none of the four fit, alert 5 is shown.
        /// </summary>
        public void CopyCurrentAccessory()
        {


                if (lastSelectedAccess != null)
                {
                    Transform copyOfAccTr = lastSelectedAccess.transform;
                    Vector3 pieceCenter = lastSelectedAccess.transform.GetChild(0).GetComponent<Renderer>().bounds.center;
                    float boundsWidth = lastSelectedAccess.transform.GetChild(0).GetComponent<Renderer>().bounds.size.x;
                    float boundsHeight = lastSelectedAccess.transform.GetChild(0).GetComponent<Renderer>().bounds.size.y;
                    Vector3 rightPoint = pieceCenter;
                    Vector3 leftPoint = pieceCenter;
                    Vector3 upPoint = pieceCenter;
                    Vector3 downPoint = pieceCenter;
                    int scale = (int)(30 * lastSelectedAccess.transform.localScale.x);
                    rightPoint.x = pieceCenter.x + boundsWidth;
                    leftPoint.x = pieceCenter.x - boundsWidth;
                    upPoint.y = pieceCenter.y + boundsHeight;
                    downPoint.y = pieceCenter.y - boundsHeight;
                    RaycastHit copyHit = new RaycastHit();

                    bool canSet = false;
                    // Each point is projected to the screen and cast back from the camera, so the
                    // test matches what the user sees from the current view.
                    if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(rightPoint)), out copyHit, Mathf.Infinity, modelLayer) && CanSetAccessories(copyHit)
                        && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(rightPoint)), Mathf.Infinity, accessoriesLayer))
                    {
                        canSet = true;
                    }
                    else if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(leftPoint)), out copyHit, Mathf.Infinity, modelLayer) && CanSetAccessories(copyHit)
                        && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(leftPoint)), Mathf.Infinity, accessoriesLayer))
                    {
                        canSet = true;
                    }
                    else if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(upPoint)), out copyHit, Mathf.Infinity, modelLayer) && CanSetAccessories(copyHit)
                        && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(upPoint)), Mathf.Infinity, accessoriesLayer))
                    {
                        canSet = true;
                    }
                    else if (Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(downPoint)), out copyHit, Mathf.Infinity, modelLayer) && CanSetAccessories(copyHit)
                        && !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(downPoint)), Mathf.Infinity, accessoriesLayer))
                    {
                        canSet = true;
                    }
                    if (canSet)
                    {
                        Transform holder = lastSelectedAccess.transform.parent;
                        // Instantiate copies the whole piece, children and AccessoriesDescription
                        // included.
                        currentAccessories = Instantiate(lastSelectedAccess);
                        // A copied stone gets its own material, as a placed one does, so recolouring
                        // either leaves the other.
                        if (lastSelectedAccess.GetComponent<AccessoriesDescription>().typeOfAccessories != "ribbons")
                        {
                            currentAccessories.transform.GetChild(0).GetComponent<Renderer>().material = new Material(lastSelectedAccess.transform.GetChild(0).GetComponent<Renderer>().material);
                        }

                        // The copy is named after the highest numeric suffix among keys whose name
                        // contains the original's base name, plus one: with Heart_0 and Heart_2
                        // placed, the copy is Heart_3. int.Parse throws if a matching name has no
                        // number after '_'.
                        int maxId = -1;
                        List<GameObject> oldAccess = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
                        foreach (GameObject item in oldAccess)
                        {
                            if (item.name.Contains(lastSelectedAccess.name.Split('_')[0]))
                            {
                                int id = int.Parse(item.name.Split('_')[1]);
                                if(id > maxId)
                                {
                                    maxId = id;
                                }
                            }
                        }
                        maxId +=  1;
                        currentAccessories.name = lastSelectedAccess.name.Split('_')[0] + "_" + maxId;
                        // The copy shares the original's parent, so name lookups under Created
                        // find it.
                        currentAccessories.transform.SetParent(holder);
                        // Positions the copy at the found hit and registers it in the accessories
                        // dictionary with the hit mesh's name.
                        ChangeAccesoriesPosition(copyHit);
                        // Scale and the spin about the facing axis are copied after positioning,
                        // because positioning resets the forward direction.
                        currentAccessories.transform.localScale = copyOfAccTr.localScale;
                        Vector3 newEulerAngles = currentAccessories.transform.eulerAngles;
                        newEulerAngles.z = lastSelectedAccess.transform.rotation.eulerAngles.z;
                        currentAccessories.transform.eulerAngles = newEulerAngles;
                        // The copy becomes the selection and plays the same show animation as a
                        // newly created piece.
                        lastSelectedAccess = currentAccessories;
                        lastSelectedAccess.transform.GetChild(0).GetComponent<Animation>().Play("AccessoriesShow");
                    }
                    else
                    {
                        menuManagerScript.ShowAlert(5);
                    }
                }

        }
        /// <summary>
        /// Spins the selected piece about its own Z axis by the slider change times 360 degrees; a
        /// move from 0.5 to 0.75 turns it 90 degrees. The baseline only advances when the selection
        /// is found among the keys.
        /// </summary>
        public void RotateCurrentAccess()
        {
            GlobalVariablesSD.currentShoe.DeleteRefToRightLeft();
            float angle = rotateSlider.value - lastRotateSliderValue;
            if (lastSelectedAccess != null)
            {
                List<GameObject> oldAccess = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys); ;
                foreach (GameObject item in oldAccess)
                {
                    if (item == lastSelectedAccess)
                    {
                        // The lookup throws if no child of Created has the selected piece's name.
                        GameObject decorationsHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("Created").gameObject;
                        GameObject lastCreatedAcc = decorationsHolder.transform.Find(lastSelectedAccess.name).gameObject;
                        item.transform.Rotate(new Vector3(0, 0, 1), angle * 360);
                        lastRotateSliderValue = rotateSlider.value;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the selected piece to a uniform scale from the slider: 1.2 gives (1.2, 1.2, 1.2).
        /// </summary>
        public void ScaleCurrentAccess()
        {
            GlobalVariablesSD.currentShoe.DeleteRefToRightLeft();
            if (lastSelectedAccess != null)
            {
                List<GameObject> oldAccess = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys); ;
                foreach (GameObject item in oldAccess)
                {
                    if (item == lastSelectedAccess)
                    {
                        GameObject decorationsHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("Created").gameObject;
                        GameObject lastCreatedAcc = decorationsHolder.transform.Find(lastSelectedAccess.name).gameObject;
                        Vector3 newScale = new Vector3(scaleSlider.value, scaleSlider.value, scaleSlider.value);
                        item.transform.localScale = newScale;
                    }
                }
            }
        }
        /// <summary>
        /// Unregisters a piece and destroys the child of Created with the same name. It does
        /// nothing for null or when no pieces are registered, and listOfAccessories is left as it
        /// is.
        /// </summary>
        public void DeleteAccessoriesFromModelAndList(GameObject ac)
        {
            if (ac != null)
            {
                if(GlobalVariablesSD.currentShoe.accessories.Count != 0)
                {
                    string AccName = ac.name;
                    Debug.Log("----------------------REMOVE " + ac.name);
                    GlobalVariablesSD.currentShoe.accessories.Remove(ac);
                    GameObject decorationsHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").Find("Created").gameObject;
                    GameObject lastCreatedAcc = decorationsHolder.transform.Find(AccName).gameObject;
                    Destroy(lastCreatedAcc);
                }
            }

        }
        /// <summary>
        /// Switches LateUpdate between following the chosen shoe part and its other camera
        /// behaviours.
        /// </summary>
        public void SetModelFocus(bool focus)
        {
            modelFocus = focus;
        }
        /// <summary>
        /// Puts both model focus points on the model centre, so the camera does not ease from an
        /// old part.
        /// </summary>
        public void ResetPostionsOfCeneters()
        {
            startFocusModelPosition = center.transform.position;
            endFocusModelPosition = center.transform.position;
        }
        /// <summary>
        /// Sets where model focus eases from and to. On the first call the ease starts at center.
        /// When the part changes, it restarts from the previous part's centre, and the new part's
        /// centre becomes the target. A name outside the four parts keeps the old target.
        /// LateUpdate calls this each frame with the same part, so after the first call it leaves
        /// the start alone and the easing proceeds.
        /// </summary>
        public void SetFocus(string nameOfPart)
        {
            if (previusType == string.Empty)
            {
                startFocusAccesPosition = endFocusModelPosition;
                startFocusModelPosition = center.transform.position;
            }
            else
            {
                if (nameOfPart != previusType)
                {
                    switch (previusType)
                    {
                        case "backShoes": { startFocusModelPosition = centarOfBackShoe.transform.position; } break;
                        case "frontShoes": { startFocusModelPosition = centarOfFrontShoe.transform.position; } break;
                        case "backSoles": { startFocusModelPosition = centarOfBackSole.transform.position; } break;
                        case "frontSoles": { startFocusModelPosition = centarOfFrontSole.transform.position; } break;
                        default: ; break;
                    }
                }
            }
            switch (nameOfPart)
            {
                case "backShoes": { endFocusModelPosition = centarOfBackShoe.transform.position; } break;
                case "frontShoes": { endFocusModelPosition = centarOfFrontShoe.transform.position; } break;
                case "backSoles": { endFocusModelPosition = centarOfBackSole.transform.position; } break;
                case "frontSoles": { endFocusModelPosition = centarOfFrontSole.transform.position; } break;
                default: ; break;
            }
            previusType = nameOfPart;
            // With no zoom under way, the ease always starts from the model centre.
            if(!zoomed && !zooming)
            {
                startFocusModelPosition = center.transform.position;
            }

        }
        /// <summary>
        /// Clears the selection, so LateUpdate closes the controls menu and stops following a
        /// piece.
        /// </summary>
        public void ClearCurrentAccessory()
        {
            lastSelectedAccess = null;
        }
        /// <summary>
        /// Sets idOfAccessories to -1 so clicks stop placing, hides both module images and shows
        /// their start images. RefreshSelect then removes the mark from every scroll button whose
        /// id is not -1.
        /// </summary>
        public void ClearNameOfAccessories()
        {
            idOfAccessories = -1;
            UnityEngine.UI.Image image1 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("Selected").GetComponent<UnityEngine.UI.Image>();
            UnityEngine.UI.Image image2 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("Selected").GetComponent<UnityEngine.UI.Image>();
            GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("StartImage").gameObject.SetActive(true);
            image1.enabled = false;
            GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("StartImage").gameObject.SetActive(true);
            image2.enabled = false;
            RefreshSelect();
        }
        /// <summary>
        /// The tint writes straight into the listed Material objects, so quitting while BuildMode4
        /// is open restores their start colours first.
        /// </summary>
        void OnApplicationQuit()
        {
            if (SceneManager.GetActiveScene().name == "MainMenuSD" && menuManagerScript.CurrentMenu.name == "BuildMode4")
            {
                ResetTint();
            }
        }
        /// <summary>
        /// Records the colour for later pieces and, if a piece is selected, applies it to that
        /// piece. Reading Renderer.material gives that renderer its own material instance, so other
        /// pieces keep their colour. Module button 1's image takes the colour either way.
        /// </summary>
        public void SetColorOnCurrentAcc(MaterialColorSD col)
        {
            lastColorSelected = col;
            // With no piece selected the colour waits for the next placed piece.
            if (lastSelectedAccess != null)
            {
                lastSelectedAccess.GetComponent<AccessoriesDescription>().idOfRhinestoneColor = col.id;
                lastSelectedAccess.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_BaseColor", col.color);
            }
            UnityEngine.UI.Image selectedImage = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("Selected").GetComponent<UnityEngine.UI.Image>();
            selectedImage.color = col.color;
        }
        /// <summary>
        /// Restores the start colours at once, with no easing, and returns shadows and glow to the
        /// untinted state. Each scene object is changed only if found.
        /// </summary>
        public void ResetTint()
        {
            if (GameObject.Find("Shadow") != null)
            {
                GameObject.Find("Shadow").GetComponent<Renderer>().enabled = true;
            }

            if (GameObject.Find("ShadowRight") != null)
            {
                GameObject.Find("ShadowRight").GetComponent<Renderer>().enabled = false;
            }
            if (GameObject.Find("ShadowLeft") != null)
            {
                GameObject.Find("ShadowLeft").GetComponent<Renderer>().enabled = false;
            }
            if (GameObject.Find("Glow") != null)
            {
                GameObject.Find("Glow").GetComponent<MeshRenderer>().enabled = false;
            }
            GlobalVariablesSD.currentShoe.ShowReferentOfOriginalModels(true);
            foreach (MaterialAndColors item in materialsForTint)
            {
                MaterialNameAndColors matCol = new MaterialNameAndColors();
                // A material missing from the start list falls back to a new MaterialNameAndColors
                // with its default colours.
                foreach (MaterialNameAndColors mainCol in materialsForTintStartValues)
                {
                    if (item.material.name == mainCol.materialName)
                    {
                        matCol = mainCol;
                        break;
                    }
                }
                if (item.material.HasProperty("_Color"))
                {
                    Color oldColor = item.material.GetColor("_Color");
                    // Scaling by 255 and back cancels out, so the material ends up with the stored
                    // start colour, up to float rounding.
                    Vector4 mainMat = new Vector4(oldColor.r * 255, oldColor.g * 255, oldColor.b * 255, oldColor.a * 255);
                    Color newColor = matCol.mainColor;
                    Vector4 newMat = new Vector4(newColor.r * 255, newColor.g * 255, newColor.b * 255, newColor.a * 255);
                    mainMat = newMat;
                    newColor = new Color(mainMat.x / 255, mainMat.y / 255, mainMat.z / 255, mainMat.w / 255);
                    item.material.SetColor("_Color", newColor);
                }
                if (item.material.HasProperty("_SpecColor"))
                {
                    Color oldColor = item.material.GetColor("_SpecColor");
                    Vector4 mainMat = new Vector4(oldColor.r * 255, oldColor.g * 255, oldColor.b * 255, oldColor.a * 255);
                    Color newColor = matCol.specularColor;
                    Vector4 newMat = new Vector4(newColor.r * 255, newColor.g * 255, newColor.b * 255, newColor.a * 255);
                    mainMat = newMat;
                    newColor = new Color(mainMat.x / 255, mainMat.y / 255, mainMat.z / 255, mainMat.w / 255);
                    item.material.SetColor("_SpecColor", newColor);
                }
            }
        }
        /// <summary>
        /// Runs one frame of the tint fade. Each call blends the material's current colour toward
        /// the target by curve(timer / durationOfAnimation), so steps build on each other, and a
        /// curve value of 1 lands on the target exactly. With duration 2 and timer 0.5 the blend
        /// factor is curve(0.25). True fades to the materialsForTint colours with glitter, glow and
        /// split shadows on. False fades back to the start colours and restores the single shadow.
        /// timer advances by the frame time at the end.
        /// </summary>
        public void AnimateTint(bool shade)
        {
            float timeProc = timer / durationOfAnimation;
            if (shade)
            {
                glitter.Play();
                GlobalVariablesSD.currentShoe.CopyRefsToLeftRight();
                GlobalVariablesSD.currentShoe.ShowReferentOfOriginalModels(false);
                // Unlike ResetTint, this branch expects Shadow, ShadowRight, ShadowLeft and Glow
                // to exist; a missing one throws.
                GameObject.Find("Shadow").GetComponent<Renderer>().enabled = false;
                GameObject.Find("ShadowRight").GetComponent<Renderer>().enabled = true;
                GameObject.Find("ShadowLeft").GetComponent<Renderer>().enabled = true;
                GameObject.Find("Glow").GetComponent<MeshRenderer>().enabled = true;
                foreach (MaterialAndColors item in materialsForTint)
                {
                    if (item.material.HasProperty("_Color"))
                    {
                        Color oldColor = item.material.GetColor("_Color");
                        Vector4 mainMat = new Vector4(oldColor.r * 255, oldColor.g * 255, oldColor.b * 255, oldColor.a * 255);
                        Color newColor = item.mainColor;
                        Vector4 newMat = new Vector4(newColor.r * 255, newColor.g * 255, newColor.b * 255, newColor.a * 255);
                        // Colours are blended per channel on the 0 to 255 scale; dividing by 255
                        // afterwards gives the same result as blending on 0 to 1.
                        mainMat = Vector4.Lerp(mainMat, newMat, startAnimationCurve.Evaluate(timeProc));
                        newColor = new Color(mainMat.x / 255, mainMat.y / 255, mainMat.z / 255, mainMat.w / 255);
                        item.material.SetColor("_Color", newColor);
                    }
                    if (item.material.HasProperty("_SpecColor"))
                    {
                        Color oldColor = item.material.GetColor("_SpecColor");
                        Vector4 mainMat = new Vector4(oldColor.r * 255, oldColor.g * 255, oldColor.b * 255, oldColor.a * 255);
                        Color newColor = item.specularColor;
                        Vector4 newMat = new Vector4(newColor.r * 255, newColor.g * 255, newColor.b * 255, newColor.a * 255);
                        mainMat = Vector4.Lerp(mainMat, newMat, startAnimationCurve.Evaluate(timeProc));
                        newColor = new Color(mainMat.x / 255, mainMat.y / 255, mainMat.z / 255, mainMat.w / 255);
                        item.material.SetColor("_SpecColor", newColor);
                    }
                }
            }
            else
            {
                glitter.Stop();
                GameObject.Find("Shadow").GetComponent<Renderer>().enabled = true;
                GameObject.Find("ShadowRight").GetComponent<Renderer>().enabled = false;
                GameObject.Find("ShadowLeft").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Glow").GetComponent<MeshRenderer>().enabled = false;
                GlobalVariablesSD.currentShoe.ShowReferentOfOriginalModels(true);
                foreach (MaterialAndColors item in materialsForTint)
                {
                    // Each material's target is its recorded start colour, found by name as in
                    // ResetTint.
                    MaterialNameAndColors matCol = new MaterialNameAndColors();
                    foreach (MaterialNameAndColors mainCol in materialsForTintStartValues)
                    {
                        if (item.material.name == mainCol.materialName)
                        {
                            matCol = mainCol;
                            break;
                        }
                    }
                    if (item.material.HasProperty("_Color"))
                    {
                        Color oldColor = item.material.GetColor("_Color");
                        Vector4 mainMat = new Vector4(oldColor.r * 255, oldColor.g * 255, oldColor.b * 255, oldColor.a * 255);
                        Color newColor = matCol.mainColor;
                        Vector4 newMat = new Vector4(newColor.r * 255, newColor.g * 255, newColor.b * 255, newColor.a * 255);
                        mainMat = Vector4.Lerp(mainMat, newMat, startAnimationCurve.Evaluate(timeProc));
                        newColor = new Color(mainMat.x / 255, mainMat.y / 255, mainMat.z / 255, mainMat.w / 255);
                        item.material.SetColor("_Color", newColor);
                    }
                    if (item.material.HasProperty("_SpecColor"))
                    {
                        Color oldColor = item.material.GetColor("_SpecColor");
                        Vector4 mainMat = new Vector4(oldColor.r * 255, oldColor.g * 255, oldColor.b * 255, oldColor.a * 255);
                        Color newColor = matCol.specularColor;
                        Vector4 newMat = new Vector4(newColor.r * 255, newColor.g * 255, newColor.b * 255, newColor.a * 255);
                        mainMat = Vector4.Lerp(mainMat, newMat, startAnimationCurve.Evaluate(timeProc));
                        newColor = new Color(mainMat.x / 255, mainMat.y / 255, mainMat.z / 255, mainMat.w / 255);
                        item.material.SetColor("_SpecColor", newColor);

                    }
                }
            }
            // Advancing after the blend means the first frame uses progress 0.
            timer += Time.deltaTime;

        }
        /// <summary>
        /// Per-frame driver, active only in the MainMenuSD scene once the menu manager is known. In
        /// order it runs the tint fade, eases the field of view and sets the zoom flags, and shows
        /// the controls menu and selection ring. It then aims the camera, turns the model toward a
        /// new piece, and finally handles mouse input for picking, placing and dragging pieces.
        /// </summary>
        void LateUpdate()
        {

            if (SceneManager.GetActiveScene().name != "MainMenuSD" || menuManagerScript == null)
                return;

            if (idOfAccessories != -1 && !playedTutorial)
            {
                playedTutorial = true;
            }

            // The fade direction follows the open menu: toward the tint in BuildMode4, back to the
            // start colours elsewhere.
            if (!animatedTint)
            {
                if (timer <= durationOfAnimation && menuManagerScript.CurrentMenu.name == "BuildMode4")
                {
                    AnimateTint(true);
                }
                if (timer <= durationOfAnimation && menuManagerScript.CurrentMenu.name != "BuildMode4")
                {
                    AnimateTint(false);
                }

            }
            // Once the fade passes its duration it stops and the timer is reset for the next one.
            if (timer > durationOfAnimation)
            {
                animatedTint = true;
                timer = 0;

            }
            int currentFOV = Mathf.CeilToInt(camera.fieldOfView);
            int endFOV = Mathf.CeilToInt(FOV);
            currentFOV -= 1;
            // Eases the view by deltaTime × 4 of the remaining gap each frame. At 60 frames per
            // second, going from 28 to 7 the first step is about 6.7% of 21, giving about 26.6.
            // Within 0.1 degrees the zoom counts as finished.
            if (Mathf.Abs(camera.fieldOfView - FOV) > 0.1f)
            {
                float oldFov = camera.fieldOfView;
                camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, FOV, Time.deltaTime * 4);
                if (oldFov > camera.fieldOfView)
                {
                    zoomIN = true;
                }
                else
                {
                    zoomIN = false;
                }
                zooming = true;
            }
            else
            {
                float oldFov = camera.fieldOfView;
                zooming = false;
                zooming = false;
                // When easing stops, zoomed keeps the direction of the last step: in gives true,
                // out gives false.
                if (zoomIN)
                {
                    zoomed = true;
                }
                else
                {
                    zoomed = false;
                }
            }
            // The camera Animator's Stop flag is cleared whenever the last zoom step was outward,
            // and set below while a piece is selected and zoomed.
            if (!zoomIN && camera.GetComponent<Animator>().GetBool("Stop"))
            {
                camera.GetComponent<Animator>().SetBool("Stop", false);
            }
            if (lastSelectedAccess != null)
            {
                if (zoomed || zooming)
                {
                    camera.GetComponent<Animator>().SetBool("Stop", true);
                    // The controls menu and selection ring open only when the controls panel is
                    // active and the menu is not already open.
                    if (menuForControls.transform.parent.gameObject.activeSelf && !menuForControls.GetBool("IsOpen"))
                    {
                        menuForControls.SetBool("IsOpen",true);
                        selectRing.SetBool("IsOpen", true);
                    }
                    // The ring is placed on the piece and turned to face the camera. After
                    // flipping it 180 degrees about X, a local move of -0.5 on Z shifts it 0.5
                    // units toward the camera. It is scaled 0.1 larger than the piece on each
                    // axis.
                    selectedHolder.transform.position = lastSelectedAccess.transform.position;
                    Vector3 camPos = camera.transform.position;
                    selectedHolder.transform.LookAt(camera.transform.position);
                    selectedHolder.transform.Rotate(new Vector3(1, 0, 0), 180);
                    selectedHolder.transform.Translate(0, 0, -0.5f);
                    Vector3 newScale = lastSelectedAccess.transform.localScale;
                    newScale.x += 0.1f;
                    newScale.y += 0.1f;
                    newScale.z += 0.1f;
                    selectedHolder.transform.localScale = newScale;
                }
                if (!GlobalVariablesSD.disableGUI)
                {
                    // A press away from the last pick position plays the Selected animation on the
                    // menu and ring, and release stops it.
                    if (Input.GetMouseButtonDown(0) && lastPosition != Input.mousePosition)
                    {
                        menuForControls.SetBool("Selected", true);
                        selectRing.SetBool("Selected", true);
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        menuForControls.SetBool("Selected", false);
                        selectRing.SetBool("Selected", false);
                    }
                }
            }
            else
            {
                if (menuForControls.transform.parent.gameObject.activeSelf)
                {
                    menuForControls.SetBool("IsOpen", false);
                    selectRing.SetBool("IsOpen", false);
                }
            }
            // Whenever there is no zoom in or under way, the controls menu and ring are closed.
            if (!zoomed && !zooming && menuForControls.transform.parent.gameObject.activeSelf)
            {
                menuForControls.SetBool("IsOpen", false);
                selectRing.SetBool("IsOpen", false);
            }
            // While zooming out, the model focus target returns to the centre.
            if (!zoomIN && zooming && !zoomed)
            {
                endFocusModelPosition = center.transform.position;
            }
            // A finished zoom-out drops the selection, which ends piece following.
            if (zoomed && !zoomIN)
            {
                lastSelectedAccess = null;
            }
            // Camera aim, in priority order: a selected piece, then model focus, then a zoom-out
            // or a boot's front part, which eases toward the centre at four times the frame time.
            // Each look point is raised by 0.1 on Y.
            if (lastSelectedAccess != null)
            {
                startFocusModelPosition = lastSelectedAccess.transform.position;
                if (!zoomIN && zooming)
                {
                    // Zooming out, the piece look point drifts back to the centre at deltaTime per
                    // frame; zooming in, it moves toward the piece at twice that rate. Both stop
                    // within 0.01 units.
                    if (Vector3.Distance(startFocusAccesPosition, center.transform.position) > 0.01f)
                    {
                        startFocusAccesPosition = Vector3.Lerp(startFocusAccesPosition, center.transform.position, Time.deltaTime);
                    }
                }
                else if (zoomed || zooming)
                {
                    if (Vector3.Distance(startFocusAccesPosition, lastSelectedAccess.transform.position) > 0.01f)
                    {
                        startFocusAccesPosition = Vector3.Lerp(startFocusAccesPosition, lastSelectedAccess.transform.position, Time.deltaTime * 2);
                    }
                }
                Vector3 lookAt = startFocusAccesPosition;
                lookAt.y += 0.1f;
                camera.transform.LookAt(lookAt);
            }
            else if (modelFocus)
            {
                startFocusModelPosition = Vector3.Lerp(startFocusModelPosition, endFocusModelPosition, Time.deltaTime * 2);
                Vector3 lookAt = startFocusModelPosition;
                lookAt.y += 0.1f;
                camera.transform.LookAt(lookAt);
                SetFocus(modelMenagerScript.partOfShoe);
            }
            else if (!zoomIN && zooming || (GlobalVariablesSD.currentShoe.typeOfShoes == "boots" && previusType == "frontShoes"))
            {
                startFocusModelPosition = Vector3.Lerp(startFocusModelPosition, center.transform.position, Time.deltaTime * 4);
                camera.transform.LookAt(startFocusModelPosition);
            }
            // Turns the model holder about world Y by 100 degrees per second until angle is within
            // ±2. With angle 30 at 60 frames per second each step is about 1.67 degrees, and after
            // 17 frames about 1.67 remains, which stops the turn. Overshooting past zero clamps it
            // to 0.
            float step = Time.deltaTime * 100;
            if (angle > 2 || angle < -2)
            {
                if (angle > 0)
                {
                    rotationHolder.transform.Rotate(new Vector3(0, 1, 0), step, Space.World);
                    angle -= step;

                    if (angle < 0)
                    {
                        angle = 0;
                    }
                }
                else
                {
                    rotationHolder.transform.Rotate(new Vector3(0, 1, 0), -step, Space.World);
                    angle += step;

                    if (angle > 0)
                    {
                        angle = 0;
                    }
                }
            }
            if (!disableSelection && !GlobalVariablesSD.disableGUI)
            {
                // A press on an existing piece selects it; FindAccessories also refreshes the
                // scroll and zooms in. The press position is kept so a drag can be told apart from
                // a still press.
                if (Input.GetMouseButtonDown(0) && FindAccessories())
                {
                    if (currentAccessories != null)
                        Debug.Log(currentAccessories.name);
                    lastPosition = Input.mousePosition;
                }
                if (Input.GetMouseButtonDown(0) && idOfAccessories != -1)
                {
                    // A new piece is placed only where the ray hits an allowed model material and
                    // no piece is under the pointer. The second FindAccessories call keeps a press
                    // on an existing piece from also placing one.
                    if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, modelLayer) && CanSetAccessories(hit) && !FindAccessories() && idOfAccessories != -1)
                    {
                        if(GlobalVariablesSD.currentShoe.accessories.Count == 0)
                        {
                            // For the first piece the camera's piece focus starts at the model
                            // centre.
                            startFocusAccesPosition = center.transform.position;
                        }
                        currentAccessories = CreateAccessories(idOfAccessories);
                        // A chosen colour overrides the catalogue colour CreateAccessories set.
                        if (lastColorSelected != null)
                        {
                            currentAccessories.GetComponent<AccessoriesDescription>().idOfRhinestoneColor = lastColorSelected.id;
                            currentAccessories.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.SetColor("_BaseColor", lastColorSelected.color);
                        }
                        // The new piece is positioned and registered, made visible and selected.
                        // The model turns toward it, the rotate baseline and slider are re-centred
                        // at 0.5 and scale set to 1, and the view zooms in to zoomINAccessory.
                        if (currentAccessories != null)
                        {
                            ChangeAccesoriesPosition(hit);
                            currentAccessories.transform.GetChild(0).GetComponent<Renderer>().enabled = true;
                            GetAngleOfRotation(currentAccessories.transform);
                            lastSelectedAccess = currentAccessories;
                            lastRotateSliderValue = 0.5f;
                            rotateSlider.value = 0.5f;
                            scaleSlider.value = 1;
                            FOV = zoomINAccessory;
                        }
                    }
                }
                else if (Input.GetMouseButton(0) && currentAccessories != null && lastPosition != Input.mousePosition)
                {
                    // Dragging moves the current piece only while the pointer is over an allowed
                    // model material; elsewhere it stays where it was last placed.
                    if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, modelLayer) && CanSetAccessories(hit))
                    {
                        ChangeAccesoriesPosition(hit);
                        lastPosition = Input.mousePosition;
                    }
                    // While the pointer is over the shoe during a drag, model rotation is held
                    // (disableRotationOfModel false stops it). It is allowed again on release.
                    if (DisableRotation(Input.mousePosition))
                    {
                        rotationOfModelScript.disableRotationOfModel = false;
                    }
                }
                else if (Input.GetMouseButtonUp(0) && currentAccessories != null)
                {
                    // Release allows model rotation again and ends the drag; the piece stays
                    // selected in lastSelectedAccess.
                    rotationOfModelScript.disableRotationOfModel = true;
                    currentAccessories = null;
                }
            }
        }

        /// <summary>
        /// Only sets the target field of view; LateUpdate does the easing. zoomINAccessory is first
        /// chosen: in BuildMode4 it is 30 for a boot with a large front and 17 otherwise, and in
        /// other menus 7. In model focus, boots use zoomINBoot in and zoomOUTBoot or 40 out, while
        /// other shoes use zoomINShoe or zoomOUTShoe. Outside model focus, zoom in uses
        /// zoomINAccessory. Zoom out gives boots with a front shoe zoomOUTBoot or 40 and everything
        /// else zoomOUTAccessory.
        /// </summary>
        public void Zoom(bool zoom)
        {
            if (SceneManager.GetActiveScene().name == "Main scene")
                return;
            if (menuManagerScript != null && menuManagerScript.CurrentMenu.name == "BuildMode4")
            {
                if (GlobalVariablesSD.currentShoe.typeOfShoes != null && GlobalVariablesSD.currentShoe.typeOfShoes == "boots" && GlobalVariablesSD.currentShoe.frontShoe != null && GlobalVariablesSD.currentShoe.frontShoe.large)
                {
                    zoomINAccessory = 30;
                }
                else
                {
                    zoomINAccessory = 17;
                }
            }
            else
            {
                zoomINAccessory = 7;
            }
            if (modelFocus)
            {
                if (zoom)
                {
                    if (GlobalVariablesSD.currentShoe.typeOfShoes == "boots")
                    {
                        if (GlobalVariablesSD.currentShoe.frontShoe.large)
                        {
                            FOV = zoomINBoot;
                        }
                        else
                        {
                            FOV = zoomINBoot;
                        }
                    }
                    else
                    {
                        FOV = zoomINShoe;
                    }
                }
                else
                {
                    if (GlobalVariablesSD.currentShoe.typeOfShoes == "boots")
                    {
                        if (GlobalVariablesSD.currentShoe.frontShoe.large)
                        {
                            FOV = zoomOUTBoot;
                        }
                        else
                        {
                            FOV = 40;
                        }
                    }
                    else
                    {
                        FOV = zoomOUTShoe;
                    }
                }
            }
            else
            {
                // In BuildMode4 the model focus target is first reset to the centre.
                if (menuManagerScript != null && menuManagerScript.CurrentMenu.name == "BuildMode4")
                {
                    endFocusModelPosition = center.transform.position;
                }
                if (zoom)
                {
                    FOV = zoomINAccessory;
                }
                else
                {

                    if (GlobalVariablesSD.currentShoe.typeOfShoes != null && GlobalVariablesSD.currentShoe.typeOfShoes == "boots" && GlobalVariablesSD.currentShoe.frontShoe != null)
                    {
                        if (GlobalVariablesSD.currentShoe.frontShoe.large)
                        {
                            FOV = zoomOUTBoot;
                            Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
                        }
                        else
                        {
                            FOV = 40;
                        }
                    }
                    else
                    {
                        FOV = zoomOUTAccessory;
                    }
                    // In BuildMode2 with no piece selected, zooming out also retargets the focus
                    // to the centre.
                    if (menuManagerScript != null && menuManagerScript.CurrentMenu.name == "BuildMode2" && lastSelectedAccess == null)
                    {
                        endFocusModelPosition = center.transform.position;
                    }
                }
            }
        }
        /// <summary>
        /// Returns and stores in angle the horizontal angle from the camera's side of the model to
        /// the piece, measured around center. Both offsets are flattened onto the XZ plane, and
        /// Vector3.Angle gives 0 to 180 degrees. The sign is negative when the piece's world x is
        /// below the centre's. A piece offset (1, 0, 0) with the camera at (0, 0, -1) gives 90.
        /// LateUpdate spends this angle turning the model.
        /// </summary>
        public float GetAngleOfRotation(Transform accessTran)
        {
            Vector3 acces = accessTran.position - center.transform.position;
            Vector3 cam = camera.transform.position - center.transform.position;
            acces.y = 0;
            cam.y = 0;

            angle = Vector3.Angle(acces, cam);
            float accX = accessTran.position.x;
            float centerX = center.transform.position.x;
            if (accX < centerX)
                angle *= -1;
            return angle;
        }
        /// <summary>
        /// Allows a piece only on certain materials of the hit mesh. The hit triangle's three
        /// vertex indices are looked for in each submesh's triangle list to find which submesh, and
        /// so which material slot, was hit. Only the six listed material names pass, compared
        /// exactly. It returns false when the hit collider is not a MeshCollider or has no mesh.
        /// </summary>
        public bool CanSetAccessories(RaycastHit hit)
        {
            int triangleIndex = hit.triangleIndex;
            MeshCollider collider = hit.collider as MeshCollider;

            if (collider == null || collider.sharedMesh == null)
                return false;

            Mesh mesh = collider.sharedMesh;

            int subMeshIndex = -1;
            // triangleIndex × 3 is the first of the triangle's three entries in the combined index
            // array.
            int vertexIndex1 = mesh.triangles[triangleIndex * 3];
            int vertexIndex2 = mesh.triangles[triangleIndex * 3 + 1];
            int vertexIndex3 = mesh.triangles[triangleIndex * 3 + 2];

            for (int i = 0; i < mesh.subMeshCount; i++)
            {
                int[] triangles = mesh.GetTriangles(i);
                for (int j = 0; j < triangles.Length; j += 3)
                {
                    if (triangles[j] == vertexIndex1 &&
                        triangles[j + 1] == vertexIndex2 &&
                        triangles[j + 2] == vertexIndex3)
                    {
                        subMeshIndex = i;
                        break;
                    }
                }
            }
            Material mat = collider.GetComponent<Renderer>().sharedMaterials[subMeshIndex];
            bool canSet = false;
            switch (mat.name)
            {
                case "Heel": canSet = true; break;
                case "Outside": canSet = true; break;
                case "Accessory": canSet = true; break;
                case "ShoeHeelMaterial": canSet = true; break;
                case "ShoeOutsideMaterial": canSet = true; break;
                case "ShoeAccessoryMaterial": canSet = true; break;
                default: break;
            }
            return canSet;
        }
        public void DisableAccessoriesSelection(bool disable)
        {
            disableSelection = disable;
        }
        /// <summary>
        /// Creates a new piece from the catalogue entry with this id and returns it, or null when
        /// no entry matches. With typeOfAccessories empty it searches ribbons, then rhinestones,
        /// and records the type found; a match in both lists ends as a rhinestone. The clone is
        /// made from the same-named child of Decorations, placed under Decorations/Created and
        /// registered later by ChangeAccesoriesPosition.
        /// </summary>
        public GameObject CreateAccessories(int id)
        {
            GameObject access = null;
            GlobalVariablesSD.currentShoe.DeleteRefToRightLeft();
            Accessories acc = null;
            if (typeOfAccessories == string.Empty)
            {
                foreach (Accessories item in GlobalVariablesSD.listOfRibbons)
                {
                    if (id == item.id)
                    {
                        acc = item;
                        typeOfAccessories = "ribbons";
                        break;
                    }
                }
                foreach (Accessories item in GlobalVariablesSD.listOfRhinestones)
                {
                    if (id == item.id)
                    {
                        acc = item;
                        typeOfAccessories = "rhinestones";
                        break;
                    }
                }
            }
            else if (typeOfAccessories == "ribbons")
            {
                foreach (Accessories item in GlobalVariablesSD.listOfRibbons)
                {
                    if (id == item.id)
                    {
                        acc = item;
                        break;
                    }
                }
            }
            else
            {
                foreach (Accessories item in GlobalVariablesSD.listOfRhinestones)
                {
                    if (id == item.id)
                    {
                        acc = item;
                        break;
                    }
                }
            }
            if (acc != null)
            {
                Transform rotationHolderTransform = null;
                if (SceneManager.GetActiveScene().name == "Main scene")
                {
                    rotationHolderTransform = GameObject.Find("3dScene/Shoes/RotationHolder").transform;
                }
                else
                {
                    rotationHolderTransform = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder");
                }
                GameObject template = rotationHolderTransform.Find("Decorations").Find(acc.name).gameObject;
                GameObject decorationsCreatedAccHolder = rotationHolderTransform.Find("Decorations").Find("Created").gameObject;
                access = Instantiate(template);
                access.GetComponent<AccessoriesDescription>().idOfAccessoires = id;
                access.GetComponent<AccessoriesDescription>().name = acc.name;
                access.GetComponent<AccessoriesDescription>().typeOfAccessories = typeOfAccessories;
                List<GameObject> oldAccess = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
                // Placing a ribbon marks the shoe as having accessory material.
                if (typeOfAccessories == "ribbons")
                {
                    GlobalVariablesSD.currentShoe.hasAccessoryMat = true;
                }
                // Rhinestones take diamondMaterial tinted with the colour whose id matches the
                // entry's idOfColor, or white if none matches.
                if (typeOfAccessories != "ribbons")
                {
                    Color currentColor = Color.white;
                    foreach (MaterialColorSD item in GlobalVariablesSD.listOfColorsForAceesories)
                    {
                        if(acc.idOfColor == item.id)
                        {
                            currentColor = item.color;
                            break;
                        }
                    }
                    access.transform.GetChild(0).GetComponent<Renderer>().material = diamondMaterial;
                    access.transform.GetChild(0).GetComponent<Renderer>().material.SetColor("_BaseColor", currentColor);
                }
                access.name = template.name;
                // The suffix is one past the highest among Created children with the same base
                // name, and 0 for the first: with Star_0 and Star_1 present the new piece is
                // Star_2. Pieces are later looked up under Created by this name.
                int maxId = -1;
                foreach (Transform item in decorationsCreatedAccHolder.transform)
                {
                    string[] accSplited = item.name.Split('_');
                    if (accSplited[0] == template.name)
                    {
                        int suffix = int.Parse(accSplited[1]);
                        if (maxId < suffix)
                        {
                            maxId = suffix;
                        }
                    }
                }
                if (maxId == -1)
                {
                    maxId = 0;
                }
                else
                {
                    maxId += 1;
                }
                access.name += "_" + maxId.ToString();
                access.transform.parent = decorationsCreatedAccHolder.transform;
                access.transform.GetChild(0).GetComponent<Animation>().Play("AccessoriesShow");
            }
            return access;
        }

        /// <summary>
        /// Directly sets the model rotation flag; the drag code in LateUpdate and the release
        /// handler also write it.
        /// </summary>
        public void DisableRotation(bool disable)
        {
            rotationOfModelScript.disableRotationOfModel = disable;
        }

        public void ShowScroll(bool show)
        {
            GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ScrollHolder").gameObject.SetActive(show);
        }

        /// <summary>
        /// Fills the scroll with one button per ribbon or rhinestone, marking which kind is shown.
        /// It rebuilds only when refresh is set or the type changes. After RefreshColors, the
        /// colour choice and type are cleared first, which forces a rebuild for any non-empty type,
        /// and module button 1 is reset to the first colour.
        /// </summary>
        public void RefreshScrollHolder(string tyoeAcc)
        {
            ShowScroll(true);
            
            if (refreshedColors)
            {
                lastColorSelected = null;
                typeOfAccessories = string.Empty;
                UnityEngine.UI.Image selectedImage = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("Selected").GetComponent<UnityEngine.UI.Image>();
                selectedImage.color = GlobalVariablesSD.listOfColorsForAceesories[0].color;
            }
            refreshedColors = false;
            if (refresh || typeOfAccessories != tyoeAcc)
            {
                typeOfAccessories = tyoeAcc;
                GameObject canvas = GameObject.Find("UiCanvasMainMenu");
                // Every child except the template button and the FBNative_ScrollShoe item is
                // destroyed; Unity destroys them at the end of the frame, not at once.
                foreach (Transform item in accessoriesButton.transform.parent)
                {
                    if (item.gameObject.name != "AccessoriesButton" && item.name != "FBNative_ScrollShoe")
                    {
                        Destroy(item.gameObject);
                    }

                }
                int i = 1;
                if (tyoeAcc == "ribbons")
                {
                    colorButton.SetActive(false);
                    foreach (Accessories item in GlobalVariablesSD.listOfRibbons)
                    {
                        // Each button is a clone of the template. An entry with a sprite of the
                        // same name gets that picture, otherwise it keeps the template's. The
                        // Ribbons_ or RhineStones_ name prefix is what RefreshSelectCorutine reads
                        // to update the module images.
                        GameObject newAccButton = Instantiate(accessoriesButton);
                        Color buttonTint = Color.white;
                        if (ribboneSprites.ContainsKey(item.name))
                        {
                            newAccButton.transform.Find("Access").GetComponent<Image>().sprite = ribboneSprites[item.name];
                            newAccButton.transform.Find("Access").GetComponent<Image>().color = buttonTint;
                        }
                        newAccButton.SetActive(true);

                        newAccButton.name = "Ribbons_" + item.id;
                        newAccButton.GetComponent<ScrollItem>().SetAccessories(item);
                        newAccButton.transform.SetParent( accessoriesButton.transform.parent, false);
                        newAccButton.transform.localScale = new Vector3(1, 1, 1);
                        SetNative(i);
                        i += 1;
                    }
                }
                else
                {
                    // Rhinestones show the colour button; ribbons hide it because they take no
                    // colour.
                    colorButton.SetActive(true);
                    foreach (Accessories item in GlobalVariablesSD.listOfRhinestones)
                    {
                        GameObject newAccButton = Instantiate(accessoriesButton);
                        Color buttonTint = Color.white;
                        if (rhineStonesSprites.ContainsKey(item.name))
                        {
                            newAccButton.transform.Find("Access").GetComponent<Image>().sprite = rhineStonesSprites[item.name];
                            newAccButton.transform.Find("Access").GetComponent<Image>().color = buttonTint;
                        }

                        newAccButton.SetActive(true);

                        newAccButton.name = "RhineStones_" + item.id;
                        newAccButton.GetComponent<ScrollItem>().SetAccessories(item);
                        newAccButton.transform.SetParent( accessoriesButton.transform.parent, false);
                        newAccButton.transform.localScale = new Vector3(1, 1, 1);
                        SetNative(i);
                        i += 1;
                    }
                }
                refresh = false;
                // Resetting the scroll content to x 0 returns the list to its start.
                Vector3 newPos = accessoriesButton.transform.parent.localPosition;
                newPos.x = 0;
                accessoriesButton.transform.parent.localPosition = newPos;
            }
        }

        void SetNative(int i)
        {
        }
        /// <summary>
        /// Replaces the scroll's contents with one Color_ button per accessory colour, then sets
        /// refreshedColors so the next RefreshScrollHolder rebuilds the piece buttons.
        /// </summary>
        public void RefreshColors()
        {
            GameObject canvas = GameObject.Find("UiCanvasMainMenu");
            GameObject scroll = canvas.transform.Find("BuildMode3.5").Find("ScrollHolder").Find("Scroll").gameObject;
            foreach (Transform item in scroll.transform)
            {
                if (item.gameObject.name != "AccessoriesButton" && item.name != "FBNative_ScrollShoe")
                {
                    Destroy(item.gameObject);
                }

            }

            GameObject accessoriesButton = scroll.transform.Find("AccessoriesButton").gameObject;
            int i = 1;
            foreach (MaterialColorSD item in GlobalVariablesSD.listOfColorsForAceesories)
            {
                GameObject newAccButton = Instantiate(accessoriesButton);
                newAccButton.SetActive(true);

                newAccButton.name = "Color_" + item.id;
                newAccButton.GetComponent<ScrollItem>().SetAccColor(item);
                newAccButton.transform.SetParent(scroll.transform, false);
                newAccButton.transform.localScale = new Vector3(1, 1, 1);
                i += 1;
            }
            Vector3 newPos = scroll.transform.localPosition;
            newPos.x = 0;
            scroll.transform.localPosition = newPos;
            refreshedColors = true;
        }
        /// <summary>
        /// Waits one frame so buttons destroyed in the same frame are gone and newly cloned ones
        /// exist. It then marks the scroll button whose catalogue id equals idOfAccessories. For
        /// that button, module button 1 shows its picture and colour if it is a rhinestone, module
        /// button 2 shows its picture if it is a ribbon, and the other module shows its start
        /// image. Buttons with no catalogue entry, such as colour buttons, are skipped.
        /// </summary>
        IEnumerator RefreshSelectCorutine()
        {
            yield return null;
            GameObject canvas = GameObject.Find("UiCanvasMainMenu");
            GameObject scroll = canvas.transform.Find("BuildMode3.5").Find("ScrollHolder").Find("Scroll").gameObject;
            foreach (Transform item in scroll.transform)
            {
                if (item.gameObject.name != "AccessoriesButton" && item.gameObject.name != "FBNative_ScrollShoe" && item.gameObject.name != "NATIVE" && item.gameObject.GetComponent<ScrollItem>().currentAccessories != null)
                {
                    if (item.gameObject.GetComponent<ScrollItem>().currentAccessories.id == idOfAccessories)
                    {
                        item.Find("Selected").GetComponent<UnityEngine.UI.Image>().enabled = true;
                        UnityEngine.UI.Image image1 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("Selected").GetComponent<UnityEngine.UI.Image>();
                        UnityEngine.UI.Image image2 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("Selected").GetComponent<UnityEngine.UI.Image>();
                        if (item.gameObject.name.Split('_')[0] == "RhineStones")
                        {
                            image1.sprite = item.gameObject.transform.Find("Access").GetComponent<UnityEngine.UI.Image>().sprite;
                            image1.color = item.gameObject.transform.Find("Access").GetComponent<UnityEngine.UI.Image>().color;
                            image1.enabled = true;
                            
                            GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("StartImage").gameObject.SetActive(false);
                        }
                        else
                        {
                            GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton1").Find("StartImage").gameObject.SetActive(true);
                            image1.enabled = false;
                        }

                        if (item.gameObject.name.Split('_')[0] == "Ribbons")
                        {
                            image2.sprite = item.gameObject.transform.Find("Access").GetComponent<UnityEngine.UI.Image>().sprite;
                            image2.enabled = true;
                            GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("StartImage").gameObject.SetActive(false);
                        }
                        else
                        {
                            GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3.5").Find("ModulsButton2").Find("StartImage").gameObject.SetActive(true);
                            image2.enabled = false;
                        }
                    }
                    else
                    {
                        item.Find("Selected").GetComponent<UnityEngine.UI.Image>().enabled = false;
                    }
                }

            }
        }
        /// <summary>
        /// Every selection change goes through here, so the scroll marks update one frame later.
        /// </summary>
        public void RefreshSelect()
        {
            StartCoroutine(RefreshSelectCorutine());
        }
        /// <summary>
        /// Picks the piece under the pointer on the accessories layer. The hit collider's parent is
        /// taken as the piece, since pieces keep their renderer and collider on a child. On a hit
        /// it selects the piece, syncs id, scroll and scale slider, zooms in and returns true.
        /// </summary>
        public bool FindAccessories()
        {
            RaycastHit raycatHit = new RaycastHit();
            if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out raycatHit, Mathf.Infinity, accessoriesLayer))
            {
                currentAccessories = raycatHit.collider.transform.parent.gameObject;
                lastSelectedAccess = currentAccessories;
                idOfAccessories = currentAccessories.GetComponent<AccessoriesDescription>().idOfAccessoires;
                RefreshScrollHolder(currentAccessories.GetComponent<AccessoriesDescription>().typeOfAccessories);
                RefreshSelect();
                scaleSlider.value = lastSelectedAccess.transform.localScale.x;
                Zoom(true);
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when the pointer is over the model layer; also leaves the hit in the shared hit
        /// field.
        /// </summary>
        public bool DisableRotation(Vector3 rayVector)
        {
            if (Physics.Raycast(camera.ScreenPointToRay(rayVector), out hit, Mathf.Infinity, modelLayer))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Moves the current piece onto a surface hit and re-registers it with the hit mesh's name.
        /// Removing first keeps Dictionary.Add from throwing on an existing key and updates the
        /// mesh name. The piece sits 0.005 units out along the normal, so a hit at (0, 1, 0) with
        /// normal (0, 0, 1) puts it at (0, 1, 0.005). Its forward axis points into the surface.
        /// </summary>
        public void ChangeAccesoriesPosition(RaycastHit hit)
        {
            GlobalVariablesSD.currentShoe.DeleteRefToRightLeft();
            if (GlobalVariablesSD.currentShoe.accessories.Count != 0 && currentAccessories != null)
            {
                Debug.Log("----------------------REMOVE " + currentAccessories.name);
                GlobalVariablesSD.currentShoe.accessories.Remove(currentAccessories);
            }
            if (currentAccessories != null)
            {
                currentAccessories.transform.position = hit.point + hit.normal * 0.005f;
                currentAccessories.transform.forward = -hit.normal;
                GlobalVariablesSD.currentShoe.accessories.Add(currentAccessories, hit.transform.gameObject.name);
            }
        }
        /// <summary>
        /// Removes pieces sitting on back-shoe meshes that disappear when the old back shoe is
        /// swapped for the new one. Mesh names are built as objectName + heightOfHeels + "Back" +
        /// part, plus the side meshes named with the front shoe's middleName. Names present only in
        /// the old list are cleared.
        /// </summary>
        public void RemoveAccessoriesForBShoe(BackShoe oldBShoe, BackShoe newBShoe, FrontShoe fShoe)
        {
            if (GlobalVariablesSD.currentShoe.accessories.Count != 0)
            {
                List<string> FirstList = new List<string>();
                List<string> SecondList = new List<string>();
                foreach (string item in newBShoe.listPart)
                {
                    string partOfName = newBShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Back" + item;
                    FirstList.Add(partOfName);
                }
                foreach (string item in oldBShoe.listPart)
                {
                    string partOfName = oldBShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Back" + item;
                    SecondList.Add(partOfName);
                }
                if (newBShoe.middleRight)
                {
                    string partOfName = newBShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "SideRight" + fShoe.middleName;
                    FirstList.Add(partOfName);
                }
                if (newBShoe.middleLeft)
                {
                    string partOfName = newBShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "SideLeft" + fShoe.middleName;
                    FirstList.Add(partOfName);
                }
                if (oldBShoe.middleRight)
                {
                    string partOfName = oldBShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "SideRight" + fShoe.middleName;
                    SecondList.Add(partOfName);
                }
                if (oldBShoe.middleLeft)
                {
                    string partOfName = oldBShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "SideLeft" + fShoe.middleName;
                    SecondList.Add(partOfName);
                }
                List<string> newList = RemoveSameElements(FirstList, SecondList);
                ClearAccessoriesWithList(newList);
            }
        }
        /// <summary>
        /// Same removal for a front-shoe swap. Main part names use "Front" between height and part
        /// unless fromBoot, where it is left out; middle parts always use "Front".
        /// </summary>
        public void RemoveAccessoriesForFShoe(FrontShoe oldFShoe, FrontShoe newFShoe, bool fromBoot)
        {
            if (GlobalVariablesSD.currentShoe.accessories.Count != 0)
            {
                List<string> FirstList = new List<string>();
                List<string> SecondList = new List<string>();
                foreach (string item in newFShoe.listPart)
                {
                    string partOfName = string.Empty;
                    if (fromBoot)
                    {
                        partOfName = newFShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + item;
                    }
                    else
                    {
                        partOfName = newFShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                    }
                    FirstList.Add(partOfName);
                }
                foreach (string item in oldFShoe.listPart)
                {
                    string partOfName = string.Empty;
                    if (fromBoot)
                    {
                        partOfName = oldFShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + item;
                    }
                    else
                    {
                        partOfName = oldFShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                    }
                    SecondList.Add(partOfName);
                }
                foreach (string item in newFShoe.listPartMiddle)
                {
                    string partOfName = newFShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                    FirstList.Add(partOfName);
                }
                foreach (string item in oldFShoe.listPartMiddle)
                {
                    string partOfName = oldFShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                    SecondList.Add(partOfName);
                }
                List<string> newList = RemoveSameElements(FirstList, SecondList);
                ClearAccessoriesWithList(newList);
            }

        }
        /// <summary>
        /// Same removal for a front-sole swap, with names depending on the height and on which sole
        /// is a platform. Across that rule, a non-platform new sole at HighHeels adds to the old
        /// list both the old front name and the back sole's first part. When the new sole's id is
        /// -3 the comparison is skipped and only pieces on ShoeBottomPlatformMediumHeels01 are
        /// removed.
        /// </summary>
        public void RemoveAccessoriesForFSole(FrontSole oldFSole, FrontSole newFSole, BackSole bSole)
        {
            if (GlobalVariablesSD.currentShoe.accessories.Count != 0)
            {
                List<string> FirstList = new List<string>();
                List<string> SecondList = new List<string>();
                Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
                foreach (string item in newFSole.listPart)
                {
                    string partOfName = string.Empty;
                    if (oldFSole.isPlatform)
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = string.Empty;
                        }
                        else
                        {
                            partOfName = newFSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                        }
                    }
                    else
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = newFSole.objectName + "Platform" + GlobalVariablesSD.currentShoe.heightOfHeels + item;
                        }
                        else
                        {
                            partOfName = string.Empty;
                            partOfName = newFSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + item;
                        }
                    }
                    FirstList.Add(partOfName);
                }
                foreach (string item in oldFSole.listPart)
                {
                    string partOfName = string.Empty;
                    if (newFSole.isPlatform)
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = oldFSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                        }
                        else
                        {
                            partOfName = newFSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                        }
                    }
                    else
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = oldFSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                            SecondList.Add(partOfName);
                            partOfName = bSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Back" + bSole.listPart[0];
                        }
                        else
                        {
                            partOfName = string.Empty;
                            partOfName = oldFSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + item;
                        }

                    }
                    SecondList.Add(partOfName);
                }
                List<string> newList = new List<string>();
                if (newFSole.id == -3)
                {
                    newList.Add("ShoeBottomPlatformMediumHeels01");
                }
                else
                {
                    newList = RemoveSameElements(FirstList, SecondList);
                }
                ClearAccessoriesWithList(newList);
            }
        }
        /// <summary>
        /// Same removal for the back sole, with the names SetBackSoleOnModel shows: when the front
        /// sole is not a platform, the front sole's name is used instead of the back sole's.
        /// </summary>
        public void RemoveAccessoriesForBSole(BackSole oldBSole, BackSole newBSole, FrontSole fSole)
        {
            // With a non-platform front sole both lists are built from fSole's name, so old and
            // new names differ only where the two back soles' part lists differ.
            if (GlobalVariablesSD.currentShoe.accessories.Count != 0)
            {
                List<string> FirstList = new List<string>();
                List<string> SecondList = new List<string>();
                foreach (string item in newBSole.listPart)
                {
                    string partOfName = string.Empty;
                    if (fSole.isPlatform)
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = newBSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Back" + item;
                        }
                        else
                        {
                            partOfName = newBSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + item;
                        }
                    }
                    else
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                        }
                        else
                        {
                            partOfName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                        }
                    }
                    FirstList.Add(partOfName);
                }
                foreach (string item in oldBSole.listPart)
                {
                    string partOfName = string.Empty;
                    if (fSole.isPlatform)
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = oldBSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Back" + item;
                        }
                        else
                        {
                            partOfName = oldBSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + item;
                        }
                    }
                    else
                    {
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            partOfName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                        }
                        else
                        {
                            partOfName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + item;
                        }
                    }

                    SecondList.Add(partOfName);
                }
                List<string> newList = RemoveSameElements(FirstList, SecondList);
                ClearAccessoriesWithList(newList);
            }
        }

        /// <summary>
        /// Removes from list2 the entries that also appear in list1 and returns list2, changed in
        /// place. With list1 {a, b} and list2 {a, c} the result is {c}.
        /// </summary>
        public List<string> RemoveSameElements(List<string> list1, List<string> list2)
        {
            for (int i = 0; i < list1.Count; i++)
            {
                string item1 = list1[i];
                for (int j = 0; j < list2.Count; j++)
                {
                    string item2 = list2[j];
                    if (item1 == item2)
                    {
                        list2.Remove(item1);
                    }
                }
            }
            return list2;
        }
        /// <summary>
        /// For each mesh name, destroys and unregisters every piece registered on that mesh;
        /// listOfAccessories is not changed.
        /// </summary>
        public void ClearAccessoriesWithList(List<string> list)
        {

            foreach (string item in list)
            {
                Debug.Log("NAME " + item);
                // Keys are copied so entries can be removed while looping.
                List<GameObject> keys = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
                foreach (GameObject key in keys)
                {
                    if (GlobalVariablesSD.currentShoe.accessories[key] == item)
                    {
                        Debug.Log("----------------------REMOVE " + key.name);
                        Destroy(key);
                        GlobalVariablesSD.currentShoe.accessories.Remove(key);
                    }
                }
            }
        }
        /// <summary>
        /// Destroys every placed piece and empties both accessory collections; does nothing when
        /// the dictionary is null or empty.
        /// </summary>
        public void ClearAllAccesories()
        {
            if (GlobalVariablesSD.currentShoe.accessories != null && GlobalVariablesSD.currentShoe.accessories.Count != 0)
            {
                List<GameObject> keys = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
                foreach (GameObject key in keys)
                {
                    Destroy(key);
                }
                GlobalVariablesSD.currentShoe.accessories.Clear();
                GlobalVariablesSD.currentShoe.listOfAccessories.Clear();
                Debug.Log("CLEAT +++++++++++++++++++++++++");
            }

        }
    }
}
