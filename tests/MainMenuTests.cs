/*
 * Drives the dress designer's main scene as a player would, through text commands that Game hands
 * to Player.Program, and checks the live scene objects, the stored PlayerPrefs and the captured
 * console log. Every test begins with Game.Start, which resets the game assemblies' statics and
 * the log, so tests do not rely on one another. EditTheTop adds the steps that leave the top open
 * for editing. The small helpers read the current menu, the popup's animator flag and the settings
 * icons by fixed scene paths, so a moved or renamed object breaks them.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DressDesigner;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        const string Settings = "Canvas/GameSettings/SettingPanel/";
        const string Strip = "Canvas/ScrollMenu/ScrollRect/Viewport/Content";

        /// <summary>
        /// Name of the GameObject that MenuMenager on ScriptsHolder holds as its current menu, for
        /// example "SelectModels" or "Alert".
        /// </summary>
        static string Current { get { return Game.Get<MenuMenager>("ScriptsHolder").CurrentMenu.name; } }

        /// <summary>
        /// Reads the "IsOpen" flag of the Popup animator. It goes false when the popup closes by
        /// its own timer or when DisablePopUp is called.
        /// </summary>
        static bool PopupOpen { get { return Game.Get<Animator>("Canvas/Popup").GetBool("IsOpen"); } }

        static Sprite Icon(string path) { return Game.Get<Image>(Settings + path).sprite; }

        /// <summary>The top is being edited: its parts are in the strip.</summary>
        static void EditTheTop(Action beforeStart = null)
        {
            Game.Start(120, beforeStart);
            // ResetSelection clears any earlier choice first. The tap at 960 540 then lands on the
            // model shown by SelectModels, which is what opens the top's parts in the strip.
            Game.Run("call ScriptsHolder ModelMenager ResetSelection", "call ScriptsHolder MenuMenager ShowMenu Canvas/SelectModels", "tap 960 540");
        }

        [Fact]
        public void EachLanguageIsSavedAndAppliedToLabelsFontsAndMessages()
        {
            Game.Start();
            LanguageManager language = Game.Get<LanguageManager>("ScriptsHolder");
            string fallBack = "Russian Turkey Serbia China Greece SaudiArabia Japan Poland";
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/GameSettings");
            foreach (Transform button in Game.Find(Settings + "LanguagePanel/Mask/ScrollRect/Languanges").transform)
            {
                Game.Run("call ScriptsHolder LanguageManager ClickOnLanguage " + button.name);
                Assert.Equal(button.name, PlayerPrefs.GetString("choosenLanguage"));
                Assert.Same(button.GetComponent<Image>().sprite, Icon("LangBox/Language/Image"));
                // Picks the expected font. SouthKorea takes koreanFont, any name found in fallBack
                // takes fallBackFont, and every other language takes regularFont. For example,
                // Japan gives fallBackFont and Germany gives regularFont.
                Font font = button.name == "SouthKorea" ? language.koreanFont : fallBack.Contains(button.name) ? language.fallBackFont : language.regularFont;
                Assert.Same(font, language.loadObj.font);
                Assert.Same(font, language.unlockAllObj.font);
                // dicDugmeJezik maps the button name to the suffix of the language XML file under
                // Resources.
                TextAsset file = Resources.Load("DressDesigner/XML/Language/Language" + language.dicDugmeJezik[button.name]) as TextAsset;
                // Arabic text is only checked for characters in U+FE70 to U+FEFF, the Arabic
                // Presentation Forms-B block, because the label holds shaped glyphs and not the
                // file's raw text. Every other language must equal the value of the first "xml"
                // element under the file's root.
                if (button.name == "SaudiArabia") Assert.Contains(language.loadObj.text, c => c >= '\uFE70' && c <= '\uFEFF');
                else Assert.Equal(XElement.Parse(file.ToString()).Elements("xml").First().Value, language.loadObj.text);
            }

            // Germany is chosen last, so the popup message and the settings title are checked in
            // German.
            Game.Run("call ScriptsHolder LanguageManager ClickOnLanguage Germany", "call ScriptsHolder MenuMenager ShowMessageOnPopup 5");
            Assert.Equal("DESIGN GESPEICHERT", Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
            Assert.Equal("EINSTELLUNGEN", Game.Get<Text>(Settings + "Title").text);
            // Reloading scene 0 without Game.Start keeps the stored "choosenLanguage", so the new
            // scene's labels must come up in German too.
            EngineHost.LoadScene(0);
            EngineHost.RunFrames(120);
            Assert.Equal("LADEN", Game.Get<Text>("Canvas/MainMenu/LoadBtn/Text").text);
            Assert.Equal("LADEN", Game.Get<Text>("Canvas/Load/Panel/Holder/ScrollRect/Content/LoadButtonEmpty/Holder/Buttons/Load/Text").text);
        }

        [Fact]
        public void SoundAndMusicTogglesSwapTheirIconsAndSoundPlaysTheClick()
        {
            Game.Start();
            LanguageManager language = Game.Get<LanguageManager>("ScriptsHolder");
            AudioSource click = Game.Get<AudioSource>("ScriptsHolder");
            // On a fresh start sound and music are off. Opening settings and going back leaves
            // both disabled icons and plays no click.
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/GameSettings", "call ScriptsHolder MenuMenager BackToLastMenu");
            Assert.Same(language.disabledSound, Icon("SoundBtn/Sound"));
            Assert.Same(language.disabledMusic, Icon("MusicBtn/Sound"));
            Assert.False(click.isPlaying);

            // The first Enable calls switch both on. The icons swap and "music" is stored as
            // "true". The click is only checked after the next BackToLastMenu.
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/GameSettings", "call ScriptsHolder LanguageManager EnableSound",
                "call ScriptsHolder LanguageManager EnableMusic");
            Assert.Same(language.enabledSound, Icon("SoundBtn/Sound"));
            Assert.Same(language.enabledMusic, Icon("MusicBtn/Sound"));
            Assert.Equal("true", PlayerPrefs.GetString("music"));
            Game.Run("call ScriptsHolder MenuMenager BackToLastMenu");
            Assert.True(click.isPlaying);

            // A second call to each Enable method switches it off again, so the calls act as
            // toggles.
            Game.Run("call ScriptsHolder LanguageManager EnableSound", "call ScriptsHolder LanguageManager EnableMusic");
            Assert.Same(language.disabledSound, Icon("SoundBtn/Sound"));
            Assert.Same(language.disabledMusic, Icon("MusicBtn/Sound"));
            Assert.Equal("false", PlayerPrefs.GetString("sound"));
        }

        [Fact]
        public void StripThumbnailsFillAsTheyScrollIntoView()
        {
            // With TutorialWatched already stored, showing EditMaterialDress opens it directly
            // instead of TutorialPattern.
            EditTheTop(() => PlayerPrefs.SetString("TutorialWatched", "true"));
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/EditMaterialDress", "call ScriptsHolder ScrollManagerD RefreshScroll RedColor");
            // Only active children count, so inactive templates under Content are left out.
            Transform[] items = Game.Find(Strip).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
            Func<int, bool> shown = i => items[i].Find("ModelHolder").gameObject.activeSelf;
            // The swatch colour is read from the second shared material of the entry's Background
            // renderer.
            Func<int, Color> swatch = i => items[i].Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1].color;
            // The strip holds one entry per colour in GlobalVariables.listOfColors.
            Assert.Equal(GlobalVariables.listOfColors.Count, items.Length);
            // At 210 px per entry, the strip must be longer than the screen plus 420 px, so the
            // last entry starts out of view.
            Assert.True(items.Length * 210 > Screen.width + 420, "the list must reach beyond the screen");
            Assert.True(shown(0));
            Assert.Equal(GlobalVariables.listOfColors[0].color, swatch(0));
            // The off-screen last entry is not filled yet: its model holder is hidden and its
            // swatch is not yet its colour.
            Assert.False(shown(items.Length - 1));
            Assert.NotEqual(GlobalVariables.listOfColors[items.Length - 1].color, swatch(items.Length - 1));

            // The player swipes the strip to its end; the dress behind it does not turn.
            Transform dress = Game.Find("3dScene/Model/RotationHolder").transform;
            float yaw = dress.localEulerAngles.y;
            // The swipe runs from x 1860 to x 300 along y 120, which is the strip's row.
            Game.Run("swipe " + Strip + "/ScrollItem(Clone)#3 1860 120 300 120");
            // Compared to 3 decimal places. clickedOnGUI must also be false again once the swipe
            // has ended.
            Assert.Equal(yaw, dress.localEulerAngles.y, 3);
            Assert.False(GlobalVariables.clickedOnGUI);
            // After the swipe the last entry is filled, and the first entry, now out of view, is
            // hidden again.
            Assert.True(shown(items.Length - 1));
            Assert.Equal(GlobalVariables.listOfColors[items.Length - 1].color, swatch(items.Length - 1));
            Assert.False(shown(0));
        }

        [Fact]
        public void DebugModeShowsTheFpsCounterAndTheIds()
        {
            Game.Start();
            GameObject fps = Game.Find("Canvas/FPS"), id = Game.Find("Canvas/EditMaterialDress/Holder/ButtonsHolder/Color1/ImageMask/ID");
            Assert.False(fps.activeSelf);
            Assert.False(id.activeSelf);
            // The ten frames give the FPS counter time to update its text and colour.
            Game.Run("set ScriptsHolder MenuMenager DEBUG_MODE true", "frames 10");
            Assert.True(fps.activeSelf);
            Assert.True(id.activeSelf);
            // The counter text must match exactly, trailing space included.
            Assert.Equal("60.00 ", fps.GetComponent<Text>().text);
            Assert.Equal(Color.green, fps.GetComponent<Text>().color);
            Game.Run("set ScriptsHolder MenuMenager DEBUG_MODE false");
            Assert.False(fps.activeSelf);
        }

        [Fact]
        public void DragThresholdIsHalfACentimetreAtTheScreenDpi()
        {
            EditTheTop();
            // 62 px is the threshold the method name describes: half a centimetre at the DPI the
            // host reports.
            Assert.Equal(62, EventSystem.current.pixelDragThreshold);
            RectTransform content = Game.Get<RectTransform>(Strip);
            Vector2 start = content.anchoredPosition;
            // A 60 px swipe (900 to 840) stays under the 62 px threshold, so the strip must not
            // move.
            Game.Run("swipe " + Strip + "/ScrollItem(Clone) 900 120 840 120");
            Assert.Equal(start, content.anchoredPosition);
            // A 100 px swipe (900 to 800) passes the threshold, and the content moves left.
            Game.Run("swipe " + Strip + "/ScrollItem(Clone) 900 120 800 120");
            Assert.True(content.anchoredPosition.x < start.x);
        }

        [Fact]
        public void MenusGoBackByButtonAndEscapeAndTheTutorialShowsOnce()
        {
            EditTheTop();
            CameraMenager camera = Game.Get<CameraMenager>("ScriptsHolder");
            // EditTheTop leaves the camera moving in toward the model.
            Assert.True(camera.moveIn);
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/EditMaterialDress");
            // The first visit to EditMaterialDress opens the pattern tutorial in its place.
            // SetBackMenuForTutorial then moves on to the real menu.
            Assert.Equal("TutorialPattern", Current);
            Game.Run("call ScriptsHolder MenuMenager SetBackMenuForTutorial");
            Assert.Equal("EditMaterialDress", Current);
            Game.Run("key Escape");
            Assert.Equal("SelectModels", Current);
            // The second visit opens EditMaterialDress directly, so the tutorial is shown only
            // once per run.
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/EditMaterialDress");
            Assert.Equal("EditMaterialDress", Current);
            Game.Run("call ScriptsHolder MenuMenager BackToLastMenu");
            Assert.True(camera.moveIn);
            Game.Run("call ScriptsHolder MenuMenager BackToLastMenu");
            Assert.Equal("SelectModels", Current);
            // Returning to SelectModels sets the camera moving out, and the bottom back button
            // stays visible.
            Assert.True(camera.moveOut);
            Assert.True(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu/BackBtn/Back").activeSelf);
            Game.Run("key Escape");
            // After Escape, only MainMenu is open, ScrollMenu aside, and the back button is
            // hidden.
            Assert.Equal(new[] { "MainMenu" }, Player.Program.OpenMenus().Where(m => m != "ScrollMenu"));
            Assert.False(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu/BackBtn/Back").activeSelf);
            // Leaving for MainMenu logs no CMS action. Only Escape pressed on MainMenu itself logs
            // the exit action.
            Assert.DoesNotContain("StartCMSAction", Game.Log);
            Game.Run("key Escape");
            Assert.Equal("MainMenu", Current);
            Assert.Contains("ZenvirixCMS: StartCMSAction Exit", Game.Log);
        }

        [Fact]
        public void AlertsAnswerAndGoBackAndPopupsCloseThemselves()
        {
            EditTheTop();
            // Alert 4 asks about unlocking all. While it is open it hides the Facebook image, the
            // bottom menu and the scroll menu.
            Game.Run("call ScriptsHolder MenuMenager ShowAlert 4");
            Assert.Equal("Alert", Current);
            Assert.Equal("DO YOU WANT TO UNLOCK ALL?", Game.Get<Text>("Canvas/Alert/Panel/Image/Message").text);
            Assert.False(Game.Find("Canvas/Alert/Panel/FacebookImage").activeSelf);
            Assert.False(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu").activeSelf);
            Assert.False(Game.Find("Canvas/ScrollMenu").activeSelf);
            // Answering no restores the hidden parts and returns to SelectModels without logging
            // any purchase message.
            Game.Run("call ScriptsHolder MenuMenager AlertClickOk false");
            Assert.Equal("SelectModels", Current);
            Assert.False(Game.Get<Menu>("Canvas/Alert").IsOpen);
            Assert.True(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu").activeSelf);
            Assert.True(Game.Find("Canvas/ScrollMenu").activeSelf);
            Assert.DoesNotContain("sendMessage", Game.Log);

            Game.Run("call ScriptsHolder MenuMenager ShowMessageOnPopup 5");
            Assert.True(PopupOpen);
            Assert.Equal("SAVED DESIGN", Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
            // 160 frames are enough for the popup to close by itself.
            Game.Run("frames 160");
            Assert.False(PopupOpen);
        }

        [Fact]
        public void ASecondPopupRestartsTheTimerAndALateCloseKeepsItShut()
        {
            Game.Start();
            // The second popup comes 90 frames after the first. At 100 frames after the second,
            // 190 after the first, it is still open. At 160 frames after the second it has closed,
            // so the timer counts from the latest popup.
            Game.Run("call ScriptsHolder MenuMenager ShowMessageOnPopup 5", "frames 90", "call ScriptsHolder MenuMenager ShowMessageOnPopup 1");
            Assert.True(PopupOpen);
            Assert.Equal("LOGIN SUCCESSFUL", Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
            Game.Run("frames 100");
            Assert.True(PopupOpen);
            Game.Run("frames 60");
            Assert.False(PopupOpen);
            // Calling DisablePopUp on an already closed popup leaves it closed.
            Game.Run("call ScriptsHolder MenuMenager DisablePopUp");
            Assert.False(PopupOpen);
        }

        [Fact]
        public void ALockedItemAsksToUnlockAllAndTheRequestStaysUnpaid()
        {
            EditTheTop();
            // Tapping the lock of a strip item opens the same unlock-all alert as ShowAlert 4.
            Game.Run("call " + Strip + "/ScrollItem(Clone) ScrollItemD OnLockClick");
            Assert.Equal("Alert", Current);
            Assert.Equal("DO YOU WANT TO UNLOCK ALL?", Game.Get<Text>("Canvas/Alert/Panel/Image/Message").text);
            // Answering yes only logs the unlock request. The unlock buttons checked below remain
            // hidden afterwards.
            Game.Run("call ScriptsHolder MenuMenager AlertClickOk true");
            Assert.Contains("ZenvirixInAppBinding: sendMessage unlockAll", Game.Log);
            Assert.Equal("SelectModels", Current);
            Assert.False(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu/UnlockAllIOS").activeSelf);
            Assert.False(Game.Find("Canvas/MainMenu/RemoveAds").activeSelf);
        }

        [Fact]
        public void DragsTurnTheDressOrTheShoesAndTiltTheViewWithinItsLimits()
        {
            Game.Start();
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/SelectModels");
            Transform dress = Game.Find("3dScene/Model/RotationHolder").transform, shoes = Game.Find("3dScene/Shoes/RotationHolder").transform;
            Transform tilt = Game.Find("3dScene/CameraHolder").transform;
            float dressYaw = dress.localEulerAngles.y, shoeYaw = shoes.localEulerAngles.y, pitch = tilt.eulerAngles.x;
            // A horizontal drag across the middle turns the dress only. The shoes' yaw and the
            // camera pitch stay as they were.
            Game.Run("drag 760 540 1160 540");
            Assert.NotEqual(dressYaw, dress.localEulerAngles.y, 1);
            Assert.Equal(shoeYaw, shoes.localEulerAngles.y, 3);
            Assert.Equal(pitch, tilt.eulerAngles.x, 1);

            // 40 px tilt the view once, about 1.6 degrees, however many frames the drag takes.
            Game.Run("drag 960 600 960 560");
            Assert.InRange(tilt.eulerAngles.x, pitch + 1, pitch + 2.5f);
            // Two full-height downward drags push the pitch to its lower limit, between 6 and 10
            // degrees.
            Game.Run("drag 960 100 960 1000", "drag 960 100 960 1000");
            Assert.InRange(tilt.eulerAngles.x, 6f, 10f);
            // Two full-height upward drags push it to its upper limit, between 35 and 40 degrees.
            Game.Run("drag 960 1000 960 100", "drag 960 1000 960 100");
            Assert.InRange(tilt.eulerAngles.x, 35f, 40f);

            // Seen from above, the shoes at the doll's feet are on screen; a drag on them turns them, not the dress.
            dressYaw = dress.localEulerAngles.y;
            // At this pitch the shoes project onto the screen, so the drag can start on them.
            Vector3 feet = Game.Get<Camera>("3dScene/CameraHolder/3DCamera").WorldToScreenPoint(shoes.position);
            // The invariant culture writes the float coordinates with '.', whatever the current
            // culture is.
            Game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", feet.x, feet.y, feet.x + 300));
            Assert.NotEqual(shoeYaw, shoes.localEulerAngles.y, 1);
            Assert.Equal(dressYaw, dress.localEulerAngles.y, 3);

            // With an alert open, the same drag must not turn the dress.
            Game.Run("call ScriptsHolder MenuMenager ShowAlert 4", "drag 760 540 1160 540");
            Assert.Equal(dressYaw, dress.localEulerAngles.y, 3);
        }

        [Fact]
        public void RateAppOpensThePageOnlyWhenItLoadsAndAdsGoToTheCms()
        {
            Game.Start();
            // The rate page is written into the run's own data folder. The static URL is saved so
            // the finally block can put it back even if an assertion fails.
            string page = Path.Combine(Application.persistentDataPath, "rate.html"), saved = GlobalVariables.rateUrlANDROID;
            File.WriteAllText(page, "rate");
            try
            {
                // A URL to a file that does not exist logs a WWW error, and the page is never
                // opened.
                GlobalVariables.rateUrlANDROID = "file://" + page + ".missing";
                Game.Run("call ScriptsHolder MenuMenager RateApp");
                Assert.Contains("WWW Error: ", Game.Log);
                Assert.DoesNotContain("OpenURL", Game.Log);
                GlobalVariables.rateUrlANDROID = "file://" + page;
                Game.Run("call ScriptsHolder MenuMenager RateApp");
                // Carriage returns are removed and "\n" is required right after the path, so the
                // OpenURL line must carry exactly this URL and not the ".missing" one.
                Assert.Contains("OpenURL file://" + page + "\n", Game.Log.Replace("\r", ""));
            }
            finally { GlobalVariables.rateUrlANDROID = saved; }

            // An interstitial ad request reaches the CMS as a logged action.
            Game.Run("call ScriptsHolder MenuMenager ShowAdd Interstitial");
            Assert.Contains("ZenvirixCMS: StartCMSAction Interstitial", Game.Log);
        }
    }
}
