/*
 * A cell in the dress designer's scroll list that shows one choice as a thumbnail and applies that
 * choice to the dress when clicked. The choice can be a dress part, a sleeve, a belt, a ribbon, a
 * rhinestone, a color, a material, a pattern or a saved design. Each Set method first calls
 * ClearScrollItem, which stops pending texture loads, drops the maps held by the previous choice
 * and resets the thumbnail. It then stores the new choice in its own field and highlights the cell
 * if that choice is already in use in GlobalVariables. Mesh choices load their maps over several
 * frames through the SetModelOnScrollItem coroutine. Color, material and pattern choices draw on
 * the second material of the background instead. OnScrollItemClick checks which field is non-null
 * to decide what to apply, and the managers found in Awake must exist before any Set method or
 * click runs.
 */
using System;
using System.Xml.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

using ShoeDesigner;

namespace DressDesigner
{
    public class ScrollItemD : MonoBehaviour
    {
        /// <summary>
        /// After any Set call, at most one of these choice fields (pattern aside) is non-null:
        /// ClearScrollItem nulls them all and the Set method fills one, which OnScrollItemClick
        /// then tests in a fixed order.
        /// </summary>
        DressBottom dressBottom = null;
        DressTop dressTop = null;
        Belt belt = null;
        Sleeve leftSleeve = null;
        Sleeve rightSleeve = null;
        /// <summary>
        /// Never set to null by ClearScrollItem, only stripped of its maps. Start gives it an empty
        /// Pattern, so the color and material branches of OnScrollItemClick can write into it even
        /// when SetPattern was never called on this cell.
        /// </summary>
        Pattern pattern = null;
        MaterialColor redColor = null;
        MaterialColor greenColor = null;
        MaterialColor blueColor = null;
        DressMaterial dressMaterial = null;
        Ribbon ribbon = null;
        Rhinestone rhinestone = null;

        DressParts currentModel = null;
        SaveItem saveItem = null;

        int index;

        AccessoriesMenager accessoriesMenagerScript;
        MenuMenager menuMenagerScript;
        ScrollManagerD scrollMenagerSctipt;
        /// <summary>
        /// These are the gloss and specular values the background material is put back to by
        /// ClearScrollItem and by the color setters; Awake sets them to black and 0.5.
        /// </summary>
        Color specColorToReset;
        float smoothnessToReset;

        int spriteSize; 
        /// <summary>
        /// All three managers are looked up on the ScriptsHolder object here. ActivateSlection and
        /// OnScrollItemClick call into them, so every Set method depends on Awake having run first.
        /// </summary>
        public void Awake()
        {
            //get reference to script and script tools
            menuMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
            scrollMenagerSctipt = GameObject.Find("ScriptsHolder").GetComponent<ScrollManagerD>();
            accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();
            specColorToReset = Color.black;
            smoothnessToReset = 0.5f;
        }

        // Use this for initialization
        public void Start()
        {
            pattern = new Pattern();
        }

        public void LockScrollItem(bool lockItem)
        {
        }

        //setting model, texture and colors

        IEnumerator SetModelOnScrollItem(DressParts part, bool loadTestures)
        {
            // The holder's animator gets exactly one of its two flags set, DressPart or
            // Accessories, from part.isDressPart, so the thumbnail is posed for the kind of item
            // shown.
            Animator meshHolderAnimator = transform.Find("ModelHolder").GetComponent<Animator>();
            if (part.isDressPart)
            {
                meshHolderAnimator.SetBool("DressPart", true);
                meshHolderAnimator.SetBool("Accessories", false);
            }
            else
            {
                meshHolderAnimator.SetBool("DressPart", false);
                meshHolderAnimator.SetBool("Accessories", true);
            }
            Mesh mesh;
            // With no thumb model, or a thumb model without a MeshFilter, mesh is null. The model
            // slot is then emptied rather than keeping whatever mesh it showed before.
            if (part.refToThumbModel != null && part.refToThumbModel.GetComponent<MeshFilter>())
            {
                mesh = part.refToThumbModel.GetComponent<MeshFilter>().sharedMesh;
            }
            else
                mesh = null;

            Transform model = transform.Find("ModelHolder").Find("Model").transform;
            MeshFilter meshFilter = model.GetComponent<MeshFilter>();
            meshFilter.sharedMesh = mesh;

            //Backgorund color
            transform.Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1].CopyPropertiesFromMaterial(GlobalVariables.materials["Background"]);

