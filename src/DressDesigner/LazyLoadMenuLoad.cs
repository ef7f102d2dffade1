/*
 * Loads save-list thumbnails lazily as a scroll list moves. The same component sits on the scroll
 * view and on each list entry, and Awake tells the two apart by whether a ScrollRect is present.
 * On the scroll view, every scroll event runs ChangedPosition, which works out which active
 * entries lie near the visible window and sets their loadImage flag. On an entry, Update reacts to
 * that flag. When it is set, Update shows the entry and starts the LoadImage coroutine; when it is
 * cleared, Update hides the entry and frees its sprite and texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace DressDesigner {
public class LazyLoadMenuLoad : MonoBehaviour
{
    /// <summary>
    /// Written only by the scroll view's ChangedPosition; Update on this entry reads it every frame
    /// to decide between loading and clearing.
    /// </summary>
    private bool loadImage;
    /// <summary>
    /// Stops Update from starting a second LoadImage while the flag stays true; it is reset only
    /// when loadImage goes false.
    /// </summary>
    private bool imageLoading;
    private Animation rotateAnimation;
    private Texture2D texture;
    private GameObject loadingObj;
    private GameObject imageObj;
    /// <summary>
    /// Set only when LoadImage finds a matching save item, so it keeps its default of 0 until then;
    /// -1 protects that entry's texture from being destroyed.
    /// </summary>
    private int saveItemId;

    void Start()
    {
        texture = null;
        loadImage = false;
        imageLoading = false;
    }

    private void Awake()
    {
        // The scroll view gets the scroll listener, while entries cache their spinner and image
        // children; an entry without the Holder/Images path throws here.
        if (transform.GetComponent<ScrollRect>() != null)
        {
            transform.GetComponent<ScrollRect>().onValueChanged.AddListener(delegate (Vector2 a) { ChangedPosition(); });
        }
        else
        {
            loadingObj = transform.Find("Holder").Find("Images").Find("Loading").gameObject;
            rotateAnimation = loadingObj.GetComponent<Animation>();
            imageObj = transform.Find("Holder").Find("Images").Find("Image").gameObject;
        }
    }

    private void ShowButton(bool show)
    {
        // Compares against the current BackImage state so repeated calls, such as the one Update
        // makes every frame while hidden, do no extra work.
        if (show != transform.Find("Holder").Find("BackImage").GetComponent<Image>().enabled)
        {
            transform.Find("Holder").Find("BackImage").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Images").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Images").Find("Background").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Buttons").Find("Date").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Buttons").Find("Load").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Buttons").Find("Delete").GetComponent<Image>().enabled = show;
        }
    }

    public void DeleteTexture()
    {
        // The entry named "Button_-1" keeps its texture, matching the saveItemId -1 check in
        // Update.
        if (texture != null && this.name != "Button_-1")
        {
            GameObject.Destroy(texture);
        }
    }

    void Update()
    {
        if (imageObj != null && loadingObj != null)
        {
            // Both cached objects exist only on entries, so this whole block does nothing on the
            // scroll view itself.
            if (loadImage == true && imageLoading == false)
            {
                //NACITA SA
                ShowButton(true);
                loadingObj.GetComponent<Image>().enabled = true;
                rotateAnimation.Play("RotateZGUI0-360");
                imageLoading = true;
                // The save id is the text after the first underscore of the object name, e.g.
                // "Button_12" gives 12; a name without a numeric second part throws here.
                StartCoroutine("LoadImage", int.Parse(transform.name.Split('_')[1]));


            }
            // Runs every frame while off-screen: it stops any running load and drops the sprite so
            // memory is freed as entries scroll away.
            if (loadImage == false)
            {
                StopCoroutine("LoadImage");
                imageLoading = false;
                ShowButton(false);
                imageObj.GetComponent<Image>().enabled = false;
                Destroy(imageObj.GetComponent<Image>().sprite);
                imageObj.GetComponent<Image>().sprite = null;
                if (texture != null && saveItemId != -1)
                {
                    GameObject.Destroy(texture);
                }
            }
        }
    }

    IEnumerator LoadImage(int id)
    {
        SaveItem saveItem = null;
        // Takes the first save item whose indexName equals the id; if none matches, the coroutine
        // ends and the spinner keeps running.
        foreach (SaveItem a in GlobalVariables.listSaveItem)
        {
            if (a.indexName == id )
            {
                saveItem = a;
                saveItemId = id;
                break;
            }
        }

        if (saveItem != null)
        {
            // Positive indices are thumbnails written to disk at run time; zero and negative ones
            // are bundled thumbnails in Resources.
            if (saveItem.indexName > 0)
            {
                string path = Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS_NEW/thumbnails");
                path = Path.Combine(path, saveItem.userName + "_" + saveItem.indexName.ToString() + ".png");
                // WWW needs a URL, so the file path gets the file scheme, e.g.
                // "<data>/SAVED_DESIGNS_NEW/thumbnails/anna_3.png" for user "anna", index 3.
                path = "file:///" + path;
                WWW www = new WWW(path);
                yield return www;
                if (www.error != null)
                {
                    Debug.Log("--------------------------- " + www.error);
                    www.Dispose();
                    yield break;
                }
                // The 128x256 size is only initial; LoadImageIntoTexture replaces it with the
                // PNG's real size.
                texture = new Texture2D(128, 256);
                www.LoadImageIntoTexture(texture);
                www.Dispose();
            }
            else
            {
                texture = (Texture2D)Resources.Load("SAVED_DESIGNS_NEW/thumbnails/" + saveItem.userName + "_" + saveItem.indexName.ToString());
            }
            if (texture != null)
            {
                // A zero pivot and a rectangle over the whole texture, so the sprite shows the
                // full thumbnail.
                Sprite mySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                rotateAnimation.Stop("RotateZGUI0-360");
                loadingObj.GetComponent<Image>().enabled = false;
                imageObj.GetComponent<Image>().enabled = true;
                imageObj.GetComponent<Image>().sprite = mySprite;
            }
        }
    }

    public void ChangedPosition()
    {
        int numberOfEnabled = 0;
        // Counts active children of the content object so the content height can be shared equally
        // among them.
        foreach (Transform child in transform.GetComponent<ScrollRect>().transform.GetChild(0).transform)
        {
            if (child.gameObject.activeSelf)
            {
                numberOfEnabled++;
            }
        }

        ScrollRect scrollRect = transform.GetComponent<ScrollRect>();
        RectTransform scrollRectTransform = scrollRect.transform as RectTransform;
        float desiredStartYPosition = 0.0f;
        // Positions at or below 0.001 count as the very top, so the window starts at 0.
        if (scrollRect.verticalNormalizedPosition > 0.001f)
        {
            desiredStartYPosition = (scrollRect.content.rect.height - scrollRectTransform.rect.height) * scrollRect.verticalNormalizedPosition;
        }
        float desiredFinishYPosition = desiredStartYPosition + scrollRectTransform.rect.height;
        // Example: content 1000, viewport 200, normalized position 0.5 and 10 active entries give
        // a window of 400–600 and a slot height of 100.
        float deltaSkrolSize = scrollRect.content.rect.height / numberOfEnabled;
        float currentElementStartYPoisition = 0.0f;
        float currentElementFinishYPoisition = deltaSkrolSize;

        List<Transform> transforms = new List<Transform>();
        foreach (Transform child in transform.GetComponent<ScrollRect>().transform.GetChild(0).transform)
        {
            transforms.Add(child);
        }
        // Reversed because the vertical normalized position measures from the bottom, so counting
        // starts at the last child.
        transforms.Reverse();
        foreach (Transform child in transforms)
        {

            if (child.gameObject.activeSelf)
            {
                currentElementStartYPoisition += deltaSkrolSize;
                currentElementFinishYPoisition += deltaSkrolSize;
                // Each slot is advanced before the test, so the k-th active entry spans k*delta to
                // (k+1)*delta. With the example above, entries are off when both ends are under
                // 500 or both are over 700. That keeps slots 400–500 through 700–800 loaded, and
                // 300–400 or 800–900 are cleared.
                if ((currentElementStartYPoisition > desiredFinishYPosition + deltaSkrolSize
                    && currentElementFinishYPoisition > desiredFinishYPosition + deltaSkrolSize) ||
                    (currentElementStartYPoisition < desiredStartYPosition + deltaSkrolSize
                    && currentElementFinishYPoisition < desiredStartYPosition + deltaSkrolSize))
                {
                    child.GetComponent<LazyLoadMenuLoad>().loadImage = false;
                }
                else
                {
                    child.GetComponent<LazyLoadMenuLoad>().loadImage = true;
                }
            }
        }
    }
}
}
