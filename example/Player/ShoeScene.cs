// Build index 2, "MainMenuSD": the shoe designer, its stand, camera and menus.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ShoeDesigner;
using static Player.Scenes;

namespace Player
{
    /// <summary>
    /// Builds the shoe designer scene from code: a stand at a fixed world point holding the tilted
    /// camera rig and the turnable shoe model, then a UI canvas with one Menu per build step, then
    /// a second canvas for the language settings. Build creates every object first and only at its
    /// end hands references to the camera's managers, the MenuManager and the LanguageManager. Item
    /// makes the inactive list-entry templates those managers receive, and Tinted makes the stand
    /// and glow materials registered for tinting.
    /// </summary>
    public static class ShoeScene
    {

        public static void Build()
        {
            // The stand sits where the scripts' focus point puts the model: ModelMenagerSD parks Centers/Center at x -4000, z -11.6.
            GameObject stand = Obj("ShoeStandScene", null);
            stand.transform.position = new Vector3(-4000f, 0f, -11.6f);
            GameObject holder = Obj("HolderCamera", stand);
            holder.transform.localPosition = new Vector3(0f, 0.5f, 0f);
            // The holder is raised 0.5 and pitched 20 degrees down. The camera's local (0, 0, -4)
            // then lands near world (-4000, 1.87, -15.36), since 4·sin20 ≈ 1.37 up and 4·cos20 ≈
            // 3.76 back, looking down along the holder's forward toward the stand.
            holder.transform.localEulerAngles = new Vector3(20f, 0f, 0f);
            // Script order: ModelMenagerSD.Awake finds AccessoriesMenager; MenuManager (on the canvas) reads them in Start.
            GameObject camera = Obj("SceneCamera", holder, typeof(Camera), typeof(Animator), typeof(ModelMenagerSD), typeof(MaterialMenager),
                typeof(AccessoriesMenager), typeof(ScrollManagerSD), typeof(AudioMenager), typeof(LanguageManager), typeof(DressDesigner.FacebookManager), typeof(GiftLogic));
            camera.transform.localPosition = new Vector3(0f, 0f, -4f);
            Obj("Button", camera, typeof(AudioSource));
            // A drag on a shoe piece (layer "Shoes") turns RotationHolder.
            GameObject rotation = Obj("RotationHolder", stand, typeof(RotationOfModel));
            // The next line needs ShoeModel to have left a Decorations child under RotationHolder,
            // or the Find returns null and the loop fails.
            MainScene.ShoeModel(rotation, 11);
            // The decoration templates wait below the stand, out of the taps' way.
            foreach (Transform t in rotation.transform.Find("Decorations")) if (t.GetComponent<AccessoriesDescription>() != null) t.localPosition = new Vector3(0f, -10f, 0f);
            // Kept in variables because the same two materials are registered in materialsForTint
            // further down.
            Material standMat = Tinted("Stand"), glowMat = Tinted("Glow");
            Obj("Stand", stand, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = standMat;
            Obj("Glitter", null, typeof(ParticleSystem));
            MeshRenderer glow = Obj("Glow", null, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            glow.sharedMaterial = glowMat;
            glow.enabled = false;

            Obj("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem), typeof(EventTest));
            // This Animator becomes the MenuManager's backgroundAnimator.
            GameObject canvas = Ui("UiCanvasMainMenu", null, typeof(Canvas), typeof(Animator));
            Ui("Background", canvas, typeof(Image));
            GameObject mainMenu = MenuUi("MainMenu", canvas);
            Text load = Btn("LoadBtn", mainMenu, "LOAD"), restore = Btn("Restore", mainMenu, "RESTORE"), removeAds = Btn("RemoveAds", mainMenu, "REMOVE ADS");
            Text unlockAll = Btn("UnlockAll", mainMenu, "UNLOCK ALL");
            // These menus are created empty, with no children.
            foreach (string s in new[] { "BuildMode1", "BuildMode1.5", "InAppIOS" }) MenuUi(s, canvas);

            GameObject build2 = MenuUi("BuildMode2", canvas);
            foreach (string p in new[] { "FrontShoe", "BackShoe", "FrontSole", "BackSole" }) Img("Image", Ui("Mask", Ui("Circle", Ui(p, build2, typeof(Button)))));
            // The template for part entries, handed to ModelMenagerSD.emptyButton at the end of
            // Build.
            GameObject partButton = Item("ButtonEmpty", Ui("Scroll", Ui("ScrollHolder", build2, typeof(Animator)), typeof(HorizontalLayoutGroup)), "Image", "Selected");
            partButton.AddComponent<ScrollBarDisableRotOfModel>();

            GameObject build3 = MenuUi("BuildMode3", canvas);
            foreach (var group in new[] { new[] { "HolderColorButtons1", "AccessoryButton", "HeelButton", "InsideButton" },
                new[] { "HolderColorButtons2", "MetalButton", "SoleButton", "InSoleButton", "OutsideButton" } })
            {
                GameObject g = Ui(group[0], build3);
                // Index 0 names the holder, so buttons start at 1: the first group gives three
                // buttons, the second four, each with Color_1 and Color_2 images.
                for (int i = 1; i < group.Length; i++) { GameObject b = Ui(group[i], g, typeof(Button)); Img("Color_1", b); Img("Color_2", b); }
            }
            GameObject colors = Ui("Scroll", Ui("ScrollHolder", build3), typeof(HorizontalLayoutGroup));
            GameObject colorButton = Item("ColorButton", colors, "Selected", "Color_1", "Color_2");
            // Unity throws when a tag is not defined in the project, so DebugMode must exist
            // there.
            Label("Text", Ui("Id", colorButton), "").gameObject.tag = "DebugMode";
            Img("Image", colors);
            // The material strip: ScrollRect/Viewport/Content/template, as ScrollManagerSD expects.
            GameObject rect = Ui("SubstanceScroll", build3, typeof(ScrollRect));
            GameObject view = Ui("Viewport", rect);
            GameObject content = Ui("Content", view, typeof(HorizontalLayoutGroup), typeof(ContentSizeFitter));
            // The chained assignment gives both ScrollRect and Viewport 1920 by 200.
            rect.GetComponent<RectTransform>().sizeDelta = view.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 200f);
            // PreferredSize lets Content widen with its row of items, so the horizontal-only
            // ScrollRect has something to scroll.
            content.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            ScrollRect scroll = rect.GetComponent<ScrollRect>();
            scroll.content = content.GetComponent<RectTransform>();
            scroll.viewport = view.GetComponent<RectTransform>();
            scroll.vertical = false;
            // The template carries its own LazyLoadManager with an empty disable list, and the
            // ScrollRect gets another one below.
            GameObject materialButton = Ui("MaterialButton", content, typeof(LazyLoadManager));
            materialButton.GetComponent<LazyLoadManager>().listOfObjectsForDisable = new List<GameObject>();
            // The GameObject overload is used because this object already exists with its
            // LazyLoadManager.
            Item(materialButton, "Image", "Selected");
            rect.AddComponent<LazyLoadManager>();

            // Catalogue authoring fields (MaterialMenager.SaveChangedMaterial, SaveColorCombination).
            foreach (string s in new[] { "MatPrice", "ColPrice" }) Label("Text", Ui(s, build3), "");
            Label("TypeOfShoe", build3, "");
            Label("GroupName", build3, "");

            GameObject build35 = MenuUi("BuildMode3.5", canvas);
            GameObject controls = Ui("Controls", build35, typeof(Animator));
            // A Slider defaults to 0..1, so rotate starts mid-range at 0.5; scale runs 0.5..2 and
            // starts at 1.
            Slider rotate = Ui("RotateSlider", controls, typeof(Slider)).GetComponent<Slider>(), scale = Ui("ScaleSlider", controls, typeof(Slider)).GetComponent<Slider>();
            rotate.value = 0.5f;
            scale.minValue = 0.5f;
            scale.maxValue = 2f;
            scale.value = 1f;
            // Each module button starts with its Selected image hidden.
            foreach (string s in new[] { "ModulsButton1", "ModulsButton2" }) { GameObject b = Ui(s, build35, typeof(Button)); Img("Selected", b).enabled = false; Ui("StartImage", b); }
            GameObject accessoryButton = Item("AccessoriesButton", Ui("Scroll", Ui("ScrollHolder", build35, typeof(Animator)), typeof(HorizontalLayoutGroup)), "Access", "Selected");
            // The rhinestones' colour button; its OnClick is AccessoriesMenager.RefreshColors.
            GameObject accessoryColors = Ui("ColorButton", build35, typeof(Button));

            GameObject build4 = MenuUi("BuildMode4", canvas);
            GameObject share = Ui("SharePicture", build4, typeof(Animator));
            Text shareText = Label("Title", share, "SHARE");
            Img("Image1", Ui("Photo", share));
            // WaterMark and LoadingLevelBack go into the MenuManager's disabledObjects.
            GameObject waterMark = Ui("WaterMark", canvas);
            Ui("Paspartu", waterMark);

            GameObject money = Ui("HolderMoneyAndroid", Ui("Panel1", Ui("Panel", canvas)), typeof(Button));
            Label("Text", Ui("Image", money), "");
            Ui("Button", money, typeof(Button));
            GameObject alert = Ui("Panel", Ui("Panel", MenuUi("Alert", canvas)));
            Text ok = Btn("ButtonOK", alert, "OK");
            Ui("ButtonCLOSE", alert, typeof(Button));
            Label("Message", alert, "");
            Img("Image", alert);
            GameObject offers = Ui("MenuGrid", Ui("MenuHolder", Ui("Background", MenuUi("InAppAndroid", canvas))));
            Text logIn1 = Btn("FacebookLoginButton", offers, "LOG IN");
            Btn("VisitPageButton", offers, "VISIT PAGE");
            Btn("DownloadButton", offers, "DOWNLOAD");
            // Nested Ui calls run innermost first, so the chain reads right to left: loadList is
            // the innermost Panel, under Load, GRID, VerticalGrid, LoadHolder, Image and Panel.
            GameObject loadList = Ui("Panel", Ui("Panel", Ui("Image", Ui("LoadHolder", Ui("VerticalGrid", Ui("GRID", MenuUi("Load", canvas)))))), typeof(VerticalLayoutGroup));
            GameObject row = Ui("LoadButtonEmpty", loadList, typeof(Button), typeof(ScrollItem));
            Label("Text", row, "LOAD");
            // An inactive row template for the load list.
            row.SetActive(false);
            GameObject popup = Ui("Popup", canvas, typeof(Animator));
            Label("Message", Ui("Panel", popup), "");
            GameObject back = Ui("LoadingLevelBack", canvas);

            // LanguageManager (on the camera) fills its labels and its settings panel under "Canvas".
            GameObject dressCanvas = Ui("Canvas", null, typeof(Canvas));
            // Language puts its SettingPanel under GameSettings on this canvas, not on the main
            // menu canvas.
            GameObject settings = Ui("GameSettings", dressCanvas);
            Text loadTitle = Label("Title", Ui("Panel", Ui("Load", dressCanvas)), "Load Dress Design");
            // The Holder/ScrollRect/Content chain hangs under the Load panel, reached through the
            // title's parent.
            Ui("Content", Ui("ScrollRect", Ui("Holder", loadTitle.transform.parent.gameObject)));

            // Wiring starts only here, once every referenced object exists.
            camera.GetComponent<ModelMenagerSD>().emptyButton = partButton;
            camera.GetComponent<ScrollManagerSD>().scrollItem = materialButton;
            AccessoriesMenager accessories = camera.GetComponent<AccessoriesMenager>();
            // Tinted left both materials white; these entries carry the colours they are tinted
            // toward.
            accessories.materialsForTint.Add(new MaterialAndColors { material = standMat, mainColor = new Color(1f, 0.8f, 0.9f, 1f), specularColor = Color.white });
            accessories.materialsForTint.Add(new MaterialAndColors { material = glowMat, mainColor = new Color(1f, 0.9f, 0.6f, 1f), specularColor = Color.white });
            accessories.rotateSlider = rotate;
            accessories.scaleSlider = scale;
            // The listener drops the slider's float, so the called method gets no value from the
            // event itself.
            rotate.onValueChanged.AddListener(delegate { accessories.RotateCurrentAccess(); });
            scale.onValueChanged.AddListener(delegate { accessories.ScaleCurrentAccess(); });
            accessories.accessoriesButton = accessoryButton;
            accessories.colorButton = accessoryColors;
            // MenuManager is added after the whole canvas is built, so the children it is given
            // already exist.
            MenuManager menus = canvas.AddComponent<MenuManager>();
            menus.CurrentMenu = mainMenu.GetComponent<Menu>();
            menus.backgroundAnimator = canvas.GetComponent<Animator>();
            menus.popupAnimator = popup.GetComponent<Animator>();
            menus.popObj = popup;
            menus.disabledObjects = new[] { waterMark, back };
            // The argument order must match Language's parameters: load, logIn1, loadTitle, share,
            // restore, removeAds, ok, unlockAll.
            Language(camera.GetComponent<LanguageManager>(), settings, load, logIn1, loadTitle, shareText, restore, removeAds, ok, unlockAll);
        }

        /// <summary>A list entry template (inactive): a ScrollItem with the named images and a Price label.</summary>
        static GameObject Item(string name, GameObject parent, params string[] images) { return Item(Ui(name, parent), images); }

        /// <summary>
        /// Turns an existing object into a template: Image, Button and ScrollItem, 180 by 180, the
        /// named child images and an empty Price label, then deactivated.
        /// </summary>
        static GameObject Item(GameObject item, params string[] images)
        {
            item.AddComponent<Image>();
            item.AddComponent<Button>();
            item.AddComponent<ScrollItem>();
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(180f, 180f);
            // Every image except one named Selected starts enabled; ColorButton gets Selected off
            // and Color_1 and Color_2 on.
            foreach (string i in images) Img(i, item).enabled = i != "Selected";
            Label("Price", item, "");
            item.SetActive(false);
            return item;
        }

        /// <summary>A material whose tint colours the showcase eases.</summary>
        static Material Tinted(string name)
        {
            // Both colour properties start white on a Standard-shader material.
            Material m = Mat(name);
            m.SetColor("_Color", Color.white);
            m.SetColor("_SpecColor", Color.white);
            return m;
        }

    }
}
