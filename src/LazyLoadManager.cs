/*
 * Loads scroll-list items lazily as they come into view, and tracks whether the pointer is on this
 * UI. On an object holding a ScrollRect, the component recomputes on each scroll which content
 * children lie near the visible window and sets their show or hide flags. On each item it reacts
 * by toggling its extra objects, filling its data once through the dress or shoe designer scroll
 * item, and downloading and fading in its image. The pointer and drag handlers set the shared
 * DressDesigner.GlobalVariables.clickedOnGUI flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class LazyLoadManager : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Set only on the list-controller instance and left null on items.
    /// </summary>
    ScrollRect scrollR;
    RectTransform rectTransform;

    /// <summary>
    /// Gap between items, taken from the content's layout group; stays 0 if there is none.
    /// ChangedPosition adds it to each child's width.
    /// </summary>
    float spacing;

    /// <summary>
    /// Set by the list's ChangedPosition; DisableImagaes acts on whichever one is true.
    /// </summary>
    public bool showDisabledElements = false;
    public bool hideDisabledElements = false;

    /// <summary>
    /// Source for the download coroutine; an empty string means no image.
    /// </summary>
    public string pathForImage = string.Empty;
    public GameObject imageObj = null;

    Texture2D texture;

    /// <summary>
    /// Set when a download starts and not cleared in this class, so DisableImagaes starts at most
    /// one download per item.
    /// </summary>
    bool startedLoading = false;

    public GameObject shine;

    public List<GameObject> listOfObjectsForDisable;

    public Image imageForDisable;

    //---
    public DressDesigner.DressBottom dressBottom;   
    /// <summary>
    /// Data handed to the item's scroll item by LoadScrollItem; only the one matching the current
    /// part or material is used.
    /// </summary>
    public DressDesigner.DressTop dressTop;   
    public DressDesigner.Belt belt;      
    public DressDesigner.Sleeve leftSleeve;       
    public DressDesigner.Sleeve rightSleeve;  
    public DressDesigner.Pattern pattern;   
    public DressDesigner.MaterialColor redColor;   
    public DressDesigner.MaterialColor greenColor;   
    public DressDesigner.MaterialColor blueColor;   
    public DressDesigner.DressMaterial dressMaterial;   
    public DressDesigner.Ribbon ribbon; 
    public DressDesigner.Rhinestone rhinestone;   
    public ShoeDesigner.SubstanceMaterial soleMat;   
    public ShoeDesigner.SubstanceMaterial otherPartsMat;   
    public ShoeDesigner.SubstanceMaterial metalMat; 
    //---
    Animator imageAnimator;
    /// <summary>
    /// Becomes true on the first show, so LoadScrollItem runs at most once per item.
    /// </summary>
    bool loaded = false;

    /// <summary>
    /// A ScrollRect here makes this the list controller: it hooks ChangedPosition to scrolling and
    /// runs it once so items visible at start load at once. Otherwise this is an item and only
    /// caches imageObj's Animator.
    /// </summary>
    void Awake()
    {
        if (transform.GetComponent<ScrollRect>() != null)
        {
            scrollR = transform.GetComponent<ScrollRect>();

            GetSpaceing();

            rectTransform = scrollR.transform as RectTransform;
			transform.GetComponent<ScrollRect>().onValueChanged.AddListener((Vector2 a) => {ChangedPosition();});

			ChangedPosition();
        }
        else if (imageObj != null)
        {
        	imageAnimator = imageObj.GetComponent<Animator>();
        }
    }

    void GetSpaceing()
    {
		// Expects the viewport as first child and the content as its first child.
		if (transform.GetChild(0).GetChild(0).GetComponent<HorizontalOrVerticalLayoutGroup>() != null)
		{
            spacing = transform.GetChild(0).GetChild(0).GetComponent<HorizontalOrVerticalLayoutGroup>().spacing;
		}
    }

    /// <summary>
    /// Showing reactivates the listed objects and image and fills item data on the first show. That
    /// step is skipped for an object named "NATIVE", which is still marked loaded. It also starts
    /// one download if there is no texture and a path is set, and triggers the animator's Show.
    /// Hiding only deactivates the objects and keeps the loaded data and texture.
    /// </summary>
    void DisableImagaes()
    {
        if (showDisabledElements)
        {
            //---
            foreach (GameObject g in listOfObjectsForDisable)
            {
                if (g != null && !g.activeSelf)
                {
                    g.SetActive(true);
                }
            }

            if (imageForDisable != null)
            {
                imageForDisable.enabled = true;
            }
            //---

            if (!loaded && transform.name != "NATIVE")
            {               
                LoadScrollItem();
            }

            loaded = true;

            if (texture == null && pathForImage != string.Empty)
            {
                if (!startedLoading)
                    StartCoroutine(LoadImageCorutine());                
            }

            if (imageAnimator != null)
            {
                imageAnimator.SetBool("Show", true);
            }
        }


        if (hideDisabledElements)
        {
            //---
            foreach (GameObject g in listOfObjectsForDisable)
            {
                if (g != null && g.activeSelf)
                {
                    g.SetActive(false);
                }
            }

            if (imageForDisable != null)
            {
                imageForDisable.enabled = false;
            }
            //---
        }
    }

    void LoadScrollItem()
    {
        // "Main scene" uses the dress part named in GlobalVariables.partToRefresh; any other scene
        // uses the current shoe material. A part name that matches no case leaves the item
        // unchanged.
        if (Application.loadedLevelName == "Main scene")
        {
            switch (DressDesigner.GlobalVariables.partToRefresh)
            {
                case "DressBelts":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetDressBelt(belt);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(belt.unlocked);
                    } break;
                case "DressBottoms":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetDressBottom(dressBottom);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(dressBottom.unlocked);
                    } break;
                case "DressTops":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetDressTop(dressTop);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(dressTop.unlocked);
                    } break;
                case "DressRightSleeves":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetDressRightSleeve(rightSleeve);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(rightSleeve.unlocked);
                    } break;
                case "DressLeftSleeves":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetDressLeftSleeve(leftSleeve);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(leftSleeve.unlocked);
                    } break;
                case "Ribbons":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetRibbon(ribbon);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(ribbon.unlocked);
                    } break;
                case "Rhinestones":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetRhinestone(rhinestone);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(rhinestone.unlocked);
                    } break;
                case "RedColor":
                    {
                        if (DressDesigner.GlobalVariables.currentAccessories != null && DressDesigner.GlobalVariables.currentAccessories.isRhinestone)
                        {
                            GetComponent<DressDesigner.ScrollItemD>().SetRedColor(redColor);
                            GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(redColor.unlocked);


                        }
                        else
                        {
                            GetComponent<DressDesigner.ScrollItemD>().SetRedColor(redColor);
                            GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(redColor.unlocked);
                        }

                    } break;
                case "GreenColor":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetGreenColor(greenColor);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(greenColor.unlocked);
                    } break;
                case "BlueColor":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetBlueColor(blueColor);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(blueColor.unlocked);
                    } break;
                case "Pattern":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetPattern(pattern);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(pattern.unlocked);
                    } break;
                case "Detail":
                    {
                        GetComponent<DressDesigner.ScrollItemD>().SetDressMaterial(dressMaterial);
                        GetComponent<DressDesigner.ScrollItemD>().LockScrollItem(dressMaterial.unlocked);
                    } break;
            }
        }
        else
        {
            // Metal and Sole have their own materials; every other part name uses otherPartsMat.
            if (ShoeDesigner.GlobalVariablesSD.currentShoe.currentMaterialName == "Metal")
            {
                GetComponent<ShoeDesigner.ScrollItem>().SetMaterial(metalMat);

            }
            else if (ShoeDesigner.GlobalVariablesSD.currentShoe.currentMaterialName == "Sole")
            {
                GetComponent<ShoeDesigner.ScrollItem>().SetMaterial(soleMat);
            }
            else
            {
                GetComponent<ShoeDesigner.ScrollItem>().SetMaterial(otherPartsMat);
            }
        }

    }

    /// <summary>
    /// Loads from Resources at once. On success the texture is set, so DisableImagaes won't start a
    /// download. On failure the path stays set, and a later show starts the download coroutine with
    /// it.
    /// </summary>
    public void SetPathAndLoad(string path)
    {


        if (imageObj != null)
        {
            pathForImage = path;
            texture = Resources.Load(pathForImage) as Texture2D;

            if (texture != null)
            {
                // Sprite covering the whole texture, with a bottom-left pivot.
                Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                imageObj.GetComponent<Image>().enabled = true;
                imageObj.GetComponent<Image>().sprite = sp;
            }
        }
    }

    /// <summary>
    /// Walks the active children left to right. poz is a child's right edge plus spacing, and
    /// gornja is poz plus one more first-item width and spacing. A child is hidden when both lie
    /// past maxPos plus its width, or both lie before minPos plus its width. Example: items 100
    /// wide, spacing 10, viewport 300, content 1000, position 0.5 give minPos 350 and maxPos 650.
    /// Children 4 to 6 (poz 440, 550, 660) show. Child 3 (330 and 440, both under 460) and child 7
    /// (770 and 880, past 760) hide.
    /// </summary>
    public void ChangedPosition()
    {
        float minPos = 0f;

        // At or near the start the window begins at 0. Otherwise the position scales the overflow,
        // content width minus viewport width.
        if (scrollR.horizontalNormalizedPosition > 0.001f)
        {
            minPos = (scrollR.content.rect.width - rectTransform.rect.width) * scrollR.horizontalNormalizedPosition;
        }

        float maxPos = minPos + rectTransform.rect.width;

        // First content child's width, used only to seed gornja.
        float width = transform.GetComponent<ScrollRect>().transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>().rect.width;

        float poz = 0;
        float gornja = width + spacing;

        //---
        foreach (Transform child in transform.GetComponent<ScrollRect>().transform.GetChild(0).GetChild(0).transform)
        {
            if (child.gameObject.activeSelf)
            {
                // Each active child needs a LazyLoadManager, or lzm is null here.
                LazyLoadManager lzm = child.GetComponent<LazyLoadManager>();

                width = child.GetComponent<RectTransform>().rect.width + spacing;
                poz += width; 
                gornja += width;

                if ((poz > maxPos + width && gornja > maxPos + width) || poz < minPos + width && gornja < minPos + width)
                {
                    lzm.hideDisabledElements = true;
                    lzm.showDisabledElements = false;
                }
                else
                {
                    lzm.hideDisabledElements = false;
                    lzm.showDisabledElements = true;
                }

                lzm.DisableImagaes();
            }
        }
    }

    public void SetPathForImage(string p)
    {
        pathForImage = p;
    }

    /// <summary>
    /// Shows shine and downloads pathForImage. On success it fills a texture and sprite and fades
    /// the image in. On error it logs and stops, with startedLoading still true.
    /// </summary>
    IEnumerator LoadImageCorutine()
    {
        if (shine != null)
        {
            shine.SetActive(true);
        }

        startedLoading = true;

        WWW www = new WWW(pathForImage);
        yield return www;

        if(www.error!=null)
        {
            Debug.Log("--------------------------- "+ www.error);
            www.Dispose();
            yield break;
        }
        //---
        texture =new Texture2D(256,256);
        // Replaces the 256x256 placeholder's contents and size with the downloaded image.
        www.LoadImageIntoTexture(texture);
        www.Dispose();

        if(texture != null && imageObj != null)
        {
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            imageObj.GetComponent<Image>().enabled = true;
            imageObj.GetComponent<Image>().sprite = sp;
        }

        if (imageObj != null)
        {
            StartCoroutine(LerpAlphaOnImage());
        }

    }

    /// <summary>
    /// Raises imageObj's alpha linearly from its current value to 1 over 0.6 s; starting from 0 it
    /// reaches 0.5 after 0.3 s. The last assignment pins it at exactly 1, since the loop exits once
    /// time passes blendTime.
    /// </summary>
    IEnumerator LerpAlphaOnImage()
    {
       
        float blendTime = 0.6f;
        float currentTime = 0;
        Color c = imageObj.GetComponent<Image>().color;
        float startA = c.a;

        while (currentTime < blendTime)
        {           
            c.a = Mathf.Lerp(startA, 1, currentTime / blendTime);
            imageObj.GetComponent<Image>().color = c;

            currentTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();

        }
        c.a = 1;
        imageObj.GetComponent<Image>().color = c;

    }

    /// <summary>
    /// Starts a download without checking startedLoading, then marks the item shown and applies it
    /// at once, without waiting for a scroll.
    /// </summary>
    public void LoadImage()
    {       
        StartCoroutine(LoadImageCorutine());
        showDisabledElements = true;
        DisableImagaes();
        
    }

    /// <summary>
    /// The shared flag stays true from drag start or press until release.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        DressDesigner.GlobalVariables.clickedOnGUI = true;        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        DressDesigner.GlobalVariables.clickedOnGUI = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        DressDesigner.GlobalVariables.clickedOnGUI = true;
    } 

    /// <summary>
    /// During a drag the flag is left set, and OnEndDrag clears it when the drag ends.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!eventData.dragging)
        {
            DressDesigner.GlobalVariables.clickedOnGUI = false;
        }      
    } 
}
