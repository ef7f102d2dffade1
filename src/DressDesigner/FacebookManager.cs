/*
 * Handles Facebook log-in, log-out and image sharing, keeping the session state in the static
 * logedIn flag and the PlayerPrefs key "FacebookLoged". Awake starts Facebook.Init; a log-in
 * requested before initialization finishes is recorded in callLogin and run from OnInitComplete.
 * Start either restores a remembered session or, in scenes that have a MenuMenager, schedules a
 * log-in prompt that waits 60 seconds and then for a menu outside a listed set. Sharing to
 * Facebook uploads the file at ZenvirixCMS.Instance.pathTOImmage, logging in first through the
 * share flag when needed; any other target is called as a method on the Android activity.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DressDesigner
{
    public class FacebookManager : MonoBehaviour
    {

        private LanguageManager languageManagerSrpit;
        public string shareTo;


        /// <summary>
        /// Static, so it outlives scene loads; Start relies on this to avoid logging in again while
        /// a session is already open.
        /// </summary>
        public static bool logedIn = false;
        // Paid once, on the first log-in in the shoe designer.
        const int coinsForLogIn = 100;


        public void SetLoginButtonText()
        {
            // The button label doubles as state: UserLogin reads logInLogOutObj.text back to
            // decide whether to log in or log out.
            string text = logedIn ? languageManagerSrpit.logOut : languageManagerSrpit.logIn;
            languageManagerSrpit.logInLogOutObj.text = text;
            languageManagerSrpit.logInLogOut1Obj.text = text;
        }

        private void Awake()
        {
            languageManagerSrpit = GetComponent<LanguageManager>();
            // Null in the shoe designer, whose popups belong to ShoeDesigner.MenuManager.
            menuManagerScript = GetComponent<MenuMenager>();
            // Initialization finishes asynchronously in OnInitComplete; until then isInit stays
            // false and AutoLogin only sets callLogin.
            Facebook.Init(OnInitComplete);
        }
        public GameObject priceFacebook;
        // Use this for initialization
        void Start()
        {
            // A session kept from the last scene stays; UserLogin would log it out.
            if (PlayerPrefs.HasKey("FacebookLoged") && bool.Parse(PlayerPrefs.GetString("FacebookLoged"))) { if (!logedIn) this.AutoLogin(); }
            else if (menuManagerScript != null) this.ShowFacebookLoginMessage();
        }
        bool isAlreadyCallGetPermisson;
        /// <summary>
        /// share asks the next successful log-in to upload the photo; callLogin asks OnInitComplete
        /// to perform the log-in that was requested too early.
        /// </summary>
        private bool share, isInit, callLogin;



        #region <UTILS>



        void OnInitComplete()
        {
            isInit = true;
            if (callLogin) this.UserLogin();
            // Cleared after the call, so a deferred log-in runs at most once per initialization.
            callLogin = false;
        }




        IEnumerator WaitAndForSecends(float numOfSeconds, string nameOfCorutine)
        {
            yield return new WaitForSeconds(numOfSeconds);
            // The coroutine is started by name, so the string must match an IEnumerator method on
            // this behaviour, here ShowLogIn.
            StartCoroutine(nameOfCorutine);
        }

        public void ShowFacebookLoginMessage()
        {
            StartCoroutine(WaitAndForSecends(60f, "ShowLogIn"));
        }


        IEnumerator ShowLogIn()
        {

            // Runs once per frame until SetStopDailyRewords clears the flag. That call is
            // scheduled 0.2 seconds after any frame where two conditions hold: the current menu is
            // outside the listed names, and no textures are queued for generation.
            while (stopDailyAwards)
            {
                Menu currentMenu = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().CurrentMenu;
                if (currentMenu.name == "GameSettings" || currentMenu.name == "Load" || currentMenu.name == "TextShare" ||
                    currentMenu.name == "Alert" || currentMenu.name == "SharePicture" || currentMenu.name == "MainMenu" ||
                    GameObject.Find("ScriptsHolder").GetComponent<MaterialMenager>().listForGenerateTextures.Count > 0)
                {

                    stopDailyAwards = true;
                }
                else
                {
                    Invoke("SetStopDailyRewords", 0.2f);
                }
                yield return new WaitForEndOfFrame();
            }
            // Reached only from Start when menuManagerScript was found; the alert is skipped if
            // the user logged in during the wait.
            if (!logedIn) this.menuManagerScript.ShowAlert(0);

        }

        private bool stopDailyAwards = true;
        public void SetStopDailyRewords()
        {
            stopDailyAwards = false;
        }
        private MenuMenager menuManagerScript;

        void ShowPopup(int message)
        {
            // Scenes without a MenuMenager use ShoeDesigner.MenuManager on the "UiCanvasMainMenu"
            // object instead.
            if (menuManagerScript != null) menuManagerScript.ShowMessageOnPopup(message);
            else GameObject.Find("UiCanvasMainMenu").GetComponent<ShoeDesigner.MenuManager>().ShowMessageOnPopup(message);
        }

        #endregion


        #region <FACEBOOK>
        public void FacebookLogin()
        {
            Facebook.LogIn(delegate (bool accepted)
            {
                // A refused log-in writes false here as well.
                logedIn = accepted;
                if (accepted)
                {
                    ShoeDesigner.GiftLogic giftLogic = GetComponent<ShoeDesigner.GiftLogic>();
                    // Coins are granted only where a GiftLogic exists and only if the key was
                    // never written. UserLogOut stores "False" rather than deleting the key, so
                    // the reward is paid once.
                    if (giftLogic != null && !PlayerPrefs.HasKey("FacebookLoged")) ShoeDesigner.SaveMenager.AddMoney(coinsForLogIn);
                    PlayerPrefs.SetString("FacebookLoged", "True");
                    PlayerPrefs.Save();
                    if (giftLogic != null) giftLogic.DisableFacebookButton();
                    this.SetLogedIn();
                    if (share) this.UploadPhotoOnFacebook();
                }
                // Reset whether or not the log-in succeeded, so a refused log-in drops the pending
                // share.
                share = false;
            });
        }

        #region AUTO_LOGED

        public void AutoLogin()
        {
            if (isInit) this.UserLogin();
            else callLogin = true;
        }
        #endregion


        public void SetLogedIn()
        {
            
            this.SetLoginButtonText();
            ShowPopup(1);
        }
        #region LOGING / SHARING / FEED POST with screen shot

        public void UserLogin()
        {
            // FacebookLogin answers asynchronously, so the label set below still shows the old
            // state; SetLogedIn refreshes it once the log-in is accepted.
            if (languageManagerSrpit.logInLogOutObj.text == languageManagerSrpit.logIn)
            {
                this.FacebookLogin();
            }
            else
            {
                this.UserLogOut();
            }
            
            SetLoginButtonText();
        }

        public void UserLogOut()
        {
            Facebook.LogOut();
            logedIn = false;
            PlayerPrefs.SetString("FacebookLoged", "False");
            PlayerPrefs.Save();
            SetLoginButtonText();
        }



        public void UploadPhotoOnFacebook()
        {
            // Reads the whole image into memory; popup 2 appears only when the upload reports
            // success.
            Facebook.UploadPhoto(File.ReadAllBytes(ZenvirixCMS.Instance.pathTOImmage), delegate (bool posted) { if (posted) ShowPopup(2); });
        }

        #endregion

        #region ImagePost no screenshot
        /// <summary>
        /// Share
        /// </summary>
        /// <param name="type">
        /// ShareTo Facebook ;
        /// ShareTo Twitter ;
        /// ShareTo Instagram
        /// </param>
        public void ShareTo(string type)
        {
            this.shareTo = type;
            this.SharePost();
        } 
        public void SharePost()
        {
            // "ShareToFacebook" is the only value handled here. Any other value is passed as a
            // Java method name to the activity, together with the image path and an empty string.
            if (this.shareTo == "ShareToFacebook")
            {
                // Without a session the photo is posted once the log-in succeeds.
                if (logedIn) this.UploadPhotoOnFacebook();
                else
                {
                    share = true;
                    this.FacebookLogin();
                }
            }
            else
            {
                Debug.Log("ShareTo: " + this.shareTo);
                // The using blocks release the JNI references after the call; this branch works
                // only on Android.
                using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        currentActivity.Call(this.shareTo, ZenvirixCMS.Instance.pathTOImmage, string.Empty);
                        
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
