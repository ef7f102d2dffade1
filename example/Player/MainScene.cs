// Build index 1, "Main scene": the dress designer, its menus and the shoe preview on the doll.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DressDesigner;
using SD = ShoeDesigner;
using static Player.Scenes;

namespace Player
{
    public static class MainScene
    {
        /// <summary>
        /// Index i ties together the catalogue element read in Build3dScene, the box at
        /// PartCentres[i] and PartSizes[i], the child under RotationHolder, and the DressMap and
        /// CopyMenu buttons of the same name. The three arrays must keep the same length and order.
        /// </summary>
        public static readonly string[] DressCategories = { "DressTops", "DressBottoms", "DressBelts", "DressLeftSleeves", "DressRightSleeves" };
        // Holder-local boxes of the parts: top, bottom, belt, left and right sleeve (the doll faces the camera after its 180° turn).
        static readonly Vector3[] PartCentres = { new Vector3(0f, 0.125f, 0f), new Vector3(0f, -0.39f, 0f), new Vector3(0f, -0.09f, 0f),
            new Vector3(-0.23f, 0.16f, 0f), new Vector3(0.23f, 0.16f, 0f) };
        /// <summary>
        /// These are full sizes of the boxes at the matching PartCentres entries. The top, centred
        /// at y 0.125 with height 0.35, spans y -0.05 to 0.3; the belt spans -0.13 to -0.05 and the
        /// bottom -0.65 to -0.13, so the parts stack without gaps.
        /// </summary>
        static readonly Vector3[] PartSizes = { new Vector3(0.34f, 0.35f, 0.12f), new Vector3(0.5f, 0.52f, 0.16f), new Vector3(0.36f, 0.08f, 0.14f),
            new Vector3(0.1f, 0.26f, 0.1f), new Vector3(0.1f, 0.26f, 0.1f) };

