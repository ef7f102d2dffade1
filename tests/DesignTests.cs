/*
 * Drives the dress designer through a scripted game host and checks the shared GlobalVariables
 * state, scene objects and save files after each step. Every test starts from NewDesign and then
 * sends Game.Run command strings. Most commands call a named method on a component at a scene
 * path; others tap, drag or press a key. Pick clicks a thumbnail and lets frames pass. Items and
 * Pick read whatever thumbnails are active at that moment, so the strip must first be filled with
 * Refresh3DSrolls or Strip. The save tests read the SAVED_DESIGNS_NEW folder, so their file checks
 * depend on the saves made earlier in the same test.
 */
using System.IO;
using System.Linq;
using DressDesigner;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Designing, saving, loading and the trip to the shoe designer.</summary>
    public class DesignTests
    {
        /// <summary>
        /// Prefix for commands aimed at a component on the ScriptsHolder object; the component
        /// name, method name and an optional argument follow the trailing space.
        /// </summary>
        const string Scripts = "call ScriptsHolder ";
        /// <summary>
        /// Path of the Load menu's list content; each row under it is named Button_ plus its save's
        /// index, so the second save's row is Button_2.
        /// </summary>
        const string Rows = "Canvas/Load/Panel/Holder/ScrollRect/Content/";

        /// <summary>The main menu's "new design": SelectModels with the default dress.</summary>
        static void NewDesign()
        {
            // Game.Start runs first so each test begins from a fresh game; ResetSelection then
            // puts back the default parts, as the first test checks.
            Game.Start();
            Game.Run(Scripts + "MenuMenager ShowMenu Canvas/SelectModels", Scripts + "ModelMenager ResetSelection");
        }

        /// <summary>The thumbnails in the parts strip, in order.</summary>
        static ScrollItemD[] Items()
        {
            // Only active children are kept, so index i counts visible thumbnails only; the array
            // is rebuilt on every call and reflects the strip's current contents.
            return Game.Find("Canvas/ScrollMenu/ScrollRect/Viewport/Content").transform.Cast<Transform>()
                .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<ScrollItemD>()).ToArray();
        }

        /// <summary>A tap on thumbnail i (its button calls OnScrollItemClick).</summary>
        static void Pick(int i)
        {
            Items()[i].OnScrollItemClick();
            // The 30 frames let work that follows the click finish before the caller asserts.
            EngineHost.RunFrames(30);
        }

        /// <summary>
        /// Refills the parts strip for the named slot, such as Pattern, Detail or a colour channel
        /// like RedColor, so that a following Pick chooses from that list.
        /// </summary>
        static void Strip(string part) { Game.Run(Scripts + "ScrollManagerD RefreshScroll " + part); }

        /// <summary>
        /// part is a category and a model name, such as DressTops/Top1; the model counts as shown
        /// when its renderer is enabled.
        /// </summary>
        static bool Shown(string part) { return Game.Get<SkinnedMeshRenderer>("3dScene/Model/RotationHolder/" + part).enabled; }

        static string SaveFolder { get { return Path.Combine(Application.persistentDataPath, "SAVED_DESIGNS_NEW"); } }

        [Fact]
        public void NewDesignPutsBackTheDefaultPartsInTheStartMaterial()
        {
            // The test changes the top's red colour and then switches to Top3 before resetting, so
            // the reset has to undo both a material change and a model change.
            NewDesign();
            Game.Run(Scripts + "ModelMenager Refresh3DSrolls DressTops");
            Strip("RedColor");
            Pick(1);
            Game.Run(Scripts + "ModelMenager Refresh3DSrolls DressTops");
            Pick(2);
            Game.Run(Scripts + "ModelMenager ResetSelection");

            Dress d = GlobalVariables.dress;
            // These are the top, the bottom, the belt and both sleeves, and each one must be back
            // on its first model.
            DressParts[] parts = { d.dressTop, d.dressBottom, d.belt, d.sleeveLeft, d.sleeveRight };
            Assert.Equal(new[] { "Top1", "Bottom1", "Belt1", "SleeveLeft1", "SleeveRight1" }, parts.Select(p => p.name));
            Assert.False(Shown("DressTops/Top3"));
            foreach (DressParts p in parts)
            {
                Assert.True(p.refToModel.GetComponent<SkinnedMeshRenderer>().enabled);
                // The pattern, the detail map and the colour must all match the start ids held in
                // GlobalVariables.
                Assert.Equal(GlobalVariables.startPatternId, p.refToDressMat.id);
                Assert.Equal(GlobalVariables.startDetailMaterial, p.refToDressMat.detailMap.id);
                Assert.True(p.refToMaterial.color == GlobalVariables.listOfColors[GlobalVariables.startColorId].color);
            }
            // No part is taken as shown any more: the last one is chosen again.
            Game.Run("tap 960 540");
            Assert.Equal("DressTops", GlobalVariables.typeOfDressPart);
        }

        [Fact]
        public void TappingTheDressOrItsMapChoosesThePartToEdit()
        {
            NewDesign();
            Transform camera = Game.Find("3dScene/CameraHolder/3DCamera").transform;
            // A turn that ends on the dress is no tap; a tap may shake by a few pixels.
            Game.Run("drag 500 540 960 540");
            Assert.Equal("Center", GlobalVariables.typeOfDressPart);
            Assert.False(Game.Get<CameraMenager>("ScriptsHolder").moveIn);
            // This drag moves only 3 by 1 pixels, so it counts as a tap at the centre of the dress
            // and chooses the top.
            Game.Run("drag 960 540 963 541");
            Assert.Equal("DressTops", GlobalVariables.typeOfDressPart);
            Assert.True(Game.Get<CameraMenager>("ScriptsHolder").moveIn);
            // The camera must end within 0.1 units of the top's preset position.
            Assert.True(Vector3.Distance(camera.localPosition, GlobalVariables.dressTopPosition) < 0.1f);
            // The strip now holds one thumbnail for each entry in listOfDressTops.
            Assert.Equal(GlobalVariables.listOfDressTops.Count, Items().Length);
            Assert.True(Game.Get<Image>("Canvas/SelectModels/DressMap/Holder/DressTops/Selected").enabled);
            // Save, Share, Reset, Copy and the rotate arrows are for the whole dress: hidden while the camera is in.
            Assert.False(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu/SaveDesignHolder/SaveDesignBtn").activeSelf);
            Assert.False(Game.Find("3dScene/Model/ArrowsForRotate").activeSelf);

            Game.Run(Scripts + "ModelMenager Refresh3DSrolls DressLeftSleeves");
            Assert.Equal("DressLeftSleeves", GlobalVariables.typeOfDressPart);
            // The sleeve thumbnails come from the worn top's own listLeftSleeves, in order, so the
            // strip depends on which top is on.
            Assert.Equal(GlobalVariables.dress.dressTop.listLeftSleeves, Items().Select(i => i.GetComponent<LazyLoadManager>().leftSleeve));
            Assert.False(Game.Get<Image>("Canvas/SelectModels/DressMap/Holder/DressTops/Selected").enabled);
            Assert.True(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu/MatchSleeves").activeSelf);
            // Escape moves the camera out, which brings back the buttons that act on the whole
            // dress.
            Game.Run("key Escape");
            Assert.True(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu/SaveDesignHolder/SaveDesignBtn").activeSelf);
            Assert.True(Game.Find("3dScene/Model/ArrowsForRotate").activeSelf);
            // Settings opened and closed with the camera out: the last part is chosen again.
            Game.Run(Scripts + "MenuMenager ShowMenu Canvas/GameSettings", Scripts + "MenuMenager BackToLastMenu", Scripts + "ModelMenager Refresh3DSrolls DressLeftSleeves");
            Assert.True(Game.Get<CameraMenager>("ScriptsHolder").moveIn);
        }

        [Fact]
        public void PickingAThumbnailPutsThatPartOn()
        {
            NewDesign();
            // expected[i] is the last thumbnail of categories[i]; the top comes last, so both
            // sleeves are put on before Top3 hides them.
            string[] expected = { "Bottom2", "Belt2", "SleeveLeft2", "SleeveRight2", "Top3" };
            string[] categories = { "DressBottoms", "DressBelts", "DressLeftSleeves", "DressRightSleeves", "DressTops" };
            for (int i = 0; i < categories.Length; i++)
            {
                Game.Run(Scripts + "ModelMenager Refresh3DSrolls " + categories[i]);
                // The part worn before the pick is kept so that its renderer can be checked as
                // turned off afterwards.
                DressParts old = GlobalVariables.dress.GetPartOfDress(categories[i]);
                Pick(Items().Length - 1);
                Assert.Equal(expected[i], GlobalVariables.dress.GetPartOfDress(categories[i]).name);
                Assert.True(Shown(categories[i] + "/" + expected[i]));
                Assert.False(old.refToModel.GetComponent<SkinnedMeshRenderer>().enabled);
            }
            // Top3 has no sleeves.
            Assert.False(Shown("DressLeftSleeves/SleeveLeft2"));
            Assert.False(Shown("DressRightSleeves/SleeveRight2"));
        }

        [Fact]
        public void PatternColoursAndDetailOfAPartAreEditedAndItsTexturesRebuilt()
        {
            NewDesign();
            Game.Run(Scripts + "ModelMenager Refresh3DSrolls DressTops", Scripts + "MenuMenager ShowMenu Canvas/EditMaterialDress",
                Scripts + "MenuMenager SetBackMenuForTutorial");
            Strip("Pattern");
            // Pattern thumbnail 2 has three colours, so a third colour button appears.
            Pick(2);
            Pattern p = GlobalVariables.dress.dressTop.refToDressMat;
            Material m = GlobalVariables.dress.dressTop.refToMaterial;
            Assert.Equal(3, p.numOfColors);
            Assert.True(Game.Find("Canvas/EditMaterialDress/Holder/ButtonsHolder/Color3").activeSelf);

            string[] slots = { "RedColor", "GreenColor", "BlueColor" };
            for (int i = 0; i < slots.Length; i++)
            {
                Strip(slots[i]);
                // Slot i gets thumbnail i+1, so the three colour ids end up as 1, 2 and 3.
                Pick(i + 1);
            }
            Assert.Equal(new[] { 1, 2, 3 }, new[] { p.color1.id, p.color2.id, p.color3.id });
            Assert.True(Game.Get<Image>("Canvas/EditMaterialDress/Holder/ButtonsHolder/Color2/ImageMask/Image").color == p.color2.color);
            // The generated diffuse starts from the first colour.
            Color pixel = (m.GetTexture("_MainTex") as Texture2D).GetPixels()[0];
            // The summed difference between the first pixel's RGB and the first colour must stay
            // under 0.02.
            Assert.True(Mathf.Abs(pixel.r - p.color1.color.r) + Mathf.Abs(pixel.g - p.color1.color.g) + Mathf.Abs(pixel.b - p.color1.color.b) < 0.02f);

            Strip("Detail");
            Pick(1);
            Assert.Equal(1, p.detailMap.id);
            // Detail 1 copies the map's smoothness into _Glossiness and its detailNormalMapTile
            // into the x tiling of _DetailNormal.
            Assert.Equal(p.detailMap.smoothness, m.GetFloat("_Glossiness"));
            Assert.Equal(p.detailMap.detailNormalMapTile, m.GetTextureScale("_DetailNormal").x);
        }

        [Fact]
        public void TheTileSliderRetilesAManyColouredPattern()
        {
            NewDesign();
            Game.Run(Scripts + "ModelMenager Refresh3DSrolls DressTops", Scripts + "MenuMenager ShowMenu Canvas/EditMaterialDress",
                Scripts + "MenuMenager SetBackMenuForTutorial");
            Strip("Pattern");
            Pick(1);
            Animator tiles = Game.Get<Animator>("Canvas/EditMaterialDress");
            // Picking pattern 1 sets MoveLeft on the editor's animator; picking pattern 0 at the
            // end clears it again.
            Assert.True(tiles.GetBool("MoveLeft"));

            // Setting the slider's value in code raises its change event; after 30 frames the
            // pattern's currentTile reads 3.
            Game.Get<Slider>("Canvas/EditMaterialDress/Holder/Slider").value = 3;
            EngineHost.RunFrames(30);
            Pattern p = GlobalVariables.dress.dressTop.refToDressMat;
            Assert.Equal(3, p.currentTile);

            Pick(0);
            Assert.False(tiles.GetBool("MoveLeft"));
        }

        [Fact]
        public void SavingWritesTheDressTheShoesAndAThumbnail()
        {
            NewDesign();
            Game.Run(Scripts + "ModelMenager SaveCurrentDesign");
            SaveItem save = Assert.Single(GlobalVariables.listSaveItem);
            // The first save gets indexName 1, and its dress file is named _1.xml to match.
            Assert.Equal(1, save.indexName);
            Assert.True(File.Exists(Path.Combine(SaveFolder, "_1.xml")));
            Assert.True(File.Exists(Path.Combine(SaveFolder, save.nameOfShoeDesign + ".xml")));
            // LoadImage replaces the 2 by 2 placeholder size with the PNG's own, which must be 128
            // wide and 256 high.
            Texture2D thumb = new Texture2D(2, 2);
            thumb.LoadImage(File.ReadAllBytes(Path.Combine(SaveFolder, "thumbnails", "_1.png")));
            Assert.Equal(new[] { 128, 256 }, new[] { thumb.width, thumb.height });
            Assert.Equal("SAVED DESIGN", Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
        }

        [Fact]
        public void SavedDesignsAreListedLoadedAndDeleted()
        {
            NewDesign();
            // The default dress is saved first, then Top3 is picked and saved, so rows 1 and 2
            // hold different tops.
            Game.Run(Scripts + "ModelMenager SaveCurrentDesign", Scripts + "MenuMenager ShowMenu Canvas/SelectModels",
                Scripts + "ModelMenager Refresh3DSrolls DressTops");
            Pick(2);
            Game.Run(Scripts + "ModelMenager SaveCurrentDesign", Scripts + "MenuMenager ShowMenu Canvas/Load", Scripts + "ScrollManagerD RefreshLoad");
            Assert.True(Game.Find(Rows + "Button_1").activeSelf);
            // A sprite on row 2's image shows that its thumbnail was loaded.
            Assert.NotNull(Game.Get<Image>(Rows + "Button_2/Holder/Images/Image").sprite);

            Game.Run("call " + Rows + "Button_1 ScrollItemD OnLoadClick");
            Assert.Equal("Top1", GlobalVariables.dress.dressTop.name);
            Assert.True(Shown("DressTops/Top1"));
            Assert.False(Shown("DressTops/Top3"));
            // After loading, a tap at the centre of the dress still chooses the top.
            Game.Run(Scripts + "MenuMenager ShowMenu Canvas/SelectModels", "tap 960 540");
            Assert.Equal("DressTops", GlobalVariables.typeOfDressPart);

            Game.Run("call " + Rows + "Button_2 ScrollItemD RemoveSavedDesign");
            Assert.Equal(1, Assert.Single(GlobalVariables.listSaveItem).indexName);
            // Game.Find throws ArgumentException when no object exists at the path, which shows
            // the row is gone.
            Assert.Throws<System.ArgumentException>(() => Game.Find(Rows + "Button_2"));
            // Ordinal sorting puts capitals before the underscore, which gives SD_1, StartSave,
            // StartSaveSD and then _1. Save 2's dress and shoe files must both be gone.
            Assert.Equal(new[] { "SD_1.xml", "StartSave.xml", "StartSaveSD.xml", "_1.xml" }, Directory.GetFiles(SaveFolder).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));
            Assert.DoesNotContain(ShoeDesigner.GlobalVariablesSD.listSaveItemSD, s => s.indexName == 2);
            // The shoe designer's save list loses index 2 both in memory and in its saved XML.
            Assert.DoesNotContain("indexName=\"2\"", File.ReadAllText(Path.Combine(SaveFolder, "StartSaveSD.xml")));
        }

        [Fact]
        public void SavesOutliveARestartAndKeepTheirDesignAndIds()
        {
            NewDesign();
            Game.Run(Scripts + "ModelMenager Refresh3DSrolls DressTops");
            Pick(1);
            Strip("RedColor");
            Pick(2);
            // The top is Top2 with colour 2, and it is saved twice, as saves 1 and 2; save 2 is
            // then removed before the restart.
            Game.Run(Scripts + "ModelMenager SaveCurrentDesign", Scripts + "ModelMenager SaveCurrentDesign",
                Scripts + "MenuMenager ShowMenu Canvas/Load", Scripts + "ScrollManagerD RefreshLoad", "call " + Rows + "Button_2 ScrollItemD RemoveSavedDesign");

            // Reloading scene 0 and running 120 frames restarts the game, so save 1 must be read
            // back from disk.
            EngineHost.LoadScene(0);
            EngineHost.RunFrames(120);
            Game.Run(Scripts + "MenuMenager ShowMenu Canvas/Load", Scripts + "ScrollManagerD RefreshLoad", "call " + Rows + "Button_1 ScrollItemD OnLoadClick");
            Assert.Equal("Top2", GlobalVariables.dress.dressTop.name);
            Assert.Equal(2, GlobalVariables.dress.dressTop.refToDressMat.color1.id);
            Assert.True(Shown("DressTops/Top2"));

            Game.Run(Scripts + "ModelMenager SaveCurrentDesign");
            // The new save takes index 3, not the freed 2, so indexes are not reused.
            Assert.Equal(new[] { 1, 3 }, GlobalVariables.listSaveItem.Select(s => s.indexName));
        }

        [Fact]
        public void ComingBackFromTheShoeDesignerRestoresTheDress()
        {
            NewDesign();
            Game.Run(Scripts + "ModelMenager Refresh3DSrolls DressTops");
            Pick(1);
            Strip("RedColor");
            Pick(2);
            // The shoe scene's camera object calls ReturnToDressDesigner, and 90 frames let the
            // main scene load.
            Game.Run(Scripts + "MenuMenager ShowShoeDesignerScene", Scripts + "MenuMenager LoadScene 2",
                "call ShoeStandScene/HolderCamera/SceneCamera ShoeDesigner.ModelMenagerSD ReturnToDressDesigner", "frames 90");

            Assert.Equal("Main scene", SceneManager.GetActiveScene().name);
            Assert.Contains("SelectModels", Player.Program.OpenMenus());
            DressTop top = GlobalVariables.dress.dressTop;
            // The worn top must be the very catalogue object under key "1", which shows as Top2.
            Assert.Same(GlobalVariables.dicOfDressTops["1"], top);
            Assert.True(Shown("DressTops/Top2"));
            Assert.False(Shown("DressTops/Top1"));
            Assert.True(top.refToMaterial.color == GlobalVariables.listOfColors[2].color);
        }

        [Fact]
        public void TheShoeButtonOpensTheShoeDesigner()
        {
            NewDesign();
            Game.Run(Scripts + "MenuMenager ShowShoeDesignerScene");
            // The loading screen appears first; LoadScene 2 then opens the shoe designer's menu
            // scene.
            Assert.True(Game.Find("Canvas/LoadingLevelNext").activeSelf);
            Game.Run(Scripts + "MenuMenager LoadScene 2");
            Assert.Equal("MainMenuSD", SceneManager.GetActiveScene().name);
        }
    }
}
