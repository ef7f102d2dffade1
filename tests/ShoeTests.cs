/*
 * Checks the shoe designer scene, reached the way a player reaches it: a fresh Game.Start in the
 * dress designer, then its shoe button and scene 2. Tests drive menus and managers with text
 * commands, click list entries by calling OnScrollItemClick, and tap or drag at screen points
 * projected from scene objects through the scene camera. They read results from
 * GlobalVariablesSD's static design and catalogues, the coin label, the shown mesh renderers,
 * materials, PlayerPrefs, saved files and the console log. Prefs stores PlayerPrefs through
 * ToShoes' beforeStart hook, so a start can behave like a returning player's.
 * AuthoringToolsAddColourPairsAndMaterials writes the shipped catalogue XML and restores it in its
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ShoeDesigner;
using Xunit;

namespace Tests
{
    public class ShoeTests
    {
        const string Cam = "ShoeStandScene/HolderCamera/SceneCamera", Ui = "UiCanvasMainMenu";
        const string Parts = Ui + "/BuildMode2/ScrollHolder/Scroll", Materials = Ui + "/BuildMode3/SubstanceScroll/Viewport/Content",
            Colors = Ui + "/BuildMode3/ScrollHolder/Scroll", Decorations = Ui + "/BuildMode3.5/ScrollHolder/Scroll";

        /// <summary>
        /// The design being edited. Parts, materials and decorations are read from it after each
        /// step.
        /// </summary>
        static Shoe Current { get { return GlobalVariablesSD.currentShoe; } }

        /// <summary>From the Player's start: a new design in the dress designer, then its shoe button.</summary>
        static void ToShoes(Action beforeStart = null)
        {
            Game.Start(120, beforeStart);
            // ResetSelection clears the dress designer's choices before the shoe button and scene
            // 2 load.
            Game.Run("call ScriptsHolder ModelMenager ResetSelection", "call ScriptsHolder MenuMenager ShowShoeDesignerScene", "call ScriptsHolder MenuMenager LoadScene 2");
            Assert.Equal("MainMenuSD", SceneManager.GetActiveScene().name);
            // Any "Exception" text logged during start-up or the scene switch fails the test here,
            // before any shoe check.
            Assert.DoesNotContain("Exception", Game.Log);
        }

        static void Show(string menu) { Game.Run("call " + Ui + " MenuManager ShowMenu " + Ui + "/" + menu); }

        /// <summary>
        /// Yields every descendant depth-first, each parent before its children. t itself is not
        /// included.
        /// </summary>
        static IEnumerable<Transform> Below(Transform t) { foreach (Transform c in t) { yield return c; foreach (Transform d in Below(c)) yield return d; } }

        /// <summary>The pieces (shown mesh renderers) below root, by name.</summary>
        static string[] Shown(string root = "ShoeStandScene/RotationHolder/Shoes")
        {
            // Only objects whose MeshRenderer is enabled count. Names are sorted, so comparisons
            // do not depend on hierarchy order.
            return Below(Game.Find(root).transform).Where(t => t.GetComponent<MeshRenderer>() != null && t.GetComponent<MeshRenderer>().enabled).Select(t => t.name).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// The first enabled piece in depth-first order. First throws if no piece is shown. Taps,
        /// drags and the Place helper aim at it.
        /// </summary>
        static Transform Piece { get { return Below(Game.Find("ShoeStandScene/RotationHolder/Shoes").transform).First(t => t.GetComponent<MeshRenderer>() != null && t.GetComponent<MeshRenderer>().enabled); } }

        /// <summary>The list's entries (active copies of its template).</summary>
        static string[] Entries(string list) { return Game.Find(list).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<ScrollItem>() != null).Select(t => t.name).ToArray(); }

        /// <summary>Clicks entry i of a list (what a tap on it does).</summary>
        static Transform Click(string list, int i)
        {
            // i is zero-based over the same filtered entries as Entries. ElementAt throws if the
            // list has fewer entries.
            Transform item = Game.Find(list).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<ScrollItem>() != null).ElementAt(i);
            // The click is called directly, with no screen tap, so the entry does not need to be
            // in view.
            item.GetComponent<ScrollItem>().OnScrollItemClick();
            // Ten frames let the purchase and rebuild finish before callers check the result.
            Game.Run("frames 10");
            return item;
        }

        static string Money { get { return Game.Get<Text>(Ui + "/Panel/Panel1/HolderMoneyAndroid/Image/Text").text; } }

        static string Message { get { return Game.Get<Text>(Ui + "/Alert/Panel/Panel/Message").text; } }

        /// <summary>
        /// Projects through the shoe scene's camera, not the dress designer's 3D camera.
        /// </summary>
        static Vector3 OnScreen(Transform t) { return Game.Get<Camera>(Cam).WorldToScreenPoint(t.position); }

        static void Tap(Vector3 p) { Game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y)); }

        static Transform Created { get { return Game.Find("ShoeStandScene/RotationHolder/Decorations/Created").transform; } }

        /// <summary>Picks a catalogue decoration and taps it onto the front upper, x right of its middle.</summary>
        static Transform Place(string type, string item, float x = 0f)
        {
            // Refreshing the list for the type first makes the named item exist. The 60 frames let
            // its selection take effect before the tap.
            Game.Run("call " + Cam + " AccessoriesMenager RefreshScrollHolder " + type, "call " + Decorations + "/" + item + " ScrollItem OnScrollItemClick", "frames 60");
            // The point lies in Piece's local space, x to the right and -0.45 on z, and is
            // projected to the screen so the tap hits the mesh.
            Tap(Game.Get<Camera>(Cam).WorldToScreenPoint(Piece.TransformPoint(new Vector3(x, 0f, -0.45f))));
            // The newest child of Created is taken as the placed decoration. If the tap placed
            // nothing, this is an older one, or Last throws on an empty holder.
            return Created.Cast<Transform>().Last();
        }

        static void Prefs(int money, string models)
        {
            // Stored before the scene starts, so the game begins as a returning guest with the
            // given coins and owned model ids, such as "32".
            PlayerPrefs.SetInt("isFirstStartPlayer", 1);
            PlayerPrefs.SetString("user", "guest");
            PlayerPrefs.SetInt("myMoney", money);
            PlayerPrefs.SetString("guest_mod", models);
        }

        [Fact]
        public void TypeAndHeelHeightRebuildTheShoe()
        {
            ToShoes();
            // A new design starts as high heels made of four pieces.
            Assert.Equal(new[] { "BackHighHeelsBack1", "FrontHighHeelsFront1", "HeelHighHeelsBack1", "SoleHighHeelsFront1" }, Shown());
            Show("BuildMode1");
            // Boots with medium heels rebuild the shoe from two pieces, hide the back-upper button
            // and lift the shoes to y 0.651.
            Game.Run("call " + Cam + " ModelMenagerSD SetTypeOfShoes boots");
            Show("BuildMode1.5");
            Game.Run("call " + Cam + " ModelMenagerSD SetHeightOfHeels MediumHeels", "call " + Cam + " ModelMenagerSD ResetSelection");
            Assert.Equal(new[] { "BootMediumHeels1", "HeelMediumHeels1" }, Shown());
            Assert.False(Game.Find(Ui + "/BuildMode2/BackShoe").activeSelf);
            Assert.Equal(0.651f, Game.Find("ShoeStandScene/RotationHolder/Shoes").transform.localPosition.y, 3);
        }

        [Fact]
        public void LockedPartIsBoughtWithCoinsOrOpensTheShopWhenTheyAreShort()
        {
            ToShoes();
            // A fresh player starts with 1000 coins.
            Assert.Equal("1000", Money);
            Show("BuildMode2");
            Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts frontShoes");
            // The price label on child 2 of the parts list reads 50.
            Assert.Equal("50", Game.Find(Parts).transform.GetChild(2).Find("Price").GetComponent<Text>().text);
            // Buying entry 1 sets the front upper to id 32. The coins go from 1000 to 950, the id
            // is stored as owned in "guest_mod", the price hides and the selection mark shows.
            Transform item = Click(Parts, 1);
            Assert.Equal(32, Current.frontShoe.id);
            Assert.Equal("950", Money);
            Assert.Equal("32", PlayerPrefs.GetString("guest_mod"));
            Assert.False(item.Find("Price").gameObject.activeSelf);
            Assert.True(item.Find("Selected").GetComponent<Image>().enabled);
            Assert.Contains("Front2HighHeelsFront1", Shown());

            // Another day: 20 coins left, the upper owned. The owned part is free, the dearer back upper opens the shop.
            ToShoes(() => Prefs(20, "32"));
            // An owned part is listed in the catalogue with price 0.
            Assert.Equal(0, GlobalVariablesSD.dicFrontShoes["regular"][1].price);
            Show("BuildMode2");
            Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts frontShoes");
            // Picking the owned upper costs nothing, and its price stays hidden.
            Assert.False(Click(Parts, 1).Find("Price").gameObject.activeSelf);
            Assert.Equal(32, Current.frontShoe.id);
            Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts backShoes");
            // The back upper costs more than the 20 coins. It is still set as id 41, but the coins
            // and the owned list do not change, and the shop menu opens.
            Click(Parts, 1);
            Assert.Equal(41, Current.backShoe.id);
            Assert.Equal("20", Money);
            Assert.Equal("32", PlayerPrefs.GetString("guest_mod"));
            Assert.Contains("InAppAndroid", Player.Program.OpenMenus());
        }

        [Fact]
        public void MaterialsAndColourPairsPaintAZoneAndResetRestoresIt()
        {
            ToShoes();
            Material outside = Game.Get<ShoeDesigner.MaterialMenager>(Cam).outsideWinMat;
            Show("BuildMode3");
            // Choosing the Outside zone lists its three materials.
            Game.Run("call " + Cam + " MaterialMenager SetProcedularMaterial Outside");
            Assert.Equal(new[] { "Material_0", "Material_1", "Material_2" }, Entries(Materials));
            // Material 1 followed by colour pair 3 sets shininess 0.7, tiling 2 by 2 and _Color1
            // to 20/255 grey. The zone's colour button shows the same colour.
            Game.Run("call " + Materials + "/Material_1 ScrollItem OnScrollItemClick", "call " + Colors + "/DiffuseColor_3 ScrollItem OnScrollItemClick");
            Assert.Equal(1, Current.outsideValues.id);
            Assert.Equal(0.7f, outside.GetFloat("_Shininess"), 3);
            Assert.Equal(new Vector2(2f, 2f), outside.GetTextureScale("_Diffuse"));
            Assert.Equal(new Color(20f / 255, 20f / 255, 20f / 255, 1f), outside.GetColor("_Color1"));
            Assert.Equal(outside.GetColor("_Color1"), Game.Get<Image>(Ui + "/BuildMode3/HolderColorButtons2/OutsideButton/Color_2").color);
            // The material and the pair together cost 60 coins: 1000 minus 60 gives 940.
            Assert.Equal("940", Money);
            // The zone's own pair again swaps its colours, for free.
            Game.Run("call " + Colors + "/DiffuseColor_3 ScrollItem OnScrollItemClick");
            // The swap makes _Color1 the pair's other colour, 250/170/200 over 255.
            Assert.True(Current.outsideValues.reverseColorsComb);
            Assert.Equal(new Color(250f / 255, 170f / 255, 200f / 255, 1f), outside.GetColor("_Color1"));
            Assert.Equal("940", Money);
            // Reset brings the zone back to material 0 and a white _Color1.
            Game.Run("call " + Cam + " MaterialMenager ResetMaterials");
            Assert.Equal(0, Current.outsideValues.id);
            Assert.Equal(Color.white, outside.GetColor("_Color1"));
            // The outline takes the sole's material: tiling and shine too.
            Material outline = Game.Get<ShoeDesigner.MaterialMenager>(Cam).outlineWinMat;
            // The outline matches the sole's material: tiling 1 by 1 and shininess 0.4.
            Assert.Equal(new Vector2(1f, 1f), outline.GetTextureScale("_Diffuse"));
            Assert.Equal(0.4f, outline.GetFloat("_Shininess"), 3);
        }

        [Fact]
        public void DecorationsArePlacedEditedCopiedAndRemoved()
        {
            ToShoes();
            Show("BuildMode3.5");
            // Decoration selection is switched on, so the taps in Place put decorations on the
            // shoe.
            Game.Run("call " + Cam + " AccessoriesMenager DisableAccessoriesSelection false");
            // A colour chosen with no decoration selected goes to the swatch.
            Game.Run("call " + Cam + " AccessoriesMenager RefreshColors", "call " + Decorations + "/Color_2 ScrollItem OnScrollItemClick");
            Assert.Equal(GlobalVariablesSD.dicOfColorsForAceesories[2].color, Game.Get<Image>(Ui + "/BuildMode3.5/ModulsButton1/Selected").color);
            // The first ribbon is named Ribbon_0 and costs 20 coins, so 1000 becomes 980.
            Transform ribbon = Place("ribbons", "Ribbons_2");
            Assert.Equal("Ribbon_0", ribbon.name);
            Assert.Equal("980", Money);
            // accessories maps each placed decoration to the name of the piece it sits on.
            Assert.Equal("FrontHighHeelsFront1", Current.accessories[ribbon.gameObject]);
            Vector3 at = ribbon.localPosition, from = OnScreen(ribbon);
            // A drag of 40 px right and 40 px up moves the ribbon up and to the right in its local
            // space.
            Game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, from.x + 40, from.y + 40));
            Assert.True(ribbon.localPosition.x > at.x && ribbon.localPosition.y > at.y);
            // A rotate slider value of 0.75 gives 90 degrees about z, and a scale slider value of
            // 1.5 gives scale 1.5.
            Game.Run("call " + Ui + "/BuildMode3.5/Controls/RotateSlider Slider set_value 0.75", "call " + Ui + "/BuildMode3.5/Controls/ScaleSlider Slider set_value 1.5");
            Assert.Equal(90f, ribbon.localEulerAngles.z, 1);
            Assert.Equal(1.5f, ribbon.localScale.x, 3);
            // The copy is named Ribbon_1. Removing the last decoration leaves only the original in
            // accessories.
            Game.Run("call " + Cam + " AccessoriesMenager CopyCurrentAccessory");
            Assert.Equal(new[] { "Ribbon_0", "Ribbon_1" }, Created.Cast<Transform>().Select(t => t.name).ToArray());
            Game.Run("call " + Cam + " AccessoriesMenager RemoveLastAccessory");
            Assert.Single(Current.accessories);

            // The camera is zoomed in on the ribbon, which now covers the middle of the upper.
            Transform star = Place("rhinestones", "RhineStones_101", 0.4f);
            // A new star starts at 0 degrees and does not take the ribbon's 90 degrees.
            Assert.Equal("Star_0", star.name);
            Assert.Equal(0f, star.localEulerAngles.z, 1);
            Game.Run("call " + Cam + " AccessoriesMenager RefreshColors", "call " + Decorations + "/Color_2 ScrollItem OnScrollItemClick");
            // With a decoration selected, the chosen colour goes to the star. Its id is stored,
            // and its first child's material takes the colour.
            Assert.Equal(2, star.GetComponent<AccessoriesDescription>().idOfRhinestoneColor);
            Assert.Equal(GlobalVariablesSD.dicOfColorsForAceesories[2].color, star.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.GetColor("_BaseColor"));
            // A copy keeps its colour when its original is recoloured.
            Game.Run("call " + Cam + " AccessoriesMenager CopyCurrentAccessory");
            Transform copy = Created.Cast<Transform>().Last();
            // MoveLeft true steps the selection back to the original star, and only that star is
            // recoloured to colour 1.
            Game.Run("call " + Cam + " AccessoriesMenager MoveLeft true", "call " + Cam + " AccessoriesMenager RefreshColors", "call " + Decorations + "/Color_1 ScrollItem OnScrollItemClick");
            Assert.Equal(GlobalVariablesSD.dicOfColorsForAceesories[1].color, star.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.GetColor("_BaseColor"));
            Assert.Equal(GlobalVariablesSD.dicOfColorsForAceesories[2].color, copy.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.GetColor("_BaseColor"));
            Game.Run("call " + Cam + " AccessoriesMenager MoveLeft false");
            // Ribbon, star and copy make three decorations.
            Assert.Equal(3, Current.accessories.Count);
            // Turning the copy, then stepping to the ribbon, leaves the ribbon as it was.
            Game.Run("call " + Ui + "/BuildMode3.5/Controls/RotateSlider Slider set_value 0.75", "call " + Cam + " AccessoriesMenager MoveLeft false");
            Assert.Equal(90f, ribbon.localEulerAngles.z, 1);

            // OK on a text alert after a cancelled remove-all leaves them.
            Game.Run("call " + Cam + " AccessoriesMenager RemoveAllAccess", "call " + Ui + " MenuManager AlertClickOk false",
                "call " + Ui + " MenuManager ShowAlert Saved false", "call " + Ui + " MenuManager AlertClickOk true");
            // The cancelled remove-all is not carried out by the later text alert's OK, so all
            // three remain.
            Assert.Equal(3, Current.accessories.Count);
            Game.Run("call " + Cam + " AccessoriesMenager RemoveAllAccess");
            // Confirming remove-all empties accessories and the Created holder and stays in
            // BuildMode3.5.
            Assert.Equal("REMOVE ALL DECORATIONS?", Message);
            Game.Run("call " + Ui + " MenuManager AlertClickOk true");
            Assert.Empty(Current.accessories);
            Assert.Equal(0, Created.childCount);
            Assert.Contains("BuildMode3.5", Player.Program.OpenMenus());
        }

        [Fact]
        public void ShowcaseTintsThePairAndSharesPictures()
        {
            ToShoes();
            Show("BuildMode3");
            // A reset keeps the pieces that the stand copies.
            Game.Run("call " + Cam + " MaterialMenager ResetMaterials");
            Show("BuildMode4");
            // 90 frames let the showcase finish setting up before the stand and pieces are read.
            Game.Run("frames 90");
            Material stand = Game.Find("ShoeStandScene/Stand").GetComponent<MeshRenderer>().sharedMaterial;
            // The showcase tints the stand to 1/0.8/0.9, switches on the glow and hides the edited
            // shoe.
            Assert.Equal(new Color(1f, 0.8f, 0.9f, 1f), stand.GetColor("_Color"));
            Assert.True(Game.Get<MeshRenderer>("Glow").enabled);
            Assert.Empty(Shown());
            // The left copy shows the same four pieces plus ShadowLeft. A z scale of -1 mirrors
            // it.
            Assert.Equal(new[] { "BackHighHeelsBack1", "FrontHighHeelsFront1", "HeelHighHeelsBack1", "ShadowLeft", "SoleHighHeelsFront1" }, Shown("ShoeStandScene/RotationHolder/ShoesLeftCopy"));
            Assert.Equal(-1f, Game.Find("ShoeStandScene/RotationHolder/ShoesLeftCopy").transform.localScale.z);

            // Sharing writes both screenshot files with content, fills the preview, opens the
            // share panel and hides the watermark again.
            Game.Run("call " + Cam + " ModelMenagerSD GetCurrentScreen");
            Assert.True(new FileInfo(Path.Combine(Application.persistentDataPath, "SaveForShareFacebookTwiter.png")).Length > 0);
            Assert.True(new FileInfo(Path.Combine(Application.persistentDataPath, "SaveForShareInstagram.png")).Length > 0);
            Assert.NotNull(Game.Get<Image>(Ui + "/BuildMode4/SharePicture/Photo/Image1").sprite);
            Assert.True(Game.Get<Animator>(Ui + "/BuildMode4/SharePicture").GetBool("IsOpen"));
            Assert.False(Game.Find(Ui + "/WaterMark").activeSelf);
            // Another share lets the first preview's screen-sized picture go.
            Texture2D shown = Game.Get<Image>(Ui + "/BuildMode4/SharePicture/Photo/Image1").sprite.texture;
            Game.Run("call " + Cam + " ModelMenagerSD GetCurrentScreen");
            // Unity's == returns true for a destroyed object, so a null result here means the
            // first preview texture was destroyed.
            Assert.True(shown == null);

            // Going back undoes the showcase: the stand is white again, the glow is off and the
            // four pieces show.
            Game.Run("call " + Ui + " MenuManager BackButtonClicked", "frames 90");
            Assert.Equal(Color.white, stand.GetColor("_Color"));
            Assert.False(Game.Get<MeshRenderer>("Glow").enabled);
            Assert.Equal(4, Shown().Length);
        }

        [Fact]
        public void BackToTheDressDesignerKeepsTheShoesBothWays()
        {
            ToShoes();
            Show("BuildMode2");
            Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts frontShoes");
            // Part 32 and a ribbon, which appears as Bow_0, make a design that is easy to spot
            // after each scene switch.
            Click(Parts, 1);
            Show("BuildMode3.5");
            Game.Run("call " + Cam + " AccessoriesMenager DisableAccessoriesSelection false");
            Place("ribbons", "Ribbons_1");
            string[] shoes = Shown();
            // Two round trips check that both directions keep the design each time, not only on
            // the first visit.
            for (int trip = 0; trip < 2; trip++)
            {
                Game.Run("call " + Cam + " ModelMenagerSD SaveDesignAndGoBack");
                // Saving shows the loading panel before the dress designer loads.
                Assert.True(Game.Find(Ui + "/LoadingLevelBack").activeSelf);
                Game.Run("call " + Cam + " ModelMenagerSD ReturnToDressDesigner", "frames 60");
                Assert.Equal("Main scene", SceneManager.GetActiveScene().name);
                Assert.Contains("SelectModels", Player.Program.OpenMenus());
                // The dress designer's preview shoes show the same pieces and the one bow.
                Assert.Equal(shoes, Shown("3dScene/Shoes/RotationHolder/Shoes"));
                Assert.Equal(new[] { "Bow_0" }, Game.Find("3dScene/Shoes/RotationHolder/Decorations/Created").transform.Cast<Transform>().Select(t => t.name));
                Game.Run("call ScriptsHolder MenuMenager ShowShoeDesignerScene", "call ScriptsHolder MenuMenager LoadScene 2");
                // Back in the shoe designer, BuildMode2 is open again with the same pieces and the
                // bow.
                Assert.Contains("BuildMode2", Player.Program.OpenMenus());
                Assert.Equal(shoes, Shown());
                Assert.Equal(new[] { "Bow_0" }, Created.Cast<Transform>().Select(t => t.name));
            }
        }

        [Fact]
        public void DesignSavedWithTheDressLoadsInTheShoeDesigner()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // A culture whose time separator is '.': the saved-designs index must still read back.
            CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
            // The culture is put back in the finally block even if an assertion fails.
            try
            {
                ToShoes();
                Show("BuildMode2");
                Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts backShoes");
                Click(Parts, 1);
                Game.Run("call " + Cam + " ModelMenagerSD ReturnToDressDesigner", "frames 60", "call ScriptsHolder ModelMenager SaveCurrentDesign");
                // Saving from the dress designer writes the first design file in the data folder.
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SAVED_DESIGNS_NEW", "SD_1.xml")));
                Game.Run("call ScriptsHolder MenuMenager LoadScene 2");
                Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts backShoes");
                // Entry 0 changes the back upper to id 41 before loading, so the load below must
                // change it.
                Click(Parts, 0);
                Assert.Equal(41, Current.backShoe.id);
                Show("Load");
                Game.Run("call " + Cam + " ModelMenagerSD RefreshLoad");
                // The saved date parses back as today under the fi-FI culture.
                Assert.Equal(DateTime.Now.Date, GlobalVariablesSD.listSaveItemSD.Single().date.Date);
                // Loading the first saved design restores back upper 42 and its piece, with no
                // showcase copy shown.
                Game.Run("call " + Ui + "/Load/GRID/VerticalGrid/LoadHolder/Image/Panel/Panel/Button_1 ScrollItem OnScrollItemClick");
                Assert.Equal(42, Current.backShoe.id);
                Assert.Contains("Back2HighHeelsBack1", Shown());
                Assert.Empty(Shown("ShoeStandScene/RotationHolder/ShoesLeftCopy"));
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void SavedDecorationsComeBackOnceAndLeaveWithTheirPart()
        {
            ToShoes();
            Show("BuildMode3.5");
            Game.Run("call " + Cam + " AccessoriesMenager DisableAccessoriesSelection false");
            Place("ribbons", "Ribbons_1");
            // The dress designer's load entry for the first saved design.
            const string Load = "call Canvas/Load/Panel/Holder/ScrollRect/Content/Button_1 ScrollItemD OnLoadClick";
            Game.Run("call " + Cam + " ModelMenagerSD ReturnToDressDesigner", "frames 60", "call ScriptsHolder ModelMenager SaveCurrentDesign",
                "call ScriptsHolder MenuMenager ShowMenu Canvas/Load", "call ScriptsHolder ScrollManagerD RefreshLoad", Load);
            Transform preview = Game.Find("3dScene/Shoes/RotationHolder/Decorations/Created").transform;
            // Loading in the dress designer shows the single saved decoration on the preview
            // shoes. ResetSelection removes it.
            Assert.Equal(1, preview.childCount);
            Game.Run("call ScriptsHolder ModelMenager ResetSelection");
            Assert.Equal(0, preview.childCount);

            Game.Run(Load, "call ScriptsHolder MenuMenager ShowShoeDesignerScene", "call ScriptsHolder MenuMenager LoadScene 2");
            // Loading again and entering the shoe designer shows the decoration once, not twice.
            Assert.Equal(1, Created.childCount);
            Show("BuildMode2");
            Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts frontShoes");
            // Changing the front upper removes the decoration that sat on it.
            Click(Parts, 1);
            Assert.Equal(0, Created.childCount);
        }

        [Fact]
        public void CoinsStartAt1000AndOffersPayOnResumeWhileUnlockAllStaysUnpaid()
        {
            ToShoes();
            Assert.Equal("1000", Money);
            Show("InAppAndroid");
            Game.Run("call " + Cam + " GiftLogic VisitPage true");
            Assert.False(Game.Find(Ui + "/InAppAndroid/Background/MenuHolder/MenuGrid/VisitPageButton").activeSelf);
            // A pause and resume after the page visit pays 50 coins: 1000 becomes 1050.
            EngineHost.SendApplicationPause(true);
            EngineHost.SendApplicationPause(false);
            Assert.Equal("1050", Money);
            Game.Run("call " + Cam + " GiftLogic DownloadInstall");
            // Two resumes after the install offer pay 100 only once, so 1050 becomes 1150, and
            // 1150 is also stored in "myMoney".
            EngineHost.SendApplicationPause(false);
            EngineHost.SendApplicationPause(false);
            Assert.Equal("1150", Money);
            Assert.Equal(1150, PlayerPrefs.GetInt("myMoney"));

            Game.Run("call " + Ui + " MenuManager ShowAlert 6");
            Assert.Equal("DO YOU WANT TO UNLOCK ALL?", Message);
            // The unlock-all request is only logged. unlockAll stays false and the locked sole's
            // price is still shown.
            Game.Run("call " + Ui + " MenuManager AlertClickOk true");
            Assert.Contains("ZenvirixInAppBinding: sendMessage unlockAll", Game.Log);
            Assert.False(GlobalVariablesSD.unlockAll);
            Show("BuildMode2");
            Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts frontSoles");
            Assert.True(Game.Find(Parts).transform.GetChild(2).Find("Price").gameObject.activeSelf);
        }

        [Fact]
        public void DailyGiftIsDueADayAfterTheLastOne()
        {
            // The last gift stored two days back, in the current culture's date format, makes the
            // gift due on resume.
            ToShoes(() => PlayerPrefs.SetString("lastDailyRewards", DateTime.Now.AddDays(-2).ToString()));
            EngineHost.SendApplicationPause(false);
            Game.Run("frames 5");
            Assert.Contains("Show daily", Game.Log);

            // A fresh start with no stored gift date shows no gift. The remaining time is logged
            // as 86400 or 86401 seconds, one day.
            ToShoes();
            EngineHost.SendApplicationPause(false);
            Game.Run("frames 5");
            Assert.DoesNotContain("Show daily", Game.Log);
            Assert.Matches("remainingSec 864(00|01)", Game.Log);
        }

        [Fact]
        public void MenusGoBackInOrderAndTheModelTurns()
        {
            ToShoes(() => PlayerPrefs.SetString("choosenLanguage", "Germany"));
            // Menus are opened in this order, so going back has to follow it in reverse.
            foreach (string m in new[] { "BuildMode1", "BuildMode1.5", "BuildMode2", "BuildMode3.5", "BuildMode3", "BuildMode4" }) Show(m);
            var back = new List<string>();
            for (int i = 0; i < 5; i++)
            {
                // The third step uses Escape, and the others use the back button. Each step must
                // leave exactly one menu open.
                if (i == 2) Game.Run("key Escape"); else Game.Run("call " + Ui + " MenuManager BackButtonClicked");
                back.Add(Player.Program.OpenMenus().Single());
            }
            Assert.Equal(new[] { "BuildMode3", "BuildMode3.5", "BuildMode2", "BuildMode1.5", "BuildMode1" }, back);

            Game.Run("call " + Ui + " MenuManager ShowAlert 3");
            // With German stored before the start, alert 3 and the popup come up in German.
            Assert.Equal("ALLE DEKORATIONEN ENTFERNEN?", Message);
            Game.Run("call " + Ui + " MenuManager AlertClickOk false");
            Assert.Equal(new[] { "BuildMode1" }, Player.Program.OpenMenus());
            Game.Run("call " + Ui + " MenuManager ShowMessageOnPopup 1");
            Assert.Equal("ANMELDUNG ERFOLGREICH", Game.Get<Text>(Ui + "/Popup/Panel/Message").text);
            Assert.True(Game.Get<Animator>(Ui + "/Popup").GetBool("IsOpen"));
            // 200 frames are enough for the popup to close by itself.
            Game.Run("frames 200");
            Assert.False(Game.Get<Animator>(Ui + "/Popup").GetBool("IsOpen"));

            Transform holder = Game.Find("ShoeStandScene/HolderCamera").transform, rotation = Game.Find("ShoeStandScene/RotationHolder").transform;
            Vector3 p = OnScreen(Piece);
            // Dragging 100 px up from the piece tilts the camera holder past 25 degrees.
            Game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {2}", p.x, p.y, p.y - 100));
            Assert.True(holder.eulerAngles.x > 25f);
            // A slow drag (7 px a frame, past the height step but not the width step) tilts by its length once.
            float tilt = holder.eulerAngles.x;
            p = OnScreen(Piece);
            Game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {2}", p.x, p.y, p.y - 70));
            // The tilt is 90 × 0.002 × 70 divided by the camera aspect. At an aspect of 16/9 that
            // is 12.6 / 1.778, about 7.09 degrees.
            Assert.Equal(tilt + 90f * 0.002f * 70f / Game.Get<Camera>(Cam).aspect, holder.eulerAngles.x, 2);
            p = OnScreen(Piece);
            // A 300 px horizontal drag turns the model. ResetRotateOfModel brings its yaw back to
            // 0.
            Game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", p.x, p.y, p.x + 300));
            Assert.NotEqual(0f, rotation.eulerAngles.y);
            Game.Run("call ShoeStandScene/RotationHolder RotationOfModel ResetRotateOfModel");
            Assert.Equal(0f, rotation.eulerAngles.y);

            // With the model focus on, the camera zooms in on the part whose list is open.
            Show("BuildMode2");
            Game.Run("call " + Cam + " ModelMenagerSD RefreshScrollHolderForParts backShoes", "call " + Cam + " AccessoriesMenager SetModelFocus true",
                "call " + Cam + " AccessoriesMenager Zoom true", "frames 120");
            Transform cam = Game.Find(Cam).transform;
            // The zoom aims 0.1 above the back upper's centre. The camera must face that point
            // within 0.2 degrees.
            Vector3 focus = Game.Get<ShoeDesigner.AccessoriesMenager>(Cam).centarOfBackShoe.transform.position + new Vector3(0f, 0.1f, 0f);
            Assert.True(Vector3.Angle(cam.forward, focus - cam.position) < 0.2f);
        }

        [Fact]
        public void AuthoringToolsAddColourPairsAndMaterials()
        {
            // The tools write the catalogue that the game loads; the shipped one is put back afterwards.
            string xml = Path.Combine(Application.dataPath, "Resources/ShoeDesigner/XML"), colours = File.ReadAllText(Path.Combine(xml, "SavedColors.xml")),
                materials = File.ReadAllText(Path.Combine(xml, "SavedMaterials.xml"));
            try
            {
                ToShoes();
                Show("BuildMode3");
                ShoeDesigner.MaterialMenager tools = Game.Get<ShoeDesigner.MaterialMenager>(Cam);
                // A pair from the sole's colours (MenuManager.typeOfShoe), saved twice: the second price holds.
                tools.soleWinMat.SetColor("_Color1", Color.red);
                tools.soleWinMat.SetColor("_Color2", Color.green);
                Game.Run("call " + Cam + " MaterialMenager SetProcedularMaterial Metal", "call " + Ui + "/BuildMode3/ColPrice/Text Text set_text 12",
                    "call " + Cam + " MaterialMenager SaveColorCombination", "call " + Ui + "/BuildMode3/ColPrice/Text Text set_text 15", "call " + Cam + " MaterialMenager SaveColorCombination");
                MaterialColorCombination pair = GlobalVariablesSD.listOfColorCombinations.Last();
                // The newest pair holds red and green, in that order.
                Assert.Equal(new[] { Color.red, Color.green }, pair.colorCobinationIds.Select(id => GlobalVariablesSD.dicOfColors[id].color));
                Game.Run("call " + Cam + " MaterialMenager SetProcedularMaterial Outside");
                Game.Run("call " + Colors + "/DiffuseColor_" + pair.id + " ScrollItem OnScrollItemClick");
                // Applying the new pair to the outside zone puts red in _Color1.
                Assert.Equal(Color.red, tools.outsideWinMat.GetColor("_Color1"));

                // ReplaceColor on a swapped pair writes _Color1 to the colour shown first.
                Game.Run("call " + Colors + "/DiffuseColor_3 ScrollItem OnScrollItemClick", "call " + Colors + "/DiffuseColor_3 ScrollItem OnScrollItemClick");
                tools.outsideWinMat.SetColor("_Color1", Color.yellow);
                // After the swap, ReplaceColor stores the yellow _Color1 as colour 4. Colour 3
                // keeps its 20/255 grey, as checked after the restart.
                Game.Run("call " + Cam + " MaterialMenager ReplaceColor");

                // Saves the edited material at price 30 for the Outside type in the OtherParts
                // group. It then appears in the zone's list.
                Game.Run("call " + Ui + "/BuildMode3/MatPrice/Text Text set_text 30", "call " + Ui + "/BuildMode3/TypeOfShoe Text set_text Outside",
                    "call " + Ui + "/BuildMode3/GroupName Text set_text OtherParts", "call " + Cam + " MaterialMenager SaveChangedMaterial");
                SubstanceMaterial mat = GlobalVariablesSD.listOfAllMaterials.Last();
                Assert.Contains("Material_" + mat.id, Entries(Materials));

                // A model's slots of other materials, or none, keep them in their places.
                MeshRenderer piece = Piece.GetComponent<MeshRenderer>();
                Material lace = Player.Scenes.Mat("Lace");
                piece.sharedMaterials = new[] { tools.insideWinMat, lace, null, tools.soleWinMat };
                tools.SetMaterialRec(piece.transform.parent.gameObject);
                Assert.Equal(new[] { tools.insideWinMat, lace, null, tools.soleWinMat }, piece.sharedMaterials);

                // The next start loads what the tools wrote.
                ToShoes();
                // The restart reads the written XML: the pair's price is 15 from the second save,
                // and the material is listed at 30 with the same shininess.
                Assert.Equal(15, GlobalVariablesSD.dicOfColorCombinations[pair.id].price);
                Assert.Equal(Color.yellow, GlobalVariablesSD.dicOfColors[4].color);
                Assert.Equal(new Color(20f / 255, 20f / 255, 20f / 255, 1f), GlobalVariablesSD.dicOfColors[3].color);
                Assert.Equal(30, GlobalVariablesSD.listOfMaterialsForOtherParts.Single(m => m.id == mat.id).price);
                Assert.Equal(mat.shininess, GlobalVariablesSD.dicOfAllMaterials[mat.id].shininess, 3);
            }
            finally
            {
                // The shipped catalogue files are written back even when an assertion fails.
                File.WriteAllText(Path.Combine(xml, "SavedColors.xml"), colours);
                File.WriteAllText(Path.Combine(xml, "SavedMaterials.xml"), materials);
            }
        }
    }
}