        /// <summary>
        /// Builds the scripts holder, the event system and the 3D scene first, then the canvas and
        /// its menus. Last, it wires the holder's inspector fields, so each field points at an
        /// object that already exists.
        /// </summary>
        public static void Build()
        {
            // Script order: MaterialMenager fills GlobalVariables.materials before MenuMenager.Awake parses the catalogue.
            GameObject holder = Obj("ScriptsHolder", null, typeof(DressDesigner.MaterialMenager), typeof(MenuMenager), typeof(ModelMenager),
                typeof(ScrollManagerD), typeof(DressDesigner.RotationOfModel), typeof(CameraMenager), typeof(DressDesigner.AccessoriesMenager),
                typeof(CopyMenager), typeof(FacebookManager), typeof(LanguageManager), typeof(AudioSource));
            Obj("EventSystem", null, typeof(EventSystem), typeof(EventTest));
            Build3dScene();
            GameObject canvas = Ui("Canvas", null, typeof(Canvas));
            // An empty label carrying HUDFPS; its DebugMode tag is the same one the ID labels in
            // EditMaterial get.
            GameObject fps = Label("FPS", canvas, "").gameObject;
            fps.tag = "DebugMode";
            fps.AddComponent<HUDFPS>();

            GameObject mainMenu = MenuUi("MainMenu", canvas);
            // Btn returns each button's Text, and these four labels are passed to Language near
            // the end of Build.
            Text load = Btn("LoadBtn", mainMenu, "LOAD"), logIn1 = Btn("LogInBtn", mainMenu, "LOG IN");
            Text removeAds = Btn("RemoveAds", mainMenu, "REMOVE ADS"), restore = Btn("Restore", mainMenu, "RESTORE");

            GameObject select = MenuUi("SelectModels", canvas);
            Ui("EditAccessoriesBtn", select, typeof(Button));
            GameObject addEdit = Ui("AddAccessoriesEditMaterial", select, typeof(Animator));
            Ui("EditMaterial", addEdit, typeof(Button));
            Mark("Rhinestones", addEdit);
            Mark("Ribbons", addEdit);
            GameObject map = Ui("Holder", Ui("DressMap", select));
            Img("Background", map);
            Img("Image", map);
            // One map button per dress category, named after it, with a Selected overlay image
            // that starts disabled.
            foreach (string c in DressCategories) Img("Selected", Ui(c, map, typeof(Image), typeof(Button))).enabled = false;

            GameObject editAcc = MenuUi("EditAccessories", canvas);
            GameObject controls = Ui("Controls", editAcc, typeof(Animator));
            GameObject tools = Ui("EditAccessories", controls);
            Ui("EditMaterial", tools, typeof(Button));
            Ui("ChangeColor", tools, typeof(Button));
            // Scale and rotate each get two child buttons, Selected and Deselected.
            foreach (string s in new[] { "ScaleAccessories", "RotateAccessories" }) { GameObject b = Ui(s, tools); Ui("Selected", b, typeof(Button)); Ui("Deselected", b, typeof(Button)); }
            // Rotation spans 0 (the default minValue) to 360 and scale spans 0.5 to 2. Both values
            // go straight to AccessoriesMenager through the listeners below.
            Slider rotate = Ui("MeasureRotate", tools, typeof(Slider)).GetComponent<Slider>(), scale = Ui("MeasureScale", tools, typeof(Slider)).GetComponent<Slider>();
            rotate.maxValue = 360f;
            scale.maxValue = 2f;
            scale.minValue = 0.5f;
            // The listeners are added at run time, so moving either slider calls the holder's
            // AccessoriesMenager with the slider's new value.
            rotate.onValueChanged.AddListener(holder.GetComponent<DressDesigner.AccessoriesMenager>().RotateAccessories);
            scale.onValueChanged.AddListener(holder.GetComponent<DressDesigner.AccessoriesMenager>().ScaleAccessories);
            Ui("FinishEditingAccessoriesBtn", controls, typeof(Button));
            GameObject move = Ui("MoveControls", controls);
            Ui("NextAccessories", move, typeof(Button));
            Ui("PreviousAccessories", move, typeof(Button));
            GameObject finishChanging = Ui("FinishChangingBtn", controls, typeof(Button));

            GameObject choose = Ui("ChooseTypeOfAccessories", MenuUi("AddAccessories", canvas));
            Mark("Rhinestones", choose);
            Mark("Ribbons", choose);
            foreach (string s in new[] { "ChangeAccessories", "ChangeColorOfAccessories", "TutorialPattern" }) MenuUi(s, canvas);
            GameObject copy = MenuUi("CopyMenu", canvas);
            // The CopyMenu buttons mirror the map buttons by category name, but here the Selected
            // child is deactivated rather than an image being disabled.
            foreach (string c in DressCategories) Ui("Selected", Ui(c, copy, typeof(Button))).SetActive(false);
            // The TextShare object is read for its Menu component, which becomes
            // MenuMenager.textShareMenu below.
            Menu textShare = MenuUi("TextShare", canvas).GetComponent<Menu>();

            GameObject bottom = Ui("BottomMenu", Ui("OtherPartsOfMenu", canvas));
            Ui("ShareDesignBtn", Ui("ShareDesignHolder", bottom), typeof(Button));
            Ui("SaveDesignBtn", Ui("SaveDesignHolder", bottom), typeof(Button));
            foreach (string s in new[] { "MatchSleeves", "ResetDesign", "CopyMaterials", "Settings" }) Ui(s, bottom, typeof(Button));
            GameObject unlock = Ui("UnlockAllIOS", bottom, typeof(Button));
            Label("Text", Ui("Price", unlock), "");
            Text unlockAll = Label("Label", unlock, "UNLOCK ALL");
            GameObject back = Ui("BackBtn", bottom, typeof(Button));
            Ui("Back", back);

            Ui("Loading", canvas, typeof(Animator));
            GameObject alert = Ui("Panel", MenuUi("Alert", canvas));
            Img("FacebookImage", alert);
            Label("Message", Ui("Image", alert), "");
            Text ok = Btn("OK", alert, "OK");
            Ui("Cancel", alert, typeof(Button));
            GameObject popup = Ui("Popup", canvas, typeof(Animator));
            Text popupMessage = Label("Message", Ui("Image", Ui("Background", Ui("Holder", popup))), "");
            GameObject nextLevel = Ui("LoadingLevelNext", canvas);
            EditMaterial("EditMaterialDress", canvas);
            EditMaterial("EditMaterialAccessories", canvas);
            GameObject share = MenuUi("SharePicture", canvas);
            Text shareText = Label("Title", share, "SHARE");
            GameObject shareHolder = Ui("Holder", share);
            Img("ImageForFaceTwitter", shareHolder);
            Img("ImageForInstagram", shareHolder);
            GameObject waterMark = Ui("WaterMark", canvas);
            Ui("Paspartu", waterMark);
            GameObject scrollItem = ThumbnailScroll(canvas);
            Text loadTitle = LoadList(canvas);

            GameObject settings = MenuUi("GameSettings", canvas);

            DressDesigner.MaterialMenager materials = holder.GetComponent<DressDesigner.MaterialMenager>();
            // A straight ramp from 0 at time 0 to 1 at time 0.2, so the value 0.5 is reached at
            // time 0.1.
            materials.animCurve = AnimationCurve.Linear(0f, 0f, 0.2f, 1f);
            MenuMenager menus = holder.GetComponent<MenuMenager>();
            // MenuMenager starts with the main menu as CurrentMenu; both this value and the
            // animator are read off the object MenuUi made.
            menus.CurrentMenu = mainMenu.GetComponent<Menu>();
            menus.mainMenuAnimator = mainMenu.GetComponent<Animator>();
            menus.textShareMenu = textShare;
            menus.backBtn = back;
            menus.popupAnimator = popup.GetComponent<Animator>();
            menus.controlsAnimator = controls.GetComponent<Animator>();
            menus.finishChangingBtn = finishChanging;
            // The next-level loader and the watermark are the two objects handed over in
            // disabledObjects.
            menus.disabledObjects = new[] { nextLevel, waterMark };
            ScrollManagerD scroll = holder.GetComponent<ScrollManagerD>();
            scroll.scrollItem = scrollItem;
            scroll.backgroundMat1 = Mat("ThumbBackground");
            scroll.backgroundMatSel1 = Mat("ThumbBackgroundSelected");
            scroll.HAS_TILLING = true;
            // The settings menu and the eight labels collected above go to Language together with
            // the holder's LanguageManager. The sprites and popup text are then set on the manager
            // it returns.
            LanguageManager language = Language(holder.GetComponent<LanguageManager>(), settings, load, logIn1, loadTitle, shareText, restore, removeAds, ok, unlockAll);
            language.enabledSound = Spr("SoundOn");
            language.disabledSound = Spr("SoundOff");
            language.enabledMusic = Spr("MusicOn");
            language.disabledMusic = Spr("MusicOff");
            language.messagePopupObj = popupMessage;
        }

