/*
 * Drives the shoe designer's UI: it switches between menu screens, handles the back action, shows
 * alerts and timed popups, sets up the material colour buttons and passes ad and in-app messages
 * on to the CMS singleton. ShowMenu is the only place that changes CurrentMenu. BackToLastMenu
 * chooses the next menu from the fixed previusMenu map first, then from LastMenu, which records
 * the screen beneath an overlay. Awake builds that map, and Start then fetches the manager
 * components from the scene camera. Start must run before LateUpdate, ShowMenu or the alert
 * handlers use those components. Alerts store their ID in GlobalVariablesSD.currentMessageID so
 * that AlertClickOk knows what OK confirms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DressDesigner;
using UnityEngine.Events;

namespace ShoeDesigner
{
    /// <summary>
    /// Menu manager class.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        /// <summary>
        /// The current menu.
        /// </summary>
        public Menu CurrentMenu;

        /// <summary>
        /// The background animator.
        /// </summary>
        public Animator backgroundAnimator;

        /// <summary>
        /// If this is <c>true</c> assets will be taken from XML.
        /// </summary>
        public bool READ_FROM_PROJECT_XML;

        /// <summary>
        /// The type of the shoe.
        /// </summary>
        public TypeOfShoe typeOfShoe;

        /// <summary>
        /// The popup animator.
        /// </summary>
        public Animator popupAnimator;

        /// <summary>
        /// The pop object.
        /// </summary>
        public GameObject popObj;

        /// <summary>
        /// The disabled objects.
        /// </summary>
        public GameObject[] disabledObjects;

        /// <summary>
        /// The same button.
        /// </summary>
        public bool sameButton;

        /// <summary>
        /// The menu history.
        /// </summary>
        public List<Menu> menuHistory;

        /// <summary>
        /// The share picture animator.
        /// </summary>
        public Animator sharePictureAnimator;

        /// <summary>
        /// The material menager script.
        /// </summary>
        MaterialMenager materialMenagerScript;

        /// <summary>
        /// The model menager script.
        /// </summary>
        ModelMenagerSD modelMenagerScript;

        /// <summary>
        /// The audio menager script.
        /// </summary>
        AudioMenager audioMenagerScript;

        /// <summary>
        /// The language manager script.
        /// </summary>
        LanguageManager languageManagerScript;

        /// <summary>
        /// The accessories menager script.
        /// </summary>
        AccessoriesMenager accessoriesMenagerScript;

        /// <summary>
        /// The last menu.
        /// </summary>
        Menu LastMenu;

        /// <summary>
        /// The name of the group.
        /// </summary>
        Text groupNameTxt;

        /// <summary>
        /// The type of the shoe text.
        /// </summary>
        Text typeOfShoeTxt;

        /// <summary>
        /// The previus menu.
        /// </summary>
        public Dictionary<string, Menu> previusMenu;

        /// <summary>
        /// The price facebook.
        /// </summary>
        public GameObject priceFacebook;

        /// <summary>
        /// The array of Fb native ads
        /// </summary>
        public List<GameObject> listOfFbHoldersType1;

        /// <summary>
        /// The array of Fb native ads
        /// </summary>
        public GameObject fbNativePrefabType1;

        /// <summary>
        /// The save button.
        /// </summary>
        public GameObject saveBtn;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            // Loads the coins and purchases before ModelMenagerSD's Parser.ParseXMLS prices owned
            // models at 0.
            SaveMenager.SetPlayer();
            // Created empty here so that the ShowMenu call at the end of Start can search and
            // clear it.
            menuHistory = new List<Menu>();
            sameButton = false;

            // Stays null until PlayStopAnimationShare records the animator of the share picture.
            sharePictureAnimator = null;


            // Each listed object is hidden at startup. A null array is skipped, but every element
            // must be set, because a null entry would throw.
            if (disabledObjects != null)
            {
                for (int i = 0; i < disabledObjects.Length; i++)
                {
                    disabledObjects[i].SetActive(false);
                }
            }

            // Maps a menu's GameObject name to the screen that Back always returns to. These
            // entries win over LastMenu. Tracing back from BuildMode4 gives BuildMode3,
            // BuildMode3.5, BuildMode2, BuildMode1.5 and then BuildMode1. Dictionary.Add throws on
            // a duplicate key.
            previusMenu = new Dictionary<string, Menu>();

            // GameObject.Find only finds active objects, so the canvas must be active when Awake
            // runs. Renaming any child named here makes Find return null and the following
            // GetComponent call throw.
            Transform uiCanvas = GameObject.Find("UiCanvasMainMenu").transform;

            previusMenu.Add("BuildMode1.5", uiCanvas.Find("BuildMode1").GetComponent<Menu>());
            previusMenu.Add("BuildMode2", uiCanvas.Find("BuildMode1.5").GetComponent<Menu>());
            previusMenu.Add("BuildMode3", uiCanvas.Find("BuildMode3.5").GetComponent<Menu>());
            previusMenu.Add("BuildMode3.5", uiCanvas.Find("BuildMode2").GetComponent<Menu>());
            previusMenu.Add("BuildMode4", uiCanvas.Find("BuildMode3").GetComponent<Menu>());
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            // The manager components live on the scene camera and are only fetched here, so Awake
            // cannot use them. They must be set before LateUpdate, ShowMenu or AlertClickOk run.
            GameObject camera = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject;

            accessoriesMenagerScript = camera.GetComponent<AccessoriesMenager>();
            materialMenagerScript = camera.GetComponent<MaterialMenager>();
            audioMenagerScript = camera.GetComponent<AudioMenager>();
            languageManagerScript = camera.GetComponent<LanguageManager>();
            modelMenagerScript = camera.GetComponent<ModelMenagerSD>();
            Transform uiCanvas = GameObject.Find("UiCanvasMainMenu").transform;
            // When resuming a saved design, the menu assigned in the inspector is deactivated
            // first so that it does not stay visible next to BuildMode2.
            if (GlobalVariablesMain.useLastSave == true)
            {
                CurrentMenu.gameObject.SetActive(false);
                CurrentMenu = uiCanvas.Find("BuildMode2").GetComponent<Menu>();
                CurrentMenu.gameObject.SetActive(true);
            }

            // Opens the starting menu through the normal path, so the MainMenu background, the
            // history and the overlay rules all apply.
            ShowMenu(CurrentMenu);
        }

        /// <summary>
        /// Raises the update event.
        /// </summary>
        void LateUpdate()
        {
            if (typeOfShoeTxt != null)
            {
                if (typeOfShoe.ToString() != typeOfShoeTxt.text)
                {
                    typeOfShoeTxt.text = typeOfShoe.ToString();

                    if (typeOfShoeTxt.text == "Metal")
                    {
                        groupNameTxt.text = "Metal";
                    }
                    else
                    {
                        if (typeOfShoeTxt.text == "Sole")
                        {
                            groupNameTxt.text = "Sole";
                        }
                        else
                        {
                            groupNameTxt.text = "OtherParts";
                        }
                    }
                }
            }

            // On Android the back button reports as Escape. On BuildMode1.5 a "Click" CMS action
            // fires before going back. Every menu except MainMenu goes back, and MainMenu requests
            // the "Exit" CMS action instead.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (CurrentMenu != null && CurrentMenu.name == "BuildMode1.5")
                    ShowAdd();

                if (CurrentMenu != null && CurrentMenu.name != "MainMenu")
                {
                    // The button sound plays before any cleanup for the screen being left.
                    audioMenagerScript.PlayAudioClip("Button");

                    //Backing from BuildMode3
                    if (CurrentMenu != null && CurrentMenu.name == "BuildMode3")
                    {
                        // Leaving BuildMode3 turns off the material manager's substance scroll, so
                        // it does not stay active on the previous screen.
                        materialMenagerScript.ActivateSCROLLSUBSTANCE(false);
                    }

                    if (CurrentMenu != null && CurrentMenu.name == "BuildMode3.5")
                    {
                        // Leaving the accessory screen hides its scroll, disables selection, drops
                        // focus and zoom, and clears the name and the selected accessory.
                        accessoriesMenagerScript.ShowScroll(false);
                        accessoriesMenagerScript.DisableAccessoriesSelection(true);
                        accessoriesMenagerScript.SetModelFocus(false);
                        accessoriesMenagerScript.Zoom(false);
                        accessoriesMenagerScript.ClearNameOfAccessories();
                        accessoriesMenagerScript.ClearCurrentAccessory();
                    }

                    // Runs after the screen-specific cleanup, so the screen being left is reset
                    // before the previous one opens.
                    BackToLastMenu();
                }
                else
                {
                    ZenvirixCMS.Instance.StartCMSAction("Exit");
                }
            }
        }

        /// <summary>
        /// Rates the app.
        /// </summary>
        public void RateApp()
        {
            // Looks up SceneCamera by name on each call and hands off to GiftLogic.VisitPage with
            // false.
            GameObject.Find("SceneCamera").GetComponent<GiftLogic>().VisitPage(false);
        }

        /// <summary>
        /// Shows the add.
        /// </summary>
        /// <param name="what">What.</param>
        public void ShowAdd(string what)
        {
            // Passes the given action name straight to the CMS. The overload without a parameter
            // always uses "Click".
            ZenvirixCMS.Instance.StartCMSAction(what);
        }

        /// <summary>
        /// Shows the add.
        /// </summary>
        public void ShowAdd()
        {
            // Same action that Escape triggers on BuildMode1.5.
            ZenvirixCMS.Instance.StartCMSAction("Click");
        }

        /// <summary>
        /// Shows the banner.
        /// </summary>
        public void ShowBanner()
        {
            // Requests the CMS placement named "banner".
            ZenvirixCMS.Instance.ShowBanner("banner");
        }

        /// <summary>
        /// Disables the material buttons.
        /// </summary>
        public void DisableMaterialButtons()
        {
            // Each flag becomes true if any present part of the current shoe has that feature.
            // backShoe and frontSole may be null and are skipped, but frontShoe and backSole are
            // read without a check, so they must be set. For example, a shoe whose only metal is
            // on backSole shows the metal button.
            bool hasMetal = false;
            bool hasAccessory = false;

            // metal
            if (GlobalVariablesSD.currentShoe.backShoe != null)
            {
                if (GlobalVariablesSD.currentShoe.backShoe.hasMetal == true)
                    hasMetal = true;
            }

            if (GlobalVariablesSD.currentShoe.frontShoe.hasMetal == true)
                hasMetal = true;

            if (GlobalVariablesSD.currentShoe.backSole.hasMetal == true)
                hasMetal = true;

            if (GlobalVariablesSD.currentShoe.frontSole != null)
            {
                if (GlobalVariablesSD.currentShoe.frontSole.hasMetal == true)
                    hasMetal = true;
            }

            // accessory
            hasAccessory = GlobalVariablesSD.currentShoe.hasAccessoryMat;

            if (hasAccessory == false)
            {
                if (GlobalVariablesSD.currentShoe.backShoe != null)
                {
                    if (GlobalVariablesSD.currentShoe.backShoe.hasAccessory == true)
                        hasAccessory = true;
                }

                if (GlobalVariablesSD.currentShoe.frontShoe.hasAccessory == true)
                    hasAccessory = true;

                if (GlobalVariablesSD.currentShoe.backSole.hasAccessory == true)
                    hasAccessory = true;

                if (GlobalVariablesSD.currentShoe.frontSole != null)
                {
                    if (GlobalVariablesSD.currentShoe.frontSole.hasAccessory == true)
                        hasAccessory = true;
                }
            }

            // The buttons are hidden or shown rather than made non-interactive. The paths are
            // fixed names under BuildMode3, so renaming a holder or button breaks the lookup.
            GameObject accessoryButton = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons1").Find("AccessoryButton").gameObject;
            accessoryButton.SetActive(hasAccessory);

            GameObject metalButton = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons2").Find("MetalButton").gameObject;
            metalButton.SetActive(hasMetal);

        }

        /// <summary>
        /// Shows the alert.
        /// </summary>
        /// <param name="messageID">Message I.</param>
        public void ShowAlert(int messageID)
        {
            // Both alert overloads turn OK and CLOSE back on first, because message 5 hides them.
            // Alert is one of ShowMenu's overlay names, so LastMenu keeps the screen beneath it
            // for AlertClickOk to return to.
            GameObject alert = GameObject.Find("UiCanvasMainMenu").transform.Find("Alert").gameObject;

            alert.transform.Find("Panel").Find("Panel").Find("ButtonOK").gameObject.SetActive(true);
            alert.transform.Find("Panel").Find("Panel").Find("ButtonCLOSE").gameObject.SetActive(true);
            ShowMenu(alert.GetComponent<Menu>());

            Text txtMessage = alert.transform.Find("Panel").Find("Panel").Find("Message").GetComponent<Text>();

            // Stored so that AlertClickOk can decide what confirming this alert does.
            GlobalVariablesSD.currentMessageID = messageID;
            // A non-negative ID indexes languageManagerScript.listOfMessagesSD. A negative ID shows
            // the login prompt with its image instead.
            if (messageID >= 0)
            {
                alert.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = false;
                txtMessage.text = languageManagerScript.listOfMessagesSD[messageID];

                // For message 5 both buttons are hidden, so the alert offers neither OK nor CLOSE.
                if (messageID == 5)
                {
                    alert.transform.Find("Panel").Find("Panel").Find("ButtonOK").gameObject.SetActive(false);
                    alert.transform.Find("Panel").Find("Panel").Find("ButtonCLOSE").gameObject.SetActive(false);
                }

            }
            else
            {
                alert.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = true;
                txtMessage.text = languageManagerScript.logIn;
            }
        }

        /// <summary>
        /// Shows the alert.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="faceBook">If set to <c>true</c> face book.</param>
        public void ShowAlert(string message, bool faceBook)
        {
            // Same setup as the ID overload, but the text comes from the caller rather than the
            // language manager.
            GameObject alert = GameObject.Find("UiCanvasMainMenu").transform.Find("Alert").gameObject;

            alert.transform.Find("Panel").Find("Panel").Find("ButtonOK").gameObject.SetActive(true);
            alert.transform.Find("Panel").Find("Panel").Find("ButtonCLOSE").gameObject.SetActive(true);
            ShowMenu(alert.GetComponent<Menu>());

            Text txtMessage = alert.transform.Find("Panel").Find("Panel").Find("Message").GetComponent<Text>();
            txtMessage.text = message;
            // A text alert has no ID; -2 is no action of AlertClickOk, so OK does not repeat an
            // earlier alert's action.
            GlobalVariablesSD.currentMessageID = -2;

            // The flag only controls whether the alert's image is shown.
            if (faceBook == true)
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
            // Forwards the raw string to the in-app binding; AlertClickOk uses it to send
            // "unlockAll".
            ZenvirixInAppBinding.sendMessage(message);
        }

        /// <summary>
        /// Sets the colors to buttons.
        /// </summary>
        /// <param name="matName">Mat name.</param>
        /// <param name="colorList">Color list.</param>
        public void SetColorsToButtons(string matName, List<Color> colorList)
        {
            // The button is chosen by name. Accessory, Heel and Inside are in HolderColorButtons1,
            // every other name except Outline is in HolderColorButtons2, and Outline has no
            // button. matName must match a child named matName plus "Button".
            GameObject buttonColorGroup_1 = null;
            GameObject buttonColorGroup_2 = null;

            if (matName != "Outline")
            {
                if (matName == "Accessory" || matName == "Heel" || matName == "Inside")
                {
                    buttonColorGroup_1 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons1").Find(matName + "Button").gameObject;
                }
                else
                {
                    buttonColorGroup_2 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").Find("HolderColorButtons2").Find(matName + "Button").gameObject;
                }
                // Only lists of exactly two colours are applied, and any other count leaves the
                // button as it was. For "Sole" with red then white, SoleButton's Color_2 becomes
                // red and Color_1 becomes white.
                if (buttonColorGroup_1 != null && colorList.Count == 2)
                {
                    buttonColorGroup_1.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
                    buttonColorGroup_1.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];

                }
                if (buttonColorGroup_2 != null && colorList.Count == 2)
                {
                    buttonColorGroup_2.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
                    buttonColorGroup_2.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];
                }
            }
        }

        /// <summary>
        /// Alerts the click ok.
        /// </summary>
        /// <param name="ok">If set to <c>true</c> ok.</param>
        public void AlertClickOk(bool ok)
        {
            // Only OK acts on the stored ID: 3 removes all accessories, 6 requests an unlock, and
            // -1 starts a login. Other IDs, including the -2 set for text alerts, do nothing.
            // Either way the alert closes afterwards.
            if (ok)
            {
                //Reset all accessories from model
                if (GlobalVariablesSD.currentMessageID == 3)
                {
                    accessoriesMenagerScript.RemoveAllAccessFromModel();
                }

                if (GlobalVariablesSD.currentMessageID == 6)
                {
                    SendMessageToCMS("unlockAll");
                    // After the unlock message, the refresh flag is raised on each of the
                    // material, model and accessories managers.
                    materialMenagerScript.refresh = true;
                    modelMenagerScript.refresh = true;
                    accessoriesMenagerScript.refresh = true;
                }

                //Login from settings
                if (GlobalVariablesSD.currentMessageID == -1)
                {
                    // ID -1 is the login prompt that ShowAlert shows for negative IDs, so OK here
                    // starts the Facebook login on the scene camera.
                    GameObject sceneCamera = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject;
                    sceneCamera.GetComponent<FacebookManager>().UserLogin();
                }
            }
            // "Alert" has no fixed back entry, so this returns to LastMenu, the screen that was
            // open before the alert.
            BackToLastMenu();
        }

        /// <summary>
        /// Shows the message on popup.
        /// </summary>
        /// <param name="message">Message.</param>
        public void ShowMessageOnPopup(int message)
        {
            // The popup always ends up open. If it was open, DisablePopUp closes it and the toggle
            // reopens it. If it was closed, DisablePopUp does nothing and the toggle opens it.
            DisablePopUp();
            Text messageTxt = popObj.transform.Find("Panel").Find("Message").GetComponent<Text>();
            messageTxt.text = languageManagerScript.listOfMessagesSD[message];

            PlayStopAnimationPopupAlert(popupAnimator);

            // Cancelling first restarts the three-second timer, so a new message is not closed
            // early by an earlier message's pending call. Invoke works by method name, so renaming
            // DisablePopUp would silently stop the auto-close.
            CancelInvoke("DisablePopUp");
            Invoke("DisablePopUp", 3.0f);
        }

        /// <summary>
        /// Disables the pop up.
        /// </summary>
        public void DisablePopUp()
        {
            // Does nothing if the popup is already closed, so the delayed call after a manual
            // close does not reopen it.
            if (popupAnimator.GetBool("IsOpen") == true)
                PlayStopAnimationPopupAlert(popupAnimator);
        }

        /// <summary>
        /// Backs the button clicked.
        /// </summary>
        public void BackButtonClicked()
        {

            BackToLastMenu();
        }

        /// <summary>
        /// Shows the menu.
        /// </summary>
        /// <param name="menu">Menu.</param>
        public void ShowMenu(Menu menu)
        {
            // animatedTint is cleared on three transitions: from BuildMode4 to MainMenu, from
            // BuildMode3 to BuildMode4, and from BuildMode4 to BuildMode3.
            if (menu.name == "MainMenu")
            {
                if (CurrentMenu != null)
                    if (CurrentMenu.name == "BuildMode4")
                    {
                        accessoriesMenagerScript.animatedTint = false;
                    }
            }
            if (menu.name == "BuildMode4")
            {
                if (CurrentMenu != null)
                    if (CurrentMenu.name == "BuildMode3")
                    {
                        accessoriesMenagerScript.animatedTint = false;
                    }
            }
            if (menu.name == "BuildMode3")
            {
                if (CurrentMenu != null)
                    if (CurrentMenu.name == "BuildMode4")
                    {
                        accessoriesMenagerScript.animatedTint = false;
                    }
            }

            if (menu != null)
            {
                // The old menu is only marked as not open and its GameObject stays active, while
                // the new one is activated and opened below.
                if (CurrentMenu != null)
                    CurrentMenu.IsOpen = false;

                if (menu != null)
                {
                    // Opening MainMenu opens the background animation and clears the history.
                    if (menu.name == "MainMenu")
                    {
                        backgroundAnimator.SetBool("IsOpen", true);
                        menuHistory.Clear();
                    }
                }

                // Removes the menu being opened from the history.
                if (menuHistory.Count != 0)
                {
                    for (int i = 0; i < menuHistory.Count; i++)
                    {
                        Menu mn = menuHistory[i];
                        if (mn == menu)
                        {
                            menuHistory.Remove(mn);
                        }
                    }
                }

                // These six names are overlays. The first overlay records the screen beneath it as
                // LastMenu, and stacking another overlay keeps that value. Any other menu clears
                // it. For example, going from BuildMode3 to Options to Alert keeps LastMenu as
                // BuildMode3.
                if (menu.name == "InAppAndroid" || menu.name == "InAppIOS" || menu.name == "Options" || menu.name == "DailyReward" || menu.name == "TextShare" || menu.name == "Alert")
                {
                    if (LastMenu == null)
                    {
                        LastMenu = CurrentMenu;
                        Debug.Log("LAST MENU " + LastMenu.name);
                    }

                    if (LastMenu != null)
                    {
                        // While an overlay covers BuildMode3, its substance scroll is turned off,
                        // as it is when leaving BuildMode3 with Escape.
                        if (LastMenu.name == "BuildMode3")
                        {
                            materialMenagerScript.ActivateSCROLLSUBSTANCE(false);
                        }
                    }
                }
                else
                {
                    LastMenu = null;
                }
                CurrentMenu = menu;
                CurrentMenu.gameObject.SetActive(true);
                CurrentMenu.IsOpen = true;

                // Once the FacebookLoged key exists in PlayerPrefs, Options hides priceFacebook.
                // Nothing here shows it again.
                if (CurrentMenu.name == "Options")
                {
                    if (PlayerPrefs.HasKey("FacebookLoged") == true)
                        priceFacebook.SetActive(false);
                }

            }
        }

        /// <summary>
        /// Backs to last menu.
        /// </summary>
        public void BackToLastMenu()
        {
            // A fixed entry in previusMenu wins, and LastMenu is the fallback. If neither applies,
            // nothing changes. For example, BuildMode3.5 goes to BuildMode2. Options opened over
            // BuildMode1 goes back to BuildMode1, and that ShowMenu call clears LastMenu because
            // BuildMode1 is not an overlay.
            string currentMenuName = CurrentMenu.name;
            Menu previusMenu_menu = new Menu();

            List<string> keyList = new List<string>(previusMenu.Keys);

            bool hasFixedBackMenu = false;

            //PARANOID check for backing to menu
            foreach (string menuKey in keyList)
            {
                if (menuKey == currentMenuName)
                {
                    hasFixedBackMenu = true;
                    previusMenu_menu = previusMenu[menuKey];
                }
            }

            if (hasFixedBackMenu == true)
                ShowMenu(previusMenu_menu);
            else
            {
                if (LastMenu != null)
                    ShowMenu(LastMenu);
            }
        }

        /// <summary>
        /// Closes the scroll.
        /// </summary>
        /// <param name="animator">Animator.</param>
        public void CloseScroll(Animator animator)
        {
            // Marks the scroll as closed through both animator parameters, then resets the camera
            // if the scene camera has a ModelMenagerSD.
            animator.SetBool("CloseScroll", true);
            animator.SetBool("IsOpen", false);

            ModelMenagerSD sceneCameraScript = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<ModelMenagerSD>();

            if (sceneCameraScript != null)
            {
                sceneCameraScript.ResetCameraPosition();
            }
        }

        /// <summary>
        /// Plays the stop animation.
        /// </summary>
        /// <param name="animator">Animator.</param>
        public void PlayStopAnimation(Animator animator)
        {
            // Once CloseScroll is set, this reopens the scroll, and otherwise it closes it.
            // Nothing here clears CloseScroll.
            if (animator.GetBool("CloseScroll") == true)
            {
                animator.SetBool("IsOpen", true);
            }
            else
            {
                animator.SetBool("IsOpen", false);
            }
        }

        /// <summary>
        /// Plays the stop animation share.
        /// </summary>
        /// <param name="animator">Animator.</param>
        public void PlayStopAnimationShare(Animator animator)
        {
            // Remembers which animator belongs to the share picture and then toggles it like a
            // popup.
            sharePictureAnimator = animator;
            PlayStopAnimationPopupAlert(animator);
        }

        /// <summary>
        /// Plays the stop animation popup alert.
        /// </summary>
        /// <param name="animator">Animator.</param>
        public void PlayStopAnimationPopupAlert(Animator animator)
        {
            // A plain toggle of IsOpen, shared by the popup, the share picture and
            // ShowMessageOnPopup.
            if (animator.GetBool("IsOpen") == false)
            {
                animator.SetBool("IsOpen", true);
            }
            else
            {
                animator.SetBool("IsOpen", false);
            }
        }

        /// <summary>
        /// The type of the shoe part.
        /// </summary>
        public enum TypeOfShoe
        {
            /// <summary>
            /// LateUpdate displays these names through ToString and compares them with "Metal" and
            /// "Sole", so renaming a value changes both the text and the grouping.
            /// </summary>
            Sole,
            Accessory,
            Heel,
            Inside,
            InSole,
            Metal,
            Outline,
            Outside
        }
    }

}
