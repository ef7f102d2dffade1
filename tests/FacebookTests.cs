/*
 * Checks screenshot sharing and Facebook log-in in both the dress designer and the shoe designer.
 * Each test drives the game through Game.Run commands and reads the results from popup texts,
 * PlayerPrefs, the game log and static flags. StartShoeDesigner resets the dress selection and
 * then loads scene 2. Each sharing test first captures the screen, which writes a square Instagram
 * picture and a full picture at pathTOImmage. It then matches the logged upload size against that
 * file's length. Facebook.UserAccepts decides whether the next log-in succeeds.
 */
using System.IO;
using DressDesigner;
using ShoeDesigner;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FacebookTests
    {
        /// <summary>
        /// The dress designer's popup message, which reports log-in and posting results.
        /// </summary>
        static string Popup { get { return Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text; } }

        /// <summary>
        /// Object in the shoe scene that holds ModelMenagerSD and that scene's FacebookManager.
        /// </summary>
        const string SceneCamera = "ShoeStandScene/HolderCamera/SceneCamera";

        static void StartShoeDesigner()
        {
            Game.Start();
            Game.Run("call ScriptsHolder ModelMenager ResetSelection", "call ScriptsHolder MenuMenager LoadScene 2");
        }

        static string ShoePopup { get { return Game.Get<Text>("UiCanvasMainMenu/Popup/Panel/Message").text; } }

        [Fact]
        public void ScreenshotsAreShownAndSharedToFacebookAndAnotherApp()
        {
            Game.Start();
            Game.Run("call ScriptsHolder ModelMenager GetCurrentScreen");
            string path = ZenvirixCMS.Instance.pathTOImmage;
            Texture2D square = new Texture2D(2, 2), full = new Texture2D(2, 2);
            Assert.True(square.LoadImage(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "SaveForShareInstagram.png"))));
            Assert.True(full.LoadImage(File.ReadAllBytes(path)));
            // The Instagram copy is square at the screen's height, so a 1920 by 1080 screen gives
            // 1080 by 1080; the full capture matches the whole screen.
            Assert.Equal(new Vector2(Screen.height, Screen.height), new Vector2(square.width, square.height));
            Assert.Equal(new Vector2(Screen.width, Screen.height), new Vector2(full.width, full.height));
            Assert.Equal("SharePicture", Game.Get<MenuMenager>("ScriptsHolder").CurrentMenu.name);
            Assert.NotNull(Game.Get<Image>("Canvas/SharePicture/Holder/ImageForFaceTwitter").sprite);
            Assert.NotNull(Game.Get<Image>("Canvas/SharePicture/Holder/ImageForInstagram").sprite);
            // The native save-to-storage call is logged together with the capture's path.
            Assert.Contains("currentActivity.SaveToSD(" + path, Game.Log);

            Game.Run("call ScriptsHolder FacebookManager ShareTo ShareToFacebook");
            // Sharing while logged out logs the user in first, then uploads; the logged byte count
            // must equal the file's length.
            Assert.True(FacebookManager.logedIn);
            Assert.Contains("Facebook: upload photo, " + new FileInfo(path).Length + " bytes", Game.Log);
            Assert.Equal("IMAGE POSTED", Popup);
            Game.Run("call ScriptsHolder FacebookManager ShareTo ShareToInstagram");
            Assert.Contains("currentActivity.ShareToInstagram(" + path + ", )", Game.Log);
        }

        [Fact]
        public void LogInFromTheAlertThenLogOut()
        {
            Game.Start();
            Text label = Game.Get<Text>("Canvas/GameSettings/SettingPanel/LogInBtn/Text");
            Game.Run("call ScriptsHolder ModelMenager ResetSelection", "call ScriptsHolder MenuMenager ShowMenu Canvas/SelectModels");
            // 61 * 60 frames, a little over a minute at 60 frames a second, bring up the log-in
            // alert over SelectModels.
            EngineHost.RunFrames(61 * 60);
            Assert.Equal("Alert", Game.Get<MenuMenager>("ScriptsHolder").CurrentMenu.name);
            Assert.Equal("Log in to Facebook?", Game.Get<Text>("Canvas/Alert/Panel/Image/Message").text);
            Facebook.UserAccepts = false;
            // With the user refusing, pressing OK leaves the user logged out and the label still
            // reads LOG IN.
            Game.Run("call ScriptsHolder MenuMenager AlertClickOk true");
            Assert.False(FacebookManager.logedIn);
            Assert.Equal("LOG IN", label.text);

            Facebook.UserAccepts = true;
            // ShowAlert 0 reopens the log-in alert; this time the user accepts.
            Game.Run("call ScriptsHolder MenuMenager ShowAlert 0", "call ScriptsHolder MenuMenager AlertClickOk true");
            Assert.Equal("SelectModels", Game.Get<MenuMenager>("ScriptsHolder").CurrentMenu.name);
            Assert.True(Facebook.IsLoggedIn);
            Assert.Equal("LOG OUT", label.text);
            Assert.Equal("LOG OUT", Game.Get<Text>("Canvas/MainMenu/LogInBtn/Text").text);
            Assert.Equal("LOGIN SUCCESSFUL", Popup);
            Assert.Equal("True", PlayerPrefs.GetString("FacebookLoged"));
            // Switching to German and back must keep LOG OUT rather than the label's default text.
            Game.Run("call ScriptsHolder LanguageManager ClickOnLanguage Germany", "call ScriptsHolder LanguageManager ClickOnLanguage UnitedKingdom");
            Assert.Equal("LOG OUT", label.text);

            // UserLogin while logged in logs out and stores False under FacebookLoged.
            Game.Run("call ScriptsHolder FacebookManager UserLogin");
            Assert.False(Facebook.IsLoggedIn);
            Assert.Equal("LOG IN", label.text);
            Assert.Equal("False", PlayerPrefs.GetString("FacebookLoged"));
        }
    
        [Fact]
        public void SessionOutlivesTheSceneChange()
        {
            Game.Start();
            Game.Run("call ScriptsHolder ModelMenager ResetSelection", "call ScriptsHolder MenuMenager ShowAlert 0", "call ScriptsHolder MenuMenager AlertClickOk true");
            // After the log-in, the switch to the shoe designer must keep the session, its label
            // and the stored flag.
            Game.Run("call ScriptsHolder MenuMenager LoadScene 2");
            Assert.True(Facebook.IsLoggedIn);
            Assert.Equal("LOG OUT", Game.Get<Text>("Canvas/GameSettings/SettingPanel/LogInBtn/Text").text);
            Assert.Equal("True", PlayerPrefs.GetString("FacebookLoged"));
        }

        [Fact]
        public void ShoeDesignerSharesItsPictures()
        {
            StartShoeDesigner();
            // BuildMode4 is opened before the capture so that its share panel receives the picture
            // and slides open.
            Game.Run("call UiCanvasMainMenu MenuManager ShowMenu UiCanvasMainMenu/BuildMode4", "call " + SceneCamera + " ModelMenagerSD GetCurrentScreen");
            string path = ZenvirixCMS.Instance.pathTOImmage;
            Texture2D square = new Texture2D(2, 2);
            Assert.True(square.LoadImage(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "SaveForShareInstagram.png"))));
            Assert.Equal(square.width, square.height);
            Assert.True(new Texture2D(2, 2).LoadImage(File.ReadAllBytes(path)));
            Assert.NotNull(Game.Get<Image>("UiCanvasMainMenu/BuildMode4/SharePicture/Photo/Image1").sprite);
            Assert.True(Game.Get<Animator>("UiCanvasMainMenu/BuildMode4/SharePicture").GetBool("IsOpen"));

            Game.Run("call " + SceneCamera + " FacebookManager ShareTo ShareToFacebook");
            Assert.Contains("Facebook: upload photo, " + new FileInfo(path).Length + " bytes", Game.Log);
            Assert.Equal("IMAGE POSTED", ShoePopup);
        }

        [Fact]
        public void FirstFacebookLogInPaysFreeCoinsOnce()
        {
            StartShoeDesigner();
            Game.Run("call UiCanvasMainMenu MenuManager ShowMenu UiCanvasMainMenu/InAppAndroid");
            GameObject button = Game.Find("UiCanvasMainMenu/InAppAndroid/Background/MenuHolder/MenuGrid/FacebookLoginButton");
            int coins = SaveMenager.myMoney;
            Assert.True(button.activeSelf);
            // ShowAlert -1 with OK logs in from the shop; the first log-in adds 100 coins, updates
            // the money label and hides the log-in button.
            Game.Run("call UiCanvasMainMenu MenuManager ShowAlert -1", "call UiCanvasMainMenu MenuManager AlertClickOk true");
            Assert.Equal(coins + 100, SaveMenager.myMoney);
            Assert.Equal((coins + 100).ToString(), Game.Get<Text>("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid/Image/Text").text);
            Assert.False(button.activeSelf);
            Assert.Equal("LOGIN SUCCESSFUL", ShoePopup);

            // The first call logs out and the second logs in again, yet the coins stay at coins +
            // 100, so the reward is paid only once.
            Game.Run("call " + SceneCamera + " FacebookManager UserLogin", "call " + SceneCamera + " FacebookManager UserLogin");
            Assert.True(FacebookManager.logedIn);
            Assert.Equal(coins + 100, SaveMenager.myMoney);
        }
    }
}