        static void Build3dScene()
        {
            GameObject scene = Obj("3dScene", null);
            GameObject model = Obj("Model", scene);
            Obj("ArrowsForRotate", model);
            // A drag on the dress turns RotationHolder (its collider is on layer "RotationHolder").
            GameObject rotation = Obj("RotationHolder", model, typeof(BoxCollider));
            // NameToLayer returns -1 when the project defines no layer with that name, and -1 is
            // outside the 0 to 31 range Unity accepts for a layer.
            rotation.layer = LayerMask.NameToLayer("RotationHolder");
            // Centred 0.2 below the holder with height 1, the box spans y -0.7 to 0.3, enclosing
            // every part from the bottom's -0.65 to the top's 0.3. Its width of 0.8 covers the
            // sleeves' outer edges at x ±0.28.
            rotation.GetComponent<BoxCollider>().center = new Vector3(0f, -0.2f, 0f);
            rotation.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1f, 0.4f);
            rotation.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            // The catalogue names each part's scene object, thumbnail model and accessory prefab by path.
            XElement catalogue = XElement.Parse((Resources.Load("DressDesigner/XML/Catalogue") as TextAsset).ToString());
            GameObject thumbs = Obj("ThumbModels", null), accessories = Obj("AccessoryModels", null);
            for (int i = 0; i < DressCategories.Length; i++)
            {
                GameObject category = Obj(DressCategories[i], rotation);
                // One box per category is shared by every item's renderer, collider and thumbnail,
                // so items of a category differ only by name and material.
                Mesh mesh = Box(PartCentres[i], PartSizes[i]);
                // If the catalogue lacks a category element, Element returns null and Elements
                // throws. A missing catalogue asset already throws when the null cast result is
                // turned into a string.
                foreach (XElement e in catalogue.Element(DressCategories[i]).Elements("item"))
                {
                    // A part is hidden until the dress shows it (Show enables renderer and collider); taps hit layer 8.
                    GameObject part = Obj(Last(e, "model"), category, typeof(SkinnedMeshRenderer), typeof(MeshCollider));
                    // Last keeps what follows the final slash of the model path, so a path a/b/c
                    // names the part c.
                    part.layer = 8;
                    SkinnedMeshRenderer r = part.GetComponent<SkinnedMeshRenderer>();
                    // The chained assignment gives renderer and collider the same box, so the area
                    // a tap can hit matches what is drawn.
                    r.sharedMesh = part.GetComponent<MeshCollider>().sharedMesh = mesh;
                    r.sharedMaterial = Mat(part.name);
                    // Both stay off here, so nothing of the part is drawn or hit until they are
                    // enabled again.
                    r.enabled = part.GetComponent<MeshCollider>().enabled = false;
                    Obj(Last(e, "thumb"), thumbs, typeof(MeshFilter)).GetComponent<MeshFilter>().sharedMesh = mesh;
                }
            }
            // One 0.05 by 0.05 by 0.02 box is the mesh of every ribbon and rhinestone and of their
            // thumbnails.
            Mesh small = Box(Vector3.zero, new Vector3(0.05f, 0.05f, 0.02f));
            foreach (string type in new[] { "Ribbons", "Rhinestones" })
                foreach (XElement e in catalogue.Element(type).Elements("item"))
                {
                    // Prefab templates: AccessoriesMenager instantiates and activates a copy; taps select it on layer 12.
                    GameObject prefab = Obj(Last(e, "model"), accessories);
                    // The components sit on the child Model, not on the prefab root. A copy's
                    // collider and renderer are therefore one level below the object named after
                    // the catalogue path.
                    GameObject accessoryModel = Obj("Model", prefab, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(DescriptionForAccessories), typeof(Animator));
                    accessoryModel.layer = 12;
                    // Deactivating the root keeps the template and its still-active Model child
                    // hidden and out of reach of taps.
                    prefab.SetActive(false);
                    accessoryModel.GetComponent<MeshFilter>().sharedMesh = accessoryModel.GetComponent<MeshCollider>().sharedMesh = small;
                    accessoryModel.GetComponent<MeshCollider>().isTrigger = true;
                    // Ribbons use the Ribbon material and rhinestones use RhinestoneShader, a name
                    // HolderMaterials also lists.
                    accessoryModel.GetComponent<MeshRenderer>().sharedMaterial = Mat(type == "Ribbons" ? "Ribbon" : "RhinestoneShader");
                    Obj(Last(e, "thumb"), thumbs, typeof(MeshFilter)).GetComponent<MeshFilter>().sharedMesh = small;
                }

