/*
 * Drives a dress-design scene: it resets the dress and shoe models to the first entry of each part
 * list, saves a design under a persistent increasing id with a PNG thumbnail, and captures
 * screenshots for sharing. Each capture runs as a coroutine that hides parts of the UI, waits for
 * the end of the frame so ReadPixels reads a fully rendered image, and then restores the UI.
 * creatingTexture stays true while a capture is in progress. The share flow grabs a centred square
 * (with the Paspartu frame fitted to it) and then the full screen. It writes both as PNGs under
 * persistentDataPath, shows them as sprites in the SharePicture holder, and finally passes the
 * full-screen file to the Android activity. menuManagerScript is cached in Start, so the share,
 * thumbnail and save methods need Start to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.IO;

namespace DressDesigner {
    public class ModelMenager : MonoBehaviour {
        private GameObject canvasForDisable;
        /// <summary>
        /// Full-screen capture made by CreateTextures(false) and shown by
        /// SetTextureToFaceInstagramHolders(true); it is destroyed before each replacement.
        /// </summary>
        public Texture2D texForShareFace;
        /// <summary>
        /// Square capture made by CreateTextures(true) and shown in the ImageForInstagram holder;
        /// it is also destroyed before each replacement.
        /// </summary>
        public Texture2D texForShareInstagram;
        private MenuMenager menuManagerScript;
        /// <summary>
        /// Set to true at the start of SaveFrame and SaveCurrentScreen, and set back to false only
        /// after their UI has been restored.
        /// </summary>
        public bool creatingTexture;

        // Use this for initialization
        void Start() {
            Application.targetFrameRate = 60;
            // Cached once here; DisableUIForShare, DisableUIForThumb and SaveCurrentDesign
            // dereference it without a null check.
            menuManagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
        }

        // Update is called once per frame
        void Update() {
        }

        public void Refresh3DSrolls(string partOfDress) {
            // Looks up ScrollManagerD on every call and passes partOfDress through unchanged.
            GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>().RefreshScroll(partOfDress);
        }

        public void ResetSelection() {
            // Children under the four shoe containers are destroyed with Destroy, which Unity
            // defers to the end of the frame, so they still exist while Initialize runs below.
            GlobalVariablesMain.useLastSave = false;

            //firstremove all old design and replace with default
            foreach (Transform trChild in GameObject.Find("3dScene/Shoes/RotationHolder/ShoesLeftCopy/ShoeLeft").transform) {
                Destroy(trChild.gameObject);
            }

            foreach (Transform trChild in GameObject.Find("3dScene/Shoes/RotationHolder/ShoesLeftCopy/AccessLeft").transform) {
                Destroy(trChild.gameObject);
            }

            foreach (Transform trChild in GameObject.Find("3dScene/Shoes/RotationHolder/ShoesRightCopy/ShoeRight").transform) {
                Destroy(trChild.gameObject);
            }

            foreach (Transform trChild in GameObject.Find("3dScene/Shoes/RotationHolder/ShoesRightCopy/AccessRight").transform) {
                Destroy(trChild.gameObject);
            }
            GameObject.Find("3dScene/Shoes/RotationHolder").GetComponent<ShoeDesigner.ModelMenagerSD>().Initialize();

            // The old dress receives RemoveDesign before its reference is overwritten by the fresh
            // Dress.
            if (GlobalVariables.dress != null) {
                GlobalVariables.dress.RemoveDesign();
            }
            GlobalVariables.dress = new Dress();

            // Index 0 of each part list is the default; an empty list makes this throw
            // ArgumentOutOfRangeException.
            DressTop dressTop = GlobalVariables.listOfDressTops[0];
            DressBottom dressBottom = GlobalVariables.listOfDressBottoms[0];
            Sleeve leftSleeve = GlobalVariables.listOfDressLeftSleeves[0];
            Sleeve rightSleeve = GlobalVariables.listOfDressRightSleeves[0];
            Belt dressBelt = GlobalVariables.listOfDressBelts[0];

            // Materials are reset before the parts are attached, so the default dress starts
            // without earlier colour edits.
            dressBottom.ResetMaterial();
            dressTop.ResetMaterial();
            leftSleeve.ResetMaterial();
            rightSleeve.ResetMaterial();
            dressBelt.ResetMaterial();

            GlobalVariables.dress.SetDressBottom(dressBottom);
            // A sleeve is attached only when the default top lists sleeves for that side; the
            // bottom and sleeves are set before the top, and the belt last.
            if (dressTop.listLeftSleeves.Count > 0) {
                GlobalVariables.dress.SetLeftSleeve(leftSleeve);
            }
            if (dressTop.listRightSleeves.Count > 0) {
                GlobalVariables.dress.SetRightSleeve(rightSleeve);
            }
            GlobalVariables.dress.SetDressTop(dressTop);
            GlobalVariables.dress.SetBelt(dressBelt);
            // Clears the editing state: the selected part returns to "Center", no part is pending
            // refresh, and no accessory is selected.
            GlobalVariables.typeOfDressPart = "Center";
            GlobalVariables.partToRefresh = GlobalVariables.partToRefreshLast = string.Empty;
            GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().HideAddAccessoriesEditMaterial(true);
            GlobalVariables.typeOfAccessories = string.Empty;
            GlobalVariables.currentAccessories = null;

            GlobalVariables.currentAccessories = null;
            // Restores the horizontal rotation first, then moves the model to the "StartPosition"
            // angle.
            GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().ResotreHorisontalRotation();
            GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().SetAngleForRotation("StartPosition");
            GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().DisableLeftRightSleeveButtons();
        }

        public void GetCurrentScreen() {
            //take screenshoot
            StartCoroutine(SaveCurrentScreen());
        }

        /// <summary>
        /// With true, it shows WaterMark and hides BottomMenu, the rotation arrows, SelectModels
        /// and TextShare. With false, it reverses only the first three and opens SharePicture
        /// through ShowMenu; SelectModels and TextShare are not shown again here.
        /// </summary>
        public void DisableUIForShare(bool disable) {

            GameObject.Find("Canvas").transform.Find("WaterMark").gameObject.SetActive(disable);
            GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").gameObject.SetActive(!disable);
            menuManagerScript.arrowsToRotate.SetActive(!disable);

            if (!disable) {
                Menu menu = GameObject.Find("Canvas").transform.Find("SharePicture").GetComponent<Menu>();
                menuManagerScript.ShowMenu(menu);
            } else {
                GameObject.Find("Canvas").transform.Find("SelectModels").gameObject.SetActive(!disable);
                GameObject.Find("Canvas").transform.Find("TextShare").gameObject.SetActive(!disable);
            }
        }

        /// <summary>
        /// Hiding turns off OtherPartsOfMenu and SelectModels, but restoring turns on only
        /// OtherPartsOfMenu.
        /// </summary>
        public void DisableUIForThumb(bool disable) {
            menuManagerScript.arrowsToRotate.SetActive(!disable);

            if (disable) {
                GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").gameObject.SetActive(!disable);
                GameObject.Find("Canvas").transform.Find("SelectModels").gameObject.SetActive(!disable);
            } else {
                GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").gameObject.SetActive(!disable);
            }
        }

        IEnumerator SaveFrame(int id) {
            //hide UI!!!!!
            creatingTexture = true;
            DisableUIForThumb(true);

            // Waiting here lets the frame render without the hidden UI before its pixels are read.
            yield return new WaitForEndOfFrame();
            // Cuts a centred portrait strip with a 1:2 ratio that is as tall as the screen: on
            // 1920x1080 it is 540x1080, reading columns 690 to 1230, and it is then scaled to
            // 128x256, which keeps the same ratio.
            float width = Screen.height / 2f;
            float height = width * 2;
            Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect((Screen.width - width) / 2, 0, width, height), 0, 0);
            tex.Apply();
            TextureScale.Bilinear(tex, 128, 256);
            byte[] bytes = tex.EncodeToPNG();
            string playerUserName = string.Empty;
            if (PlayerPrefs.HasKey("user")) {
                playerUserName = PlayerPrefs.GetString("user");
            }
            string filePath = Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS_NEW/thumbnails");
            if (!File.Exists(filePath)) {
                Directory.CreateDirectory(filePath);
            }

            // The file name is user_id.png, for example "anna_3.png"; with no "user" key it
            // becomes "_3.png".
            filePath = Path.Combine(filePath, string.Concat(playerUserName + "_" + id + ".png"));
            File.WriteAllBytes(filePath, bytes);
            // The texture is destroyed and the UI restored only one frame after the file has been
            // written.
            yield return new WaitForEndOfFrame();
            Destroy(tex);
            DisableUIForThumb(false);

            creatingTexture = false;
            GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().BackToLastMenu();
        }

        public void SaveCurrentDesign() {
            // The shoe design is saved first, and its returned id is stored with the dress design.
            string currentDesignID = GameObject.Find("3dScene/Shoes/RotationHolder").GetComponent<ShoeDesigner.ModelMenagerSD>().SaveCurrentDesign();

            // Persistent counter: the first save uses 1, and each later save reads the stored
            // value and adds one (2, 3, …).
            int id = 1;
            if (PlayerPrefs.HasKey("idForDesign")) {
                id = PlayerPrefs.GetInt("idForDesign");
                id++;
                PlayerPrefs.SetInt("idForDesign", id);
                PlayerPrefs.Save();
            } else {
                PlayerPrefs.SetInt("idForDesign", 1);
                PlayerPrefs.Save();
            }
            Parser.SaveCurrentDesign(id, currentDesignID);
            // The thumbnail coroutine runs over later frames, so the popup below appears before
            // the thumbnail file exists.
            StartCoroutine(SaveFrame(id));
            menuManagerScript.ShowMessageOnPopup(5);
        }

        /// <summary>
        /// Order matters: hide the UI and let a frame render, fit Paspartu to the square and let it
        /// render, capture the square, then widen Paspartu to full screen and let it render before
        /// capturing the full screen. The full-screen PNG is handed to Android only after both
        /// captures.
        /// </summary>
        IEnumerator SaveCurrentScreen() {
            creatingTexture = true;
            DisableUIForShare(true);

            yield return new WaitForEndOfFrame();
            SetPaspartu(true);
            yield return new WaitForEndOfFrame();
            CreateTextures(true);
            SetTextureToFaceInstagramHolders(false);
            SetPaspartu(false);
            yield return new WaitForEndOfFrame();
            CreateTextures(false);
            SetTextureToFaceInstagramHolders(true);
            DisableUIForShare(false);
            creatingTexture = false;
            SaveImageToPhone();
        }

        /// <summary>
        /// Only the old sprite is destroyed; the texture behind it is the field that CreateTextures
        /// owns and replaces.
        /// </summary>
        public void SetTextureToFaceInstagramHolders(bool isFaceHolder) {
            int width = Screen.width;
            int height = Screen.height;

            if (isFaceHolder) {
                GameObject previewObject = GameObject.Find("Canvas").gameObject.transform.Find("SharePicture").Find("Holder").Find("ImageForFaceTwitter").gameObject;
                UnityEngine.UI.Image img = previewObject.GetComponent<UnityEngine.UI.Image>();
                if (img.sprite != null) {
                    Destroy(img.sprite);
                }

                int progressBarContainerHeight = texForShareFace.height - (int)(texForShareFace.height * 0.4f);
                int delta = (width - progressBarContainerHeight) / 2;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner,
                // because Sprite.Create takes a normalized pivot.
                Sprite sprite = Sprite.Create(texForShareFace, new Rect(0, 0, texForShareFace.width, texForShareFace.height), new Vector2(0, 0));

                img.sprite = sprite;
            } else {
                GameObject previewObject = GameObject.Find("Canvas").gameObject.transform.Find("SharePicture").Find("Holder").Find("ImageForInstagram").gameObject;
                UnityEngine.UI.Image img = previewObject.GetComponent<UnityEngine.UI.Image>();
                if (img.sprite != null) {
                    Destroy(img.sprite);
                }

                int progressBarContainerHeight = texForShareInstagram.height - (int)(texForShareInstagram.height * 0.4f);
                int delta = (width - progressBarContainerHeight) / 2;
                Sprite sprite = Sprite.Create(texForShareInstagram, new Rect(0, 0, texForShareInstagram.width, texForShareInstagram.height), new Vector2(0, 0));

                img.sprite = sprite;
            }
        }

        /// <summary>
        /// Passes the full-screen PNG path and a message to a Java method named SaveToSD on the
        /// current Unity activity; any exception from the Java bridge is caught and only logged.
        /// </summary>
        public void SaveImageToPhone() {
            try {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                    using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
                        currentActivity.Call("SaveToSD", Application.persistentDataPath + "/SaveForShareFacebookTwiter.png", "Image saved");
                    }
                }
            } catch (Exception) {
                Debug.Log("Error Contacting Android!");
            }
        }

        /// <summary>
        /// Must be called after WaitForEndOfFrame, because ReadPixels copies from the current
        /// render target. The square capture goes to SaveForShareInstagram.png, and the full screen
        /// to SaveForShareFacebookTwiter.png.
        /// </summary>
        public void CreateTextures(bool isSquare) {
            int width = Screen.width;
            int height = Screen.height;

            if (isSquare) {
                if (texForShareInstagram != null) {
                    Destroy(texForShareInstagram);
                }
                // The centred square of the shorter side; on 1920x1080 it is 1080x1080, reading
                // columns 420 to 1500.
                int side = Math.Min(width, height);
                texForShareInstagram = new Texture2D(side, side, TextureFormat.RGB24, false);
                // ReadPixels counts from the bottom-left, so on a landscape screen the vertical
                // offset is (1080-1080)/2 = 0.
                texForShareInstagram.ReadPixels(new Rect((width - side) / 2, (height - side) / 2, side, side), 0, 0);
                texForShareInstagram.Apply();
                byte[] bytes = texForShareInstagram.EncodeToPNG();
                File.WriteAllBytes(Application.persistentDataPath + "/SaveForShareInstagram.png", bytes);
            } else {
                if (texForShareFace != null) {
                    Destroy(texForShareFace);
                }
                // The full-screen capture is the same size as the screen, so no offset or scaling
                // is applied.
                texForShareFace = new Texture2D(width, height, TextureFormat.RGB24, false);
                texForShareFace.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                texForShareFace.Apply();
                byte[] bytes = texForShareFace.EncodeToPNG();
                File.WriteAllBytes(Application.persistentDataPath + "/SaveForShareFacebookTwiter.png", bytes);
            }
        }

        public void SetPaspartu(bool isSquare) {
            //to get image in square format set paspartu
            RectTransform rT = GameObject.Find("Canvas").transform.Find("WaterMark").Find("Paspartu").GetComponent<RectTransform>();
            int width = Screen.width;
            int height = Screen.height;

            if (isSquare) {
                // On a 1080x1920 portrait screen, deltaNormilizedX is 0 and deltaNormilized is 1 -
                // 1080/1920 = 0.4375, so the anchors run from 0.21875 to 0.78125 vertically.
                int side = Math.Min(width, height);
                // Fractions of the width and height outside the centred square, split evenly on
                // both sides; on 1920x1080 anchors run from 0.21875 to 0.78125 across.
                float deltaNormilizedX = 1 - (float)side/(float)width;
                float deltaNormilized = 1 - (float)side/(float)height;
                rT.anchorMax = new Vector2(1 - deltaNormilizedX / 2, 1 - deltaNormilized / 2);
                rT.anchorMin = new Vector2(deltaNormilizedX / 2, deltaNormilized / 2);
                // With the anchors set, a sizeDelta of (1, 1) makes the frame one pixel larger
                // than the anchored area in each direction.
                rT.sizeDelta = new Vector2(1, 1);
            } else {
                // Anchors spanning 0 to 1 stretch the frame over the whole canvas for the
                // full-screen capture.
                rT.anchorMax = new Vector2(1, 1);
                rT.anchorMin = new Vector2(0, 0);
                rT.sizeDelta = new Vector2(1, 1);
            }
        }
    }
}
