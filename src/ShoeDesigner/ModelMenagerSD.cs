/*
 * Builds a 3D shoe from four kinds of part held in GlobalVariablesSD.currentShoe by switching
 * pre-built meshes on and off under a RotationHolder. It also runs the part picker, thumbnails,
 * shadow, screen captures and the return to the loading scene. Start runs a coroutine, deferred by
 * one frame, that builds the heel offset table, parses data, sets up materials, then resets or
 * restores the shoe depending on the scene. The part setters chain: a back shoe re-applies the
 * front shoe, which re-places a sole, and a front sole may re-place the back sole. Each setter
 * hides the still-current part before overwriting it, toggling meshes through ShowDisableModel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.IO;
using System.Linq;

namespace ShoeDesigner
{
    /// <summary>
    /// Needs AccessoriesMenager and MaterialMenager on the same GameObject, fetched with
    /// GetComponent in Awake and in InitializeCorutine. Most lookups choose between two hierarchies
    /// by active scene name: "3dScene/Shoes" in "Main scene" and "ShoeStandScene" in any other
    /// scene.
    /// </summary>
    public class ModelMenagerSD : MonoBehaviour
    {

        /// <summary>
        /// Maps a heel key to the local position of the Shoes holder; it is null until
        /// InitializeCorutine fills it. Keys are the three heights, each also with a "NotPlatform"
        /// suffix that sits lower, e.g. HighHeels at y 0.829 against HighHeelsNotPlatform at y
        /// 0.612. Reading a key that was not added throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Vector3> translateByYForHeights;

        /// <summary>
        /// The part list open in the picker: "backShoes", "backSoles", "frontShoes" or
        /// "frontSoles", or empty when none is open. RefreshScrollHolder and
        /// RefreshSelectionOfModel branch on it, and any other value makes them build or mark
        /// nothing.
        /// </summary>
        public string partOfShoe;
        /// <summary>
        /// Height that was current before the last SetHeightOfHeels; only that method writes it in
        /// this class.
        /// </summary>
        public string previusHight;

        /// <summary>
        /// DisableUI finds this lazily and then reuses it; InitializeCorutine sets it back to null,
        /// so the next DisableUI looks the canvas up again.
        /// </summary>
        private GameObject canvasForDisable;

        /// <summary>
        /// Set in Awake, which runs before Start, so the init coroutine and every part setter can
        /// call it without a null check.
        /// </summary>
        private AccessoriesMenager accessoriesMenagerScript;

        /// <summary>
        /// When true, the next RefreshScrollHolderForParts rebuilds the list even for the part
        /// already open; that call then sets it back to false.
        /// </summary>
        public bool refresh;

        /// <summary>
        /// Between shares this holds the square capture from SaveCurrentScreen. The full-screen
        /// capture made before it lives on as the photo sprite's texture, and both are destroyed at
        /// the start of the next share.
        /// </summary>
        private Texture2D texForShare;
        /// <summary>
        /// RefreshLoad destroys every texture in this list before rebuilding the load buttons;
        /// InitializeCorutine replaces it with an empty list.
        /// </summary>
        public List<Texture2D> listOfLoadTextures;

        public GameObject fbNative;
        /// <summary>
        /// Template for picker buttons; its parent is the scroll container. The clear loops keep
        /// only children named exactly "ButtonEmpty" or "FBNative_ScrollShoe", so clones, which
        /// carry Unity's "(Clone)" suffix, are destroyed.
        /// </summary>
        public GameObject emptyButton;

        // Use this for initialization
        void Start()
        {
            // Awake has already cached accessoriesMenagerScript by the time this runs.
            Initialize();
        }

        /**
		 * A method used to initiolize all items necesary for ShoeDizaner
		 */
        public void Initialize()
        {
            // Public so the whole setup can run again. Each call starts a new coroutine that
            // recreates the offset table, the texture list and the flags.
            StartCoroutine(InitializeCorutine());
        }

        IEnumerator InitializeCorutine()
        {
            // Waits one frame, so the scene's other components have run Awake and Start before
            // this looks up objects and builds the shoe.
            yield return null;

            listOfLoadTextures = new List<Texture2D>();
            refresh = false;
            partOfShoe = string.Empty;

            canvasForDisable = null;
            // Seeds the save counter so SaveCurrentDesign finds the key: starting from 0, the
            // first save stores and uses id 1, giving "SD_1".
            if (!PlayerPrefs.HasKey("idForDesignOfShoes"))
            {
                PlayerPrefs.SetInt("idForDesignOfShoes", 0);
            }

            // Only y differs between entries; x stays 0.019 and z stays -0.593. TranslateModelByY
            // applies the whole vector to the Shoes holder but only y to Decorations. Non-platform
            // entries sit lower for the same height, e.g. KittenHeels 0.401 against
            // KittenHeelsNotPlatform 0.324.
            translateByYForHeights = new Dictionary<string, Vector3>();
            translateByYForHeights.Add("HighHeels", new Vector3(0.019f, 0.829f, -0.593f));
            translateByYForHeights.Add("MediumHeels", new Vector3(0.019f, 0.651f, -0.593f));
            translateByYForHeights.Add("KittenHeels", new Vector3(0.019f, 0.401f, -0.593f));

            translateByYForHeights.Add("HighHeelsNotPlatform", new Vector3(0.019f, 0.612f, -0.593f));
            translateByYForHeights.Add("MediumHeelsNotPlatform", new Vector3(0.019f, 0.540f, -0.593f));
            translateByYForHeights.Add("KittenHeelsNotPlatform", new Vector3(0.019f, 0.324f, -0.593f));

            // Parsing and material setup run before the scene branches below, which place parts
            // and read the catalogues in GlobalVariablesSD.
            Parser.ParseXMLS();

            GetComponent<MaterialMenager>().Initialize();

            // In the main scene a previous shoe is restored when GlobalVariablesMain.useLastSave
            // is set, as ReturnToDressDesigner does before it loads a scene; otherwise a default
            // shoe is built.
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                if (GlobalVariablesMain.useLastSave)
                {
                    LoadFromLastSave();
                }
                else
                {
                    StartResetOrFromLoad();
                }
            }

            // Accessories are set up after the parts, in every scene.
            accessoriesMenagerScript.Initialize();

            // On the menu scene the shoe already in currentShoe is rebuilt as it stands, not
            // reset. Boots get no back-shoe piece from ResetSelection or LoadDesignFromObj, so the
            // BackShoe picker button is hidden for them and the front sole thumbnail is refreshed
            // instead.
            if (SceneManager.GetActiveScene().name == "MainMenuSD")
            {

                // Stale model references are dropped before LoadDesignFromObj registers each shown
                // piece again through ShowDisableModel.
                GlobalVariablesSD.currentShoe.refToOriginalModels.Clear();
                SetShadow();
                Transform mainUiCanvas = GameObject.Find("UiCanvasMainMenu").transform;

                GlobalVariablesSD.currentShoe.refToOriginalModels.Clear();
                LoadDesignFromObj();
                GameObject canvas = GameObject.Find("UiCanvasMainMenu");
                if (canvas != null)
                {
                    if (GlobalVariablesSD.currentShoe.typeOfShoes == "boots")
                    {
                        canvas.transform.Find("BuildMode2").Find("BackShoe").gameObject.SetActive(false);
                        RefreshThumbnails(GlobalVariablesSD.currentShoe.frontSole, "frontSoles");
                    }
                    else
                    {
                        canvas.transform.Find("BuildMode2").Find("BackShoe").gameObject.SetActive(true);
                    }
                }
                // Once the model is built, the focus points are reset and the view is zoomed out.
                accessoriesMenagerScript.ResetPostionsOfCeneters();
                accessoriesMenagerScript.Zoom(false);
            }
        }

        /// <summary>
        /// Rebuilds the shoe from the state left in GlobalVariablesSD.currentShoe, without
        /// resetting it. The shadow is set after the front shoe is in place, since SetShadow reads
        /// its pointy flag. CopyRefsToLeftRight runs last, after LoadDesignFromObj has registered
        /// the shown pieces.
        /// </summary>
        public void LoadFromLastSave()
        {
            GlobalVariablesSD.currentShoe.refToOriginalModels.Clear();

            LoadDesignFromObj();
            accessoriesMenagerScript.ResetPostionsOfCeneters();
            SetShadow();
            GlobalVariablesSD.currentShoe.CopyRefsToLeftRight();
        }

        /// <summary>
        /// The height is set before TranslateModelByY and ResetSelection because both read
        /// heightOfHeels. CopyRefsToLeftRight comes last so it sees the pieces ResetSelection
        /// registered.
        /// </summary>
        public void StartResetOrFromLoad()
        {
            // The fresh default is a regular shoe with high heels. The first front upper, sole and
            // back sole for that type are picked by ResetSelection. The old shoe's decorations go
            // with it.
            foreach (Transform acc in GameObject.Find("3dScene/Shoes/RotationHolder/Decorations/Created").transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so the children stay in
                // place while this loop walks them.
                Destroy(acc.gameObject);
            }
            // A new Shoe replaces the old one, so every part, accessory and model reference of the
            // previous design is dropped from currentShoe.
            GlobalVariablesSD.currentShoe = new Shoe();
            GlobalVariablesSD.currentShoe.typeOfShoes = "regular";
            GlobalVariablesSD.currentShoe.heightOfHeels = "HighHeels";
            GetComponent<MaterialMenager>().ResetMaterials();


            // This is only a first placement: the sole setters called by ResetSelection translate
            // again, and switch to the "NotPlatform" key when the front sole is not a platform.
            TranslateModelByY(GlobalVariablesSD.currentShoe.heightOfHeels);
            ResetSelection();
            SetShadow();

            GlobalVariablesSD.currentShoe.CopyRefsToLeftRight();
        }

        void Awake()
        {
            // Below 650 MB of system memory, masterTextureLimit 1 skips the top mip level, so
            // textures load at half resolution. The frame rate is capped at 60 and multi-touch is
            // turned off.
            accessoriesMenagerScript = gameObject.GetComponent<AccessoriesMenager>();
            if (SystemInfo.systemMemorySize < 650)
            {
                QualitySettings.masterTextureLimit = 1;
            }
            Application.targetFrameRate = 60;
            Input.multiTouchEnabled = false;
        }

        /// <summary>
        /// Passes straight to SaveMenager, so coins can be added through this component, for
        /// example from a UI event.
        /// </summary>
        public void AddMoney(int count)
        {
            SaveMenager.AddMoney(count);
        }

        /// <summary>
        /// Passes straight to SaveMenager to delete the purchased items.
        /// </summary>
        public void RemovePurchedItems()
        {
            SaveMenager.DeletePurchedItems();
        }

        /// <summary>
        /// Chooses one of four shadow textures from the height and the front shoe's shape. Only
        /// "HighHeels" gets the High textures; any other height, MediumHeels included, uses the
        /// Kitten ones. Example: MediumHeels with a pointy front shoe loads
        /// "ShoeDesigner/Shadows/ShadowKittenSolePointy". currentShoe.frontShoe must be set,
        /// because its pointy flag is read.
        /// </summary>
        public void SetShadow()
        {

            GameObject shadow = null;
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                shadow = GameObject.Find("3dScene/Shoes").transform.Find("RotationHolder").Find("Shadow").gameObject;
            }
            else
            {
                shadow = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Shadow").gameObject;
            }
            // The renderer is switched on at every call, so the shadow shows even if it was hidden
            // before.
            shadow.GetComponent<Renderer>().enabled = true;
            string shadowNamePath = "Shadows/";
            if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
            {
                if (GlobalVariablesSD.currentShoe.frontShoe.pointy)
                {
                    shadowNamePath += "ShadowHighSolePointy";
                }
                else
                {
                    shadowNamePath += "ShadowHighSole";
                }
            }
            else
            {
                if (GlobalVariablesSD.currentShoe.frontShoe.pointy)
                {
                    shadowNamePath += "ShadowKittenSolePointy";
                }
                else
                {
                    shadowNamePath += "ShadowKittenSole";
                }
            }
            // If the path matches no asset, Resources.Load gives null and the material's main
            // texture is cleared.
            Texture2D shadowTex = Resources.Load<Texture2D>("ShoeDesigner/" + shadowNamePath);
            // Renderer.material gives this renderer its own material instance, so the change does
            // not reach other objects that share the material.
            shadow.GetComponent<Renderer>().material.SetTexture("_MainTex", shadowTex);
        }

        /// <summary>
        /// Does nothing in "Main scene". Elsewhere it sets the flag on the RotationOfModel of the
        /// first object named "RotationHolder". SetHeightOfHeels calls it with true and does not
        /// turn it back.
        /// </summary>
        public void DisableRotationOfModel(bool disable)
        {
            if (SceneManager.GetActiveScene().name != "Main scene")
            {
                RotationOfModel rotationOfModel = GameObject.Find("RotationHolder").GetComponent<RotationOfModel>();
                rotationOfModel.disableRotationOfModel = disable;
            }
        }

        /// <summary>
        /// Moves the Shoes holder to the offset stored for key and raises Decorations by the same
        /// y, with x and z zeroed so decorations stay centred. Example: "KittenHeels" puts Shoes at
        /// (0.019, 0.401, -0.593) and Decorations at (0, 0.401, 0). Callers build keys as
        /// heightOfHeels or heightOfHeels + "NotPlatform"; any other key throws.
        /// </summary>
        public void TranslateModelByY(string key)
        {
            Vector3 val = translateByYForHeights[key];
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                GameObject.Find("3dScene/Shoes/RotationHolder/Shoes").transform.localPosition = val;
            }
            else
            {
                GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Shoes").transform.localPosition = val;
            }
            // val is a copy of the stored struct, so zeroing x and z here leaves the table
            // unchanged.
            val.x = 0f;
            val.z = 0f;

            GameObject decorations = null;
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                decorations = GameObject.Find("3dScene/Shoes").transform.Find("RotationHolder").Find("Decorations").transform.gameObject;
            }
            else
            {
                decorations = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Decorations").transform.gameObject;
            }
            if (decorations != null)
            {
                decorations.transform.localPosition = val;
            }
        }

        /// <summary>
        /// Switches the height without placing new parts; the caller has to place them. ClearModel
        /// runs before heightOfHeels changes because ShowDisableModel finds the old pieces under
        /// the current height's group. Swapping the two lines would search the new height's group
        /// and leave the old pieces shown.
        /// </summary>
        public void SetHeightOfHeels(string height)
        {
            previusHight = GlobalVariablesSD.currentShoe.heightOfHeels;
            accessoriesMenagerScript.ClearAllAccesories();
            DisableRotationOfModel(true);
            ClearModel();
            GlobalVariablesSD.currentShoe.heightOfHeels = height;
            TranslateModelByY(height);

            // Same BackShoe button rule as in InitializeCorutine: hidden for boots, shown for
            // every other type.
            GameObject canvas = GameObject.Find("UiCanvasMainMenu");
            if (canvas != null)
            {
                if (GlobalVariablesSD.currentShoe.typeOfShoes == "boots")
                {
                    canvas.transform.Find("BuildMode2").Find("BackShoe").gameObject.SetActive(false);
                }
                else
                {
                    canvas.transform.Find("BuildMode2").Find("BackShoe").gameObject.SetActive(true);
                }
            }
            accessoriesMenagerScript.ResetPostionsOfCeneters();
        }

        /// <summary>
        /// Resets to the first catalogue parts for the current type and height; ClearModel runs
        /// here and again in the overload.
        /// </summary>
        public void ResetSelection()
        {
            ClearModel();
            ResetSelection(null, null, null, null);
        }

        /// <summary>
        /// Places the given parts and replaces each null argument with a default: the first front
        /// shoe and back shoe listed for the current type and the first back sole. The default
        /// front sole is the first of listFrontSoles for "HighHeels", or of listTypeOfPlatform for
        /// other heights. If the type has no back shoes, bShoe is left as a new, empty BackShoe
        /// rather than null.
        /// </summary>
        public void ResetSelection(BackShoe bShoe, BackSole bSole, FrontSole fSole, FrontShoe fShoe)
        {
            // ClearModel runs before currentShoe.ResetSelection because it hides pieces through
            // the parts currentShoe still names.
            ClearModel();
            GlobalVariablesSD.currentShoe.ResetSelection();

            if (fShoe == null)
            {
                fShoe = new FrontShoe();
                fShoe = GlobalVariablesSD.dicFrontShoes[GlobalVariablesSD.currentShoe.typeOfShoes][0];
            }
            if (fSole == null)
            {
                fSole = new FrontSole();
                if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                {
                    fSole = GlobalVariablesSD.listFrontSoles[0];
                }
                else
                {
                    fSole = GlobalVariablesSD.listTypeOfPlatform[0];
                }
            }
            if (bSole == null)
            {
                bSole = new BackSole();
                bSole = GlobalVariablesSD.listBackSoles[0];
            }

            if (bShoe == null)
            {
                bShoe = new BackShoe();
                if (GlobalVariablesSD.dicBackShoes[GlobalVariablesSD.currentShoe.typeOfShoes].Count != 0)
                {
                    bShoe = GlobalVariablesSD.dicBackShoes[GlobalVariablesSD.currentShoe.typeOfShoes][0];
                }
            }

            // Order matters because each setter reads the parts already stored in currentShoe. For
            // regular and sandals the front sole goes first, so the later setters find it there.
            // Types other than these three place nothing.
            if (GlobalVariablesSD.currentShoe.typeOfShoes == "boots")
            {
                SetFrontShoeBootOnModel(fShoe);
                SetBackSoleOnModel(bSole, false, false);
                SetFrontSoleOnModel(fSole, false, false);
            }
            else if (GlobalVariablesSD.currentShoe.typeOfShoes == "regular" || GlobalVariablesSD.currentShoe.typeOfShoes == "sandals")
            {
                SetFrontSoleOnModel(fSole, false, true);
                SetFrontShoeOnModel(fShoe, false);

                SetBackShoeOnModel(bShoe);
                SetBackSoleOnModel(bSole, false, false);
            }
            // After a reset the model is unfocused and zoomed out.
            accessoriesMenagerScript.SetModelFocus(false);
            accessoriesMenagerScript.Zoom(false);

        }

        /// <summary>
        /// Hides the pieces of the parts currentShoe names but keeps those references: the back
        /// shoe's Back group, the front shoe's Front and Middle groups, the back sole's Back group
        /// and the front sole's Front group. It is skipped when type or height is empty, since
        /// ShowDisableModel builds group paths from the height.
        /// </summary>
        public void ClearModel()
        {
            GlobalVariablesSD.currentShoe.hasAccessoryMat = false;

            if (GlobalVariablesSD.currentShoe.typeOfShoes != string.Empty && GlobalVariablesSD.currentShoe.heightOfHeels != string.Empty)
            {
                if (GlobalVariablesSD.currentShoe.backShoe != null)
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.backShoe.groupName, "Back", string.Empty, false);
                }
                if (GlobalVariablesSD.currentShoe.frontShoe != null)
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontShoe.groupName, "Front", string.Empty, false);

                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontShoe.groupName, "Middle", string.Empty, false);

                }
                if (GlobalVariablesSD.currentShoe.backSole != null)
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.backSole.groupName, "Back", string.Empty, false);
                }
                if (GlobalVariablesSD.currentShoe.frontSole != null)
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontSole.groupName, "Front", string.Empty, false);
                }
            }
        }

        /// <summary>
        /// Only records the type; this method does not rebuild the model.
        /// </summary>
        public void SetTypeOfShoes(string type)
        {
            GlobalVariablesSD.currentShoe.typeOfShoes = type;
        }

        /// <summary>
        /// Waits for the end of the frame so the rendered image is complete, then copies a centred
        /// square whose side is the screen height; on 1920x1080 that is a 1080x1080 square starting
        /// at x 420. It scales the copy to 256x256 and writes it as PNG to
        /// SAVED_DESIGNS_NEW/thumbnails/&lt;user&gt;_&lt;id&gt;.png under Parser.GetDataPath().
        /// With no "user" key the file name starts with the underscore.
        /// </summary>
        IEnumerator SaveFrame(int id)
        {
            yield return new WaitForEndOfFrame();

            Texture2D tex = new Texture2D(Screen.height, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect((Screen.width - Screen.height) / 2, 0, Screen.height, Screen.height), 0, 0);
            tex.Apply();

            TextureScale.Bilinear(tex, 256, 256);

            // Encode texture into PNG
            byte[] bytes = tex.EncodeToPNG();

            string playerUserName = string.Empty;
            if (PlayerPrefs.HasKey("user"))
            {
                playerUserName = PlayerPrefs.GetString("user");
            }

            string filePath = Path.Combine(Parser.GetDataPath(), "SAVED_DESIGNS_NEW/thumbnails");
            // File.Exists is false for a directory, so CreateDirectory runs on every call; it
            // leaves an existing directory as it is.
            if (!File.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            filePath = Path.Combine(filePath, playerUserName + "_" + id + ".png");

            File.WriteAllBytes(filePath, bytes);


            yield return new WaitForEndOfFrame();

            // Cleanup
            Destroy(tex);
            // DisableUI(true, false) enables the Canvas component again.
            DisableUI(true, false);

        }

        /// <summary>
        /// Before the capture coroutine runs at the end of the frame, this puts the UI into share
        /// mode: the watermark is shown, and the other BuildMode4 children and Panel are hidden.
        /// SaveCurrentScreen reverses this when it is done.
        /// </summary>
        public void GetCurrentScreen()
        {
            DisableUI(false, true);
            StartCoroutine(SaveCurrentScreen());
        }

        /// <summary>
        /// Makes three captures over three frames. The first is a full-screen image kept as the
        /// share preview sprite and written as SaveForShareFacebookTwiter.png. The second is a
        /// square taken after framing the watermark around the centre, written as
        /// SaveForShareInstagram.png. Then the share animation starts.
        /// </summary>
        IEnumerator SaveCurrentScreen()
        {
            yield return new WaitForEndOfFrame();

            GameObject image = GameObject.Find("UiCanvasMainMenu").gameObject.transform.Find("BuildMode4").Find("SharePicture").Find("Photo").Find("Image1").gameObject;
            if (image != null)
            {
                Image photoImage = image.GetComponent<Image>();
                if (photoImage.sprite != null)
                {
                    // The old sprite, its full-screen texture and the last square capture are
                    // destroyed before a new capture, so repeated shares do not pile up textures.
                    Destroy(photoImage.sprite.texture);
                    Destroy(photoImage.sprite);
                    Destroy(texForShare);
                }

                int width = Screen.width;
                int height = Screen.height;
                texForShare = new Texture2D(width, height, TextureFormat.RGB24, false);
                texForShare.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                texForShare.Apply();


                // The preview sprite is a square 80% of the screen height, centred horizontally
                // and starting 15% up. For 1920x1080: newHeight = 1080 - 216 = 864, x = (1920 -
                // 864) / 2 = 528 and y = 162, so the crop spans y 162 to 1026.
                int newHeight = texForShare.height - (int)(texForShare.height * 0.2f);
                int x = (width - newHeight) / 2;
                Sprite sprite = Sprite.Create(texForShare, new Rect(x, (int)(texForShare.height * 0.15f), newHeight, newHeight), new Vector2(0, 0));
                photoImage.sprite = sprite;


                // The full-screen texture, not the cropped sprite, is encoded here.
                byte[] bytes = texForShare.EncodeToPNG();
                File.WriteAllBytes(Parser.GetDataPath() + "/SaveForShareFacebookTwiter.png", bytes);


                // Narrows the Paspartu anchors to the centred square before the next frame
                // renders. For 1920x1080, sizeX = 1 - 1080/1920 = 0.4375, so the anchors run from
                // 0.21875 to 0.78125 of the width, matching the 420-pixel offset of the square
                // capture below.
                RectTransform rect = GameObject.Find("UiCanvasMainMenu").transform.Find("WaterMark").Find("Paspartu").GetComponent<RectTransform>();
                int offsetX = (width - height) / 2;
                float sizeX = 1f - ((float)height / width);
                rect.anchorMax = new Vector2(1f - (sizeX / 2), 1);
                rect.anchorMin = new Vector2(sizeX / 2, 0);
                rect.sizeDelta = new Vector2(1, 1);

                // Waits so the frame is drawn with the narrowed watermark before the square is
                // read.
                yield return new WaitForEndOfFrame();

                // texForShare now refers to the square capture; the full-screen texture survives
                // as the sprite's texture.
                texForShare = new Texture2D(height, height, TextureFormat.RGB24, false);
                texForShare.ReadPixels(new Rect(offsetX, 0, height, height), 0, 0);
                texForShare.Apply();

                // The anchors go back to full width once the square has been captured.
                rect.anchorMax = new Vector2(1, 1);
                rect.anchorMin = new Vector2(0, 0);
                rect.sizeDelta = new Vector2(1, 1);

                bytes = texForShare.EncodeToPNG();
                File.WriteAllBytes(Parser.GetDataPath() + "/SaveForShareInstagram.png", bytes);

                yield return new WaitForEndOfFrame();

                MenuManager menuManagerScript = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
                Animator sharePicure = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode4").Find("SharePicture").GetComponent<Animator>();
                menuManagerScript.PlayStopAnimationShare(sharePicure);
            }
            // Restores the UI hidden by GetCurrentScreen, whether or not the photo image was
            // found.
            DisableUI(true, true);
        }

        /// <summary>
        /// Increments the stored counter, saves PlayerPrefs at once and passes the new id to
        /// Parser.SaveCurrentDesign. Example: counter 4 becomes 5 and "SD_5" is returned. Without
        /// the key the id stays -1 and "SD_-1" is returned.
        /// </summary>
        public string SaveCurrentDesign()
        {
            int idForItemToSave = -1;
            if (PlayerPrefs.HasKey("idForDesignOfShoes"))
            {
                idForItemToSave = PlayerPrefs.GetInt("idForDesignOfShoes");
                idForItemToSave += 1;
                PlayerPrefs.SetInt("idForDesignOfShoes", idForItemToSave);
                PlayerPrefs.Save();
            }
            Parser.SaveCurrentDesign(idForItemToSave);
            return "SD_" + idForItemToSave;
        }

        /// <summary>
        /// Clears currentMaterialName and shows the LoadingLevelBack object on the main menu
        /// canvas; this method itself writes no design.
        /// </summary>
        public void SaveDesignAndGoBack()
        {
            GlobalVariablesSD.currentShoe.currentMaterialName = string.Empty;
            GameObject canvas = GameObject.Find("UiCanvasMainMenu");
            GameObject loadScene = canvas.transform.Find("LoadingLevelBack").gameObject;
            loadScene.SetActive(true);
        }

        /// <summary>
        /// Sets useLastSave so the next main-scene initialisation takes LoadFromLastSave instead of
        /// a reset. Accessory tint is cleared before the accessory state is copied.
        /// </summary>
        public void ReturnToDressDesigner()
        {
            GlobalVariablesMain.useLastSave = true;
            MenuManager menanger = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
            GetComponent<AccessoriesMenager>().ResetTint();

            // Accessory GameObjects do not survive the scene load. Their transform, id and colour
            // are copied into listOfAccessories so LoadDesignFromObj can recreate them; the list
            // is emptied first, because those objects were made from its old entries.
            GlobalVariablesSD.currentShoe.listOfAccessories.Clear();
            List<GameObject> keys = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
            foreach (GameObject obj in keys)
            {
                // The mesh name is the object's name up to the first underscore, e.g. "X_2" gives
                // "X"; the dictionary value for the object becomes the second argument.
                Accessories access = new Accessories(obj.name.Split('_')[0], GlobalVariablesSD.currentShoe.accessories[obj]);
                access.SetTransoform(obj.transform);
                access.id = obj.GetComponent<AccessoriesDescription>().idOfAccessoires;
                access.idOfColor = obj.GetComponent<AccessoriesDescription>().idOfRhinestoneColor;
                GlobalVariablesSD.currentShoe.listOfAccessories.Add(access);
            }
            // The dictionary is emptied because its keys are scene objects that the scene load
            // will destroy.
            GlobalVariablesSD.currentShoe.accessories.Clear();

            Debug.Log("CLEAT +++++++++++++++++++++++++");
            SceneManager.LoadScene("Loading scene");
        }

        /// <summary>
        /// A true first argument shows the UI and false hides it. Without sharePhoto the whole
        /// Canvas component is toggled. With sharePhoto only WaterMark, BuildMode4's children other
        /// than SharePicture, and Panel are switched, and WaterMark gets the opposite state, so it
        /// shows while the rest hides.
        /// </summary>
        public void DisableUI(bool disable, bool sharePhoto)
        {
            if (canvasForDisable == null)
            {
                canvasForDisable = GameObject.Find("UiCanvasMainMenu").gameObject;
            }

            if (sharePhoto)
            {
                foreach (Transform canvaItem in canvasForDisable.transform)
                {
                    if (canvaItem.name == "WaterMark")
                    {
                        canvaItem.gameObject.SetActive(!disable);
                    }
                    if (canvaItem.name == "BuildMode4")
                    {
                        foreach (Transform child in canvaItem.transform)
                        {
                            if (child.name != "SharePicture")
                            {
                                child.gameObject.SetActive(disable);
                            }
                        }
                    }
                    if (canvaItem.name == "Panel")
                    {
                        canvaItem.gameObject.SetActive(disable);
                    }
                }
            }
            else
            {
                canvasForDisable.GetComponent<Canvas>().enabled = disable;
            }
        }

        /// <summary>
        /// Clears partOfShoe, so the next RefreshScrollHolderForParts rebuilds the list. It also
        /// puts the center object back at (-4000, 0.5, -11.6), the same position
        /// SetFrontShoeOnModel restores.
        /// </summary>
        public void ResetCameraPosition()
        {
            partOfShoe = string.Empty;
            accessoriesMenagerScript.center.transform.position = new Vector3(-4000, 0.5f, -11.6f);
        }

        /// <summary>
        /// Parser fills currentShoe from the save item, then only the Shoes holder is moved, using
        /// the plain height key. Decorations are not shifted, no NotPlatform offset is chosen and
        /// no parts are placed here.
        /// </summary>
        public void LoadDesign(SaveItemSD saveItem)
        {
            Parser.GetCurrentDesign(saveItem);

            Vector3 val = translateByYForHeights[GlobalVariablesSD.currentShoe.heightOfHeels];
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                GameObject.Find("3dScene/Shoes").transform.Find("RotationHolder").Find("Shoes").transform.localPosition = val;
            }
            else
            {
                GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Shoes").transform.localPosition = val;
            }
        }

        /// <summary>
        /// Rebuilds the model from the parts currentShoe already holds, then recreates its saved
        /// accessories. The accessory list is copied before any setter runs, and the loop at the
        /// end reads only that copy.
        /// </summary>
        private void LoadDesignFromObj()
        {
            List<Accessories> listOfAccess = new List<Accessories>(GlobalVariablesSD.currentShoe.listOfAccessories);
            // Boots place the front sole only at "HighHeels". The soles take the front shoe's
            // pointy flag, so frontShoe must be set whenever a sole is.
            if (GlobalVariablesSD.currentShoe.typeOfShoes == "boots")
            {
                if (GlobalVariablesSD.currentShoe.frontShoe != null)
                {
                    SetFrontShoeBootOnModel(GlobalVariablesSD.currentShoe.frontShoe);
                }
                if (GlobalVariablesSD.currentShoe.backSole != null)
                {
                    SetBackSoleOnModel(GlobalVariablesSD.currentShoe.backSole, GlobalVariablesSD.currentShoe.frontShoe.pointy, false);
                }

                if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                {
                    if (GlobalVariablesSD.currentShoe.frontSole != null)
                    {
                        SetFrontSoleOnModel(GlobalVariablesSD.currentShoe.frontSole, GlobalVariablesSD.currentShoe.frontShoe.pointy, false);
                    }
                }
            }
            else if (GlobalVariablesSD.currentShoe.typeOfShoes == "regular" || GlobalVariablesSD.currentShoe.typeOfShoes == "sandals")
            {
                // At "HighHeels" the back sole is placed before the front sole. At other heights
                // the front sole goes first, because SetBackSoleOnModel checks whether it is a
                // platform.
                if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                {
                    if (GlobalVariablesSD.currentShoe.backSole != null)
                    {
                        SetBackSoleOnModel(GlobalVariablesSD.currentShoe.backSole, GlobalVariablesSD.currentShoe.frontShoe.pointy, false);
                    }
                    if (GlobalVariablesSD.currentShoe.frontSole != null)
                    {
                        SetFrontSoleOnModel(GlobalVariablesSD.currentShoe.frontSole, GlobalVariablesSD.currentShoe.frontShoe.pointy, true);
                    }
                    if (GlobalVariablesSD.currentShoe.frontShoe != null)
                    {
                        // The part passed is already currentShoe.frontShoe and fromShoe is false,
                        // so this call only refreshes the thumbnail. When a back shoe is set,
                        // SetBackShoeOnModel re-applies the front shoe with fromShoe true, and
                        // that shows its pieces.
                        SetFrontShoeOnModel(GlobalVariablesSD.currentShoe.frontShoe, false);
                    }
                    if (GlobalVariablesSD.currentShoe.backShoe != null)
                    {
                        SetBackShoeOnModel(GlobalVariablesSD.currentShoe.backShoe);
                    }
                }
                else
                {
                    if (GlobalVariablesSD.currentShoe.frontSole != null)
                    {
                        SetFrontSoleOnModel(GlobalVariablesSD.currentShoe.frontSole, GlobalVariablesSD.currentShoe.frontShoe.pointy, true);
                    }

                    if (GlobalVariablesSD.currentShoe.backSole != null)
                    {
                        SetBackSoleOnModel(GlobalVariablesSD.currentShoe.backSole, GlobalVariablesSD.currentShoe.frontShoe.pointy, false);
                    }

                    if (GlobalVariablesSD.currentShoe.frontShoe != null)
                    {
                        SetFrontShoeOnModel(GlobalVariablesSD.currentShoe.frontShoe, false);
                    }
                    if (GlobalVariablesSD.currentShoe.backShoe != null)
                    {
                        SetBackShoeOnModel(GlobalVariablesSD.currentShoe.backShoe);
                    }
                }
            }

            // typeOfAccessories is cleared before each CreateAccessories, so a value left from the
            // previous accessory cannot carry over into the rhinestone check.
            foreach (Accessories access in listOfAccess)
            {
                accessoriesMenagerScript.typeOfAccessories = string.Empty;
                GameObject acc = accessoriesMenagerScript.CreateAccessories(access.id);
                acc.transform.GetChild(0).GetComponent<Renderer>().enabled = true;

                if (accessoriesMenagerScript.typeOfAccessories == "rhinestones")
                {
                    // sharedMaterial is the material asset shared by every renderer that uses it,
                    // so this colour applies to all of them, not only to this accessory. The
                    // colour comes from dicOfColorsForAceesories by the saved idOfColor, which is
                    // also written back to the new object's description.
                    acc.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.SetColor("_BaseColor", GlobalVariablesSD.dicOfColorsForAceesories[access.idOfColor].color);
                    acc.GetComponent<AccessoriesDescription>().idOfRhinestoneColor = access.idOfColor;
                }
                // The stored values are local, so the accessory is restored relative to its
                // parent.
                acc.transform.localPosition = access.position;
                acc.transform.localEulerAngles = access.rotation;
                acc.transform.localScale = access.scale;
                // The new object is registered with its mesh name, the form ReturnToDressDesigner
                // reads when it copies accessories out again.
                GlobalVariablesSD.currentShoe.accessories.Add(acc, access.meshName);
            }
        }

        /// <summary>
        /// Rebuilds the saved-design list. It destroys the loaded textures and every child except
        /// LoadButtonEmpty, then adds one active clone of that template per entry in
        /// listSaveItemSD, named "Button_" plus its indexName. The destroyed children remain until
        /// the frame ends.
        /// </summary>
        public void RefreshLoad()
        {
            GameObject uiCanvas = GameObject.Find("UiCanvasMainMenu");
            GameObject verticalGrid = uiCanvas.transform.Find("Load").Find("GRID").Find("VerticalGrid").Find("LoadHolder").Find("Image").Find("Panel").Find("Panel").gameObject;
            GameObject emptyLoadButton = verticalGrid.transform.Find("LoadButtonEmpty").gameObject;

            foreach (Texture2D tex in listOfLoadTextures)
            {
                Destroy(tex);
            }

            foreach (Transform child in verticalGrid.transform)
            {
                if (child.name != "LoadButtonEmpty")
                {
                    Destroy(child.gameObject);
                }
            }

            foreach (SaveItemSD item in GlobalVariablesSD.listSaveItemSD)
            {
                Debug.Log("LOAD ITEM " + item.indexName);
                GameObject loadItem = GameObject.Instantiate(emptyLoadButton);
                loadItem.SetActive(true);
                loadItem.GetComponent<ScrollItem>().SetSaveItem(item);
                loadItem.name = "Button_" + item.indexName;
                loadItem.transform.SetParent(verticalGrid.transform);
            }
        }

        /// <summary>
        /// Loads the picker thumbnail for part from Resources and puts it on the matching
        /// BuildMode2 button. It does nothing in "Main scene", for a null part, or when no texture
        /// exists at the path, which leaves the old image. Inside this method the partOfShoe
        /// parameter hides the field of the same name.
        /// </summary>
        public void RefreshThumbnails(PartOfShoe part, string partOfShoe)
        {
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                return;
            }

            if (part != null)
            {
                string shoeType = GlobalVariablesSD.currentShoe.typeOfShoes;
                string heightType = GlobalVariablesSD.currentShoe.heightOfHeels;
                string namePath = string.Empty;
                // Under "HighHeels", back and front soles have their own BACK and FRONT folders;
                // other heights share one folder for both. Example: a front sole with id 3 at
                // KittenHeels loads "ShoeDesigner/Screens/SOLES/KittenHeels/3".
                if (partOfShoe == "frontSoles" || partOfShoe == "backSoles")
                {
                    if (heightType == "HighHeels")
                    {
                        if (partOfShoe == "backSoles")
                        {
                            namePath = "Screens/SOLES/" + heightType + "/BACK/";
                        }
                        if (partOfShoe == "frontSoles")
                        {
                            namePath = "Screens/SOLES/" + heightType + "/FRONT/";
                        }
                    }
                    else
                    {
                        namePath = "Screens/SOLES/" + heightType + "/";
                    }
                }
                else
                {
                    // Shoe pieces are sorted by type; any type other than boots or regular falls
                    // through to SANDALS.
                    if (shoeType == "boots")
                    {
                        namePath = "Screens/BOOTS/" + heightType + "/";
                    }
                    else if (shoeType == "regular")
                    {
                        namePath = "Screens/REGULAR/" + heightType + "/";
                    }
                    else
                    {
                        namePath = "Screens/SANDALS/" + heightType + "/";
                    }
                }
                namePath += part.id;

                Texture2D tex = Resources.Load<Texture2D>("ShoeDesigner/" + namePath);
                if (tex != null)
                {
                    GameObject mainShoeCanvas = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode2").gameObject;
                    Image image = null;
                    Sprite sprite = null;
                    // A partOfShoe outside the four cases leaves image and sprite null, so nothing
                    // changes.
                    switch (partOfShoe)
                    {
                        case "frontShoes":
                            image = mainShoeCanvas.transform.Find("FrontShoe").Find("Circle").Find("Mask").Find("Image").GetComponent<Image>();
                            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                            break;
                        case "frontSoles":
                            image = mainShoeCanvas.transform.Find("FrontSole").Find("Circle").Find("Mask").Find("Image").GetComponent<Image>();
                            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                            break;
                        case "backShoes":
                            image = mainShoeCanvas.transform.Find("BackShoe").Find("Circle").Find("Mask").Find("Image").GetComponent<Image>();
                            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                            break;
                        case "backSoles":
                            image = mainShoeCanvas.transform.Find("BackSole").Find("Circle").Find("Mask").Find("Image").GetComponent<Image>();
                            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                            break;
                    }
                    if (sprite != null && image != null)
                    {
                        image.sprite = sprite;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the picker list and keeps the template and the child named FBNative_ScrollShoe.
        /// </summary>
        public void ClearScrollHolder()
        {
            foreach (Transform child in emptyButton.transform.parent)
            {
                if (child.name != "ButtonEmpty" && child.name != "FBNative_ScrollShoe")
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Rebuilds the picker list for the part in the partOfShoe field. Back and front shoes come
        /// from the current type's catalogue. Front soles use listFrontSoles at "HighHeels" and
        /// listTypeOfPlatform otherwise, as in ResetSelection. An empty or unknown partOfShoe
        /// clears the list and adds nothing.
        /// </summary>
        public void RefreshScrollHolder()
        {
            GameObject uiCanvasMainMenu = GameObject.Find("UiCanvasMainMenu");
            foreach (Transform child in emptyButton.transform.parent)
            {
                if (child.name != "ButtonEmpty" && child.name != "FBNative_ScrollShoe")
                {
                    GameObject.Destroy(child.gameObject);
                }
            }

            // Counter passed to SetNative, starting at 1 for the first button.
            int i = 1;

            /**
			 * Creates the UI list depending on the part of the shoe witch is sellected
			 */
            if ("backShoes" == partOfShoe)
            {
                foreach (BackShoe bShoe in GlobalVariablesSD.dicBackShoes[GlobalVariablesSD.currentShoe.typeOfShoes])
                {
                    GameObject item = GameObject.Instantiate(emptyButton);
                    item.SetActive(true);
                    item.GetComponent<ScrollBarDisableRotOfModel>().DisableImages();
                    item.GetComponent<ScrollItem>().SetBackShoe(bShoe);
                    item.transform.SetParent(emptyButton.transform.parent, false); // you can use local position, but i find this harder to control
                    // Local scale is set to 1 so each button matches the container whatever the
                    // template's own scale is.
                    item.transform.localScale = new Vector3(1f, 1f, 1f);

                    SetNative(i);

                    i += 1;

                }
            }
            else if ("backSoles" == partOfShoe)
            {
                foreach (BackSole bSole in GlobalVariablesSD.listBackSoles)
                {
                    GameObject item = GameObject.Instantiate(emptyButton);
                    item.SetActive(true);
                    item.GetComponent<ScrollBarDisableRotOfModel>().DisableImages();
                    item.GetComponent<ScrollItem>().SetBackSole(bSole);
                    item.transform.SetParent(emptyButton.transform.parent, false); // you can use local position, but i find this harder to control

                    item.transform.localScale = new Vector3(1f, 1f, 1f);
                    SetNative(i);

                    i += 1;
                }
            }
            else if ("frontShoes" == partOfShoe)
            {
                foreach (FrontShoe fShoe in GlobalVariablesSD.dicFrontShoes[GlobalVariablesSD.currentShoe.typeOfShoes])
                {
                    GameObject item = GameObject.Instantiate(emptyButton);
                    item.SetActive(true);
                    item.GetComponent<ScrollBarDisableRotOfModel>().DisableImages();
                    item.GetComponent<ScrollItem>().SetFrontShoe(fShoe);
                    item.transform.SetParent(emptyButton.transform.parent, false); // you can use local position, but i find this harder to control
                    item.transform.localScale = new Vector3(1f, 1f, 1f);

                    SetNative(i);

                    i += 1;

                }
            }
            else if ("frontSoles" == partOfShoe)
            {
                if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                {
                    foreach (FrontSole fSole in GlobalVariablesSD.listFrontSoles)
                    {
                        GameObject item = GameObject.Instantiate(emptyButton);
                        item.SetActive(true);
                        item.GetComponent<ScrollBarDisableRotOfModel>().DisableImages();
                        item.GetComponent<ScrollItem>().SetFrontSole(fSole);
                        item.transform.SetParent(emptyButton.transform.parent, false); // you can use local position, but i find this harder to control
                        item.transform.localScale = new Vector3(1f, 1f, 1f);
                        SetNative(i);

                        i += 1;

                    }
                }
                else
                {
                    foreach (FrontSole fSole in GlobalVariablesSD.listTypeOfPlatform)
                    {
                        GameObject item = GameObject.Instantiate(emptyButton);
                        item.SetActive(true);
                        item.GetComponent<ScrollBarDisableRotOfModel>().DisableImages();
                        item.GetComponent<ScrollItem>().SetFrontSole(fSole);
                        item.transform.SetParent(emptyButton.transform.parent, false); // you can use local position, but i find this harder to control
                        item.transform.localScale = new Vector3(1f, 1f, 1f);
                        SetNative(i);

                        i += 1;

                    }
                }
            }
            // Scrolls the container back to its start by zeroing its local x.
            Vector3 newPos = emptyButton.transform.parent.localPosition;
            newPos.x = 0;
            emptyButton.transform.parent.localPosition = newPos;
            // Marks the button of the part now held in currentShoe.
            RefreshSelectionOfModel();
        }
        private void SetNative(int i)
        {
        }

        /// <summary>
        /// Shows the "Selected" image on each picker button whose part id matches the current one
        /// for the open partOfShoe, and hides it on the rest. Children named ButtonEmpty, children
        /// whose name contains "NATIVE" and children without a ScrollItem are skipped. Only the
        /// front-sole case checks that currentShoe's part is not null.
        /// </summary>
        public void RefreshSelectionOfModel()
        {
            GameObject mainCanvas = GameObject.Find("UiCanvasMainMenu");
            GameObject scrollHolder = mainCanvas.transform.Find("BuildMode2").Find("ScrollHolder").Find("Scroll").gameObject;
            foreach (Transform child in scrollHolder.transform)
            {
                if (child.name != "ButtonEmpty" && !child.name.Contains("NATIVE"))
                {
                    ScrollItem scroll = child.GetComponent<ScrollItem>();
                    bool selected = false;
                    if (scroll == null)
                    {
                        continue;
                    }
                    if ("backShoes" == partOfShoe && scroll.currentBackShoe != null && scroll.currentBackShoe.id == GlobalVariablesSD.currentShoe.backShoe.id)
                    {
                        selected = true;
                    }
                    else if ("backSoles" == partOfShoe && scroll.currentBackSole != null && scroll.currentBackSole.id == GlobalVariablesSD.currentShoe.backSole.id)
                    {
                        selected = true;
                    }
                    else if ("frontShoes" == partOfShoe && scroll.currentFrontShoe != null && scroll.currentFrontShoe.id == GlobalVariablesSD.currentShoe.frontShoe.id)
                    {
                        selected = true;
                    }
                    else if ("frontSoles" == partOfShoe && scroll.currentFrontSole != null && GlobalVariablesSD.currentShoe.frontSole != null && scroll.currentFrontSole.id == GlobalVariablesSD.currentShoe.frontSole.id)
                    {
                        selected = true;
                    }

                    if (selected)
                    {
                        child.transform.Find("Selected").GetComponent<Image>().enabled = true;
                    }
                    else
                    {
                        child.transform.Find("Selected").GetComponent<Image>().enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Setting this to true makes the next RefreshScrollHolderForParts rebuild the list.
        /// </summary>
        public void SetRefresh(bool refresh)
        {
            this.refresh = refresh;
        }

        public void RefreshScrollHolderForParts(string part)
        {
            // The list is rebuilt only when no part was open, a refresh was requested, or a
            // different part is chosen. Reopening the same part keeps the existing buttons.
            // Kept before partOfShoe is set, for sameButton below.
            bool otherPart = partOfShoe != part;
            if (partOfShoe == string.Empty || refresh || partOfShoe != part)
            {
                partOfShoe = part;
                RefreshScrollHolder();
                refresh = false;
            }

            // sameButton becomes true when the chosen part differs from the one open before, and
            // false when the same part is reopened.
            MenuManager manager = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
            if (manager != null && otherPart)
            {
                manager.sameButton = true;
            }
            else
            {
                manager.sameButton = false;
            }
            partOfShoe = part;
            // When not zoomed in, the focus is reset before SetFocus moves to the new part.
            if (!accessoriesMenagerScript.zoomIN)
            {
                accessoriesMenagerScript.SetModelFocus(false);
            }
            accessoriesMenagerScript.SetFocus(partOfShoe);
        }

        /// <summary>
        /// Hides the old back shoe, shows each piece of the new one, averages their bounds centres
        /// into centarOfBackShoe and stores the new part. It then re-applies the front shoe with
        /// fromShoe true, so the front shoe's middle pieces follow the new middleLeft and
        /// middleRight. Accessories tied to the old back shoe are removed first, while it is still
        /// in currentShoe. A null bShoe just clears the back shoe.
        /// </summary>
        public void SetBackShoeOnModel(BackShoe bShoe)
        {
            RefreshThumbnails(bShoe, "backShoes");

            if (GlobalVariablesSD.currentShoe.backShoe != null)
            {
                accessoriesMenagerScript.RemoveAccessoriesForBShoe(GlobalVariablesSD.currentShoe.backShoe, bShoe, GlobalVariablesSD.currentShoe.frontShoe);
            }

            if (GlobalVariablesSD.currentShoe.backShoe != null)
            {
                ShowDisableModel(GlobalVariablesSD.currentShoe.backShoe.groupName, "Back", string.Empty, false);
            }

            if (bShoe != null)
            {
                Vector3 backVector = new Vector3(0f, 0f, 0f);
                int backCount = 0;

                foreach (string typeOfShoePart in bShoe.listPart)
                {
                    // Piece names are objectName + height + "Back" + the listPart entry, e.g.
                    // objectName + "HighHeels" + "Back" + part.
                    string objName = bShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Back" + typeOfShoePart;

                    Vector3 r;
                    Transform bShoeTransform = ShowDisableModel(bShoe.groupName, "Back", objName, true);
                    r = bShoeTransform.GetComponent<Renderer>().bounds.center;

                    // Material names containing "Metal" or "Accessory" set the part's flags, and
                    // the scan is skipped for later pieces once both flags are true. The flags
                    // stay on the part object, so later calls with the same part skip the scan.
                    if (!bShoe.hasAccessory || !bShoe.hasMetal)
                    {
                        foreach (Material mat in bShoeTransform.GetComponent<Renderer>().sharedMaterials)
                        {
                            if (mat.name.Contains("Metal"))
                            {
                                bShoe.hasMetal = true;
                            }
                            if (mat.name.Contains("Accessory"))
                            {
                                bShoe.hasAccessory = true;
                            }
                        }
                    }
                    // A piece whose bounds centre equals the center object's position is left out
                    // of the average.
                    if (r != accessoriesMenagerScript.center.transform.position)
                    {
                        backVector += r;
                        backCount += 1;
                    }
                }

                // The mean of the counted centres is lowered by 0.15. Two pieces centred at y 1.0
                // and 0.6 give y 0.8 - 0.15 = 0.65.
                backVector = backVector / backCount;
                backVector.y = backVector.y - 0.15f;
                accessoriesMenagerScript.centarOfBackShoe.transform.position = backVector;
            }
            // Stored before the front shoe is re-applied, because that step reads
            // backShoe.middleLeft and middleRight.
            GlobalVariablesSD.currentShoe.backShoe = bShoe;
            SetFrontShoeOnModel(GlobalVariablesSD.currentShoe.frontShoe, true);
        }

        /// <summary>
        /// Works only when fShoe differs from the current front shoe or fromShoe is true. It hides
        /// the old Front and Middle groups and shows side middle pieces when the back shoe asks for
        /// them. It then re-places a sole with fShoe's pointy flag, shows the front pieces and sets
        /// centarOfFrontShoe from their mean centre.
        /// </summary>
        public void SetFrontShoeOnModel(FrontShoe fShoe, bool fromShoe)
        {
            RefreshThumbnails(fShoe, "frontShoes");

            if (fShoe != GlobalVariablesSD.currentShoe.frontShoe || fromShoe)
            {
                if (GlobalVariablesSD.currentShoe.frontShoe != null)
                {
                    accessoriesMenagerScript.RemoveAccessoriesForFShoe(GlobalVariablesSD.currentShoe.frontShoe, fShoe, false);
                }

                if (GlobalVariablesSD.currentShoe.frontShoe != null)
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontShoe.groupName, "Front", string.Empty, false);
                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontShoe.groupName, "Middle", string.Empty, false);
                }

                // For a back shoe with middleLeft, this shows the left "-Inside" and "-Out" middle
                // pieces, named from fShoe.middleName, together with the front pieces in
                // listPartMiddle. middleRight does the same for the right side; with both set, the
                // listPartMiddle pieces are shown twice.
                if ((GlobalVariablesSD.currentShoe.backShoe != null) && (GlobalVariablesSD.currentShoe.backShoe.middleLeft))
                {
                    string sideMiddleL = fShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "SideLeft" + fShoe.middleName;
                    ShowDisableModel(fShoe.groupName, "Middle", sideMiddleL + "-Inside", true);
                    ShowDisableModel(fShoe.groupName, "Middle", sideMiddleL + "-Out", true);

                    foreach (string itemMiddle in fShoe.listPartMiddle)
                    {
                        string objNameM = fShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + itemMiddle;
                        ShowDisableModel(fShoe.groupName, "Front", objNameM, true);
                    }
                }

                if ((GlobalVariablesSD.currentShoe.backShoe != null) && (GlobalVariablesSD.currentShoe.backShoe.middleRight))
                {
                    string sideMiddleR = fShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "SideRight" + fShoe.middleName;
                    ShowDisableModel(fShoe.groupName, "Middle", sideMiddleR + "-Inside", true);
                    ShowDisableModel(fShoe.groupName, "Middle", sideMiddleR + "-Out", true);

                    foreach (string itemMiddle in fShoe.listPartMiddle)
                    {
                        string objNameM = fShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + itemMiddle;
                        ShowDisableModel(fShoe.groupName, "Front", objNameM, true);
                    }
                }

                // The sole is re-placed so its shape follows fShoe.pointy: the front sole at
                // "HighHeels", the back sole at other heights.
                if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                {
                    if (GlobalVariablesSD.currentShoe.frontSole != null)
                    {
                        SetFrontSoleOnModel(GlobalVariablesSD.currentShoe.frontSole, fShoe.pointy, true);
                    }
                }
                else
                {
                    SetBackSoleOnModel(GlobalVariablesSD.currentShoe.backSole, fShoe.pointy, true);
                }

                if (fShoe != null)
                {
                    Vector3 frontVector = new Vector3(0f, 0f, 0f);
                    int frontCount = 0;

                    foreach (string typeOfShoePart in fShoe.listPart)
                    {
                        string objName = fShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + typeOfShoePart;
                        Vector3 r;
                        Transform pieceTransform = ShowDisableModel(fShoe.groupName, "Front", objName, true);
                        r = pieceTransform.GetComponent<Renderer>().bounds.center;

                        if (!fShoe.hasAccessory || !fShoe.hasMetal)
                        {
                            foreach (Material mat in pieceTransform.GetComponent<Renderer>().sharedMaterials)
                            {
                                if (mat != null)
                                {
                                    if (mat.name.Contains("Metal"))
                                    {
                                        fShoe.hasMetal = true;
                                    }
                                    if (mat.name.Contains("Accessory"))
                                    {
                                        fShoe.hasAccessory = true;
                                    }
                                }
                            }
                        }
                        if (r != accessoriesMenagerScript.center.transform.position)
                        {
                            frontVector += r;
                            frontCount += 1;
                        }
                    }

                    frontVector = frontVector / frontCount;
                    frontVector.y = frontVector.y - 0.15f;

                    accessoriesMenagerScript.centarOfFrontShoe.transform.position = frontVector;
                    // center goes back to its default position once the front shoe is placed.
                    accessoriesMenagerScript.center.transform.position = new Vector3(-4000f, 0.5f, -11.6f);

                }
                // Compared before frontShoe is overwritten. The shadow is reloaded only when there
                // was no front shoe or the pointy flag changes, since for a given height SetShadow
                // depends only on that flag.
                bool reloadShadow = false;
                if ((GlobalVariablesSD.currentShoe.frontShoe == null) || (GlobalVariablesSD.currentShoe.frontShoe.pointy != fShoe.pointy))
                {
                    reloadShadow = true;
                }

                GlobalVariablesSD.currentShoe.frontShoe = fShoe;

                if (reloadShadow)
                {
                    SetShadow();
                }
            }
        }

        /// <summary>
        /// Boot variant of SetFrontShoeOnModel: it always runs, hides only the old Front group,
        /// names pieces objectName + height + part with no "Front", and places no soles. It also
        /// sets the center height and camera FOV from the large flag.
        /// </summary>
        public void SetFrontShoeBootOnModel(FrontShoe fShoe)
        {
            RefreshThumbnails(fShoe, "frontShoes");

            if (GlobalVariablesSD.currentShoe.frontShoe != null)
            {
                accessoriesMenagerScript.RemoveAccessoriesForFShoe(GlobalVariablesSD.currentShoe.frontShoe, fShoe, true);
            }

            if (GlobalVariablesSD.currentShoe.frontShoe != null)
            {
                ShowDisableModel(GlobalVariablesSD.currentShoe.frontShoe.groupName, "Front", string.Empty, false);
            }

            if (fShoe != null)
            {
                Vector3 frontVector = new Vector3(0f, 0f, 0f);
                int frontCount = 0;

                foreach (string typeOfShoePart in fShoe.listPart)
                {
                    string objName = fShoe.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + typeOfShoePart;
                    Vector3 r;
                    Transform pieceTransform = ShowDisableModel(fShoe.groupName, "Front", objName, true);
                    r = pieceTransform.GetComponent<Renderer>().bounds.center;

                    if (!fShoe.hasAccessory || !fShoe.hasMetal)
                    {
                        foreach (Material mat in pieceTransform.GetComponent<Renderer>().sharedMaterials)
                        {
                            if (mat != null)
                            {
                                if (mat.name.Contains("Metal"))
                                {
                                    fShoe.hasMetal = true;
                                }
                                if (mat.name.Contains("Accessory"))
                                {
                                    fShoe.hasAccessory = true;
                                }
                            }

                        }
                    }
                    if (r != accessoriesMenagerScript.center.transform.position)
                    {
                        frontVector += r;
                        frontCount += 1;
                    }
                }

                frontVector = frontVector / frontCount;
                frontVector.y = frontVector.y - 0.15f;


                Debug.Log("HEIGHT OF SHOE " + fShoe.large);
                // Large boots raise center to y 1.3, others to y 0.9. FOV becomes 58 or 40 only
                // when large differs from the previous front shoe's flag; with no previous front
                // shoe, FOV stays as it is. This comparison must run before currentShoe.frontShoe
                // is overwritten below.
                if (fShoe.large)
                {
                    accessoriesMenagerScript.center.transform.position = new Vector3(-4000f, 1.3f, -11.6f);
                    if (GlobalVariablesSD.currentShoe.frontShoe != null)
                    {
                        if (fShoe.large != GlobalVariablesSD.currentShoe.frontShoe.large)
                        {
                            accessoriesMenagerScript.FOV = 58;
                            Debug.Log("50");
                        }
                    }
                }
                else
                {
                    if (GlobalVariablesSD.currentShoe.frontShoe != null)
                    {
                        if (fShoe.large != GlobalVariablesSD.currentShoe.frontShoe.large)
                        {
                            Debug.Log("28");
                            accessoriesMenagerScript.FOV = 40;
                        }
                    }
                    accessoriesMenagerScript.center.transform.position = new Vector3(-4000f, 0.9f, -11.6f);
                }
                accessoriesMenagerScript.centarOfFrontShoe.transform.position = frontVector;
            }

            bool reloadShadow = false;
            if ((GlobalVariablesSD.currentShoe.frontShoe == null) || (GlobalVariablesSD.currentShoe.frontShoe.pointy != fShoe.pointy))
            {
                reloadShadow = true;
            }

            GlobalVariablesSD.currentShoe.frontShoe = fShoe;

            if (reloadShadow)
            {
                SetShadow();
            }
        }

        /// <summary>
        /// Moves the model to suit the front sole's kind, removes accessories tied to the old back
        /// sole, then shows the new back sole's pieces. With a non-platform front sole those pieces
        /// live in the front sole's Front group and are named from its objectName. Otherwise they
        /// come from the back sole's own Back group and set centarOfBackSole. bSole is stored last,
        /// even when null.
        /// </summary>
        public void SetBackSoleOnModel(BackSole bSole, bool isPointy, bool fromFrontShoe)
        {
            RefreshThumbnails(bSole, "backSoles");

            // A non-platform front sole selects the lower "NotPlatform" offset; at HighHeels, for
            // example, y goes from 0.829 to 0.612.
            if (GlobalVariablesSD.currentShoe.frontSole != null && !GlobalVariablesSD.currentShoe.frontSole.isPlatform)
            {
                TranslateModelByY(GlobalVariablesSD.currentShoe.heightOfHeels + "NotPlatform");
            }
            else
            {
                TranslateModelByY(GlobalVariablesSD.currentShoe.heightOfHeels);
            }

            if (GlobalVariablesSD.currentShoe.backSole != null)
            {
                accessoriesMenagerScript.RemoveAccessoriesForBSole(GlobalVariablesSD.currentShoe.backSole, bSole, GlobalVariablesSD.currentShoe.frontSole);
            }

            if (GlobalVariablesSD.currentShoe.frontSole != null && !GlobalVariablesSD.currentShoe.frontSole.isPlatform)
            {
                if (GlobalVariablesSD.currentShoe.backSole != null)
                {
                    // The front sole's Front group is cleared only when a back sole was already
                    // set, and is then refilled with pieces built from the new back sole's
                    // listPart.
                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontSole.groupName, "Front", string.Empty, false);
                }

                if (bSole != null)
                {
                    foreach (string typeOfShoePart in bSole.listPart)
                    {
                        string objName = string.Empty;
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            objName = GlobalVariablesSD.currentShoe.frontSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + typeOfShoePart;
                            ShowDisableModel(GlobalVariablesSD.currentShoe.frontSole.groupName, "Front", objName, true);
                        }
                        else
                        {
                            objName = GlobalVariablesSD.currentShoe.frontSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + typeOfShoePart;
                            if (isPointy)
                            {
                                objName = GlobalVariablesSD.currentShoe.frontSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "FrontPointy" + typeOfShoePart;
                            }
                            ShowDisableModel(GlobalVariablesSD.currentShoe.frontSole.groupName, "Front", objName, true);
                        }
                    }
                    GlobalVariablesSD.currentShoe.backSole = bSole;
                }
            }
            else
            {
                if (GlobalVariablesSD.currentShoe.backSole != null)
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.backSole.groupName, "Back", string.Empty, false);
                }

                if (bSole != null)
                {
                    Vector3 backVector = new Vector3(0f, 0f, 0f);
                    int backCount = 0;

                    foreach (string typeOfShoePart in bSole.listPart)
                    {
                        string objName = string.Empty;
                        // At "HighHeels" the name is objectName + height + "Back" + part. At other
                        // heights "Back" is left out, and a pointy front shoe adds "Pointy", e.g.
                        // objectName + "KittenHeels" + "Pointy" + part.
                        if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                        {
                            objName = bSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Back" + typeOfShoePart;
                        }
                        else
                        {
                            objName = bSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + typeOfShoePart;
                            if (isPointy)
                            {
                                objName = bSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Pointy" + typeOfShoePart;
                            }
                        }

                        Vector3 r;
                        Transform pieceTransform = ShowDisableModel(bSole.groupName, "Back", objName, true);
                        r = pieceTransform.GetComponent<Renderer>().bounds.center;

                        if (!bSole.hasAccessory || !bSole.hasMetal)
                        {
                            foreach (Material mat in pieceTransform.GetComponent<Renderer>().sharedMaterials)
                            {
                                if (mat.name.Contains("Metal"))
                                {
                                    bSole.hasMetal = true;
                                }
                                if (mat.name.Contains("Accessory"))
                                {
                                    bSole.hasAccessory = true;
                                }
                            }
                        }
                        if (r != accessoriesMenagerScript.center.transform.position)
                        {
                            backVector += r;
                            backCount += 1;
                        }
                    }

                    backVector = backVector / backCount;
                    backVector.y = backVector.y - 0.15f;
                    accessoriesMenagerScript.centarOfBackSole.transform.position = backVector;
                }
            }

            GlobalVariablesSD.currentShoe.backSole = bSole;
        }

        /// <summary>
        /// Removes accessories tied to the old front sole and hides it; at heights other than
        /// "HighHeels" it also hides the back sole's Back group. It shows the new sole's pieces,
        /// sets centarOfFrontSole, then picks the height offset and re-places or hides the back
        /// sole. fSole must not be null, because isPlatform is read after the null check.
        /// </summary>
        public void SetFrontSoleOnModel(FrontSole fSole, bool isPointy, bool isFromShoes)
        {
            RefreshThumbnails(fSole, "frontSoles");

            if (GlobalVariablesSD.currentShoe.frontSole != null)
            {
                accessoriesMenagerScript.RemoveAccessoriesForFSole(GlobalVariablesSD.currentShoe.frontSole, fSole, GlobalVariablesSD.currentShoe.backSole);
            }

            if (GlobalVariablesSD.currentShoe.frontSole != null)
            {
                if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontSole.groupName, "Front", string.Empty, false);
                }
                else
                {
                    ShowDisableModel(GlobalVariablesSD.currentShoe.frontSole.groupName, "Front", string.Empty, false);
                    // This branch reads currentShoe.backSole, so at these heights a back sole must
                    // already be set.
                    ShowDisableModel(GlobalVariablesSD.currentShoe.backSole.groupName, "Back", string.Empty, false);
                }
            }

            if (fSole != null)
            {
                // A non-platform front sole takes the current back sole's listPart, so its piece
                // names come from the back sole's parts.
                if (!fSole.isPlatform)
                {
                    if (GlobalVariablesSD.currentShoe.backSole != null)
                    {
                        fSole.listPart = GlobalVariablesSD.currentShoe.backSole.listPart;
                    }
                }


                Vector3 frontVector = new Vector3(0f, 0f, 0f);
                int frontCount = 0;

                foreach (string typeOfShoePart in fSole.listPart)
                {
                    string objName = string.Empty;
                    // There are three naming cases. At "HighHeels", and for a non-platform sole at
                    // other heights, pieces are Front + part (FrontPointy when pointy) in the
                    // Front group. A platform sole at other heights uses height + part (Pointy
                    // when pointy) in the Back group.
                    if (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels")
                    {
                        objName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + typeOfShoePart;
                        if (isPointy)
                        {
                            objName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "FrontPointy" + typeOfShoePart;
                        }
                        Vector3 r;
                        Transform pieceTransform = ShowDisableModel(fSole.groupName, "Front", objName, true);
                        r = pieceTransform.GetComponent<Renderer>().bounds.center;
                        if (!fSole.hasAccessory || !fSole.hasMetal)
                        {
                            foreach (Material mat in pieceTransform.GetComponent<Renderer>().sharedMaterials)
                            {
                                if (mat.name.Contains("Metal"))
                                {
                                    fSole.hasMetal = true;
                                }
                                if (mat.name.Contains("Accessory"))
                                {
                                    fSole.hasAccessory = true;
                                }
                            }
                        }
                        if (r != accessoriesMenagerScript.center.transform.position)
                        {
                            frontVector += r;
                            frontCount += 1;
                        }
                    }
                    else if (fSole.isPlatform)
                    {
                        objName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + typeOfShoePart;
                        if (isPointy)
                        {
                            objName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Pointy" + typeOfShoePart;
                        }

                        Vector3 r;
                        Transform pieceTransform = ShowDisableModel(fSole.groupName, "Back", objName, true);
                        r = pieceTransform.GetComponent<Renderer>().bounds.center;
                        if (!fSole.hasAccessory || !fSole.hasMetal)
                        {
                            foreach (Material mat in pieceTransform.GetComponent<Renderer>().sharedMaterials)
                            {
                                if (mat.name.Contains("Metal"))
                                {
                                    fSole.hasMetal = true;
                                }
                                if (mat.name.Contains("Accessory"))
                                {
                                    fSole.hasAccessory = true;
                                }
                            }
                        }
                        if (r != accessoriesMenagerScript.center.transform.position)
                        {
                            frontVector += r;
                            frontCount += 1;
                        }
                    }
                    else
                    {
                        objName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "Front" + typeOfShoePart;
                        if (isPointy)
                        {
                            objName = fSole.objectName + GlobalVariablesSD.currentShoe.heightOfHeels + "FrontPointy" + typeOfShoePart;
                        }
                        Vector3 r;
                        Transform pieceTransform = ShowDisableModel(fSole.groupName, "Front", objName, true);
                        r = pieceTransform.GetComponent<Renderer>().bounds.center;
                        if (!fSole.hasAccessory || !fSole.hasMetal)
                        {
                            foreach (Material mat in pieceTransform.GetComponent<Renderer>().sharedMaterials)
                            {
                                if (mat.name.Contains("Metal"))
                                {
                                    fSole.hasMetal = true;
                                }
                                if (mat.name.Contains("Accessory"))
                                {
                                    fSole.hasAccessory = true;
                                }
                            }
                        }
                        if (r != accessoriesMenagerScript.center.transform.position)
                        {
                            frontVector += r;
                            frontCount += 1;
                        }
                    }
                }

                frontVector = frontVector / frontCount;
                frontVector.y = frontVector.y - 0.15f;
                // Unlike the other setters, this writes the centre only when at least one piece
                // was counted, so an empty listPart keeps the previous centarOfFrontSole.
                if (frontCount != 0)
                {
                    accessoriesMenagerScript.centarOfFrontSole.transform.position = frontVector;
                }

                GlobalVariablesSD.currentShoe.frontSole = fSole;
            }
            // With a non-platform sole and a back sole, the lower offset is used and the back
            // sole's own Back group is hidden, because its shape is already shown in the front
            // sole's group. Otherwise the normal offset applies and the back sole is re-placed
            // with the front shoe's pointy flag. SetBackSoleOnModel never calls back into this
            // method, so the chain ends there.
            if (!fSole.isPlatform && GlobalVariablesSD.currentShoe.backSole != null)
            {
                TranslateModelByY(GlobalVariablesSD.currentShoe.heightOfHeels + "NotPlatform");
                ShowDisableModel(GlobalVariablesSD.currentShoe.backSole.groupName, "Back", string.Empty, false);
            }
            else
            {
                TranslateModelByY(GlobalVariablesSD.currentShoe.heightOfHeels);
                if (GlobalVariablesSD.currentShoe.backSole != null)
                {
                    if (GlobalVariablesSD.currentShoe.frontShoe != null)
                    {
                        SetBackSoleOnModel(GlobalVariablesSD.currentShoe.backSole, GlobalVariablesSD.currentShoe.frontShoe.pointy, true);
                    }
                }
            }
        }

        //groupName, position, objectName, true
        public Transform ShowDisableModel(string groupName, string position, string objectName, bool show)
        {
            // Finds the group at
            // RotationHolder/Shoes/<height>/<groupName><height>Group/<position>; e.g. groupName
            // "G", height "MediumHeels" and position "Back" give
            // Shoes/MediumHeels/GMediumHeelsGroup/Back. Hiding ignores objectName, turns off the
            // collider and renderer of every child and drops its model reference. Showing enables
            // the child named objectName, plays "ShoesPartShow" and registers it. Returns the
            // shown piece, or the center transform when hiding or when no group is found.
            GameObject holderRot = null;
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                holderRot = GameObject.Find("3dScene/Shoes").transform.Find("RotationHolder").gameObject;
            }
            else
            {
                holderRot = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").gameObject;
            }
            groupName = groupName + GlobalVariablesSD.currentShoe.heightOfHeels + "Group";
            Transform group = holderRot.transform.Find("Shoes").Find(GlobalVariablesSD.currentShoe.heightOfHeels).Find(groupName).Find(position);
            Transform t = accessoriesMenagerScript.center.transform;
            if (group != null)
            {
                if (!show)
                {
                    foreach (Transform a in group.transform)
                    {
                        a.GetComponent<MeshCollider>().enabled = false;
                        a.GetComponent<MeshRenderer>().enabled = show;

                        // DeleteRefToRightLeft is called once per hidden child, before that
                        // child's reference is removed.
                        GlobalVariablesSD.currentShoe.DeleteRefToRightLeft();
                        GlobalVariablesSD.currentShoe.RemoveModelRef(a.gameObject);
                    }
                }
                else
                {
                    // Transform.Find returns null for a missing name, so an objectName that is not
                    // under the group makes .gameObject throw.
                    GameObject piece = group.Find(objectName).gameObject;
                    piece.GetComponent<MeshCollider>().enabled = true;
                    piece.GetComponent<MeshRenderer>().enabled = show;
                    piece.GetComponent<Animation>().Play("ShoesPartShow");
                    GlobalVariablesSD.currentShoe.SetModelRef(piece);
                    t = piece.transform;
                }
            }
            return t;
        }
    }
}