            GameObject cameraHolder = Obj("CameraHolder", scene);
            // Tilting the holder 19 degrees about x swings its child camera around the holder's
            // origin.
            cameraHolder.transform.localEulerAngles = new Vector3(19f, 0f, 0f);
            GameObject camera = Obj("3DCamera", cameraHolder, typeof(Camera), typeof(Blur));
            camera.tag = "MainCamera";
            // Moved in on a sleeve, the camera is about 0.25 from it.
            camera.GetComponent<Camera>().nearClipPlane = 0.01f;
            // These coordinates are in the tilted holder's space. LookAt below aims from this
            // position, so it must come after it.
            camera.transform.localPosition = new Vector3(0f, -0.149f, -0.99f);
            // The camera turns to face the holder's origin, the point it is tilted around.
            camera.transform.LookAt(cameraHolder.transform.position);

            BuildShoes(Obj("Shoes", scene));
        }

        /// <summary>The shoe preview at the doll's feet; a drag on its box (layer "Shoes") turns it.</summary>
        static void BuildShoes(GameObject shoes)
        {
            // The shoe stands 0.75 below the scene origin at a tenth of its size, so the 3 by 2 by
            // 2 collider below covers 0.3 by 0.2 by 0.2 in scene units.
            shoes.transform.localPosition = new Vector3(0f, -0.75f, 0f);
            shoes.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            // The shoe scripts sit on this RotationHolder itself, so ShoeModel finds
            // SD.MaterialMenager here instead of looking for SceneCamera.
            GameObject rotation = Obj("RotationHolder", shoes, typeof(BoxCollider), typeof(SD.ModelMenagerSD), typeof(SD.MaterialMenager), typeof(SD.AccessoriesMenager));
            rotation.layer = LayerMask.NameToLayer("Shoes");
            rotation.GetComponent<BoxCollider>().size = new Vector3(3f, 2f, 2f);
            ShoeModel(rotation, 0);
        }

        // The shoe zones' materials are assets in Unity: made once, both scenes use them and they keep their values.
        internal static readonly Material[] zones = new Material[8];

