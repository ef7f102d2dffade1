/*
 * Drives the dress designer end to end through a scripted host: Game.Start, then Game.Run with
 * text commands that call a component method by object path, tap, drag, press a key or run frames,
 * after which the tests read GlobalVariables and scene objects to check placing, selecting,
 * editing, undoing, overlaps, materials, sleeve matching and pattern copying. The helpers build on
 * each other: StartOn opens a new design on a part, Pick lists a scroll and clicks one thumbnail,
 * and Place picks then taps a screen point, returning whatever accessory the game then has
 * selected. Registered bundles the four places a placed accessory must be recorded, while OnScreen
 * and Model let checks compare screen positions and read the turned and scaled mesh. Each test
 * begins with Game.Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DressDesigner;
using Xunit;

namespace Tests
{
    public class AccessoriesTests
    {
        /// <summary>
        /// Its children are the thumbnails of the listed scroll; Pick takes child i + 1 for
        /// thumbnail i, so the first child is not counted as a thumbnail.
        /// </summary>
        const string Content = "Canvas/ScrollMenu/ScrollRect/Viewport/Content";
        /// <summary>
        /// Ends in a slash so a control name such as MeasureRotate is appended directly to form the
        /// full path.
        /// </summary>
        const string Tools = "Canvas/EditAccessories/Controls/EditAccessories/";

        /// <summary>A new design with the camera moved in on the part (the top by a tap on the dress).</summary>
        static void StartOn(string part)
        {
            Game.Start();
            // With the stub's fixed 1920 by 1080 screen, tap 960 540 hits the centre, where the
            // dress top lies; other parts are opened by listing the scroll named after them. The
            // frames runs give the scene 30 frames before the next step.
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/SelectModels", "call ScriptsHolder ModelMenager ResetSelection", "frames 30",
                part == "DressTops" ? "tap 960 540" : "call ScriptsHolder ScrollManagerD RefreshScroll " + part, "frames 30");
        }

        /// <summary>Lists a scroll (Ribbons, Rhinestones, Pattern, RedColor…) and clicks its thumbnail i.</summary>
        static void Pick(string scroll, int i)
        {
            // The scroll is listed first so Content holds its thumbnails; the click is then made
            // by calling the item's handler, not by a tap.
            Game.Run("call ScriptsHolder ScrollManagerD RefreshScroll " + scroll);
            Game.Find(Content).transform.GetChild(i + 1).GetComponent<ScrollItemD>().OnScrollItemClick();
            Game.Run("frames 30");
        }

        static Accessories Place(string type, int i, float x, float y)
        {
            Pick(type, i);
            // InvariantCulture keeps fractional coordinates written with a dot whatever the
            // machine's culture, for example 1000.5 rather than 1000,5.
            Game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", x, y));
            // The later tests assert that placing selects the new accessory, which is what makes
            // this the accessory just placed.
            return GlobalVariables.currentAccessories;
        }

        /// <summary>
        /// Used both to aim taps at parts and to check where a dragged accessory ended up on
        /// screen.
        /// </summary>
        static Vector3 OnScreen(Vector3 world) { return Game.Get<Camera>("3dScene/CameraHolder/3DCamera").WorldToScreenPoint(world); }

        /// <summary>
        /// Aims at the centre of the part's collider bounds.
        /// </summary>
        static Vector3 OnScreen(DressParts part) { return OnScreen(part.refToModel.GetComponent<Collider>().bounds.center); }

        /// <summary>
        /// Rotation and scale are read from this child, while position is read from refToModel
        /// itself.
        /// </summary>
        static Transform Model(Accessories acc) { return acc.refToModel.transform.Find("Model"); }

        /// <summary>
        /// A placed accessory counts as registered only when all four hold: parented under the
        /// part's model, in the part's list, in the dress's list and in the dress's dictionary
        /// under its model's name.
        /// </summary>
        static void Registered(Accessories acc, DressParts part)
        {
            Assert.Same(part.refToModel.transform, acc.refToModel.transform.parent);
            Assert.Contains(acc, part.listOfAccessories);
            Assert.Contains(acc, GlobalVariables.dress.lisOfAccessories);
            Assert.Same(acc, GlobalVariables.dress.dicOfAccessories[acc.refToModel.name]);
        }

        [Fact]
        public void PlacedAccessoriesSurviveSaveLoadAndTheShoeDesigner()
        {
            StartOn("DressTops");
            Accessories ribbon = Place("Ribbons", 0, 960, 540);
            // Placing opens the accessory editor.
            Assert.Contains("EditAccessories", Player.Program.OpenMenus());
            Registered(ribbon, GlobalVariables.dress.dressTop);
            Vector3 ribbonAt = ribbon.refToModel.transform.localPosition;
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/AddAccessories");
            // A second accessory, tapped 140 pixels right and 60 up from the first, still on the
            // top.
            Accessories stone = Place("Rhinestones", 1, 1100, 600);
            Registered(stone, GlobalVariables.dress.dressTop);
            Vector3 stoneAt = stone.refToModel.transform.localPosition;

            // Saving and resetting must leave the dress with no accessories, so the load below is
            // what brings both back.
            Game.Run("call ScriptsHolder AccessoriesMenager FinishEditingAccessories", "key Escape", "call ScriptsHolder ModelMenager SaveCurrentDesign",
                "call ScriptsHolder ModelMenager ResetSelection");
            Assert.Empty(GlobalVariables.dress.lisOfAccessories);
            // Loads the first saved design through the handler of its Button_1 item.
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/Load", "call ScriptsHolder ScrollManagerD RefreshLoad",
                "call Canvas/Load/Panel/Holder/ScrollRect/Content/Button_1 ScrollItemD OnLoadClick");
            Restored();

            // A trip to the shoe designer scene and back must also keep both accessories.
            Game.Run("call ScriptsHolder MenuMenager ShowShoeDesignerScene", "call ScriptsHolder MenuMenager LoadScene 2", "frames 30");
            Assert.Equal("MainMenuSD", SceneManager.GetActiveScene().name);
            Game.Run("call ShoeStandScene/HolderCamera/SceneCamera ModelMenagerSD ReturnToDressDesigner", "frames 120");
            Assert.Equal("Main scene", SceneManager.GetActiveScene().name);
            Restored();

            // A local function, callable above its declaration; it captures ribbonAt and stoneAt,
            // so after load and after the return both are checked in placement order, ribbon first
            // with id 0 and rhinestone second with id 1 as picked, within 1e-4 of their placed
            // positions.
            void Restored()
            {
                Accessories[] all = GlobalVariables.dress.dressTop.listOfAccessories.ToArray();
                Assert.Equal(2, all.Length);
                Assert.Equal(new[] { false, true }, all.Select(a => a.isRhinestone));
                Assert.Equal(new[] { 0, 1 }, all.Select(a => a.id));
                foreach (Accessories a in all) Registered(a, GlobalVariables.dress.dressTop);
                Assert.True(Vector3.Distance(ribbonAt, all[0].refToModel.transform.localPosition) < 1e-4f);
                Assert.True(Vector3.Distance(stoneAt, all[1].refToModel.transform.localPosition) < 1e-4f);
            }
        }

        [Fact]
        public void PlacedAccessoryIsSelectedMovedTurnedScaledSteppedUndoneAndDeleted()
        {
            StartOn("DressTops");
            Accessories a = Place("Ribbons", 0, 960, 540);
            // Kept to check that undo returns here.
            Vector3 placed = a.refToModel.transform.localPosition;
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/AddAccessories");
            Accessories b = Place("Ribbons", 1, 1160, 540);
            Assert.Same(b, GlobalVariables.currentAccessories);
            // With two accessories the NextAccessories button is shown; after the delete below it
            // must be hidden.
            Assert.True(Game.Find("Canvas/EditAccessories/Controls/MoveControls/NextAccessories").activeSelf);
            // An undo right after placing, with one record, ends where it was placed.
            Game.Run("call ScriptsHolder AccessoriesMenager UndoAccessories", "frames 10");
            Assert.False(b.stopMove);

            // A tap on the first accessory selects it; Next and Previous then step between the
            // two.
            Game.Run("tap 960 540");
            Assert.Same(a, GlobalVariables.currentAccessories);
            Game.Run("call ScriptsHolder AccessoriesMenager NextAccessories");
            Assert.Same(b, GlobalVariables.currentAccessories);
            Game.Run("call ScriptsHolder AccessoriesMenager PreviousAccessories");
            Assert.Same(a, GlobalVariables.currentAccessories);

            // Dragging from screen y 540 to 680 must raise the ribbon by more than 0.03 in local y
            // and leave it within 3 pixels of the pointer's screen row.
            Game.Run("drag 960 540 960 680");
            Vector3 moved = a.refToModel.transform.localPosition;
            Assert.True(moved.y - placed.y > 0.03f);
            Assert.True(Mathf.Abs(OnScreen(a.refToModel.transform.position).y - 680) < 3);
            // The sliders' value setters are called while the matching mode is selected, and must
            // turn the Model child to 90 degrees on z and scale it to 1.5.
            Game.Run("call ScriptsHolder MenuMenager SelectRotateAcc true", "call " + Tools + "MeasureRotate Slider set_value 90",
                "call ScriptsHolder MenuMenager SelectScaleAcc true", "call " + Tools + "MeasureScale Slider set_value 1.5");
            Assert.Equal(90f, Model(a).localEulerAngles.z, 2);
            Assert.Equal(1.5f, Model(a).localScale.x, 3);

            // One undo must undo the move, turn and scale together, as undo goes back to the
            // oldest kept record, which here is the one from placing.
            Game.Run("call ScriptsHolder AccessoriesMenager UndoAccessories", "frames 60");
            Assert.False(a.stopMove);
            Assert.True(Vector3.Distance(placed, a.refToModel.transform.localPosition) < 1e-3f);
            Assert.Equal(0f, Model(a).localEulerAngles.z, 1);
            Assert.Equal(1f, Model(a).localScale.x, 1);

            // Compared with == rather than Assert.Null, so a destroyed model passes where Unity's
            // Object equality treats it as null; the remaining accessory is then selected and is
            // the only entry in every list and in the dictionary.
            Game.Run("call ScriptsHolder AccessoriesMenager DeleteAccessories");
            Assert.True(a.refToModel == null);
            Assert.Same(b, GlobalVariables.currentAccessories);
            Assert.Equal(new[] { b }, GlobalVariables.dress.dressTop.listOfAccessories);
            Assert.Equal(new[] { b }, GlobalVariables.dress.lisOfAccessories);
            Assert.Single(GlobalVariables.dress.dicOfAccessories);
            Assert.False(Game.Find("Canvas/EditAccessories/Controls/MoveControls/NextAccessories").activeSelf);
        }

        [Fact]
        public void UndoGoesBackToTheOldestOfTheLast30Records()
        {
            StartOn("DressTops");
            Accessories a = Place("Ribbons", 0, 960, 540);
            Game.Run("call ScriptsHolder MenuMenager SelectRotateAcc true");
            // Placing records the angle once; after 31 turns the 30 kept records are the turns 2..31,
            // and undo goes back to the oldest of them.
            for (int angle = 1; angle <= 31; angle++) Game.Run("call " + Tools + "MeasureRotate Slider set_value " + angle);
            Game.Run("call ScriptsHolder AccessoriesMenager UndoAccessories", "frames 60");
            Assert.Equal(2f, Model(a).localEulerAngles.z, 1);
            // The rotate slider must show the restored angle as well.
            Assert.Equal(2f, Game.Get<UnityEngine.UI.Slider>(Tools + "MeasureRotate").value, 1);
        }

        [Fact]
        public void APickIsPlacedOnlyByATapOnThePartBeingEdited()
        {
            StartOn("DressTops");
            Pick("Ribbons", 0);
            // The belt is a part other than the one being edited; a tap on it and one at 100 100
            // off the dress must both leave the pick unplaced and still pending.
            Vector3 belt = OnScreen(GlobalVariables.dress.belt);
            Game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", belt.x, belt.y), "tap 100 100");
            Assert.Empty(GlobalVariables.dress.lisOfAccessories);
            Assert.NotNull(GlobalVariables.dress.currentAccesoriesForPlaceing);
            // The tap on the top places the pick; after returning to SelectModels the tap at 1000
            // 560 must not place a second one, and the pending pick is cleared.
            Game.Run("tap 960 540", "call ScriptsHolder MenuMenager ShowMenu Canvas/SelectModels", "tap 1000 560");
            Assert.Single(GlobalVariables.dress.lisOfAccessories);
            Assert.Single(GlobalVariables.dress.dressTop.listOfAccessories);
            Assert.Null(GlobalVariables.dress.currentAccesoriesForPlaceing);
        }

        [Fact]
        public void BackFromTheEditorDropsTheSelectionSoThePartIsEditedAgain()
        {
            StartOn("DressTops");
            Accessories ribbon = Place("Ribbons", 0, 960, 540);
            // The ribbon is selected again by tapping it; Escape must drop that selection, so the
            // Pattern pick goes to the dress top, giving it id 2, while the ribbon keeps id 0.
            Game.Run("call ScriptsHolder AccessoriesMenager FinishEditingAccessories", "call ScriptsHolder MenuMenager ShowMenu Canvas/EditAccessories", "tap 960 540");
            Assert.Same(ribbon, GlobalVariables.currentAccessories);
            Game.Run("key Escape");
            Pick("Pattern", 2);
            Assert.Equal(2, GlobalVariables.dress.dressTop.refToDressMat.id);
            Assert.Equal(0, ribbon.refToDressMat.id);
        }

        [Fact]
        public void TheEditorOfANewDesignGoesBackWithoutAFault()
        {
            Game.Start();
            // Opening the editor with nothing selected and pressing Escape must log no exception
            // and leave only SelectModels and ScrollMenu open.
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/SelectModels", "call ScriptsHolder ModelMenager ResetSelection",
                "call ScriptsHolder MenuMenager ShowMenu Canvas/EditAccessories", "key Escape");
            Assert.DoesNotContain("Exception", Game.Log);
            Assert.Equal(new[] { "SelectModels", "ScrollMenu" }, Player.Program.OpenMenus());
        }

        [Fact]
        public void AnOverlapShowsTheWarningAndBlocksTheMoveUntilTheyPart()
        {
            StartOn("DressTops");
            Accessories a = Place("Ribbons", 0, 960, 540);
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/AddAccessories");
            // The same ribbon thumbnail again, 200 pixels to the right of the first.
            Accessories b = Place("Ribbons", 0, 1160, 540);
            MeshRenderer look = Model(b).GetComponent<MeshRenderer>();
            Material own = look.sharedMaterial;

            // b is dragged onto a: the warning shows and b no longer follows the pointer.
            foreach (float x in new[] { 1160f, 962f, 962f, 800f })
            {
                EngineHost.SetMouse(new Vector3(x, 540, 0), true);
                EngineHost.RunFrames(1);
            }
            Assert.True(b.stopMove);
            Assert.StartsWith("WrongPosition", look.sharedMaterial.name);
            Assert.True(OnScreen(b.refToModel.transform.position).x > 950);

            // It slides back toward its last place until they part; then it is free again.
            EngineHost.RunFrames(60);
            Assert.False(b.stopMove);
            Assert.Same(own, look.sharedMaterial);
            Assert.False(Model(a).GetComponent<Collider>().bounds.Intersects(Model(b).GetComponent<Collider>().bounds));
            Assert.True(Vector3.Distance(a.refToModel.transform.position, b.refToModel.transform.position) < 0.1f);
            // Released so the next drag starts a fresh press.
            EngineHost.SetMouse(new Vector3(800, 540, 0), false);
            Game.Run("drag 1160 540 1160 700");
            Assert.True(Mathf.Abs(OnScreen(b.refToModel.transform.position).y - 700) < 3);
        }

        [Fact]
        public void RibbonTakesAPatternRhinestoneAColourAndAccessoriesSwapModels()
        {
            StartOn("DressTops");
            Accessories ribbon = Place("Ribbons", 0, 960, 540);
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/EditMaterialAccessories", "call ScriptsHolder MenuMenager SetBackMenuForTutorial");
            // Pattern 1 goes only to this ribbon: its material gains a main texture and is the one
            // on its mesh, while the ribbon entry in listOfRibbons keeps id 0 and no texture, so
            // the material is not shared with it.
            Pick("Pattern", 1);
            Assert.Equal(1, ribbon.refToDressMat.id);
            Assert.NotNull(ribbon.refToMaterial.GetTexture("_MainTex"));
            Assert.Same(ribbon.refToMaterial, Model(ribbon).GetComponent<MeshRenderer>().sharedMaterial);
            Assert.Equal(0, GlobalVariables.listOfRibbons[0].refToDressMat.id);
            Assert.Null(GlobalVariables.listOfRibbons[0].refToMaterial.GetTexture("_MainTex"));

            Game.Run("key Escape", "call ScriptsHolder MenuMenager ShowMenu Canvas/AddAccessories");
            Accessories stone = Place("Rhinestones", 1, 1160, 540);
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/ChangeColorOfAccessories");
            // The third accessory colour must land in the rhinestone's _BaseColor and leave the
            // ribbon's pattern id at 1.
            Pick("RedColor", 2);
            Assert.Equal(GlobalVariables.listOfColorsForAccessories[2].color, stone.refToMaterial.GetColor("_BaseColor"));
            Assert.Equal(1, ribbon.refToDressMat.id);

            Game.Run("key Escape", "call ScriptsHolder AccessoriesMenager ChangeAccessories");
            Assert.Contains("ChangeAccessories", Player.Program.OpenMenus());
            // Swapping to rhinestone 0 must keep the same accessory object selected, with its id
            // now 0 and its colour kept.
            Pick("Rhinestones", 0);
            Assert.Equal(0, stone.id);
            Assert.Same(stone, GlobalVariables.currentAccessories);
            Assert.Equal(GlobalVariables.listOfColorsForAccessories[2].color, stone.refToMaterial.GetColor("_BaseColor"));
            // A further tap and Escape must leave two accessories and end the change mode.
            Game.Run("tap 1000 600", "key Escape");
            Assert.Equal(2, GlobalVariables.dress.lisOfAccessories.Count);
            Assert.False(Game.Get<AccessoriesMenager>("ScriptsHolder").changeMesh);
        }

        [Fact]
        public void MatchSleevesGivesTheOtherSleeveThisOnesMaterialAndMirroredAccessories()
        {
            StartOn("DressLeftSleeves");
            Pick("Pattern", 2);
            Sleeve left = GlobalVariables.dress.sleeveLeft, right = GlobalVariables.dress.sleeveRight;
            Vector3 at = OnScreen(left);
            Accessories ribbon = Place("Ribbons", 0, at.x, at.y + 20);
            Assert.Same(left.refToModel.transform, ribbon.refToModel.transform.parent);
            // The left sleeve's ribbon is turned 30 degrees, and MatchSleeves is called twice; the
            // right sleeve must still end with one copy, so the second call must not add another.
            Game.Run("call " + Tools + "MeasureRotate Slider set_value 30", "call ScriptsHolder AccessoriesMenager FinishEditingAccessories",
                "call ScriptsHolder AccessoriesMenager MatchSleeves", "call ScriptsHolder AccessoriesMenager MatchSleeves");

            Assert.Equal(2, right.refToDressMat.id);
            Assert.Same(left.refToDressMat.color2, right.refToDressMat.color2);
            Assert.Same(right.refToMaterial, right.refToDressMat.material);
            Accessories copy = Assert.Single(right.listOfAccessories);
            Registered(copy, right);
            Assert.Equal(new[] { ribbon }, left.listOfAccessories);
            Assert.Equal(2, GlobalVariables.dress.lisOfAccessories.Count);
            Vector3 p = ribbon.refToModel.transform.localPosition, q = copy.refToModel.transform.localPosition;
            // The copy's local position is the ribbon's with x negated.
            Assert.True(Vector3.Distance(new Vector3(-p.x, p.y, p.z), q) < 1e-4f);
            Quaternion r = ribbon.refToModel.transform.localRotation;
            // Negating y and z mirrors the rotation across the sleeve's x axis; the absolute dot
            // product accepts q or -q, which are the same rotation.
            Assert.True(Mathf.Abs(Quaternion.Dot(new Quaternion(r.x, -r.y, -r.z, r.w), copy.refToModel.transform.localRotation)) > 0.9999f);
            // The 30 degree turn mirrored to -30, which localEulerAngles reads back as 330.
            Assert.Equal(330f, Model(copy).localEulerAngles.z, 1);
        }

        [Fact]
        public void CopyMenuCopiesThePatternOntoTheChosenParts()
        {
            StartOn("DressTops");
            Pick("Pattern", 1);
            Pick("GreenColor", 5);
            // DressBottoms is selected once and DressBelts twice, so the belts selection toggles
            // off and only the bottom takes the copy.
            Game.Run("key Escape", "call ScriptsHolder MenuMenager ShowMenu Canvas/CopyMenu", "call ScriptsHolder CopyMenager SelectPartForCopy DressBottoms",
                "call ScriptsHolder CopyMenager SelectPartForCopy DressBelts", "call ScriptsHolder CopyMenager SelectPartForCopy DressBelts");
            Assert.True(Game.Find("Canvas/CopyMenu/DressBottoms/Selected").activeSelf);
            Assert.False(Game.Find("Canvas/CopyMenu/DressBelts/Selected").activeSelf);
            Game.Run("call ScriptsHolder CopyMenager CopyMaterials");

            Dress dress = GlobalVariables.dress;
            // The bottom must get pattern id 1, the same color2 object as the top, and a material
            // that is its dress material's own and carries a texture; the belt keeps id 0.
            Assert.Equal(1, dress.dressBottom.refToDressMat.id);
            Assert.Same(dress.dressTop.refToDressMat.color2, dress.dressBottom.refToDressMat.color2);
            Assert.Same(dress.dressBottom.refToMaterial, dress.dressBottom.refToDressMat.material);
            Assert.NotNull(dress.dressBottom.refToMaterial.GetTexture("_MainTex"));
            Assert.Equal(0, dress.belt.refToDressMat.id);
            // Copying closes the copy menu, leaving only SelectModels open besides ScrollMenu, and
            // clears the bottom's selected mark.
            Assert.Equal(new[] { "SelectModels" }, Player.Program.OpenMenus().Where(m => m != "ScrollMenu"));
            Assert.False(Game.Find("Canvas/CopyMenu/DressBottoms/Selected").activeSelf);
        }
    }
}
