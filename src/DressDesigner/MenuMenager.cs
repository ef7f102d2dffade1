/*
 * Drives the dress designer's user interface: it switches between menus kept under one "Canvas"
 * object, shows and hides buttons, overlays, popups and alerts, and handles the back key. Awake
 * looks up every UI object it needs by fixed hierarchy paths and builds a table of which menu each
 * menu returns to. Start then either rebuilds the last saved dress from the shared GlobalVariables
 * catalogs or starts a fresh Dress. Every menu change goes through ShowMenu, which keeps
 * CurrentMenu and LastMenu up to date. BackToLastMenu reads those two fields and the return table,
 * and also tells the camera, scroll and accessory components what to do as a menu is left.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ArabicSupport;

// MenuMenager - script for managing all menu functionalities
namespace DressDesigner
{
    /// <summary>
    /// Needs objects named "ScriptsHolder", "Canvas" and "3dScene" in the scene, because Awake,
    /// Start and many methods find their parts by name and child path at run time.
    /// </summary>
    public class MenuMenager : MonoBehaviour
    {
        #region Buttons

        // left and right sleeves menu button
        private GameObject leftSleeveButton, rightSleeveButton;
        //check if there are avaliable sleeves, and sets visibility to it

        // accessories buttons
        public GameObject editAccessoriesBtn, finishChangingBtn;
        /// <summary>
        /// Filled in by Awake from the EditAccessories and SelectModels branches of the canvas;
        /// other classes use the public button fields instead.
        /// </summary>
        private GameObject finishEditingAccessoriesBtn, addAccessoriesEditMaterialBtn;

        // off and on special bottom buttons for each scene
        public GameObject bottomMenu, materialButton, materialButtonAccEdit, changeColorofAccButton, shareDesignBtn, saveDesignBtn, nextAccessoriesBtn, previousAccessoriesBtn, matchSleevesBtn, resetDesignBtn, copyMaterialsBtn, settingBtn;

        // for rotating and scaling accessories
        public GameObject selectScaleBtn, deselectScaleBtn, selectRotateBtn, deselectRotateBtn, measureScaleSlider, measureRotateSlider;

        #endregion

        #region selectionOfButtonFacebook
        /// <summary>
        /// Selection highlights for the rhinestone and ribbon buttons. SM ones sit under
        /// SelectModels and AA ones under AddAccessories, and ChangeSelectionOnButtons keeps each
        /// pair in step.
        /// </summary>
        public GameObject rhinestonesSM, ribbonsSM, rhinestonesAA, ribbonsAA;
        #endregion
        #region rotateScene
        /// <summary>
        /// Rotation arrows around the model. They are shown only while SelectModels is open with
        /// the camera moved out, and hidden while loading is shown.
        /// </summary>
        public GameObject arrowsToRotate;
        #endregion
        #region alert
        public GameObject facebookLogoOnALert;
        #endregion

        // for loading animator
        private Animator loadingAnimator;

        #region menus

        // We are holding informations about current and last menu so we can go back one menu with back button
        public Menu CurrentMenu;

        #endregion

        #region animators
        /// <summary>
        /// Each of these is toggled through its "IsOpen" bool by PlayStopAnimation.
        /// </summary>
        public Animator popupAnimator, mainMenuAnimator, controlsAnimator;

        #endregion
        #region refrence-menu
        // for disabling Scroll while changeing color on accessories
        private string typeOfShoeOrAcc;
        #endregion
        #region arrayWithObjectsWhichAreDisabled
        /// <summary>
        /// Set in the inspector; Start deactivates every entry once, so these objects begin hidden
        /// whatever their state in the scene.
        /// </summary>
        public GameObject[] disabledObjects;
        #endregion
        #region refrens-To-DressMenagerScript
        /// <summary>
        /// Both are taken from the "ScriptsHolder" object in Awake. The language manager supplies
        /// message texts by index, and the camera manager's moveIn/moveOut flags steer the arrows
        /// and the back behaviour.
        /// </summary>
        LanguageManager languageManagerScript;
        CameraMenager cameraManagerScript;
        #endregion
        #region blurEffect
        Blur blurEffect;
        #endregion
        #region MenuLink
        // menu reference
        private Menu LastMenu, menuAfterTutorial;
        /// <summary>
        /// Maps a menu's GameObject name to the menu the back action returns to, e.g.
        /// "AddAccessories" leads to EditAccessories. Names not in the table fall back to LastMenu.
        /// </summary>
        public Dictionary<string, Menu> previusMenu;
        /// <summary>
        /// Set when an overlay menu closes an open scroll, so the next ordinary menu can reopen it
        /// and clear the flag.
        /// </summary>
        bool openScroll;
        #endregion

        #region variables-for-scrolling
        public List<GameObject> listOfFbHoldersType1;
        public GameObject fbNativePrefabType1;
        #endregion

        /// <summary>
        /// Checked every frame by Update, so changing it while running shows or hides the
        /// "DebugMode"-tagged objects.
        /// </summary>
        public bool DEBUG_MODE;
        /// <summary>
        /// Last visibility applied to the debug objects; ShowIDsAndFPS compares against it so it
        /// touches them only on a change.
        /// </summary>
        bool idsShoewed = false;

        /// <summary>
        /// Snapshot of the objects tagged "DebugMode" that were active when Awake ran;
        /// GameObject.FindGameObjectsWithTag does not return inactive objects.
        /// </summary>
        List<GameObject> lisOfIDs;

        public Menu textShareMenu;

        // open scene varaible
        AsyncOperation async;


        /// <summary>
        /// Hidden only when GameSettings is opened from MainMenu; ShowMenu shows it for any other
        /// change while a current menu exists.
        /// </summary>
        public GameObject backBtn;


        /// <summary>
        /// Opens a menu without changing CurrentMenu or LastMenu, so the back action ignores it.
        /// The object is activated before IsOpen is set so that the menu is active when its open
        /// state changes.
        /// </summary>
        public void ShowMenuOnTop(Menu menu)
        {
            menu.gameObject.SetActive(true);
            menu.IsOpen = true;
        }

        //Close given menu
        public void CloseMenu(Menu menu)
        {
            // Only clears IsOpen; the GameObject stays active and the menu bookkeeping is
            // untouched.
            menu.IsOpen = false;
        }

        // this function will be used to select right object and make needed references
        private void Awake()
        {
            // Keeps the device screen awake for the whole session.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Starts with the opposite of DEBUG_MODE so that the first ShowIDsAndFPS call from
            // Update sees a change and applies DEBUG_MODE to every debug object.
            idsShoewed = !DEBUG_MODE;
            lisOfIDs = new List<GameObject>();
            // Each tagged object is stored so it can be toggled later, after it may have been
            // deactivated and could no longer be found by tag.
            foreach (GameObject GO_ in GameObject.FindGameObjectsWithTag("DebugMode"))
            {
                lisOfIDs.Add(GO_);
            }

            // first we need to set scripts that are on "ScriptsHolder" gameObjet
            languageManagerScript = GameObject.Find("ScriptsHolder").GetComponent<LanguageManager>();

            // Both managers must be components of "ScriptsHolder"; if one is missing, later calls
            // through these fields throw.
            cameraManagerScript = GameObject.Find("ScriptsHolder").GetComponent<CameraMenager>();

            // we will make xml manager class, and other scripts will get messages from XML manager on demand
            Parser.ParseXMLS();

            // since we are using one menu and in some part we need to back two three menu's we will use this previous menu's
            // here we are setting menu's which are behind some menu calling bakc button
            previusMenu = new Dictionary<string, Menu>();

            // The return table is filled once here. Adding the same key twice would make
            // Dictionary.Add throw, so each menu name appears once.
            Transform canvas = GameObject.Find("Canvas").transform;
            // Load and SelectModels both go back to MainMenu; the material and accessory menus
            // step back through SelectModels or EditAccessories.
            previusMenu.Add("Load", canvas.Find("MainMenu").GetComponent<Menu>());
            previusMenu.Add("SelectModels", canvas.Find("MainMenu").GetComponent<Menu>());
            previusMenu.Add("EditMaterialDress", canvas.Find("SelectModels").GetComponent<Menu>());
            previusMenu.Add("EditAccessories", canvas.Find("SelectModels").GetComponent<Menu>());
            previusMenu.Add("AddAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());
            previusMenu.Add("ChangeAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());
            previusMenu.Add("EditMaterialAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());
            previusMenu.Add("ChangeColorOfAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());
            //refrences which will be used for hiding, some parts of menu
            //values :"All", "OnlyEditMaterial", "OnlyFinishButton"
            editAccessoriesBtn = GameObject.Find("Canvas").transform.Find("SelectModels").Find("EditAccessoriesBtn").gameObject;
            // From here on, every lookup follows a fixed child path; renaming or moving a UI
            // object breaks the matching Find and throws when the null result is used.
            materialButton = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").Find("EditMaterial").gameObject;
            materialButtonAccEdit = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("EditAccessories").Find("EditMaterial").gameObject;
            changeColorofAccButton = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("EditAccessories").Find("ChangeColor").gameObject;
            finishEditingAccessoriesBtn = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("FinishEditingAccessoriesBtn").gameObject;
            nextAccessoriesBtn = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("MoveControls").Find("NextAccessories").gameObject;
            previousAccessoriesBtn = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("MoveControls").Find("PreviousAccessories").gameObject;
            addAccessoriesEditMaterialBtn = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").gameObject;
            bottomMenu = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").gameObject;
            shareDesignBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("ShareDesignHolder").Find("ShareDesignBtn").gameObject;
            saveDesignBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("SaveDesignHolder").Find("SaveDesignBtn").gameObject;
            // Loading overlay animator; HideLoading null-checks it before driving its "IsOpen"
            // flag.
            loadingAnimator = GameObject.Find("Canvas").transform.Find("Loading").GetComponent<Animator>();
            matchSleevesBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("MatchSleeves").gameObject;
            resetDesignBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("ResetDesign").gameObject;
            copyMaterialsBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("CopyMaterials").gameObject;
            settingBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("Settings").gameObject;
            leftSleeveButton = GameObject.Find("Canvas").transform.Find("SelectModels").Find("DressMap").Find("Holder").Find("DressLeftSleeves").gameObject;
            // The right sleeve button is found as a sibling of the left one under the same Holder.
            rightSleeveButton = leftSleeveButton.transform.parent.Find("DressRightSleeves").gameObject;
            facebookLogoOnALert = GameObject.Find("Canvas").transform.Find("Alert").Find("Panel").Find("FacebookImage").gameObject;
            GameObject editAccessories = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("EditAccessories").gameObject;
            selectScaleBtn = editAccessories.transform.Find("ScaleAccessories").Find("Selected").gameObject;
            deselectScaleBtn = editAccessories.transform.Find("ScaleAccessories").Find("Deselected").gameObject;
            selectRotateBtn = editAccessories.transform.Find("RotateAccessories").Find("Selected").gameObject;
            deselectRotateBtn = editAccessories.transform.Find("RotateAccessories").Find("Deselected").gameObject;
            measureRotateSlider = editAccessories.transform.Find("MeasureRotate").gameObject;
            measureScaleSlider = editAccessories.transform.Find("MeasureScale").gameObject;
            //get ref fro button change
            rhinestonesSM = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").Find("Rhinestones").GetChild(0).GetChild(0).gameObject;
            // Each highlight is the first child of the first child of its button, so the button's
            // child order matters.
            ribbonsSM = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").Find("Ribbons").GetChild(0).GetChild(0).gameObject;
            rhinestonesAA = GameObject.Find("Canvas").transform.Find("AddAccessories").Find("ChooseTypeOfAccessories").Find("Rhinestones").GetChild(0).GetChild(0).gameObject;
            ribbonsAA = GameObject.Find("Canvas").transform.Find("AddAccessories").Find("ChooseTypeOfAccessories").Find("Ribbons").GetChild(0).GetChild(0).gameObject;

            //arrows on scene
            arrowsToRotate = GameObject.Find("3dScene").transform.Find("Model").Find("ArrowsForRotate").gameObject;
            //blut for scene
            blurEffect = GameObject.Find("3dScene").transform.Find("CameraHolder").transform.Find("3DCamera").GetComponent<Blur>();
            // Runs after every lookup above, because these helpers use the fields just filled. The
            // model starts unblurred, with the material/accessory panel closed, navigation and
            // match buttons hidden, and share, save and reset hidden.
            HideBlur(true);
            //kada se vidi material dress button
            HideAddAccessoriesEditMaterial(true);
            //see next - previous btns
            HideNextPreviousAcc(true);
            //see match btn
            HideMetchSleeves(true);
            //hide restalik
            shareDesignBtn.SetActive(false);
            // Share and save are shown again by HideShareDesignBtn(false) when SelectModels opens
            // with the camera out.
            saveDesignBtn.SetActive(false);
            // DeselectRotateScaleAcc leaves both the rotate and scale sliders closed; see the
            // trace at SelectRotateAcc.
            HideResetDesignBtn(true);
            //Dissable rotation and scale belts
            DeselectRotateScaleAcc();
        }

        //Show shoe designer scene - Android
        public void ShowShoeDesignerScene()
        {
            //set back to accesories original position
            for (int i = 0; i < GlobalVariables.dress.lisOfAccessories.Count; i++)
            {
                // Copies each accessory model's current local rotation into its stored
                // localEulerAngles before the next level loads.
                GlobalVariables.dress.lisOfAccessories[i].localEulerAngles = GlobalVariables.dress.lisOfAccessories[i].refToModel.transform.localEulerAngles;
            }
            // Only activates the "LoadingLevelNext" object; any level change has to be started
            // from that object.
            GameObject.Find("Canvas").transform.Find("LoadingLevelNext").gameObject.SetActive(true);
        }

        //Load new scene with level id
        public void LoadScene(int idOfScene)
        {
            // Scene loading runs as a coroutine so it can wait before the switch.
            StartCoroutine(LoadALevel(idOfScene));
        }

        // corutine for stoping scene
        private IEnumerator LoadALevel(int index)
        {
            // Short 0.2 s pause before the level change.
            yield return new WaitForSeconds(0.2f);
            // After the synchronous load request, ScriptsHolder is destroyed so its components do
            // not stay alive into the new scene.
            Application.LoadLevel(index);
            Destroy(GameObject.Find("ScriptsHolder").gameObject);
        }

        //Load new scene with level name only anroid
        public void LoadScene(string nameOfScene)
        {
            // Async variant; Update watches the stored operation to tidy up afterwards.
            StartCoroutine(LoadALevel(nameOfScene));
        }

        // corutine for stoping scene
        private IEnumerator LoadALevel(string levelName)
        {
            // Waits one frame before starting the async load.
            yield return null;
            // Update polls this operation and, once isDone is true, destroys ScriptsHolder at end
            // of frame.
            async = Application.LoadLevelAsync(levelName);
        }

        //Controll of rotate and scale of accessories
        public void SelectRotateAcc(bool show)
        {
            // Show opens the rotate slider and its selected look; false shows the deselected look.
            // Rotate and scale are kept exclusive through the call below.
            measureRotateSlider.SetActive(show);
            selectRotateBtn.SetActive(show);
            deselectRotateBtn.SetActive(!show);
            // Passes the negation of show. SelectRotateAcc(true) while scale is selected runs
            // SelectScaleAcc(false), which sees rotate selected and calls SelectRotateAcc(true)
            // once more; that call finds scale inactive and stops, leaving only rotate on.
            // SelectRotateAcc(false) while scale is selected re-selects scale.
            if (selectScaleBtn.activeSelf) SelectScaleAcc(!show);
        }

        /// <summary>
        /// Mirror of SelectRotateAcc for the scale slider; the same negated cross-call keeps the
        /// two exclusive.
        /// </summary>
        public void SelectScaleAcc(bool show)
        {
            measureScaleSlider.SetActive(show);
            selectScaleBtn.SetActive(show);
            deselectScaleBtn.SetActive(!show);
            // Same negation: SelectScaleAcc(false) with rotate selected turns rotate back on.
            if (selectRotateBtn.activeSelf) SelectRotateAcc(!show);
        }

        /// <summary>
        /// Order matters. SelectRotateAcc(false) may re-select scale through the cross-call, and
        /// the following SelectScaleAcc(false) then finds rotate inactive and clears scale, so both
        /// end up off.
        /// </summary>
        public void DeselectRotateScaleAcc()
        {
            SelectRotateAcc(false);
            SelectScaleAcc(false);
        }

        // deleting all setings - only for developement
        public void RemovePlayerPrefs()
        {
            // Removes every stored preference, including "TutorialWatched", "sound" and "user"
            // read elsewhere in this class.
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Runs after Awake, so the button fields and return table already exist. CurrentMenu must
        /// be set in the inspector before this runs.
        /// </summary>
        void Start()
        {
            // on start we need to hide all objects that we will not see in scene
            if (disabledObjects != null)
            {
                // Null entries in the array would throw here.
                for (int i = 0; i < disabledObjects.Length; i++)
                {
                    disabledObjects[i].SetActive(false);
                }
            }
            // Cleared so the back action falls back to the return table or the CMS exit until
            // ShowMenu records a menu.
            LastMenu = null;
            #region LoadLastSave
            // Restoring a save rebuilds the current GlobalVariables.dress in place from catalog
            // entries and the saved parts' material settings.
            Transform canvas = GameObject.Find("Canvas").transform;
            // The saved-design path jumps straight into SelectModels and re-creates the models;
            // otherwise a blank Dress is started.
            if (GlobalVariablesMain.useLastSave)
            {

                // Deactivates the inspector-assigned menu before switching to SelectModels, so
                // only one is shown.
                CurrentMenu.gameObject.SetActive(false);//assume that it is main menu
                // ShowMenu(CurrentMenu) at the end of Start then opens SelectModels with full
                // bookkeeping.
                CurrentMenu = canvas.Find("SelectModels").GetComponent<Menu>();
                CurrentMenu.gameObject.SetActive(true);

                //Hide all previus parts
                if (GlobalVariables.dress.dressBottom != null) GlobalVariables.dress.dressBottom.Hide();
                // Each saved part model is hidden before its replacement is attached below.
                if (GlobalVariables.dress.dressTop != null) GlobalVariables.dress.dressTop.Hide();
                if (GlobalVariables.dress.sleeveLeft != null) GlobalVariables.dress.sleeveLeft.Hide();
                if (GlobalVariables.dress.sleeveRight != null) GlobalVariables.dress.sleeveRight.Hide();
                if (GlobalVariables.dress.belt != null) GlobalVariables.dress.belt.Hide();

                //clear accessories
                //Hide all accessories
                GlobalVariables.dress.dicOfAccessories = new Dictionary<string, Accessories>();
                // The accessory dictionary is emptied because each saved accessory is instantiated
                // again below.
                DressTop dressTopNew = new DressTop();
                DressBottom dressBottomNew = new DressBottom();
                Belt beltNew = new Belt();
                Sleeve sleeveLeftNew = new Sleeve();
                Sleeve sleeveRightNew = new Sleeve();

                // For top, bottom and belt: take the catalog entry with the saved part's id, load
                // its textures, copy the saved material settings onto it. The saved top, bottom
                // and belt must exist here, since their ids are read without a check.
                dressTopNew = GlobalVariables.dicOfDressTops[GlobalVariables.dress.dressTop.id.ToString()]; dressTopNew.LoadTextures_AO_N(); dressTopNew.refToDressMat.SetValues(GlobalVariables.dress.dressTop.refToDressMat);
                dressBottomNew = GlobalVariables.dicOfDressBottoms[GlobalVariables.dress.dressBottom.id.ToString()]; dressBottomNew.LoadTextures_AO_N(); dressBottomNew.refToDressMat.SetValues(GlobalVariables.dress.dressBottom.refToDressMat);
                beltNew = GlobalVariables.dicOfDressBelts[GlobalVariables.dress.belt.id.ToString()]; beltNew.LoadTextures_AO_N(); beltNew.refToDressMat.SetValues(GlobalVariables.dress.belt.refToDressMat);
                // Sleeves are optional, so each side is rebuilt and attached only when the saved
                // dress has one.
                if (GlobalVariables.dress.sleeveLeft != null) { sleeveLeftNew = GlobalVariables.dicOfDressLeftSleeves[GlobalVariables.dress.sleeveLeft.id.ToString()]; sleeveLeftNew.LoadTextures_AO_N(); sleeveLeftNew.refToDressMat.SetValues(GlobalVariables.dress.sleeveLeft.refToDressMat); GlobalVariables.dress.SetLeftSleeve(sleeveLeftNew); }
                if (GlobalVariables.dress.sleeveRight != null) { sleeveRightNew = GlobalVariables.dicOfDressRightSleeves[GlobalVariables.dress.sleeveRight.id.ToString()]; sleeveRightNew.LoadTextures_AO_N(); sleeveRightNew.refToDressMat.SetValues(GlobalVariables.dress.sleeveRight.refToDressMat); GlobalVariables.dress.SetRightSleeve(sleeveRightNew); }


                // Belt, bottom and top are attached after both sleeves.
                GlobalVariables.dress.SetBelt(beltNew);
                GlobalVariables.dress.SetDressBottom(dressBottomNew);
                GlobalVariables.dress.SetDressTop(dressTopNew);

                // The live list is copied and then cleared, because each loop pass instantiates
                // one accessory into the dress again.
                List<Accessories> tmpAccessories = new List<Accessories>(GlobalVariables.dress.lisOfAccessories);
                GlobalVariables.dress.lisOfAccessories.Clear();

                // For each saved accessory: load textures, build a fresh placement template from
                // the rhinestone or ribbon catalog by id, copy the saved material, rotation,
                // scale, part and position, and instantiate it.
                foreach (Accessories accessory in tmpAccessories)
                {
                    // Textures are loaded on the saved accessory object, not on the new template.
                    accessory.LoadTextures_AO_N();
                    // A new template each pass, so one accessory's values never carry over to the
                    // next.
                    GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
                    // isRhinestone picks the catalog; any accessory that is not a rhinestone is
                    // looked up among the ribbons.
                    if (accessory.isRhinestone)
                    {
                        GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(GlobalVariables.dicOfRhinestones[accessory.id.ToString()]);
                    }
                    else
                    {
                        GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(GlobalVariables.dicOfRibbons[accessory.id.ToString()]);
                    }
                    // Saved placement data is copied onto the template field by field, after
                    // SetValues has filled in the catalog values.
                    GlobalVariables.dress.currentAccesoriesForPlaceing.refToDressMat = accessory.refToDressMat;
                    GlobalVariables.dress.currentAccesoriesForPlaceing.rotationZ = accessory.rotationZ;
                    GlobalVariables.dress.currentAccesoriesForPlaceing.scale = accessory.scale;
                    GlobalVariables.dress.currentAccesoriesForPlaceing.placedOnDressPart = accessory.placedOnDressPart;
                    GlobalVariables.dress.currentAccesoriesForPlaceing.localEulerAngles = accessory.localEulerAngles;
                    GlobalVariables.dress.currentAccesoriesForPlaceing.position = accessory.position;

                    // The global dress part is set to the accessory's saved part before the
                    // instantiate call below.
                    GlobalVariables.typeOfDressPart = accessory.placedOnDressPart;
                    // Cleared so that the value read afterwards is the one the AccessoriesMenager
                    // instantiate call just set.
                    GlobalVariables.currentAccessories = null;

                    // Gets the template ready for the InstantiateCurrentAccessoriesForPlaceing
                    // call below.
                    GlobalVariables.dress.currentAccesoriesForPlaceing.SetValuesForInstantiate(GlobalVariables.dress.currentAccesoriesForPlaceing);

                    // The next two lines use GlobalVariables.currentAccessories, so this call has
                    // to set it to the accessory it placed.
                    GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().InstantiateCurrentAccessoriesForPlaceing(true, false);
                    // The model's transform is set to the saved local position and angles.
                    GlobalVariables.currentAccessories.refToModel.transform.localPosition = accessory.position;
                    GlobalVariables.currentAccessories.refToModel.transform.localEulerAngles = accessory.localEulerAngles;

                }
                // Both placement globals are cleared so no accessory from the restore stays
                // selected.
                GlobalVariables.currentAccessories = null;
                GlobalVariables.dress.currentAccesoriesForPlaceing = null;

                // Model faces 180 degrees about Y. Rotation mode is set to "StartPosition" first,
                // and the horizontal rotation is restored after the angle is applied.
                Vector3 rotation = new Vector3(0.0f, 180.0f, 0.0f);
                // Both RotationOfModel calls go to the component on ScriptsHolder, on each side of
                // the direct angle assignment.
                GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().SetAngleForRotation("StartPosition");
                GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").transform.localEulerAngles = rotation;
                GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().ResotreHorisontalRotation();
                #endregion
                // Resets the shared edit state to the "Center" part with nothing waiting to
                // refresh.
                GlobalVariables.typeOfDressPart = "Center";
                // Empty strings here mean there is no part to refresh.
                GlobalVariables.partToRefresh = GlobalVariables.partToRefreshLast = string.Empty;
                HideAddAccessoriesEditMaterial(true);
            }
            else
            {
                // The fresh dress replaces whatever GlobalVariables.dress held before.
                GlobalVariables.dress = new Dress();
            }
            // lets start from first menu
            ShowMenu(CurrentMenu);
            // Opening the first menu runs all of ShowMenu's button, scroll and back-button
            // bookkeeping. The purchase-related buttons are then hidden.
            GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("UnlockAllIOS").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("MainMenu").Find("RemoveAds").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("MainMenu").Find("Restore").gameObject.SetActive(false);
            // Sets the global unlockAll flag to true for every session.
            GlobalVariables.unlockAll = true;

            GameObject.Find("Canvas").transform.Find("MainMenu").Find("RemoveAds").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("MainMenu").Find("Restore").gameObject.SetActive(false);
        }

        /// <summary>
        /// Finds "UnlockAllIOS" by name, which GameObject.Find does only while it is active; Start
        /// deactivates it.
        /// </summary>
        public void SetPrice(string price)
        {
            GameObject.Find("UnlockAllIOS").transform.Find("Price").Find("Text").GetComponent<Text>().text = price;
        }

        ///<summary>Shows or hides the debug objects (IDs and FPS).</summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        public void ShowIDsAndFPS(bool show)
        {
            // Nothing is touched when the state already matches, so calling this every frame does
            // no extra work.
            if (show != idsShoewed)
            {
                foreach (GameObject GO_ in lisOfIDs)
                {
                    GO_.SetActive(show);
                }
                idsShoewed = show;
            }
        }

        /// <summary>
        /// Runs every frame: syncs debug visibility, handles the back key, and watches an async
        /// load.
        /// </summary>
        void Update()
        {
            // DEBUG_MODE is read every frame, so the debug objects follow it.
            ShowIDsAndFPS(DEBUG_MODE);
            #region Back
            //hvatanje back key-a
            if (CurrentMenu.name != "MainMenu")
            {
                // Escape (also the Android back button) steps back outside MainMenu; on MainMenu
                // it asks the CMS for its "Exit" action.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    BackToLastMenu();
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Shown through ShowAdd, which does nothing when no CMS instance exists.
                ShowAdd("Exit");
            }
            #endregion

            // Polls the async load started by LoadALevel(string).
            if (async != null && async.isDone)
            {
                StartCoroutine(DestroyScriptsHolder());
            }
        }

        /// <summary>
        /// Waits to the end of the frame before destroying ScriptsHolder immediately.
        /// </summary>
        private IEnumerator DestroyScriptsHolder()
        {
            yield return new WaitForEndOfFrame();
            // ScriptsHolder holds the other manager components, so they all go with it.
            DestroyImmediate(GameObject.Find("ScriptsHolder").gameObject);
        }
        //change selection of buttons in addAccesories && selectModels
        public void ChangeSelectionOnButtons(string typeOfButton)
        {
            // An empty string clears all four highlights.
            if (typeOfButton == string.Empty)
            {
                rhinestonesAA.SetActive(false);
                ribbonsAA.SetActive(false);
                rhinestonesSM.SetActive(false);
                ribbonsSM.SetActive(false);
            }
            // "Rhinestones" or "Ribbons" highlight that type in both menus and clear the other.
            // Any other non-empty string leaves the highlights as they are.
            if (typeOfButton == "Rhinestones")
            {
                rhinestonesAA.SetActive(true);
                ribbonsAA.SetActive(false);
                rhinestonesSM.SetActive(true);
                ribbonsSM.SetActive(false);
            }
            // Same as the Rhinestones case with the roles swapped.
            if (typeOfButton == "Ribbons")
            {
                rhinestonesAA.SetActive(false);
                ribbonsAA.SetActive(true);
                rhinestonesSM.SetActive(false);
                ribbonsSM.SetActive(true);
            }
        }

        /// <summary>
        /// Hides  the copy("PARAUMETAJ") models button.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideCopyModelsBtn(bool hide)
        {
            // Every Hide helper below sets the object active to the negation of hide, so true
            // hides and false shows.
            copyMaterialsBtn.SetActive(!hide);
        }
        /// <summary>
        /// Hides the reset design button.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideResetDesignBtn(bool hide)
        {
            // Toggled together with share, save and copy by HideShareDesignBtn.
            resetDesignBtn.SetActive(!hide);
        }
        /// <summary>
        /// Hides the metch sleeves.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideMetchSleeves(bool hide)
        {
            // Hidden at Awake.
            matchSleevesBtn.SetActive(!hide);
        }
        /// <summary>
        /// Hides the blur efect
        /// </summary>
        public void HideBlur(bool hide)
        {
            // Disables the Blur component on the 3D camera, so the model is drawn without blur
            // while hidden.
            blurEffect.enabled = !hide;
        }
        /// <summary>
        /// Sets the loading animation.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideLoading(bool hide)
        {
            // When loading is shown the arrows are hidden at once.
            if (arrowsToRotate.activeSelf && !hide) arrowsToRotate.SetActive(false);
            //exceptions when loading starts(isteksture)
            bool creatingTexture = GameObject.Find("ScriptsHolder").GetComponent<ModelMenager>().creatingTexture;
            // When loading is hidden, the arrows come back only if ModelMenager is not creating a
            // texture, the camera has moved out, and SelectModels is open.
            if ((!creatingTexture) && (hide) && cameraManagerScript.moveOut && CurrentMenu.name == "SelectModels") arrowsToRotate.SetActive(true);
            // The animator flag is written only when it differs from the wanted state, and only
            // when the loading animator was found.
            if (loadingAnimator != null && loadingAnimator.GetBool("IsOpen") != (!hide))
                loadingAnimator.SetBool("IsOpen", !hide);


        }
        /// <summary>
        /// Hides the share design button.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideShareDesignBtn(bool hide)
        {
            // Copy, share, save and reset are shown or hidden together; ShowMenu shows them on
            // SelectModels and hides them on every other menu.
            HideCopyModelsBtn(hide);
            shareDesignBtn.SetActive(!hide);
            saveDesignBtn.SetActive(!hide);
            HideResetDesignBtn(hide);
        }
        /// <summary>
        /// Hides the add accessories edit material button with animation.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideAddAccessoriesEditMaterial(bool hide)
        {
            // The panel is driven by its Animator, not by SetActive, so it animates in and out;
            // true sets "IsOpen" to false.
            addAccessoriesEditMaterialBtn.transform.GetComponent<Animator>().SetBool("IsOpen", !hide);
        }
        /// <summary>
        /// Hides the finish changing button.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideFinishChangingBtnButtons(bool hide)
        {
            // finishChangingBtn is a public field, so it has to be assigned in the inspector.
            finishChangingBtn.SetActive(!hide);
        }
        /// <summary>
        /// Hides the next previous acc.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideNextPreviousAcc(bool hide)
        {
            // Next and previous accessory buttons are always toggled together.
            nextAccessoriesBtn.SetActive(!hide);
            previousAccessoriesBtn.SetActive(!hide);
        }
        /// <summary>
        /// Hides the bottom menu.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideBottomMenu(bool hide)
        {
            // Hidden by ShowMenu for the Popup, TextShare and Alert overlays and shown again by
            // every ordinary menu.
            bottomMenu.SetActive(!hide);
        }
        /// <summary>
        /// Hides the material button acc edit.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideMaterialButtonAccEdit(bool hide)
        {
            // The EditMaterial button inside the EditAccessories controls.
            materialButtonAccEdit.SetActive(!hide);
        }
        /// <summary>
        /// Hides the change colorof acc button.
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideChangeColorofAccButton(bool hide)
        {
            // The ChangeColor button inside the EditAccessories controls.
            changeColorofAccButton.SetActive(!hide);
        }
        /// <summary>
        /// Adds the new accessories.
        /// </summary>
        /// <param name="chooseTypeOfAccessories">If set to <c>true</c> choose type of accessories.</param>
        public void AddNewAccessories(bool chooseTypeOfAccessories)
        {
            //hide animator - close it (close with edit material)
            HideAddAccessoriesEditMaterial(!chooseTypeOfAccessories);


            //open controler with animation
            PlayStopAnimation(controlsAnimator);

            //Close scroll
            GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>().OpenScroll(true);

        }
        /// <summary>
        /// Disables the left right sleeve buttons.
        /// </summary>
        public void DisableLeftRightSleeveButtons()
        {
            // Nothing changes while the dress has no top. Otherwise each sleeve button's Image is
            // shown only when the top offers sleeves on that side, e.g. a top with no left sleeves
            // hides the left button.
            if (GlobalVariables.dress.dressTop != null)
            {
                //left sleeve btn
                if (GlobalVariables.dress.dressTop.listLeftSleeves.Count == 0 && leftSleeveButton.GetComponent<Image>().IsActive())
                {
                    // Image.IsActive is true only when the component is enabled and its object is
                    // active, so the Image is switched only when its state must change.
                    leftSleeveButton.GetComponent<Image>().enabled = false;
                }
                if (GlobalVariables.dress.dressTop.listLeftSleeves.Count != 0 && !leftSleeveButton.GetComponent<Image>().IsActive())
                {
                    leftSleeveButton.GetComponent<Image>().enabled = true;
                }
                //right sleeve btn
                if (GlobalVariables.dress.dressTop.listRightSleeves.Count == 0 && rightSleeveButton.GetComponent<Image>().IsActive())
                {
                    // Same check for the right side, using the top's right sleeve list.
                    rightSleeveButton.GetComponent<Image>().enabled = false;
                }
                if (GlobalVariables.dress.dressTop.listRightSleeves.Count != 0 && !rightSleeveButton.GetComponent<Image>().IsActive())
                {
                    rightSleeveButton.GetComponent<Image>().enabled = true;
                }
            }
        }
        /// <summary>
        /// Shows the add use zenvirixCMS
        /// </summary>
        /// <param name="nameId">tag for id</param>
        public void ShowAdd(string nameId)
        {
            // Hands the action name to the CMS singleton; without an instance the call is skipped.
            if (ZenvirixCMS.Instance != null)
                ZenvirixCMS.Instance.StartCMSAction(nameId);

        }
        /// <summary>
        /// Rates the app.
        /// </summary>
        public void RateApp()
        {

            // Opens the store rating link stored in GlobalVariables.
            StartCoroutine(OpenUrl(GlobalVariables.rateUrlANDROID));
        }
        //ustanovljena provera da li je moguce otvoriti url(ukoliko je undefined ili se desi neka greska)
        IEnumerator OpenUrl(string url)
        {
            // Requests the URL first and opens it in the system browser only if the request ends
            // without an error.
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                Application.OpenURL(url);
            }
            else
            {
                // On failure only the error is logged and no page opens.
                Debug.Log("WWW Error: " + www.error);
            }
        }
        /// <summary>
        /// Shows the alerts
        /// </summary>
        /// <param name="messageID">Id of the message you want to show id must be from
        ///  1-4|If numer is 0 you will log in, If1<=Message<=4 it will ask you to share 10$ or unlock all.</param>
        public void ShowAlert(int messageID)
        {
            // Alerts opened through ShowMenu count as overlays: the menu below is not closed and
            // LastMenu is kept.
            GameObject alert = GameObject.Find("Canvas").transform.Find("Alert").gameObject;
            // ShowMenu runs first; the message is filled in after the alert is already shown.
            ShowMenu(alert.GetComponent<Menu>());
            // The id is stored globally so AlertClickOk can decide what the OK button does.
            Text messageText = alert.transform.Find("Panel").Find("Image").Find("Message").GetComponent<Text>();
            GlobalVariables.currentMessageID = messageID;
            // Id 0 is the login prompt and shows the Facebook logo; ids above 0 hide it. Negative
            // ids also show it.
            if (messageID > 0)
                facebookLogoOnALert.SetActive(false);
            else
                facebookLogoOnALert.SetActive(true);
            // The id is an index into the language manager's message list, so it must lie within
            // that list.
            messageText.text = languageManagerScript.listOfMessages[messageID];


        }
        //Alert for time-line and Like Image on fb
        /// <summary>
        /// Shows the alert.
        /// </summary>
        /// <param name="message">Message that should be displayed.</param>
        /// <param name="faceBook">If set to <c>true</c> face book.</param>
        public void ShowAlert(string message, bool faceBook)
        {
            // Uses "UiCanvasMainMenu" and a different child path ("Panel/Panel") from the numeric
            // ShowAlert.
            GameObject alert = GameObject.Find("UiCanvasMainMenu").transform.Find("Alert").gameObject;

            // Opens the alert through the normal menu bookkeeping.
            ShowMenu(alert.GetComponent<Menu>());
            // The text is set straight from the argument, with no lookup in the message list.
            Text messageText = alert.transform.Find("Panel").Find("Panel").Find("Message").GetComponent<Text>();
            messageText.text = message;
            // The flag only enables or disables the alert image's Image component.
            if (faceBook)
            {
                alert.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = true;
            }
            else
            {
                alert.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = false;
            }

        }
        /// <summary>
        /// Sends the message to CMS.
        /// </summary>
        /// <param name="message">Message.</param>
        public void SendMessageToCMS(string message)
        {
            //in case that we need to send to with some parameter 
            Debug.Log("SendMessageToCMS " + message);
            // Passes the text to ZenvirixInAppBinding.sendMessage; AlertClickOk sends "unlockAll"
            // this way.
            ZenvirixInAppBinding.sendMessage(message);

        }
        /// <summary>
        /// Sets the colors to buttons.
        /// </summary>
        /// <param name="matName">Mat name.</param>
        /// <param name="colorList">List of colors we will use for that GameObject.</param>
        public void SetColorsToButtons(string matName, List<Color> colorList)
        {
            // The material name decides the button: "Outline" is ignored; "Accessory", "Heel" and
            // "Inside" are looked up under HolderColorButtons1, any other name under
            // HolderColorButtons2. For example "Heel" finds HolderColorButtons1/HeelButton.
            GameObject holder_1 = null;
            GameObject holder_2 = null;
            // Only one holder is set, so at most one button is coloured per call.
            if (matName != "Outline")
            {
                if (matName == "Accessory" || matName == "Heel" || matName == "Inside")
                {
                    holder_1 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons1").Find(matName + "Button").gameObject;
                }
                else
                {
                    holder_2 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons2").Find(matName + "Button").gameObject;
                }

                // Colours are applied only when exactly two are given; the first goes to Color_2
                // and the second to Color_1.
                if (holder_1 != null && colorList.Count == 2)
                {
                    holder_1.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
                    holder_1.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];
                }

                if (holder_2 != null && colorList.Count == 2)
                {
                    holder_2.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
                    holder_2.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];
                }

            }
        }

        /// <summary>
        /// Only ids 4 and 0 have an OK action: 4 sends "unlockAll" to the CMS and 0 starts the
        /// FacebookManager login. Any answer then closes the alert through the back action.
        /// </summary>
        public void AlertClickOk(bool ok)
        {
            if (ok)
            {
                // The id is the one stored by the last ShowAlert(int) call.
                if (GlobalVariables.currentMessageID == 4)
                {
                    //in app purchase here
                    SendMessageToCMS("unlockAll");

                }
                if (GlobalVariables.currentMessageID == 0)
                {
                    GameObject.Find("ScriptsHolder").GetComponent<FacebookManager>().UserLogin();
                }
            }
            // Cancel and OK both close the alert the same way.
            BackToLastMenu();
        }

        /// <summary>
        /// Shows message number message from the language list in the popup for three seconds.
        /// </summary>
        public void ShowMessageOnPopup(int message)
        {
            // Closes any popup that is still open, so the toggle below always ends with the popup
            // open.
            DisablePopUp();
            Text messageOnPopup = GameObject.Find("Canvas").transform.Find("Popup").Find("Holder").Find("Background").Find("Image").Find("Message").GetComponent<Text>();
            messageOnPopup.text = languageManagerScript.listOfMessages[message];
            // DisablePopUp has just made sure "IsOpen" is false, so this toggle opens it.
            PlayStopAnimation(popupAnimator);
            // A pending close is cancelled and a new one is scheduled, so each message gets its
            // full three seconds.
            CancelInvoke("DisablePopUp");
            Invoke("DisablePopUp", 3.0f);


        }
        //WARNING:Do not call this function directly
        public void DisablePopUp()
        {

            // Cancels any scheduled close, then toggles the popup shut only if it is open, so
            // calling it twice is harmless.
            CancelInvoke("DisablePopUp");
            if (popupAnimator.GetBool("IsOpen"))
                PlayStopAnimation(popupAnimator);
        }

        // Removing and adding Login with Facebook button in In-App Purchase menu
        public void RemoveFromInApp()
        {
            // The login button is shown only when the stored "user" is exactly "guest"; a missing
            // key reads as an empty string and hides it.
            GameObject loginWithFbBtn = GameObject.Find("UiCanvasMainMenu").transform.Find("InAppAndroid").Find("Background").Find("MenuHolder").Find("MenuGrid").Find("FacebookLoginButton").gameObject;
            if (PlayerPrefs.GetString("user") == "guest")
            {
                loginWithFbBtn.SetActive(true);
            }
            else
            {
                loginWithFbBtn.SetActive(false);
            }
        }

        //Show given menu
        public void ShowMenu(Menu menu)
        {
            // A null menu is ignored. Otherwise the steps are: settings button, first-run tutorial
            // redirect, closing the copy menu, menu history, scroll and bottom bar, and arrows and
            // share buttons for SelectModels.
            if (menu != null)
            {

                #region Show/hide-settingsBtn
                // Settings is hidden on SharePicture and Load, left as it is for CopyMenu, and
                // shown everywhere else.
                if (menu.name == "SharePicture" || menu.name == "Load")
                {
                    settingBtn.SetActive(false);
                }
                else if (menu.name != "CopyMenu")
                {
                    settingBtn.SetActive(true);
                }
                #endregion

                // The tutorial is shown once: the first opening of either material menu goes to
                // TutorialPattern instead, and the key stops it from appearing again.
                if (!PlayerPrefs.HasKey("TutorialWatched"))
                {
                    if (menu.name == "EditMaterialDress" || menu.name == "EditMaterialAccessories")
                    {

                        // The key is written before the redirect, so the tutorial is not shown a
                        // second time.
                        PlayerPrefs.SetString("TutorialWatched", "true");
                        menuAfterTutorial = menu;
                        // The menu that was asked for is kept in menuAfterTutorial, and
                        // SetBackMenuForTutorial opens it afterwards.
                        menu = GameObject.Find("Canvas").transform.Find("TutorialPattern").GetComponent<Menu>();
                    }
                }

                #region Close-scroll&Copymenu
                // Going from CopyMenu back to SelectModels ends the copy session through
                // CopyMenager first.
                if (menu.name == "SelectModels" && CurrentMenu.name == "CopyMenu")
                {
                    GameObject.Find("ScriptsHolder").GetComponent<CopyMenager>().CloseCopyMenu();
                }
                #endregion

                #region Set-prewives-and-current-menu

                //will be used for loading last save, since in that case we are caling show menu func for all soes and decoration
                if (CurrentMenu != null)
                {
                    //because of moving to History
                    if (menu.name != "GameSettings" && menu.name != "Alert")
                    {
                        // GameSettings and Alert open on top of the current menu, so it stays open
                        // underneath; any other menu closes it.
                        CurrentMenu.IsOpen = false; //saving status of menu to prewives(can we come back)
                    }
                    // The back button is hidden only for the MainMenu to GameSettings case.
                    if (CurrentMenu.name == "MainMenu" && menu.name == "GameSettings")
                    {
                        backBtn.SetActive(false);

                    }
                    else
                    {
                        backBtn.SetActive(true);
                    }
                }
                // The new menu is activated before its Back icon and bottom bar are set.
                menu.gameObject.SetActive(true);
                // Sets the Back icon inside the bottom menu, separate from the backBtn field
                // above.
                DisableEnableBackButton(menu);
                // GameSettings, Load, Alert, SharePicture, Popup and TextShare are overlays. They
                // close an open scroll and remember that in openScroll.
                if (menu.name == "GameSettings" || menu.name == "Load" || menu.name == "Alert" || menu.name == "SharePicture" || menu.name == "Popup" || menu.name == "TextShare")
                {
                    if (GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>().scrollOpen)
                    {
                        GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>().OpenScroll(false);
                        openScroll = true;
                    }
                    // Popup, TextShare and Alert also hide the bottom bar.
                    if (menu.name == "Popup" || menu.name == "TextShare" || menu.name == "Alert")
                    {
                        HideBottomMenu(true);
                    }
                }
                else
                {
                    // Any other menu reopens a scroll that an overlay closed and shows the bottom
                    // bar again.
                    if (openScroll)
                    {
                        GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>().OpenScroll(true);
                        openScroll = false;
                    }
                    HideBottomMenu(false);
                }
                //this condition is needed because some menus are used for gamesettings,load etc..
                //we need it to show that we opened another menu
                if (CurrentMenu.name != "GameSettings" && CurrentMenu.name != "Load" && CurrentMenu.name != "Alert" && CurrentMenu.name != "SharePicture" && CurrentMenu.name != "Popup" && CurrentMenu.name != "TextShare")
                {
                    // Leaving an overlay does not overwrite LastMenu. For example, from
                    // SelectModels to GameSettings to Load, LastMenu stays SelectModels.
                    LastMenu = CurrentMenu;
                }
                // The new menu becomes current and is marked open, which ends the history update.
                CurrentMenu = menu;
                CurrentMenu.IsOpen = true;
                #endregion

                #region Show-or-don'tShow-arrowsForRotate&Blur
                // SelectModels with the camera moved out shows the rotation arrows and the share
                // buttons, and refreshes the sleeve buttons for the current top.
                if (CurrentMenu.name == "SelectModels" && cameraManagerScript.moveOut)
                {
                    arrowsToRotate.SetActive(true);
                    HideShareDesignBtn(false);
                    GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().DisableLeftRightSleeveButtons();
                }

                // Every other menu hides the arrows and the share, save, copy and reset buttons.
                if (CurrentMenu.name != "SelectModels")
                {
                    arrowsToRotate.SetActive(false);
                    HideShareDesignBtn(true);
                }
                #endregion
            }
        }

        /// <summary>
        /// Opens the menu the tutorial replaced. If no redirect has happened, menuAfterTutorial is
        /// null and ShowMenu does nothing.
        /// </summary>
        public void SetBackMenuForTutorial()
        {
            ShowMenu(menuAfterTutorial);
        }

        /// <summary>
        /// Sets only the "Back" child of BottomMenu/BackBtn: hidden on MainMenu, shown elsewhere,
        /// and skipped if BackBtn is not found.
        /// </summary>
        public void DisableEnableBackButton(Menu menu)
        {
            if (menu != null && menu.name == "MainMenu")
            {
                // The BackBtn lookup is repeated, once for the null check and once to reach the
                // child.
                if (GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn") != null)
                    GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn").Find("Back").gameObject.SetActive(false);
            }
            else
            {
                if (GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn") != null)
                    GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn").Find("Back").gameObject.SetActive(true);
            }
        }


        #region BackToLastMenu
        //Goes back to last shown menu
        public void BackToLastMenu()//don'tCall
        {
            // A click sound is played only when the "sound" preference exists and holds a text
            // bool.Parse reads as true, such as "True".
            if (PlayerPrefs.HasKey("sound"))
            {
                if (bool.Parse(PlayerPrefs.GetString("sound")))
                {
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }

            // CurrentMenu must not be null here, since its name is read straight away.
            string currentMenuName = CurrentMenu.name;
            Menu previusMenuAfterFind = null;

            // currentMenuName is looked up in previusMenu. If it is not found, LastMenu is used. With
            // neither, the "exit" action is handed to the CMS.
            List<string> keys = new List<string>(previusMenu.Keys);
            // The current name is looked up in the return table by a scan of every key; a match
            // sets isPrew and the target menu.
            bool isPrew = false;
            // The keys are copied into a list first, and the scan covers all of them.
            foreach (string menuName in keys)
            {
                if (menuName == currentMenuName)
                {
                    isPrew = true;
                    previusMenuAfterFind = previusMenu[menuName];
                }
            }

            //for close button on tiles, when we are going back
            if (isPrew && previusMenuAfterFind.name == "SelectModels" && CurrentMenu.name == "EditMaterialDress" || (isPrew && previusMenuAfterFind.name == "EditAccessories" && CurrentMenu.name == "EditMaterialAccessories"))
            {
                // Leaving EditMaterialDress or EditMaterialAccessories through the table slides
                // their tile holder closed, with -1 leaving the slider value as it is.
                OpenTileHolder(false, -1);
            }

            // With a table entry, the back action also moves the camera and tidies the scroll and
            // accessory state; without one it uses LastMenu, and with neither it sends the CMS
            // "exit" action.
            if (isPrew)
            {
                // From SelectModels with the camera moved in, the first back only moves the camera
                // out and clears the refresh globals; the menu stays the same until the next back.
                if ((CurrentMenu.name == "SelectModels") && cameraManagerScript.moveIn && (previusMenuAfterFind.name == "MainMenu"))
                {
                    Debug.Log("BACK                 ++++++++++++");
                    GlobalVariables.partToRefresh = GlobalVariables.partToRefreshLast = string.Empty;
                    cameraManagerScript.MoveCameraOut();

                }
                else
                {
                    // Leaving ChangeAccessories clears AccessoriesMenager's changeMesh flag.
                    if (CurrentMenu.name == "ChangeAccessories")
                        GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().changeMesh = false;

                    // Leaving any menu other than the accessory and material editors moves the
                    // camera out.
                    if (CurrentMenu.name != "EditMaterialAccessories" && CurrentMenu.name != "ChangeColorOfAccessories" && CurrentMenu.name != "ChangeAccessories" && CurrentMenu.name != "AddAccessories" && CurrentMenu.name != "EditMaterialDress" && CurrentMenu.name != "EditAccessories")
                        cameraManagerScript.MoveCameraOut();
                    //to open scroll when choosing new tiles
                    if (CurrentMenu.name == "EditMaterialAccessories" || CurrentMenu.name == "ChangeColorOfAccessories" || CurrentMenu.name == "ChangeAccessories" || CurrentMenu.name == "AddAccessories")
                        GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>().OpenScroll(false);
                    // The name is saved before ShowMenu replaces CurrentMenu, so the check below
                    // can see which menu was left.
                    var leftMenuName = CurrentMenu.name;
                    // ShowMenu records the move, so LastMenu becomes the menu just left unless
                    // that was an overlay.
                    ShowMenu(previusMenuAfterFind);
                    // On return to SelectModels from EditAccessories or EditMaterialDress, the
                    // scroll is rebuilt for the current dress part and the accessory selection is
                    // cleared.
                    if (CurrentMenu.name == "SelectModels")
                    {
                        if (leftMenuName == "EditAccessories" || leftMenuName == "EditMaterialDress")
                        {
                            GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>().RefreshScroll(GlobalVariables.typeOfDressPart);
                            GlobalVariables.typeOfAccessories = string.Empty;
                            GlobalVariables.currentAccessories = null;
                        }
                    }

                }
            }
            else if (LastMenu != null)//Just in case :)
            {
                // Used for menus that have no table entry, such as overlays.
                ShowMenu(LastMenu);
            }
            else
            {
                //For build mode
                ZenvirixCMS.Instance.StartCMSAction("exit");

            }
        }

        /// <summary>
        /// Opens and closes the tiles holder.
        /// </summary>
        /// <param name="open">Open/Close animation.</param>
        /// <param name="setTile">Number of slider we want to open or set.</param>
        public void OpenTileHolder(bool open, int setTile)
        {
            // The editor is EditMaterialDress when that menu is current and
            // EditMaterialAccessories in every other case.
            GameObject editMaterialMenu;
            Animator anim;
            // The choice follows CurrentMenu, so this must run while the material menu is still
            // current, as BackToLastMenu does.
            if (CurrentMenu.name == "EditMaterialDress")
                editMaterialMenu = GameObject.Find("Canvas").transform.Find("EditMaterialDress").gameObject;
            else
                editMaterialMenu = GameObject.Find("Canvas").transform.Find("EditMaterialAccessories").gameObject;
            // The "MoveLeft" flag is set only if the menu has an Animator.
            anim = editMaterialMenu.GetComponent<Animator>();
            if (anim != null)
            {
                anim.SetBool("MoveLeft", open);
            }
            // setTile -1 leaves the slider unchanged; any other number is written to the slider's
            // value, e.g. 2 sets it to 2.
            if (setTile != -1)
            {
                // Slider.value keeps the value within the slider's own minimum and maximum.
                editMaterialMenu.transform.Find("Holder").Find("Slider").GetComponent<Slider>().value = setTile;
            }
        }

        #endregion

        /// <summary>
        /// Flips the animator's "IsOpen" bool; the popup, controls and main menu animators are
        /// opened and closed with it.
        /// </summary>
        public void PlayStopAnimation(Animator animator)
        {

            // Calling it twice returns the animator to where it started, so callers check "IsOpen"
            // first when they need a fixed state.
            if (!animator.GetBool("IsOpen"))
                animator.SetBool("IsOpen", true);
            else
                animator.SetBool("IsOpen", false);



        }
    }
}