        /// <summary>
        /// The children of a shoe RotationHolder that ModelMenagerSD, MaterialMenager and AccessoriesMenager (on it) use:
        /// Shoes/&lt;height&gt;/&lt;group&gt;&lt;height&gt;Group/{Front,Back,Middle}/&lt;piece&gt; for every piece name the catalogue
        /// (ShoeDesigner/XML/Shoes, Decorations) can ask for, hidden, on pieceLayer; Shadow; Decorations (Created,
        /// SelectedHolder/Selected, one template per decoration); Centers; ShoesLeftCopy and ShoesRightCopy. Sets the inspector fields.
        /// </summary>
        public static void ShoeModel(GameObject rotation, int pieceLayer)
        {
            // MainMenuSD keeps the shoe scripts on its SceneCamera.
            GameObject scripts = rotation.GetComponent<SD.MaterialMenager>() != null ? rotation : GameObject.Find("SceneCamera");
            // If the holder has no SD.MaterialMenager, GameObject.Find looks for an active
            // SceneCamera. When none exists, Find returns null and this line throws.
            SD.MaterialMenager materials = scripts.GetComponent<SD.MaterialMenager>();
            string[] zoneNames = { "Accessory", "Heel", "Inside", "InSole", "Metal", "Outline", "Outside", "Sole" };
            // ?? fills only empty slots, so the first call creates all eight materials and later
            // calls, from either scene, reuse them.
            for (int i = 0; i < zones.Length; i++) zones[i] = zones[i] ?? Mat(zoneNames[i]);
            materials.accessoryWinMat = zones[0]; materials.heelWinMat = zones[1]; materials.insideWinMat = zones[2]; materials.inSoleWinMat = zones[3];
            materials.metalWinMat = zones[4]; materials.outlineWinMat = zones[5]; materials.outsideWinMat = zones[6]; materials.soleWinMat = zones[7];

            XElement shoes = XElement.Parse((Resources.Load("ShoeDesigner/XML/Shoes") as TextAsset).ToString());
            GameObject model = Obj("Shoes", rotation);
            // Uppers enclose the soles, so a tap on the shoe hits an upper (decorations stand on its first zone, Outside).
            Mesh mesh = Box(Vector3.zero, new Vector3(1f, 0.5f, 0.8f)), upper = Box(Vector3.zero, new Vector3(1.1f, 0.6f, 0.9f));
            // Name forms (ModelMenagerSD.Set*OnModel): {0} object name, {1} height, {2} part.
            var kinds = new Dictionary<string, string[]> {
                { "frontSole", new[] { "Front", "{0}{1}Front{2}", "Front", "{0}{1}FrontPointy{2}", "Back", "{0}{1}{2}", "Back", "{0}{1}Pointy{2}" } },
                { "backSole", new[] { "Back", "{0}{1}Back{2}", "Back", "{0}{1}{2}", "Back", "{0}{1}Pointy{2}" } },
                { "frontShoe", new[] { "Front", "{0}{1}{2}", "Front", "{0}{1}Front{2}" } },
                { "backShoe", new[] { "Back", "{0}{1}Back{2}" } } };
            // Each kind's renderer gets these zone materials in slot order. Front soles get Sole,
            // InSole, Outline; back soles get Heel, Metal; front uppers get Outside, Inside,
            // Accessory; back uppers get Outside, Inside.
            var slots = new Dictionary<string, Material[]> { { "frontSole", new[] { zones[7], zones[3], zones[5] } }, { "backSole", new[] { zones[1], zones[4] } },
                { "frontShoe", new[] { zones[6], zones[2], zones[0] } }, { "backShoe", new[] { zones[6], zones[2] } } };
            // Every element anywhere in the Shoes catalogue whose tag is one of the four kinds
            // becomes a piece, in document order. The ShoeBottom sole added next carries copies of
            // every backSole part.
            List<XElement> pieces = new List<XElement>(shoes.Descendants().Where(e => kinds.ContainsKey(e.Name.LocalName)));
            // Soles without a platform (the parser's "ShoeBottom" fallback) take the back soles' parts.
            pieces.Add(new XElement("frontSole", new XAttribute("groupName", "Soles"), new XAttribute("objectName", "ShoeBottom"),
                shoes.Descendants("backSole").Elements("part").Select(p => new XElement(p))));
            // Every piece is built once per heel height, each under its own height object.
            foreach (string height in new[] { "HighHeels", "MediumHeels", "KittenHeels" })
            {
                GameObject heightHolder = Obj(height, model);
                foreach (XElement e in pieces)
                {
                    // For groupName Soles and height HighHeels, the group object is
                    // SolesHighHeelsGroup.
                    string group = e.Attribute("groupName").Value + height + "Group", name = e.Attribute("objectName").Value;
                    // Pieces that share a group and height reuse one holder, found by name or made
                    // on first use.
                    Transform groupHolder = heightHolder.transform.Find(group) ?? Obj(group, heightHolder).transform;
                    // Front, Back and Middle must exist, because the name pairs below look them up
                    // with Find and use the result unchecked.
                    foreach (string position in new[] { "Front", "Back", "Middle" }) if (groupHolder.Find(position) == null) Obj(position, groupHolder.gameObject);
                    string[] forms = kinds[e.Name.LocalName];
                    List<string[]> names = new List<string[]>();
                    // Each part yields one name per pair of the kind's forms: a position child,
                    // then a format. For a frontShoe with objectName N, height HighHeels and part
                    // P, the pairs give Front/NHighHeelsP and Front/NHighHeelsFrontP.
                    foreach (XElement part in e.Elements("part"))
                        for (int i = 0; i < forms.Length; i += 2) names.Add(new[] { forms[i], string.Format(forms[i + 1], name, height, part.Attribute("name").Value) });
                    // Each partMiddle child adds one Front name, made from objectName, height,
                    // Front and the part name.
                    foreach (XElement part in e.Elements("partMiddle")) names.Add(new[] { "Front", name + height + "Front" + part.Attribute("name").Value });
                    // A middleName M adds four Middle pieces: objectName, height, SideLeft or
                    // SideRight, then M, each ending in -Inside and in -Out.
                    if (e.Attribute("middleName") != null)
                        foreach (string side in new[] { "SideLeft", "SideRight" })
                            foreach (string end in new[] { "-Inside", "-Out" }) names.Add(new[] { "Middle", name + height + side + e.Attribute("middleName").Value + end });
                    foreach (string[] n in names)
                    {
                        Transform parent = groupHolder.Find(n[0]);
                        // A name already built under the same position is skipped, for example
                        // when two forms format alike. The first piece's mesh and materials are
                        // kept.
                        if (parent.Find(n[1]) != null) continue;
                        GameObject piece = Obj(n[1], parent.gameObject, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(Animation));
                        piece.layer = pieceLayer;
                        // The kinds ending in Shoe (frontShoe, backShoe) take the upper box, 1.1
                        // by 0.6 by 0.9. The soles take the 1 by 0.5 by 0.8 box, 0.05 smaller on
                        // every side.
                        piece.GetComponent<MeshFilter>().sharedMesh = piece.GetComponent<MeshCollider>().sharedMesh = e.Name.LocalName.EndsWith("Shoe") ? upper : mesh;
                        piece.GetComponent<MeshRenderer>().sharedMaterials = slots[e.Name.LocalName];
                        piece.GetComponent<MeshRenderer>().enabled = piece.GetComponent<MeshCollider>().enabled = false;
                    }
                }
            }

            GameObject shadow = Obj("Shadow", rotation, typeof(MeshFilter), typeof(MeshRenderer));
            // A flat 2 by 0.01 by 2 slab under the RotationHolder.
            shadow.GetComponent<MeshFilter>().sharedMesh = Box(Vector3.zero, new Vector3(2f, 0.01f, 2f));
            shadow.GetComponent<MeshRenderer>().sharedMaterial = Mat("Shadow");
            GameObject decorations = Obj("Decorations", rotation);
            Obj("Created", decorations);
            Obj("Selected", Obj("SelectedHolder", decorations), typeof(Animator));
            XElement decorationList = XElement.Parse((Resources.Load("ShoeDesigner/XML/Decorations") as TextAsset).ToString());
            // One template per decoration element, named by its name attribute and carrying
            // SD.AccessoriesDescription. Each has a hidden Decoration child on layer 10 that holds
            // its own 0.2 by 0.2 by 0.05 box in the Accessory zone material.
            foreach (XElement e in decorationList.Descendants("decoration"))
            {
                GameObject d = Obj("Decoration", Obj(e.Attribute("name").Value, decorations, typeof(SD.AccessoriesDescription)),
                    typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(Animation));
                d.layer = 10;
                d.GetComponent<MeshFilter>().sharedMesh = d.GetComponent<MeshCollider>().sharedMesh = Box(Vector3.zero, new Vector3(0.2f, 0.2f, 0.05f));
                d.GetComponent<MeshRenderer>().sharedMaterial = zones[0];
                d.GetComponent<MeshRenderer>().enabled = false;
            }
            GameObject centers = Obj("Centers", rotation);
            SD.AccessoriesMenager accessories = scripts.GetComponent<SD.AccessoriesMenager>();
            accessories.center = Obj("Center", centers);
            accessories.centarOfBackShoe = Obj("CentarOfBackShoe", centers);
            accessories.centarOfBackSole = Obj("CentarOfBackSole", centers);
            accessories.centarOfFrontShoe = Obj("CentarOfFrontShoe", centers);
            accessories.centarOfFrontSole = Obj("CentarOfFrontSole", centers);
            // Each side gets ShoesLeftCopy or ShoesRightCopy, holding ShoeLeft and AccessLeft or
            // ShoeRight and AccessRight.
            foreach (string side in new[] { "Left", "Right" })
            {
                GameObject copy = Obj("Shoes" + side + "Copy", rotation);
                Obj("Shoe" + side, copy);
                Obj("Access" + side, copy);
            }
            accessories.materialsForTint = new List<SD.MaterialAndColors>();
            accessories.startAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            accessories.durationOfAnimation = 1f;
            accessories.diamondMaterial = Mat("Diamond");
            // The MaterialMenager found above, on the holder or on SceneCamera, gets the holder,
            // the shoe root, the decorations and the same AccessoriesMenager.
            materials.rotationHolder = rotation;
            materials.rootOfShoe = model;
            materials.rootOfDecorations = decorations;
            materials.accessoriesMenagerScript = accessories;
        }