            // Renderer.material gives this renderer its own material instance, so the shader and
            // texture changes below stay on this thumbnail. The background, by contrast, is edited
            // through sharedMaterials[1].
            Material thumbModelMaterial = transform.Find("ModelHolder").Find("Model").GetComponent<MeshRenderer>().material;

            if (loadTestures)
            {
                // Each yield waits for an asynchronous Resources load, so the maps arrive on later
                // frames. If ClearScrollItem runs in the meantime, StopAllCoroutines ends this
                // load before it writes into the part. A path that finds nothing leaves the map
                // null.
                ResourceRequest request = Resources.LoadAsync("DressDesigner/Textures/NormalMaps/" + part.nameOfNormalMap);
                yield return request;
                part.normalMap = request.asset as Texture2D;
                
                request = Resources.LoadAsync("DressDesigner/Textures/AmbientOcclusion/" + part.nameOfAmbientOcclusionMap);
                yield return request;
                part.ambientOcclusionMap = request.asset as Texture2D;
            }

            // Dress parts use the plain slider shader only for DressBottoms and the cull-off
            // variant for every other part type. Ribbons also get cull-off. Any other accessory
            // copies the whole RhinestoneShader material and is tinted with color1 of
            // part.refToDressMat instead of getting maps.
            if (part.isDressPart)
            {
                if(GlobalVariables.typeOfDressPart == "DressBottoms")
                {
                    thumbModelMaterial.shader = GlobalVariables.materials["MaterialForSliderModels"].shader;
                }
                if (GlobalVariables.typeOfDressPart != "DressBottoms")
                {
                    thumbModelMaterial.shader = GlobalVariables.materials["MaterialForSliderModelsCullOff"].shader;
                }
                thumbModelMaterial.mainTexture = part.ambientOcclusionMap;
                thumbModelMaterial.EnableKeyword("_NORMALMAP");
                thumbModelMaterial.SetTexture("_BumpMap", part.normalMap);
                thumbModelMaterial.SetColor("_Color", Color.white);
            }
            else if (GlobalVariables.typeOfAccessories == "Ribbons")
            {
                thumbModelMaterial.shader = GlobalVariables.materials["MaterialForSliderModelsCullOff"].shader;
                thumbModelMaterial.mainTexture = part.ambientOcclusionMap;
                thumbModelMaterial.EnableKeyword("_NORMALMAP");
                thumbModelMaterial.SetTexture("_BumpMap", part.normalMap);
                thumbModelMaterial.color = Color.white;
            }
            else
            {
                thumbModelMaterial.shader = GlobalVariables.materials["RhinestoneShader"].shader;
                thumbModelMaterial.CopyPropertiesFromMaterial(GlobalVariables.materials["RhinestoneShader"]);
                thumbModelMaterial.SetColor("_BaseColor", part.refToDressMat.color1.color);
            }
            // The main texture's tiling goes back to 1 by 1, so the ambient occlusion map covers
            // the mesh exactly once.
            thumbModelMaterial.SetTextureScale("_MainTex", new Vector2(1, 1));

        }

