/*
 * Keeps eight shared part materials (Accessory, Heel, Inside, InSole, Metal, Outline, Outside,
 * Sole) in step with the current shoe and with the colour and material catalogues held in
 * GlobalVariablesSD. Initialize seeds default colours and colour pairs under negative ids, and
 * SetMaterialRec swaps each renderer's named slots for the shared materials, so one material edit
 * shows on every renderer below the given parent. SetProcedularMaterial selects a part, starts a
 * turn-and-flash animation that LateUpdate plays, rebuilds the material and colour scrolls, and
 * marks the part's colour pair. SetMaterial, ChangeColor and ResetMaterials write to currentShoe
 * and then push the shared materials back through UpdateMaterialsWinAndroid. The save and replace
 * methods add or change catalogue entries and write them to XML through Parser, taking ids from
 * the GetMaxId helpers, which reuse the id of an equal colour or pair or else go one above the
 * largest id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

namespace ShoeDesigner
{
    /// <summary>
    /// Expects a ScrollManagerSD on the same GameObject, because RefreshMaterialScrollHolder looks
    /// it up through gameObject.
    /// </summary>
    public class MaterialMenager : MonoBehaviour
    {
        public GameObject rootOfShoe;
        public GameObject rootOfDecorations;

        /// <summary>
        /// These eight materials become the sharedMaterials of every processed renderer, so a
        /// property set on one of them changes every slot mapped to it. ReturnMaterialWin and
        /// UpdateMaterialsWinAndroid pick them by the part names used throughout this class.
        /// </summary>
        [Space (20)]
        public Material accessoryWinMat;
        public Material heelWinMat;
        public Material insideWinMat;
        public Material inSoleWinMat;
        public Material metalWinMat;
        public Material outlineWinMat;
        public Material outsideWinMat;
        public Material soleWinMat;

        [Space(20)]
        public bool firstBake;
        /// <summary>
        /// LateUpdate turns this object around its local Y axis, and SetProcedularMaterial reads
        /// its world yaw to plan the turn.
        /// </summary>
        public GameObject rotationHolder;
        public CanvasGroup scrollHolder;

        //animation
        Material materialForAnimationWin;
        /// <summary>
        /// Limit for timer, which counts LateUpdate frames rather than seconds.
        /// </summary>
        float durationFadeIn;
        float timer;
        /// <summary>
        /// Signed degrees the shoe still has to turn. A positive value turns it forward and a
        /// negative value turns it back, and LateUpdate moves it toward zero.
        /// </summary>
        float angle;
        /// <summary>
        /// True means idle. SetProcedularMaterial sets it to false to start the turn and flash, and
        /// LateUpdate sets it back to true when the flash ends.
        /// </summary>
        bool materialAnimated = true;

        /// <summary>
        /// AddDefaultMaterials overwrites all eight reset colours on every call, so values set for
        /// them in the inspector do not survive Initialize.
        /// </summary>
        [Header("Default Materials Colors")]
        public Color resetAccessoryColor;
        public Color resetHeelClor;
        public Color resetInsideColor;
        public Color resetInSoleColor;
        public Color resetMetalColor;
        public Color resetOutlineColor;
        public Color resetOutsideColor;
        public Color resetSoleColor;
        /// <summary>
        /// Group shown by the material scroll, written by RefreshMaterialScrollHolder.
        /// SetProcedularMaterial passes "Metal", "Sole" or "OtherParts", and
        /// ActivateSCROLLSUBSTANCE(false) clears it.
        /// </summary>
        public string groupName;
        public bool avtivatedScrollHolder = false;
        /// <summary>
        /// Initialize only looks this up outside the scene named "Main scene". ResetMaterials
        /// dereferences it when firstBake is true, so by then it must have been found or assigned
        /// in the inspector.
        /// </summary>
        public AccessoriesMenager accessoriesMenagerScript;
        public bool refresh;
        public bool bumpedSpecular;
        public List<int> materialsWithOneColor;
        bool oneColorPrev;
        /// <summary>
        /// Mode the colour scroll was last built for, as bool.ToString() gives it ("True" or
        /// "False"). The empty string makes the next RefreshColorScrollHolder rebuild.
        /// </summary>
        string oneColorOnScroll = string.Empty;

        /// <summary>
        /// Puts the component into its idle state and seeds the default catalogues. ResetMaterials
        /// relies on the accessories component found here, and ReplaceColor and the pair lookups
        /// rely on the default ids it adds.
        /// </summary>
        public void Initialize()
        {
            firstBake = true;
			bumpedSpecular = false;

            timer = 0.0f;
            materialAnimated = true;
            durationFadeIn = 5.0f;

			// Outside "Main scene" the accessories component is fetched along the fixed path
			// ShoeStandScene/HolderCamera/SceneCamera. If any step is missing, Find returns null
			// and the chained call throws.
			if (SceneManager.GetActiveScene ().name != "Main scene")
			{
				GameObject shoeStandSceneCamera = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject;
                accessoriesMenagerScript = shoeStandSceneCamera.GetComponent<AccessoriesMenager>();
			}

			refresh = true;
               
            AddDefaultMaterials();
        }
        /// <summary>
        /// Registers eight default colours under ids -1 to -8 and nine default colour pairs under
        /// ids -1 to -9, each in both the dictionary and the list. The negative ids keep them apart
        /// from saved entries: while only defaults exist, the GetMaxId helpers number new entries
        /// from 0.
        /// </summary>
        public void AddDefaultMaterials()
        {


            // Channels are written as 0 to 255 values divided by 255. For example, 141/255 is
            // about 0.553 and 51/255 is 0.2.
            resetAccessoryColor = new Color(1, 1, 1, 1);
            resetHeelClor = new Color(141.0f/255.0f, 141.0f/255.0f, 141.0f/255.0f, 1);
            resetInsideColor = new Color(130.0f/255.0f, 130.0f/255.0f, 130.0f/255.0f, 1);
            resetInSoleColor = new Color(141.0f/255.0f, 141.0f/255.0f, 141.0f/255.0f, 1);
            resetMetalColor = new Color(169.0f/255.0f, 169.0f/255.0f, 169.0f/255.0f, 1);
            resetOutlineColor = new Color(51.0f/255.0f, 51.0f/255.0f, 51.0f/255.0f, 1);
            resetOutsideColor = new Color(1, 1, 1, 1);
            resetSoleColor = new Color(141.0f/255.0f, 141.0f/255.0f, 141.0f/255.0f, 1);

            // Only key -1 is tested, so a repeat call skips the whole block while the static
            // dictionary still holds -1. If the dictionary held any of -2 to -8 without -1, Add
            // would throw on the duplicate key.
            if(GlobalVariablesSD.dicOfColors.ContainsKey(- 1) == false)
            {
                // The dictionary and the list each get a separate MaterialColorSD instance for
                // every default. A change made to a list entry, as ReplaceColor makes, is
                // therefore not seen through the dictionary entry.
                GlobalVariablesSD.dicOfColors.Add(-1, new MaterialColorSD(-1, resetAccessoryColor));
                GlobalVariablesSD.dicOfColors.Add(-2, new MaterialColorSD(-2, resetHeelClor));
                GlobalVariablesSD.dicOfColors.Add(-3, new MaterialColorSD(-3, resetInsideColor));
                GlobalVariablesSD.dicOfColors.Add(-4, new MaterialColorSD(-4, resetInSoleColor));
                GlobalVariablesSD.dicOfColors.Add(-5, new MaterialColorSD(-5, resetMetalColor));
                GlobalVariablesSD.dicOfColors.Add(-6, new MaterialColorSD(-6, resetOutlineColor));
                GlobalVariablesSD.dicOfColors.Add(-7, new MaterialColorSD(-7, resetOutsideColor));
                GlobalVariablesSD.dicOfColors.Add(-8, new MaterialColorSD(-8, resetSoleColor));

                
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-1, resetAccessoryColor));
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-2, resetHeelClor));
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-3, resetInsideColor));
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-4, resetInSoleColor));
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-5, resetMetalColor));
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-6, resetOutlineColor));
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-7, resetOutsideColor));
                GlobalVariablesSD.listOfColors.Add(new MaterialColorSD(-8, resetSoleColor));
            }


            // Each of the first eight pairs names one default colour twice, so they count as
            // one-colour pairs. Pair -9 joins Inside's colour -3 with Sole's colour -8.
            if (GlobalVariablesSD.dicOfColorCombinations.ContainsKey(-1) == false)
            {
                GlobalVariablesSD.dicOfColorCombinations.Add(-1, new MaterialColorCombination(-1, new List<int>{ -1,-1 }));
                GlobalVariablesSD.dicOfColorCombinations.Add(-2, new MaterialColorCombination(-2, new List<int> { -2, -2 }));
                GlobalVariablesSD.dicOfColorCombinations.Add(-3, new MaterialColorCombination(-3, new List<int> { -3, -3 }));
                GlobalVariablesSD.dicOfColorCombinations.Add(-4, new MaterialColorCombination(-4, new List<int> { -4, -4 }));
                GlobalVariablesSD.dicOfColorCombinations.Add(-5, new MaterialColorCombination(-5, new List<int> { -5, -5 }));
                GlobalVariablesSD.dicOfColorCombinations.Add(-6, new MaterialColorCombination(-6, new List<int> { -6, -6}));
                GlobalVariablesSD.dicOfColorCombinations.Add(-7, new MaterialColorCombination(-7, new List<int> { -7, -7 }));
                GlobalVariablesSD.dicOfColorCombinations.Add(-8, new MaterialColorCombination(-8, new List<int> { -8, -8 }));
                GlobalVariablesSD.dicOfColorCombinations.Add(-9, new MaterialColorCombination(-9, new List<int> { -3, -8 }));

                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-1, new List<int> { -1, -1 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-2, new List<int> { -2, -2 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-3, new List<int> { -3, -3 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-4, new List<int> { -4, -4 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-5, new List<int> { -5, -5 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-6, new List<int> { -6, -6 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-7, new List<int> { -7, -7 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-8, new List<int> { -8, -8 }));
                GlobalVariablesSD.listOfColorCombinations.Add(new MaterialColorCombination(-9, new List<int> { -3, -8 }));

            }
        }
        /// <summary>
        /// Plays the selection animation in two phases while materialAnimated is false. First it
        /// turns rotationHolder until angle is within 4 degrees of zero. Then it sets the flash
        /// property on materialForAnimationWin and clears it after durationFadeIn frames.
        /// </summary>
        private void LateUpdate()
        {
            if (!materialAnimated)
            {
				// Turn speed is 300 degrees per second. At 60 frames per second a step is 5
				// degrees, so an angle of 130 takes 26 frames: after 25 steps 5 degrees remain,
				// and the 26th step clamps the angle to 0.
				float turnStep = Time.deltaTime * 300;

				// A remainder of 4 degrees or less is not turned, and the flash phase starts
				// instead.
				if (angle > 4 || angle < -4)
				{
					if (angle > 0)
					{
						rotationHolder.transform.Rotate (new Vector3(0, 1, 0), turnStep, Space.Self);
						angle -= turnStep;

						// Clamping at zero keeps the last, overshooting step from flipping the
						// sign. A flipped sign would send the next frame the other way.
						if (angle < 0) {
							angle = 0;
						}
					}
					else
					{
						rotationHolder.transform.Rotate (new Vector3(0, 1, 0), -turnStep, Space.Self);
						angle += turnStep;

						if (angle > 0) {
							angle = 0;
						}
					}
				}
				else
				{
					// Only the first flash frame sees timer at 0, because SetProcedularMaterial
					// resets it and every frame here adds one.
					if (timer == 0.0f) {
						materialForAnimationWin.SetFloat ("_brighten_up", 10);
					}
					// With durationFadeIn at 5, the flash is switched off on the seventh frame of
					// this phase, when timer has reached 6.
					if (timer > durationFadeIn)
					{
						timer = 0;
						materialForAnimationWin.SetFloat ("_brighten_up", 0);
						materialAnimated = true;
					}
					// After the reset above this leaves timer at 1. The flash branch only runs
					// again after SetProcedularMaterial sets timer back to 0.
					timer ++;
				}
            }
        }
        /// <summary>
        /// Walks the whole subtree below parent depth first and swaps slot materials on every child
        /// that has a MeshRenderer, except children named "Selected". Those children are still
        /// descended into, so their own children are processed. The parent's own renderer is not
        /// changed.
        /// </summary>
        public void SetMaterialRecToDecorations(GameObject parent)
        {
            // Iterate through all children and set their materials recursively
            if (parent != null)
            {
                foreach (Transform child in parent.transform)
                {
                    GameObject childGameObject = child.gameObject;
                    MeshRenderer childRendererMesh = childGameObject.GetComponent<MeshRenderer>();
                    if (childRendererMesh != null)
                    {
                        if (child.name != "Selected")
                        {
                            SetMaterialAllPlatforms(childGameObject);
                        }

                    }
                    SetMaterialRecToDecorations(childGameObject);
                }
            }
        }
        /// <summary>
        /// Rebuilds a renderer's sharedMaterials slot by slot. A slot whose current material has
        /// one of sixteen known names, two per part, gets that part's shared material, and any
        /// other slot keeps what it has. The new array has one entry per slot in the original
        /// order, so submesh indices still line up.
        /// </summary>
        public void SetMaterialAllPlatforms(GameObject model)
        {
            Debug.Log(model.name);
            if (model.GetComponent<Renderer>() != null)
            {
                List<Material> materials = new List<Material>();

                Material[] tempMat = new Material[model.GetComponent<Renderer>().sharedMaterials.Length];
                foreach (Material m in tempMat)
                {
                    if (m != null)
                    {
                        materials.Add(m);
                    }
                }

                for (int a = 0; a < model.GetComponent<Renderer>().sharedMaterials.Length; a++)
                {
                    // Reading sharedMaterials gives the material assets themselves, without the
                    // per-renderer copies that Renderer.materials would create.
                    Material slot = model.GetComponent<Renderer>().sharedMaterials[a];
                    switch (slot != null ? slot.name : string.Empty)
                    {
                        case "Inside":
                            materials.Add(insideWinMat);
                            break;
                        case "Heel":
                            materials.Add(heelWinMat);
                            break;
                        case "Accessory":
                            materials.Add(accessoryWinMat);
                            break;
                        case "InSole":
                            materials.Add(inSoleWinMat);
                            break;
                        case "Metal":
                            materials.Add(metalWinMat);
                            break;
                        case "Outside":
                            materials.Add(outsideWinMat);
                            break;
                        case "Sole":
                            materials.Add(soleWinMat);
                            break;
                        case "Outline":
                            materials.Add(outlineWinMat);
                            break;



                        // These longer names map to the same eight materials as the short names
                        // above, so models using either naming scheme get the shared parts.
                        case "ShoeInsideMaterial":
                            materials.Add(insideWinMat);
                            break;
                        case "ShoeHeelMaterial":
                            materials.Add(heelWinMat);
                            break;
                        case "ShoeAccessoryMaterial":
                            materials.Add(accessoryWinMat);
                            break;
                        case "ShoeInSoleMaterial":
                            materials.Add(inSoleWinMat);
                            break;
                        case "ShoeMetalPartsMaterial":
                            materials.Add(metalWinMat);
                            break;
                        case "ShoeOutsideMaterial":
                            materials.Add(outsideWinMat);
                            break;
                        case "ShoeSoleMaterial":
                            materials.Add(soleWinMat);
                            break;
                        case "ShoeOutlineMaterial":
                            materials.Add(outlineWinMat);
                            break;
                        // A slot with another material, or none, keeps it in its place.
                        default:
                            materials.Add(slot);
                            break;
                    }
                }

                // A renderer with no slots is left as it is.
                if (materials.Count != 0)
                {
                    Material[] finalMaterials = new Material[materials.Count];
                    int matIndex = 0;
                    foreach (Material mat in materials)
                    {
                        finalMaterials[matIndex] = mat;
                        matIndex++;
                    }
                    
                    // After this assignment the renderer uses the same eight material objects as
                    // every other processed renderer. Later SetColor or SetFloat calls on those
                    // fields therefore appear on all of them.
                    model.GetComponent<Renderer>().sharedMaterials = finalMaterials;
                }    
            }            
        }
        #region Proceduralne materiale
        /// <summary>
        /// Stores the current look of one part's shared material as a new catalogue
        /// SubstanceMaterial. The part comes from the "TypeOfShoe" label, the group from the
        /// "GroupName" label and the price from the "MatPrice" field. When the shader has a
        /// specular colour, that colour is added to the colour catalogue. The material goes into
        /// the full list, the id dictionary and one group list before the XML is written and the
        /// scroll is refreshed.
        /// </summary>
        public void SaveChangedMaterial()
        {

            string priceInStringMat = GameObject.Find("MatPrice").transform.Find("Text").GetComponent<Text>().text;
            string priceInStringCol = GameObject.Find("ColPrice").transform.Find("Text").GetComponent<Text>().text;
            int price;
            int price1;
            // An empty or non-numeric price, such as "12.5", fails TryParse, so only the error is
            // logged and nothing is saved.
            if (priceInStringMat != string.Empty && int.TryParse(priceInStringMat, out price))
            {
                SubstanceMaterial saveNewMaterial = new SubstanceMaterial();

                // The id is one above the largest stored material id; with ids 0, 1 and 4 stored,
                // it is 5.
                int maxId = GetMaxIdForMat();
                string selectedmaterial = GameObject.Find("TypeOfShoe").GetComponent<Text>().text;
                string selectedGroupName = GameObject.Find("GroupName").GetComponent<Text>().text;
                // The label text has to be one of the eight part names. Any other text gives null
                // here, and the property access on the next step throws.
                Material matwin = ReturnMaterialWin(selectedmaterial);

                //find shader
                string shaderName = matwin.shader.name;
                Color specularClr = Color.white;


                //color
                if (matwin.HasProperty("_SpecColor"))
                {
                    specularClr = matwin.GetColor("_SpecColor");
                    // GetMaxIdForColor reuses the id of an equal colour. The membership test below
                    // is therefore true whenever the colour is already known, and nothing is added
                    // in that case.
                    int maxIdClr = GetMaxIdForColor(specularClr);

                    MaterialColorSD materialColorSD = new MaterialColorSD();
                    materialColorSD.color = specularClr;
                    materialColorSD.id = maxIdClr;

                    bool isInList = false;
                    foreach (MaterialColorSD col in GlobalVariablesSD.listOfColors)
                    {
                        if(col.id == materialColorSD.id)
                        {
                            isInList = true;
                        }
                    }
                    if(isInList == false)
                    {
                        GlobalVariablesSD.listOfColors.Add(materialColorSD);
                        // The indexer adds or replaces the entry, so unlike Add it does not throw
                        // when the id is already a key.
                        GlobalVariablesSD.dicOfColors[materialColorSD.id] = materialColorSD;
                        Parser.SaveColorsXML("SavedColors");
                    }
                }
                //shininess
                float shininess = -1;
                // A shader without _Shininess is recorded as shininess -1.
                bool hasShininess = true;
                if (matwin.HasProperty("_Shininess"))
                {
                    shininess = matwin.GetFloat("_Shininess");
                }
                else hasShininess = false;

                //tile diffuse
                int diffuseTileX = matwin.GetInt("DiffuseTilesX");
                int diffuseTileY = matwin.GetInt("DiffuseTilesY");
                
                // set values to new object
                saveNewMaterial.id = maxId;
                saveNewMaterial.price = price;
                saveNewMaterial.materialName = selectedmaterial;
                saveNewMaterial.groupName = selectedGroupName;
                if (hasShininess)
                {
                    saveNewMaterial.shininess = shininess;
                } else
                {
                    saveNewMaterial.shininess = -1;
                }
                saveNewMaterial.diffuseTextureTileX = matwin.mainTextureScale.x;
                saveNewMaterial.diffuseTextureTileY = matwin.mainTextureScale.y;

                GlobalVariablesSD.listOfAllMaterials.Add(saveNewMaterial);
                // Dictionary.Add throws on a duplicate key. GetMaxIdForMat reads only the list, so
                // this step relies on the list and the dictionary being kept in step.
                GlobalVariablesSD.dicOfAllMaterials.Add(saveNewMaterial.id, saveNewMaterial);
                // Only "Metal" and "Sole" have their own lists, and any other group name goes to
                // the list for other parts.
                if (selectedGroupName == "Metal")
                    GlobalVariablesSD.listOfMaterialsForMetal.Add(saveNewMaterial);
                else if (selectedGroupName == "Sole")
                    GlobalVariablesSD.listOfMaterialsForSole.Add(saveNewMaterial);
                else
                    GlobalVariablesSD.listOfMaterialsForOtherParts.Add(saveNewMaterial);
                Parser.SaveMaterialXML("SavedMaterials");

                selectedGroupName = string.Empty;
                // The new material takes the colour pair of the shoe's current part. That part is
                // found through currentMaterialName, not through the "TypeOfShoe" label.
                saveNewMaterial.idOfCombination = GlobalVariablesSD.currentShoe.ReturnMaterial(GlobalVariablesSD.currentShoe.currentMaterialName).idOfCombination;
                // Both calls rebuild the material scroll. The first uses the group already shown;
                // the second uses the new material's group, which then becomes groupName.
                UpdateMaterilasForPreview(saveNewMaterial.idOfCombination);

                RefreshMaterialScrollHolder(saveNewMaterial.groupName);
     
                Debug.Log("SAVED MATERIAL AND COLOR ID = " + saveNewMaterial.id);
            }
            else
            {
                Debug.Log("SAVEING ERROR");
            }
            
        }

        /// <summary>
        /// Saves the two colours of the current part's material as a priced colour pair. The part
        /// comes from MenuManager's typeOfShoe, whose ToString must be one of the eight part names,
        /// and the price from the "ColPrice" field. Unknown colours are first added to the colour
        /// catalogue. The pair is then added, or only repriced if an equal pair already exists, and
        /// the colour XML is written.
        /// </summary>
        public void SaveColorCombination()
        {
            string priceInStringCol = GameObject.Find("ColPrice").transform.Find("Text").GetComponent<Text>().text;

            int price;
            if (priceInStringCol != string.Empty && int.TryParse(priceInStringCol, out price))
            {
                Debug.Log("AAAA");
                Material currmat;

                MenuManager mngr = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
                currmat = ReturnMaterialWin(mngr.typeOfShoe.ToString());

                //combination color
                Color color1 = currmat.GetColor("_Color1");
                Color color2 = currmat.GetColor("_Color2");

                // When only the defaults are stored, a colour1 that matches none of them gets id 0
                // and is added below.
                int maxIdClrCom1 = GetMaxIdForColor(color1);
                MaterialColorSD materialColorSD1 = new MaterialColorSD(color1);
                materialColorSD1.id = maxIdClrCom1;

                bool isInList = false;
                foreach (MaterialColorSD col in GlobalVariablesSD.listOfColors)
                {
                    // A colour matching a default reuses its negative id and is never added again.
                    if (col.id == materialColorSD1.id)
                    {
                        isInList = true;
                    }
                }
                if (isInList == false)
                {
                    GlobalVariablesSD.listOfColors.Add(materialColorSD1);
                    GlobalVariablesSD.dicOfColors[materialColorSD1.id] = materialColorSD1;
                }

                List<int> listOfClorIds = new List<int>();
                // Equal colours give a pair that holds the same id twice, such as (0, 0).
                // RefreshColorScrollHolder lists such pairs only in one-colour mode.
                if (color1 != color2)
                {
                    // This lookup runs after colour1 was added, so a second new colour gets the
                    // next id. Continuing the example, colour2 gets 1 and the pair is (0, 1).
                    int maxIdClrCom2 = GetMaxIdForColor(color2);

                    MaterialColorSD materialColorSD2 = new MaterialColorSD(color2);
                    materialColorSD2.id = maxIdClrCom2;

                    isInList = false;
                    foreach (MaterialColorSD col in GlobalVariablesSD.listOfColors)
                    {
                        if (col.id == materialColorSD2.id)
                        {
                            isInList = true;
                        }
                    }
                    if (isInList == false)
                    {
                        GlobalVariablesSD.listOfColors.Add(materialColorSD2);
                        GlobalVariablesSD.dicOfColors[materialColorSD2.id] = materialColorSD2;
                    }

                    listOfClorIds.Add(maxIdClrCom1);
                    listOfClorIds.Add(maxIdClrCom2);
                }
                else
                {
                    listOfClorIds.Add(maxIdClrCom1);
                    listOfClorIds.Add(maxIdClrCom1);
                }

                MaterialColorCombination currMatCol = new MaterialColorCombination(listOfClorIds);

                // An existing pair with the same ids in the same order gives back its own id, so
                // (0, 1) and (1, 0) count as different pairs.
                currMatCol.id = GetMaxIdForColorComb(currMatCol);
                currMatCol.price = price;

                // An existing pair with the same id only takes the new price.
                bool isInListMatCol = false;
                foreach (MaterialColorCombination item in GlobalVariablesSD.listOfColorCombinations)
                {
                    if (item.id == currMatCol.id)
                    {
                        isInListMatCol = true;
                        item.price = price;
                    }
                }
                if (isInListMatCol == false)
                {
                    GlobalVariablesSD.listOfColorCombinations.Add(currMatCol);
                    GlobalVariablesSD.dicOfColorCombinations[currMatCol.id] = currMatCol;
                }
                // The file is written even when only a price changed.
                Parser.SaveColorsXML("SavedColors");
                Debug.Log("SAVED COLOR : ID = " + currMatCol.id);
            }
            else
            {
                Debug.Log("SAVEING ERROR");
            }
        }

        /// <summary>
        /// Writes the current part's material colours back into the colour catalogue entries its
        /// pair refers to, without making new entries, and saves the colour XML. Every pair that
        /// refers to one of these colour ids then refers to the changed entry.
        /// </summary>
        public void ReplaceColor()
        {
            string materialName = GlobalVariablesSD.currentShoe.currentMaterialName;
            SubstanceMaterial mat = GlobalVariablesSD.currentShoe.ReturnMaterial(materialName);
            // The part's idOfCombination has to be a key of dicOfColorCombinations, or the indexer
            // throws KeyNotFoundException.
            MaterialColorCombination currColCom = GlobalVariablesSD.dicOfColorCombinations[mat.idOfCombination];
            Material matWin = ReturnMaterialWin(materialName);
            Debug.Log("ONE COLOR " + mat.oneColor);
            if (mat.oneColor)
            {
  
                // A one-colour part sets both ids from _Color1; for example, pair (2, 2) sets
                // colour 2 from _Color1 twice. Entries are changed in place in the list. Colours
                // added by the save methods are the same instances as in dicOfColors, while each
                // default has a separate dictionary instance.
                for (int i = 0; i < GlobalVariablesSD.listOfColors.Count; i++)
                {
                    if (GlobalVariablesSD.listOfColors[i].id == currColCom.colorCobinationIds[0])
                        GlobalVariablesSD.listOfColors[i].color = matWin.GetColor("_Color1");

                    if (GlobalVariablesSD.listOfColors[i].id == currColCom.colorCobinationIds[1])
                        GlobalVariablesSD.listOfColors[i].color = matWin.GetColor("_Color1");
                }
            }
            else
            {
                for (int i = 0; i < GlobalVariablesSD.listOfColors.Count; i++)
                {
                    if (GlobalVariablesSD.listOfColors[i].id == currColCom.colorCobinationIds[0])
                        GlobalVariablesSD.listOfColors[i].color = matWin.GetColor(mat.reverseColorsComb ? "_Color2" : "_Color1");

                    if (GlobalVariablesSD.listOfColors[i].id == currColCom.colorCobinationIds[1])
                        GlobalVariablesSD.listOfColors[i].color = matWin.GetColor(mat.reverseColorsComb ? "_Color1" : "_Color2");
                }
            }

            Parser.SaveColorsXML("SavedColors");
            // The cached mode is cleared so the list is rebuilt with the new colours.
            oneColorOnScroll = string.Empty;
            // The cleared cache makes RefreshColorScrollHolder rebuild here.
            // SelectColorInScrollHolder then marks the part's pair and turns its colours to match
            // reverseColorsComb.
            RefreshColorScrollHolder(mat.oneColor);
            SelectColorInScrollHolder(materialName);
        }
        #endregion
        /// <summary>
        /// Same depth-first walk as SetMaterialRecToDecorations, without the "Selected" exception,
        /// so every MeshRenderer below parent gets the shared part materials. The parent's own
        /// renderer is not touched.
        /// </summary>
        public void SetMaterialRec(GameObject parent)
        {
            // Iterate through all children and set their materials recursively
            if (parent != null)
            {
                foreach (Transform child in parent.transform)
                {
                    GameObject childGameObject = child.gameObject;
                    MeshRenderer childRendererMesh = childGameObject.GetComponent<MeshRenderer>();
                    if (childRendererMesh != null)
                    {
                        SetMaterialAllPlatforms(childGameObject);
                    }
                    

                    SetMaterialRec(childGameObject);
                }
            }
        }
        /// <summary>
        /// Returns one more than the largest material id in listOfAllMaterials. It returns 0 when
        /// the list is empty or holds only negative ids. Only the list is read, not
        /// dicOfAllMaterials.
        /// </summary>
        public int GetMaxIdForMat()
        {
            int maxId = -1;
            foreach (SubstanceMaterial mat in GlobalVariablesSD.listOfAllMaterials)
            {
                if (maxId < mat.id)
                {
                    maxId = mat.id;
                }
            }
            maxId = maxId + 1;
            return maxId;
        }
        /// <summary>
        /// Returns the id of a stored colour whose four channels equal color exactly, or else one
        /// more than the largest stored id. When several colours match, the last in list order
        /// wins: with the defaults unchanged, white is stored under -1 and -7, so white returns -7.
        /// With only ids -8 to -1 stored, a new colour gets 0, because the search starts at -1.
        /// </summary>
        public int GetMaxIdForColor(Color color)
        {
            int maxId = -1;
            foreach (MaterialColorSD clr in GlobalVariablesSD.listOfColors)
            {
                // The float comparison is exact, so colours that differ only by rounding count as
                // new.
                if (color.r == clr.color.r && color.g == clr.color.g && color.b == clr.color.b && color.a == clr.color.a)
                {
                    maxId = clr.id;
                }
            }
            if (maxId == -1)
            {
                foreach (MaterialColorSD clr in GlobalVariablesSD.listOfColors)
                {
                    if (maxId < clr.id)
                    {
                        maxId = clr.id;
                    }
                }
                maxId = maxId + 1;
            }


            return maxId;
        }

        /// <summary>
        /// Uses the same scheme for colour pairs: the id of a stored pair with equal first and
        /// second ids, or else the largest pair id plus one. With only the defaults -1 to -9
        /// stored, a new pair gets 0. Only the first two ids of each pair are compared, so every
        /// pair needs at least two entries.
        /// </summary>
        public int GetMaxIdForColorComb(MaterialColorCombination combination)
        {
            int maxId = -1;
            foreach (MaterialColorCombination matColComb in GlobalVariablesSD.listOfColorCombinations)
            {
                if (combination.colorCobinationIds[0] == matColComb.colorCobinationIds[0] && combination.colorCobinationIds[1] == matColComb.colorCobinationIds[1])
                {
                    maxId = matColComb.id;
                }
            }
            if (maxId == -1)
            {
                foreach (MaterialColorCombination matColComb in GlobalVariablesSD.listOfColorCombinations)
                {
                    if (maxId < matColComb.id)
                    {
                        maxId = matColComb.id;
                    }
                }
                maxId = maxId + 1;
            }


            return maxId;
        }
        /// <summary>
        /// Maps a part name to its shared material. Names match exactly and case-sensitively, and
        /// any other name, including empty or null, returns null.
        /// </summary>
        public Material ReturnMaterialWin(string typeOfMaterial)
        {
            Material returnMat = null;
            switch (typeOfMaterial)
            {
                case "Inside":
                    returnMat = insideWinMat;
                    break;
                case "Heel":
                    returnMat = heelWinMat;
                    break;
                case "Accessory":
                    returnMat = accessoryWinMat;
                    break;
                case "Metal":
                    returnMat = metalWinMat;
                    break;
                case "Outside":
                    returnMat = outsideWinMat;
                    break;
                case "Sole":
                    returnMat = soleWinMat;
                    break;
                case "Outline":
                    returnMat = outlineWinMat;
                    break;
                case "InSole":
                    returnMat = inSoleWinMat;
                    break;
            }
            return returnMat;
        } 
        /// <summary>
        /// Makes materialName the current part. When it differs from the current part, the method
        /// plans the turn and starts the animation that LateUpdate plays. It then rebuilds the
        /// material scroll for the part's group and the colour scroll for its one- or two-colour
        /// mode, and marks the part's pair. Selecting the part that is already current only sets
        /// firstBake.
        /// </summary>
        public void SetProcedularMaterial(string materialName)
        {
            firstBake = true;

            if (GlobalVariablesSD.currentShoe.currentMaterialName != materialName)
            {
                GlobalVariablesSD.currentShoe.currentMaterialName = materialName;

                // The flashed material is the part's shared material, so the flash shows on every
                // slot that uses it.
                materialForAnimationWin = ReturnMaterialWin (materialName);

				// The target is for the shoe's yaw, shifted by 180 for every part except Sole and
				// Heel, to end at 50 degrees. The signed distance goes into angle and LateUpdate
				// turns it off. For example, yaw 100 on "Outside" gives shiftedYaw 280, which falls in
				// the last branch, so angle is 360 - 280 + 50 = 130.
				int shiftedYaw = Mathf.FloorToInt(rotationHolder.transform.eulerAngles.y);

				if (materialName != "Sole" && materialName != "Heel")
					shiftedYaw += 180;
				
				// For shiftedYaw between 50 and 230 the shoe turns back by a negative amount. For
				// example, yaw 100 on "Sole" gives angle = -(100 - 50) = -50.
				if (shiftedYaw > 50 && shiftedYaw < 230) {
					angle = shiftedYaw - 50;
					angle *= -1;
				}
				// For example, yaw 20 on "Heel" gives angle 50 - 20 = 30, a forward turn.
				if (shiftedYaw <= 50) {
					angle = 50 - shiftedYaw;
				}
				// shiftedYaw can reach up to 539 after the shift of 180. The result is still positive,
				// so the turn is always forward, never over a full wrap.
				if (shiftedYaw >= 230) {
					angle = 360 - shiftedYaw + 50;
				}

                // Setting timer to 0 makes LateUpdate switch the flash on once the turn is done.
                timer = 0;
				materialAnimated = false;

                // ReturnMaterial has to return a material for this part, because its oneColor is
                // read below.
                SubstanceMaterial mat = GlobalVariablesSD.currentShoe.ReturnMaterial(materialName);

                // Metal and Sole have their own material lists, and every other part shows the
                // shared "OtherParts" group.
                if (materialName == "Metal")
                {
                    RefreshMaterialScrollHolder("Metal"); ;
                }
                else if (materialName == "Sole")
                {
                    RefreshMaterialScrollHolder("Sole");
                }
                else
                {
                    RefreshMaterialScrollHolder("OtherParts");
                }
                // Runs before the selection is marked, so the colour list matches whether the
                // selected part takes one colour or two and the mark goes on the rebuilt list.
                RefreshColorScrollHolder(mat.oneColor);
                if(GlobalVariablesSD.currentShoe.currentMaterialName != null)
                {
                    SelectColorInScrollHolder(materialName);
                }
                else
                {
                    SelectColorInScrollHolder(string.Empty);
                }
                  
            }
        }
        /// <summary>
        /// The group is stored first, so the field already holds it during the RefreshScroll call.
        /// GetComponent needs a ScrollManagerSD on this same GameObject.
        /// </summary>
        public void RefreshMaterialScrollHolder(string groupName)
        {
            this.groupName = groupName;
            gameObject.GetComponent<ScrollManagerSD>().RefreshScroll();
        }
        /// <summary>
        /// Rebuilds the colour buttons under BuildMode3/ScrollHolder/Scroll from
        /// listOfColorCombinations, unless the scroll was last built for the same mode. Only saved
        /// pairs, with id 0 or above, are shown; defaults never are. A pair of colours like (0, 0)
        /// shows only when oneColor is true, and one like (0, 1) only when it is false.
        /// </summary>
        public void RefreshColorScrollHolder(bool oneColor)
        {
            // Only the mode is compared, so a pair added while the mode is unchanged does not
            // appear until oneColorOnScroll is cleared, as ReplaceColor does.
            if(oneColorOnScroll == oneColor.ToString())
            {
                return;
            }

            oneColorOnScroll = oneColor.ToString();

            GameObject UiCavnas = GameObject.Find("UiCanvasMainMenu");
            GameObject scrollObj = UiCavnas.transform.Find("BuildMode3").Find("ScrollHolder").Find("Scroll").gameObject;

            GameObject prefab = scrollObj.transform.Find("ColorButton").gameObject;

            // The "ColorButton" template and the "Image" child are kept, and every other child is
            // destroyed.
            foreach (Transform child in scrollObj.transform)
            {
                if(child.name != "ColorButton" && child.name != "Image")
                    Destroy(child.gameObject);
            }

            int indx = 1;
            foreach (MaterialColorCombination item in GlobalVariablesSD.listOfColorCombinations)
            {
                if (item.id > -1)
                {
                    if (oneColor && item.colorCobinationIds[0] == item.colorCobinationIds[1])
                    {
                        GameObject objAdd = Instantiate(prefab, scrollObj.transform.position, scrollObj.transform.rotation);
                        objAdd.SetActive(true);
                        objAdd.transform.SetParent(scrollObj.transform);
                        objAdd.GetComponent<ScrollItem>().SetColor(item);
                        objAdd.transform.Find("Id").GetChild(0).GetComponent<Text>().text = item.id.ToString();
                        // Buttons are named "DiffuseColor_" plus the pair id, so pair 3 gives
                        // "DiffuseColor_3".
                        objAdd.name = "DiffuseColor_" + item.id;
                        // SetParent keeps the world transform by default, which can alter the
                        // local scale, so the scale is set back to 1.
                        objAdd.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    }
                    if (!oneColor && item.colorCobinationIds[0] != item.colorCobinationIds[1])
                    {
                        GameObject objAdd = Instantiate(prefab, scrollObj.transform.position, scrollObj.transform.rotation);
                        objAdd.SetActive(true);
                        objAdd.transform.SetParent(scrollObj.transform);
                        objAdd.GetComponent<ScrollItem>().SetColor(item);
                        objAdd.transform.Find("Id").GetChild(0).GetComponent<Text>().text = item.id.ToString();
                        objAdd.name = "DiffuseColor_" + item.id;
                        objAdd.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    }
                }
            }
            // prefab's parent is scrollObj itself, because Find searched only its direct children.
            // Setting its local x to 0 resets the list's horizontal offset.
            Vector3 scrollPosition = prefab.transform.parent.localPosition;
            scrollPosition.x = 0;
            prefab.transform.parent.localPosition = scrollPosition;
        }
        /// <summary>
        /// Marks the colour button whose pair id equals the pair of newMaterialName, or of the
        /// current part when the name is empty. It enables that button's "Selected" image and
        /// disables the image on every other button. With a non-empty name it also turns the marked
        /// button's colours to match that part's reverseColorsComb; with an empty name the colour
        /// order stays as it is.
        /// </summary>
        public void SelectColorInScrollHolder(string newMaterialName)
        {
            int colorCombId;
            if (newMaterialName != string.Empty)
                colorCombId = GlobalVariablesSD.currentShoe.ReturnMaterial(newMaterialName).idOfCombination;
            else
                colorCombId = GlobalVariablesSD.currentShoe.ReturnMaterial(GlobalVariablesSD.currentShoe.currentMaterialName).idOfCombination;

            GameObject UiCavnas = GameObject.Find("UiCanvasMainMenu");
            GameObject scrollObj = UiCavnas.transform.Find("BuildMode3").Find("ScrollHolder").Find("Scroll").gameObject;

            foreach (Transform child in scrollObj.transform)
            {
                // Skips the template, the "Image" child and any child whose name contains
                // "NATIVE". Every other child must have a ScrollItem and a "Selected" child with
                // an Image.
                if (child.name != "ColorButton" && child.name != "Image" && !child.name.Contains("NATIVE"))
                {
                    if (colorCombId == child.transform.GetComponent<ScrollItem>().currentColorCobination.id)
                    {
                        if (newMaterialName != string.Empty && GlobalVariablesSD.currentShoe.ReturnMaterial(newMaterialName).idOfCombination == colorCombId)
                        {
                            if (GlobalVariablesSD.currentShoe.ReturnMaterial(newMaterialName).reverseColorsComb != child.GetComponent<ScrollItem>().isRotatedColors)
                            {
                                child.GetComponent<ScrollItem>().RotateColors();
                            }
                        }

                        child.transform.Find("Selected").GetComponent<Image>().enabled = true;
                    }
                    else
                    {
                        child.transform.Find("Selected").GetComponent<Image>().enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Records whether the material scroll is active; turning it off also clears groupName.
        /// </summary>
        public void ActivateSCROLLSUBSTANCE(bool activate)
        {
            if (!activate)
            {
                groupName = string.Empty;
            }
            avtivatedScrollHolder = activate;
        }
        /// <summary>
        /// Gives the current shoe's eight parts their default materials and pairs. The first Metal
        /// material gets pair -5. The first other-parts material serves Accessory (-1), Inside
        /// (-3), InSole (-4), Heel (-2) and Outside (-7). The first Sole material serves Sole (-8)
        /// and Outline (-7). With firstBake set, the method also resets the accessory selection and
        /// pushes all eight materials in one call; otherwise it pushes each part after setting it
        /// and sets firstBake at the end.
        /// </summary>
        public void ResetMaterials()
        {
            if (firstBake)
            {
                // These lines run even without a current shoe, so accessoriesMenagerScript has to
                // be set.
                accessoriesMenagerScript.idOfAccessories = -1;
                accessoriesMenagerScript.playedTutorial = false;
				
                SubstanceMaterial defaultMaterial = new SubstanceMaterial();
                if (GlobalVariablesSD.currentShoe != null)
                {
                    // Each group list needs at least one entry. defaultMaterial refers to the
                    // stored list entry, so the name and pair written here land on that entry. The
                    // other-parts and Sole entries are rewritten several times before the method
                    // ends.
                    defaultMaterial = GlobalVariablesSD.listOfMaterialsForMetal[0];
                    defaultMaterial.idOfCombination = -5;
                    defaultMaterial.materialName = "Metal";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);

                    defaultMaterial = GlobalVariablesSD.listOfMaterialsForOtherParts[0];
                    defaultMaterial.idOfCombination = -1;
                    defaultMaterial.materialName = "Accessory";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);

                    defaultMaterial.idOfCombination = -3;
                    defaultMaterial.materialName = "Inside";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);

                    defaultMaterial.idOfCombination = -4;
                    defaultMaterial.materialName = "InSole";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);

                    defaultMaterial.idOfCombination = -2;
                    defaultMaterial.materialName = "Heel";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);

                    defaultMaterial.idOfCombination = -7;
                    defaultMaterial.materialName = "Outside";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);


                    defaultMaterial = GlobalVariablesSD.listOfMaterialsForSole[0];
                    defaultMaterial.idOfCombination = -8;
                    defaultMaterial.materialName = "Sole";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);

                    defaultMaterial.idOfCombination = -7;
                    defaultMaterial.materialName = "Outline";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);

 
                    // An empty name pushes all eight shared materials in one call.
                    UpdateMaterialsWinAndroid(string.Empty);
                }
            }
            else
            {

                if (GlobalVariablesSD.currentShoe != null)
                {
                    SubstanceMaterial defaultMaterial = new SubstanceMaterial();

                    defaultMaterial = GlobalVariablesSD.listOfMaterialsForMetal[0];
                    defaultMaterial.idOfCombination = -5;
                    defaultMaterial.materialName = "Metal";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("Metal");

                    defaultMaterial = GlobalVariablesSD.listOfMaterialsForOtherParts[0];
                    defaultMaterial.idOfCombination = -1;
                    defaultMaterial.materialName = "Accessory";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("Accessory");

                    defaultMaterial.idOfCombination = -3;
                    defaultMaterial.materialName = "Inside";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("Inside");

                    defaultMaterial.idOfCombination = -4;
                    defaultMaterial.materialName = "InSole";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("InSole");

                    defaultMaterial.idOfCombination = -2;
                    defaultMaterial.materialName = "Heel";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("Heel");

                    defaultMaterial.idOfCombination = -7;
                    defaultMaterial.materialName = "Outside";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("Outside");

                    defaultMaterial = GlobalVariablesSD.listOfMaterialsForSole[0];
                    defaultMaterial.idOfCombination = -8;
                    defaultMaterial.materialName = "Sole";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("Sole");

                    defaultMaterial.idOfCombination = -7;
                    defaultMaterial.materialName = "Outline";
                    GlobalVariablesSD.currentShoe.SetMaterial(defaultMaterial);
                    UpdateMaterialsWinAndroid("Outline");
                }
                firstBake = true;

            }
        }
        /// <summary>
        /// Hands shared part materials to currentShoe.SetMaterialWinAndroid: all eight for an empty
        /// name, otherwise only the named one. A name outside the eight parts does nothing, and
        /// currentShoe must not be null.
        /// </summary>
        public void UpdateMaterialsWinAndroid(string currentMat)
        {
            

            if (currentMat == string.Empty)
            {
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(accessoryWinMat, "Accessory");   
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(heelWinMat, "Heel");
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(insideWinMat, "Inside");
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(inSoleWinMat, "InSole");
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(metalWinMat, "Metal");
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(outlineWinMat, "Outline");
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(outsideWinMat, "Outside");
                GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(soleWinMat, "Sole");
            }
            else
            {
                switch (currentMat)
                {
                    case "Inside":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(insideWinMat, "Inside");
                        break;
                    case "Heel":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(heelWinMat, "Heel");
                        break;
                    case "Accessory":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(accessoryWinMat, "Accessory");
                        break;
                    case "Metal":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(metalWinMat, "Metal");
                        break;
                    case "Outside":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(outsideWinMat, "Outside");
                        break;
                    case "Sole":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(soleWinMat, "Sole");
                        break;
                    case "Outline":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(outlineWinMat, "Outline");
                        break;
                    case "InSole":
                        GlobalVariablesSD.currentShoe.SetMaterialWinAndroid(inSoleWinMat, "InSole");
                        break;
                }
            }
           
        }

        /// <summary>
        /// Applies a catalogue material to the current part. Unless the material comes from a load,
        /// it first takes the part's name and keeps the part's current pair id, so picking a
        /// material leaves the colours unchanged. The colour scroll is rebuilt for the material's
        /// mode before the part is pushed and its pair marked.
        /// </summary>
        public void SetMaterial(SubstanceMaterial material, bool fromLoad)
        {
            RefreshColorScrollHolder(material.oneColor);
            string currentMat = GlobalVariablesSD.currentShoe.currentMaterialName;
            if (!fromLoad)
            {
                material.materialName = currentMat;
                material.idOfCombination = GlobalVariablesSD.currentShoe.ReturnMaterial(currentMat).idOfCombination;
            }

            GlobalVariablesSD.currentShoe.SetMaterial(material);

            // Choosing a Sole material also pushes Outline, before Sole itself is pushed.
            if (currentMat == "Sole")
            {
                UpdateMaterialsWinAndroid("Outline");
            }

            UpdateMaterialsWinAndroid (currentMat);
            SelectColorInScrollHolder(currentMat);
        }
        /// <summary>
        /// Rebuilds the material scroll for the group shown now. RefreshMaterialScrollHolder writes
        /// the saved name back, so groupName ends with the value it started with.
        /// </summary>
        public void UpdateMaterilasForPreview(int colorComb)
        {
            string tempGroupName = groupName;
            groupName = string.Empty;
            RefreshMaterialScrollHolder(tempGroupName);
        }

        /// <summary>
        /// Gives the current part the chosen pair. The pair id is written on the part's material,
        /// and the mark moves to that pair without changing any button's colour order. The part is
        /// then set again and pushed, and Outline is pushed as well when the part is Sole.
        /// </summary>
        public void ChangeColor(MaterialColorCombination matColorsComb)
        {
            string materialName = GlobalVariablesSD.currentShoe.currentMaterialName;
            SubstanceMaterial material = GlobalVariablesSD.currentShoe.ReturnMaterial(materialName);
            GlobalVariablesSD.currentShoe.ReturnMaterial(materialName).idOfCombination = matColorsComb.id;
            SelectColorInScrollHolder(string.Empty);
            GlobalVariablesSD.currentShoe.SetMaterial(material);
            UpdateMaterialsWinAndroid (materialName);
            if (materialName == "Sole")
                UpdateMaterialsWinAndroid("Outline");
        }
    }


}