        /// <summary>The thumbnail strip: ScrollMenu/ScrollRect/Viewport/Content with the inactive item template.</summary>
        static GameObject ThumbnailScroll(GameObject canvas)
        {
            GameObject rect = Ui("ScrollRect", MenuUi("ScrollMenu", canvas), typeof(ScrollRect));
            GameObject view = Ui("Viewport", rect);
            // The content grows with its items, so the ScrollRect reports a change and the thumbnails load.
            GameObject content = Ui("Content", view, typeof(HorizontalLayoutGroup), typeof(ContentSizeFitter));
            // The rect and viewport share one 1920 by 240 size, so the strip spans the full width
            // at the items' height plus margin.
            rect.GetComponent<RectTransform>().sizeDelta = view.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 240f);
            // Width starts at 0; only the ContentSizeFitter widens it, to the items' preferred
            // total.
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 240f);
            // Both pivot on the left edge, so a list at x = 0 (ScrollManagerD.Refresh) starts unscrolled.
            view.GetComponent<RectTransform>().pivot = content.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
            content.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            content.GetComponent<HorizontalLayoutGroup>().spacing = 10f;
            ScrollRect scroll = rect.GetComponent<ScrollRect>();
            scroll.content = content.GetComponent<RectTransform>();
            scroll.viewport = view.GetComponent<RectTransform>();
            // With vertical scrolling off, Program.Swipe moves this content only along x.
            scroll.vertical = false;
            rect.AddComponent<LazyLoadManager>().listOfObjectsForDisable = new List<GameObject>();

            GameObject item = Ui("ScrollItem", content, typeof(Button));
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
            GameObject modelHolder = Ui("ModelHolder", item, typeof(Animator));
            Obj("Model", modelHolder, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = Mat("ThumbModel");
            Obj("Background", Ui("Holder", item), typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterials =
                new[] { Mat("ThumbSelection"), Mat("ThumbBackground") };
            // Unlike the strip's own LazyLoadManager, which has an empty list, the item's one
            // lists its ModelHolder as the object to disable.
            item.AddComponent<LazyLoadManager>().listOfObjectsForDisable = new List<GameObject> { modelHolder };
            item.AddComponent<ScrollItemD>();
            // The template stays inactive, so it is never shown itself; it becomes
            // ScrollManagerD.scrollItem.
            item.SetActive(false);
            return item;
        }

        /// <summary>The saved designs list: Load/Panel/Holder/ScrollRect/Content with the inactive row template.</summary>
        static Text LoadList(GameObject canvas)
        {
            GameObject panel = Ui("Panel", MenuUi("Load", canvas));
            Text title = Label("Title", panel, "Load Dress Design");
            // LazyLoadMenuLoad sits on the ScrollRect and again on each row.
            GameObject rect = Ui("ScrollRect", Ui("Holder", panel), typeof(ScrollRect), typeof(LazyLoadMenuLoad));
            GameObject content = Ui("Content", rect, typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
            rect.GetComponent<RectTransform>().sizeDelta = new Vector2(1000f, 1400f);
            // Content height follows the rows, and horizontal scrolling is off, so the list moves
            // only vertically.
            content.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            ScrollRect scroll = rect.GetComponent<ScrollRect>();
            scroll.content = content.GetComponent<RectTransform>();
            scroll.horizontal = false;

            // The row template is 1000 by 300, the same width as the ScrollRect, so rows fill it.
            GameObject row = Ui("LoadButtonEmpty", content, typeof(LazyLoadMenuLoad), typeof(ScrollItemD));
            row.GetComponent<RectTransform>().sizeDelta = new Vector2(1000f, 300f);
            GameObject rowHolder = Ui("Holder", row);
            Img("BackImage", rowHolder);
            GameObject images = Ui("Images", rowHolder, typeof(Image));
            Img("Background", images);
            Ui("Loading", images, typeof(Image), typeof(Animation));
            Img("Image", images);
            GameObject buttons = Ui("Buttons", rowHolder);
            Img("Date", buttons);
            Label("Text", Ui("Load", buttons, typeof(Image), typeof(Button)), "LOAD");
            Ui("Delete", buttons, typeof(Image), typeof(Button));
            // Left inactive like the thumbnail template; only the title leaves this method, for
            // LanguageManager.
            row.SetActive(false);
            return title;
        }

        /// <summary>EditMaterialDress / EditMaterialAccessories: the tile slider and the five material slot buttons.</summary>
        static void EditMaterial(string name, GameObject canvas)
        {
            GameObject holder = Ui("Holder", MenuUi(name, canvas));
            GameObject slider = Ui("Slider", holder, typeof(Slider));
            Slider s = slider.GetComponent<Slider>();
            // Tile values run from 1 to 6.
            s.maxValue = 6f;
            s.minValue = 1f;
            Ui("Marker", Ui("Handlers", slider)).SetActive(false);
            Ui("Handle", Ui("Handle Slide Area", slider)).GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
            slider.AddComponent<SliderMenager>();
            // The slider's whole value is the tile: its OnValueChanged calls ScrollItemD.ChangedTile on a ScrollItemD beside it.
            ScrollItemD tile = slider.AddComponent<ScrollItemD>();
            // wholeNumbers is not set, so the value can be fractional and the cast truncates. A
            // value of 3.7 calls ChangedTile(3), and only the maximum 6 ever gives 6.
            s.onValueChanged.AddListener(v => tile.ChangedTile((int)v));
            GameObject buttons = Ui("ButtonsHolder", holder);
            // Five slot buttons, each with a masked Image, a DebugMode-tagged ID label, and a
            // Select image hidden while Deselect shows.
            foreach (string b in new[] { "Pattern", "NormalDetail", "Color1", "Color2", "Color3" })
            {
                GameObject button = Ui(b, buttons, typeof(Button));
                GameObject mask = Ui("ImageMask", button);
                Img("Image", mask);
                Label("ID", mask, "").gameObject.tag = "DebugMode";
                Img("Select", button).enabled = false;
                Img("Deselect", button);
            }
        }

        /// <summary>
        /// Returns the text after the last slash, so "a/b/c" gives "c". A path without a slash
        /// gives itself because LastIndexOf returns -1. A missing attribute throws
        /// NullReferenceException.
        /// </summary>
        static string Last(XElement e, string attribute) { string p = e.Attribute(attribute).Value; return p.Substring(p.LastIndexOf('/') + 1); }


        /// <summary>A map button whose selection mark is child 0 of child 0.</summary>
        static void Mark(string name, GameObject parent) { Img("Selected", Ui("Button", Ui(name, parent, typeof(Button)))); }

        /// <summary>A box mesh (outward faces, Unity's clockwise winding) centred on c with size s.</summary>
        public static Mesh Box(Vector3 c, Vector3 s)
        {
            // Half-extents along each axis. A size of 2 by 1 by 1 gives x = (1,0,0), y = (0,0.5,0)
            // and z = (0,0,0.5).
            Vector3 x = new Vector3(s.x / 2f, 0f, 0f), y = new Vector3(0f, s.y / 2f, 0f), z = new Vector3(0f, 0f, s.z / 2f);
            // One triple per face: the offset from c to the face centre, then the two edge vectors
            // u and w. The first face is the -z face, spanned by x and y.
            Vector3[] faces = { -z, x, y, z, y, x, -x, y, z, x, z, y, -y, z, x, y, x, z };
            // Four unshared vertices per face, so six faces give 24 vertices and 36 triangle
            // indices.
            Vector3[] v = new Vector3[24];
            int[] t = new int[36], quad = { 0, 1, 2, 0, 2, 3 };
            for (int i = 0; i < 6; i++)
            {
                // The corners run n-u-w, n-u+w, n+u+w, n+u-w around the face, and the triangles
                // (0,1,2) and (0,2,3) of quad cover it.
                Vector3 n = c + faces[3 * i], u = faces[3 * i + 1], w = faces[3 * i + 2];
                v[4 * i] = n - u - w;
                v[4 * i + 1] = n - u + w;
                v[4 * i + 2] = n + u + w;
                v[4 * i + 3] = n + u - w;
                for (int k = 0; k < 6; k++) t[6 * i + k] = 4 * i + quad[k];
            }
            return new Mesh { vertices = v, triangles = t };
        }
    }
}