        void ClearScrollItem()
        {
            // The previous choice's loads stop, so they write nothing over the new one.
            StopAllCoroutines();
            // Nulling the maps on the previous choice objects drops this cell's references to
            // those textures. UnloadUnusedAssets at the end can then release them if nothing else
            // holds them, and a later SetModelOnScrollItem loads them again.
            if (ribbon != null)
            {
                ribbon.ambientOcclusionMap = null;
                ribbon.normalMap = null;
            }
            if (dressBottom != null)
            {
                dressBottom.ambientOcclusionMap = null;
                dressBottom.normalMap = null;
            }
            if (dressTop != null)
            {
                dressTop.ambientOcclusionMap = null;
                dressTop.normalMap = null;
            }
            if (belt != null)
            {
                belt.ambientOcclusionMap = null;
                belt.normalMap = null;
            }
            if (leftSleeve != null)
            {
                leftSleeve.ambientOcclusionMap = null;
                leftSleeve.normalMap = null;
            }
            if (rightSleeve != null)
            {
                rightSleeve.ambientOcclusionMap = null;
                rightSleeve.normalMap = null;
            }
            // Only the detail normal map is dropped from a material choice; its other values stay
            // on the object.
            if (dressMaterial != null)
            {
                dressMaterial.detailNormalMap = null;
            }
            // The pattern's maps are dropped, but the object itself is kept for OnScrollItemClick.
            if (pattern != null)
            {
                pattern.ambientOcclusionMap = null;
                pattern.channelMap = null;
            }

            // pattern is missing from this list on purpose of the flow above: it stays non-null,
            // while every other choice field is cleared so the click handler cannot see a stale
            // choice.
            dressBottom = null;
            dressTop = null;
            belt = null;
            leftSleeve = null;
            rightSleeve = null;
            redColor = null;
            greenColor = null;
            blueColor = null;
            dressMaterial = null;
            ribbon = null;
            rhinestone = null;
            saveItem = null;

            // These Find checks make clearing work even when the hierarchy lacks ModelHolder or
            // the Background. The Set methods that follow do not check and expect both to exist.
            if(transform.Find("ModelHolder") != null)
            {
                Transform model = transform.Find("ModelHolder").Find("Model").transform;
                MeshFilter meshFilter = model.GetComponent<MeshFilter>();
                Material m = meshFilter.GetComponent<MeshRenderer>().sharedMaterial;
                meshFilter.sharedMesh = null;
                m.SetTexture("_MainTex", null);
                m.SetTexture("_BumpMap", null);
            }

            // The background is returned to a neutral state: no textures, bump scale 1, tiling 1,
            // white, and the reset gloss and specular values. This stops a color swatch from
            // keeping the normal map or tint of a material shown earlier in the same cell.
            if (transform.Find("Holder/Background"))
            {
                Material m = transform.Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1];
                m.SetTexture("_MainTex", null);
                m.SetTexture("_BumpMap", null);
                m.SetFloat("_BumpScale", 1f);
                m.SetTextureScale("_MainTex", new Vector2(1, 1));
                m.SetColor("_Color", Color.white);
                m.SetFloat("_Glossiness", smoothnessToReset);
                m.SetColor("_SpecColor", specColorToReset);
            }
            // This runs on every Set call, since each one begins with ClearScrollItem.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// The cell is highlighted when id equals the id the dress reports for the material part
        /// named by GlobalVariables.partToRefresh. For example, a reported id of 5 highlights the
        /// cell whose id is 5 and clears the highlight on a cell whose id is 4.
        /// </summary>
        void ResetSelectionForMaterialParts(int id)
        {
            int idOfMatPart = GlobalVariables.dress.ReturnIdForMaterialPart(GlobalVariables.partToRefresh);
            if (idOfMatPart == id)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }
        }

        /// <summary>
        /// A ribbon counts as selected when its id matches the accessory waiting to be placed; with
        /// nothing waiting, the cell is never highlighted. Its maps are loaded because true is
        /// passed to the coroutine.
        /// </summary>
        public void SetRibbon(Ribbon r)
        {
            ClearScrollItem();
            this.ribbon = r;
            if (GlobalVariables.dress.currentAccesoriesForPlaceing != null && r.id == GlobalVariables.dress.currentAccesoriesForPlaceing.id)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }
            
            StartCoroutine(SetModelOnScrollItem(r, true));
        }

        /// <summary>
        /// Selection is decided the same way as for ribbons, but false is passed so no maps are
        /// loaded. The rhinestone thumbnail takes its look from the RhinestoneShader material
        /// instead.
        /// </summary>
        public void SetRhinestone(Rhinestone r)
        {
            ClearScrollItem();
            this.rhinestone = r;
            if (GlobalVariables.dress.currentAccesoriesForPlaceing != null && r.id == GlobalVariables.dress.currentAccesoriesForPlaceing.id)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }
            
            StartCoroutine(SetModelOnScrollItem(r, false));
        }

        /// <summary>
        /// The cell holds its own Pattern object, filled from newPattern through SetValues, rather
        /// than newPattern itself. It loads that object's textures before the preview is shown.
        /// </summary>
        public void SetPattern(Pattern newPattern)
        {
            ClearScrollItem();
            pattern = new Pattern();
            pattern.SetValues(newPattern);
            pattern.LoadTextures();
            ResetSelectionForMaterialParts(pattern.id);

            // The pattern is shown only as its channel map preview on the background. The model
            // mesh keeps whatever state ClearScrollItem left it in.
            Material m = transform.Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1];
            m.mainTexture = pattern.channelMapPreview;
        }

        /// <summary>
        /// Unlike SetPattern, the object passed in is held directly, so ClearScrollItem later nulls
        /// detailNormalMap on that same object.
        /// </summary>
        public void SetDressMaterial(DressMaterial dressMat)
        {
            ClearScrollItem();
            dressMaterial = dressMat;
            dressMat.LoadTextures();
            ResetSelectionForMaterialParts(dressMat.id);

            Material m = transform.Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1];
            m.SetTexture("_BumpMap", dressMat.detailNormalMap);
            m.SetFloat("_BumpScale", dressMat.intensity);
            // Tiling is detailNormalMapTile times 0.09 on both axes; a tile value of 10 gives 0.9
            // by 0.9.
            m.SetTextureScale("_MainTex", new Vector2(dressMat.detailNormalMapTile * 0.09f, dressMat.detailNormalMapTile * 0.09f));
            m.SetColor("_Color", new Color(0.78f, 0.78f, 0.78f, 1f));
            m.SetFloat("_Glossiness", dressMat.smoothness);
            m.SetColor("_SpecColor", dressMat.specularColor);

            // The keyword is enabled after the bump map is set, so the shader samples _BumpMap;
            // without it the detail normal map would not appear on the swatch.
            m.EnableKeyword("_NORMALMAP");
        }

        //material pieces
        public void SetRedColor(MaterialColor col)
        {
            // The three color setters differ only in which field they fill. That field is what
            // OnScrollItemClick uses to choose between color1, color2 and color3. The mesh is
            // removed so the background swatch alone shows the color.
            ClearScrollItem();
            redColor = col;
            ResetSelectionForMaterialParts(col.id);

            Transform model = transform.Find("ModelHolder").Find("Model").transform;
            MeshFilter meshFilter = model.GetComponent<MeshFilter>();
            meshFilter.sharedMesh = null;

            Material m = transform.Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1];
            m.color = col.color;
            m.SetFloat("_Glossiness", smoothnessToReset);
            m.SetColor("_SpecColor", specColorToReset);

            
            m.SetTextureScale("_MainTex", new Vector2(1, 1));
        }

        public void SetGreenColor(MaterialColor col)
        {
            ClearScrollItem();
            greenColor = col;
            ResetSelectionForMaterialParts(col.id);

            Transform model = transform.Find("ModelHolder").Find("Model").transform;
            MeshFilter meshFilter = model.GetComponent<MeshFilter>();
            meshFilter.sharedMesh = null;

            Material m = transform.Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1];
            m.color = col.color;
            m.SetFloat("_Glossiness", smoothnessToReset);
            m.SetColor("_SpecColor", specColorToReset);
            m.SetTextureScale("_MainTex", new Vector2(1, 1));
        }

        public void SetBlueColor(MaterialColor col)
        {
            ClearScrollItem();
            blueColor = col;
            ResetSelectionForMaterialParts(col.id);

            Transform model = transform.Find("ModelHolder").Find("Model").transform;
            MeshFilter meshFilter = model.GetComponent<MeshFilter>();
            meshFilter.sharedMesh = null;

            Material m = transform.Find("Holder/Background").GetComponent<MeshRenderer>().sharedMaterials[1];
            m.color = col.color;
            m.SetFloat("_Glossiness", smoothnessToReset);
            m.SetColor("_SpecColor", specColorToReset);


            m.SetTextureScale("_MainTex", new Vector2(1, 1));
        }

        //set model and texture on scroll item
        public void SetDressBottom(DressBottom db)
        {
            ClearScrollItem();
            dressBottom = db;
            // Dress parts are matched to the dress by reference, not by id as accessories are.
            // Only the same object that the dress holds marks this cell as selected.
            if (db == GlobalVariables.dress.dressBottom)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }

            StartCoroutine(SetModelOnScrollItem(db, true));
        }
        

        public void SetDressTop(DressTop dt)
        {
            ClearScrollItem();
            dressTop = dt;
            if (dt == GlobalVariables.dress.dressTop)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }
            StartCoroutine(SetModelOnScrollItem(dt, true));
        }

        public IEnumerator LoadImageCorutine(Texture2D tex, string pathForImage)
        {
            ResourceRequest request = Resources.LoadAsync(pathForImage);
            yield return request;
            tex = request.asset as Texture2D;
        }

        public void SetDressBelt(Belt b)
        {
            ClearScrollItem();
            belt = b;
            if (b == GlobalVariables.dress.belt)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }
            StartCoroutine(SetModelOnScrollItem(b, true));
        }

        public void SetDressLeftSleeve(Sleeve s)
        {
            ClearScrollItem();
            leftSleeve = s;
            if (s == GlobalVariables.dress.sleeveLeft)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }
            StartCoroutine(SetModelOnScrollItem(s, true));
        }

        
        public void SetDressRightSleeve(Sleeve s)
        {
            ClearScrollItem();
            rightSleeve = s;
            if (s == GlobalVariables.dress.sleeveRight)
            {
                ActivateSlection(true);
            }
            else
            {
                ActivateSlection(false);
            }
            StartCoroutine(SetModelOnScrollItem(s, true));
        }

        /// <summary>
        /// Only the save is stored here; no thumbnail is drawn, and the background is left neutral
        /// by ClearScrollItem.
        /// </summary>
        public void SetSaveItem(SaveItem item)
        {
            ClearScrollItem();
            saveItem = item;
        }

        /// <summary>
        /// The saved design is taken out of the in-memory list before anything on disk is touched.
        /// </summary>
        public void RemoveSavedDesign()
        {
            GlobalVariables.listSaveItem.Remove(saveItem);
            // Unity's Destroy takes effect at the end of the frame, so the rest of this method
            // still runs on this object.
            Destroy(gameObject.transform.gameObject);
            // A negative index stores "deleted" in PlayerPrefs under userName, underscore, index,
            // with no file deleted; user u with index -2 gives the key u_-2. A non-negative index
            // deletes the design xml and its png thumbnail, both named the same way, plus the
            // linked shoe design xml.
            if (saveItem.indexName < 0)
            {
                PlayerPrefs.SetString(saveItem.userName + "_" + saveItem.indexName, "deleted");
            }
            else
            {
                //delete save_n.xml data
                String filePath = Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS_NEW/" + saveItem.userName + "_" + saveItem.indexName.ToString() + ".xml");
                //delete thumbnail
                String pathOfThumbnail = Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS_NEW/thumbnails/" + saveItem.userName + "_" + saveItem.indexName.ToString() + ".png");

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                else Debug.Log("Ne postoji putanja do xml gde se cuvaju podaci o dizajnu:  " + filePath);
                
                //delete name_n.xml
                filePath = Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS_NEW/" + saveItem.nameOfShoeDesign + ".xml");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                else
                    Debug.Log("Ne postoji putanja do xml gde se cuvaju podaci o dizajnu:  " + filePath);
                // The shoe save leaves the shoe designer's list of saves too.
                GlobalVariablesSD.listSaveItemSD.RemoveAll(s => s.userName + "_" + s.indexName == saveItem.nameOfShoeDesign);
                // The shoe designer's save list is written out again after the removal above.
                ShoeDesigner.Parser.SaveSaveItems(null);

                if (File.Exists(pathOfThumbnail))
                {
                    File.Delete(pathOfThumbnail);
                }
                else 
                    Debug.Log("Ne postoji putanja do thumbnaila za sacuvan dizajn:  " + pathOfThumbnail);
                
            }
            GlobalVariables.listSaveItem.Remove(saveItem);
            Destroy(this.gameObject);
            // Runs after the list removal and the deletions, so the saved-item update works with
            // the design already gone.
            Parser.UpadateSavedItems();
        }

        /// <summary>
        /// The highlight target is the first child of the cell's second child, so the prefab must
        /// keep that order of children.
        /// </summary>
        void ActivateSlection(bool activate)
        {
            if (activate)
            {
                scrollMenagerSctipt.SetSelectedItem(transform.GetChild(1).GetChild(0).gameObject);
            }
            else
            {
                scrollMenagerSctipt.ClearSelectedItem(transform.GetChild(1).GetChild(0).gameObject);
            }

        }

        //events 
        public void OnScrollItemClick()
        {
            // The click sound plays only when the sound key exists and parses as true.
            if (PlayerPrefs.HasKey("sound") && (Boolean.Parse(PlayerPrefs.GetString("sound")) == true))
            {
                GameObject.Find("ScriptsHolder").GetComponent<AudioSource>().Play();
            }


            // The previous selection is cleared before this cell is highlighted, so only one cell
            // stays marked.
            if (scrollMenagerSctipt.currentSelectedScrollItem != null) { scrollMenagerSctipt.ClearSelectedItem(scrollMenagerSctipt.currentSelectedScrollItem); }
            ActivateSlection(true);
            
            // This stays null for parts and accessories, so the block at the end of the method
            // runs only for colors, materials and patterns.
            Pattern editedPattern = null; 
            // The first non-null choice field wins. A cell holding only a save item or a pattern
            // falls through to the final else branch.
            if (dressBottom != null)
            {
                GlobalVariables.dress.SetDressBottom(dressBottom);
            }
            else if (dressTop != null)
            {
                GlobalVariables.dress.SetDressTop(dressTop);
                // Choosing a top also calls the menu manager to turn off its left and right sleeve
                // buttons.
                GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().DisableLeftRightSleeveButtons();
            }
            else if (belt != null)
            {
                GlobalVariables.dress.SetBelt(belt);
            }
            else if (leftSleeve != null)
            {
                GlobalVariables.dress.SetLeftSleeve(leftSleeve);
            }
            else if (rightSleeve != null)
            {
                GlobalVariables.dress.SetRightSleeve(rightSleeve);
            }
            else if (ribbon != null || rhinestone != null)
            {
                if (ribbon != null)
                {
                    GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
                    GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(ribbon);
                }
                else
                {
                    GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
                    GlobalVariables.dress.currentAccesoriesForPlaceing.SetValuesForInstantiate(rhinestone);
                }
                
                // With changeMesh on, the accessory already placed
                // (GlobalVariables.currentAccessories) takes the new model, flags, id and maps,
                // and the placing slot is emptied. Otherwise the new accessory waits in the
                // placing slot.
                if (accessoriesMenagerScript.changeMesh)
                {
                    GlobalVariables.currentAccessories.SetModel(GlobalVariables.dress.currentAccesoriesForPlaceing.refToModel);
                    GlobalVariables.currentAccessories.isRhinestone = GlobalVariables.dress.currentAccesoriesForPlaceing.isRhinestone;
                    GlobalVariables.currentAccessories.id = GlobalVariables.dress.currentAccesoriesForPlaceing.id;
                    GlobalVariables.currentAccessories.refToDressMat.ambientOcclusionMap = GlobalVariables.dress.currentAccesoriesForPlaceing.ambientOcclusionMap;
                    GlobalVariables.currentAccessories.refToDressMat.normalMap = GlobalVariables.dress.currentAccesoriesForPlaceing.normalMap;
                    GlobalVariables.currentAccessories.SetMaterial();
                    GlobalVariables.dress.currentAccesoriesForPlaceing = null;
                }
                else
                {
                    if (ribbon != null)
                    {
                        Debug.Log("TURI AO");
                        // The ribbon's maps are copied as far as SetModelOnScrollItem has loaded
                        // them; before the loads finish they are still null.
                        GlobalVariables.dress.currentAccesoriesForPlaceing.ambientOcclusionMap = ribbon.ambientOcclusionMap;
                        GlobalVariables.dress.currentAccesoriesForPlaceing.normalMap = ribbon.normalMap;
                    }
                }
            }
            else
            {
                GlobalVariables.dress.currentAccesoriesForPlaceing = null;
                editedPattern = new Pattern();

                // The starting point is the material of the selected accessory if there is one,
                // else the material of the dress part named by typeOfDressPart.
                if (GlobalVariables.currentAccessories != null)
                {
                    editedPattern.SetValues(GlobalVariables.currentAccessories.refToDressMat);
                }
                else
                {
                    editedPattern.SetValues(GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat);
                }
                // A color choice is written into both editedPattern and this cell's pattern, and
                // only the diffuse map is regenerated.
                if (redColor != null) 
                {
                    editedPattern.color1 = redColor;
                    pattern.color1 = redColor;
                    editedPattern.generateDiffuse = true;
                    editedPattern.generateNormal = false;

                }
                else if (greenColor != null) 
                {
                    editedPattern.color2 = greenColor;
                    pattern.color2 = greenColor;
                    editedPattern.generateDiffuse = true;
                    editedPattern.generateNormal = false;
                }
                else if (blueColor != null)
                {
                    editedPattern.color3 = blueColor;
                    pattern.color3 = blueColor;
                    editedPattern.generateDiffuse = true;
                    editedPattern.generateNormal = false;
                }
                else if (dressMaterial != null)
                {
                    // A material choice changes the detail map, so only the normal map is
                    // regenerated.
                    editedPattern.detailMap.SetValues(dressMaterial);
                    pattern.detailMap.SetValues(dressMaterial);
                    editedPattern.generateNormal = true;
                    editedPattern.generateDiffuse = false;
                    
                }
                else
                {
                    // For a pattern choice, the pattern's fields are copied over the current
                    // material's values.
                    editedPattern.generateDiffuse = true;
                    editedPattern.generateNormal = false;
                    editedPattern.aoIntensity = pattern.aoIntensity;

                    editedPattern.numOfColors = pattern.numOfColors;
                    editedPattern.id = pattern.id;
                    editedPattern.channelMap = pattern.channelMap;
                    editedPattern.channelMapPreview = pattern.channelMapPreview;
                    editedPattern.nameOfChannelMap = pattern.nameOfChannelMap;
                    editedPattern.unlocked = pattern.unlocked;
                    editedPattern.currentTile = pattern.currentTile;
                    editedPattern.startTile = pattern.startTile;

                    editedPattern.color1 = pattern.color1;
                    // numOfColors controls which colors carry over. With 2, color1 and color2 come
                    // from the pattern and color3 keeps the value from the current material.
                    if (editedPattern.numOfColors >= 2) 
                    { 
                        editedPattern.color2 = pattern.color2; 
                    }
                    if (editedPattern.numOfColors == 3) 
                    { 
                        editedPattern.color3 = pattern.color3;
                    }

                    // The tile holder opens at the pattern's current tile only when tiling is
                    // enabled and the pattern has more than one color; otherwise it is closed with
                    // 0.
                    if (scrollMenagerSctipt.HAS_TILLING && pattern.numOfColors > 1)
                    {
                        menuMenagerScript.OpenTileHolder(true, pattern.currentTile);
                    }
                    else
                    {
                        menuMenagerScript.OpenTileHolder(false, 0);
                    }
                }
            }
            if (editedPattern != null)
            {
                // The edited pattern goes to the selected accessory, tagged with its
                // instantiateId, or else to the current dress part. Thumbnails are then refreshed
                // unless rhinestones are being shown.
                if (GlobalVariables.currentAccessories != null)
                {
                    editedPattern.idOfAccessory = GlobalVariables.currentAccessories.instantiateId;
                    GlobalVariables.currentAccessories.SetRefToDressMaterial(editedPattern);
                }
                else
                {
                    GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).SetRefToDressMaterial(editedPattern);
                }
                if(GlobalVariables.typeOfAccessories != "Rhinestones")
                {
                    scrollMenagerSctipt.RefreshPictursOnThumbs();
                }

            }
        }

        /// <summary>
        /// The material is found the same way as in OnScrollItemClick. Only currentTile changes,
        /// the diffuse map is marked for regeneration, and the material is assigned back.
        /// </summary>
        public void ChangedTile(int value)
        {
            Pattern p = null;
            if (GlobalVariables.currentAccessories != null)
            {
                p = GlobalVariables.currentAccessories.refToDressMat;
            }
            else
            {
                p = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat;
            }
            
            if (p != null)
            {
                p.currentTile = value;
                p.generateDiffuse = true;
                p.generateNormal = false;
            }
            
            if (GlobalVariables.currentAccessories != null)
            {
                GlobalVariables.currentAccessories.SetRefToDressMaterial(p);
            }
            else
            {
                GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).SetRefToDressMaterial(p);
            }
            if (GlobalVariables.typeOfAccessories != "Rhinestones")
            {
                scrollMenagerSctipt.RefreshPictursOnThumbs();
            }
        }

        public void OnLockClick()
        {
            // The sound check matches OnScrollItemClick. The alert number is passed on to the menu
            // manager unchanged.
            if (PlayerPrefs.HasKey("sound") && (Boolean.Parse(PlayerPrefs.GetString("sound")) == true))
            {
                GameObject.Find("ScriptsHolder").GetComponent<AudioSource>().Play();
            }
            menuMenagerScript.ShowAlert(4);
        }

        public void OnLoadClick()
        {
            // The current design is removed before the saved one is loaded through Parser, and
            // useLastSave is then set.
            GlobalVariables.dress.RemoveDesign();

            Parser.GetCurrentDesign(saveItem);
            GlobalVariablesMain.useLastSave = true;
            
            SaveItemSD saveItemSD = null;
            foreach(SaveItemSD si in GlobalVariablesSD.listSaveItemSD)
            {
                // The shoe index is the number after the first underscore in nameOfShoeDesign, so
                // u_3 gives 3. The value "default" leaves it at -1, and a failed parse gives 0.
                // The loop does not break, so the last matching entry wins.
                int indexName = -1;
                if (saveItem.nameOfShoeDesign != "default")
                {
                    int.TryParse(saveItem.nameOfShoeDesign.Split(new char[] { '_' })[1], out indexName);
                }
                if (indexName == si.indexName)
                {
                    saveItemSD = si;
                }
            }

            // A matching shoe save is loaded into the shoe designer. Without one, the shoe
            // designer is reset instead.
            if (saveItemSD != null)
            {
                GameObject.Find("3dScene/Shoes/RotationHolder").GetComponent<ModelMenagerSD>().LoadDesign(saveItemSD);
                GameObject.Find("3dScene/Shoes/RotationHolder").GetComponent<ModelMenagerSD>().LoadFromLastSave();
            }
            else
            {
                GameObject.Find("3dScene/Shoes/RotationHolder").GetComponent<ModelMenagerSD>().StartResetOrFromLoad();
            }
        }
    }
}
