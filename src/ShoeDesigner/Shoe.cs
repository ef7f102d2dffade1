/*
 * Holds one shoe design and turns it into scene objects and material settings. A `Shoe` keeps the
 * four chosen parts, one `SubstanceMaterial` per material zone, and the selected models and
 * accessories. It applies a zone's values to a plain `Material` through `SetMaterialWinAndroid`,
 * or to a `ProceduralMaterial` through `SetValuesOnProcedularMat`, which hands off to
 * `SubstanceMaterial.SetProcedularMaterial`. `CopyRefsToLeftRight` clones the selected models into
 * a left and a right holder and mirrors the left one; `DeleteRefToRightLeft` undoes it, and the
 * `scaleZ` flag keeps the two calls in step. The smaller classes below carry catalogue data:
 * colours, colour combinations, accessories, save entries and the part types.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace ShoeDesigner
{
    /// <summary>
    /// Serializable so Unity can serialize the shoe's public fields; the Dictionary and HashSet
    /// fields are skipped by Unity's own serializer.
    /// </summary>
    [System.Serializable]
    public class Shoe
    {
        /// <summary>
        /// Maps each accessory holder object to a string; the holder's first child is the mesh that
        /// gets cloned and shown or hidden.
        /// </summary>
        public Dictionary<GameObject, string> accessories;
        public bool hasAccessoryMat;

        public List<Accessories> listOfAccessories;

        public BackShoe backShoe;
        public FrontShoe frontShoe;
        public FrontSole frontSole;
        public BackSole backSole;



        public string typeOfShoes;
        public string heightOfHeels;

        /// <summary>
        /// One entry per material zone, each built with its zone name; SetMaterial, ReturnMaterial
        /// and the other switches pick one of these by that name.
        /// </summary>
        public SubstanceMaterial accessoryValues = new SubstanceMaterial("Accessory");
        public SubstanceMaterial heelValues = new SubstanceMaterial("Heel");
        public SubstanceMaterial insideValues = new SubstanceMaterial("Inside");
        public SubstanceMaterial inSoleValues = new SubstanceMaterial("InSole");
        public SubstanceMaterial metalValues = new SubstanceMaterial("Metal");
        public SubstanceMaterial outlineValues = new SubstanceMaterial("Outline");
        public SubstanceMaterial outsideValues = new SubstanceMaterial("Outside");
        public SubstanceMaterial soleValues = new SubstanceMaterial("Sole");

        public string currentMaterialName;



        //reference to original models referents - for simple comparing geometry, one side only
        public HashSet<GameObject> refToOriginalModels;
        //main holders for instantiated refs on left and right shoe
        public List<GameObject> refToLeftShoeModels;
        public List<GameObject> refToRightShoeModels;

        /// <summary>
        /// Clones of the accessory meshes under the left and right accessory holders, filled by
        /// CopyRefsToLeftRight.
        /// </summary>
        public List<GameObject> refToLeftShoeAccess;
        public List<GameObject> refToRightShoeAccess;
        /// <summary>
        /// True while the left holder is mirrored and the shadow clones exist; CopyRefsToLeftRight
        /// sets it and DeleteRefToRightLeft clears it, so each of them acts only once per cycle.
        /// </summary>
        bool scaleZ;

        /// <summary>
        /// Builds a shoe from the four chosen parts and makes every collection empty, so later Add,
        /// Count and iteration calls need no null checks.
        /// </summary>
        public Shoe(FrontShoe fShoe, BackShoe bShoe, FrontSole fSole, BackSole bSole)
        {
            frontShoe = fShoe;
            backShoe = bShoe;
            frontSole = fSole;
            backSole = bSole;

            accessories = new Dictionary<GameObject, string>();
            listOfAccessories = new List<Accessories>();

            refToOriginalModels = new HashSet<GameObject>();
            refToLeftShoeModels = new List<GameObject>();
            refToRightShoeModels = new List<GameObject>();

            refToLeftShoeAccess = new List<GameObject>();
            refToRightShoeAccess = new List<GameObject>();

            scaleZ = false;
        }
        /// <summary>
        /// Same collection setup as the other constructor, but all four part references stay null
        /// until they are assigned.
        /// </summary>
        public Shoe()
        {
            accessories = new Dictionary<GameObject, string>();
            listOfAccessories = new List<Accessories>();

            refToOriginalModels = new HashSet<GameObject>();
            refToLeftShoeModels = new List<GameObject>();
            refToRightShoeModels = new List<GameObject>();

            refToLeftShoeAccess = new List<GameObject>();
            refToRightShoeAccess = new List<GameObject>();

            scaleZ = false;
        }

        /// <summary>
        /// Clears only the four part references; the model and accessory collections and the zone
        /// materials are left as they are.
        /// </summary>
        public void ResetSelection()
        {
            backShoe = null;
            frontShoe = null;
            frontSole = null;
            backSole = null;
        }




        #region MATERIAL THINGS
        /// <summary>
        /// Copies every field of mat into the zone named by mat.materialName; a name not listed
        /// changes nothing. "Outline" has no case here, so the outline zone only changes through
        /// "Sole".
        /// </summary>
        public void SetMaterial(SubstanceMaterial mat)
        {

            switch (mat.materialName)
            {
                case "Inside":
                    insideValues.SetValues(mat);
                    break;
                case "Heel":
                    heelValues.SetValues(mat);
                    break;
                case "Accessory":
                    accessoryValues.SetValues(mat);
                    break;
                case "Metal":
                    metalValues.SetValues(mat);
                    break;
                case "Outside":
                    outsideValues.SetValues(mat);
                    break;
                case "Sole":
                    soleValues.SetValues(mat);
                    // Sole values are copied into the outline zone as well, including
                    // materialName, so afterwards outlineValues.materialName is "Sole".
                    outlineValues.SetValues(mat);
                    break;
                case "InSole":
                    inSoleValues.SetValues(mat);
                    break;

            }
        }

        /// <summary>
        /// Applies a zone's stored choice to a standard shader material: two textures from
        /// Resources, two colours, tiling and shininess. It needs the zone's combination id to be a
        /// key in GlobalVariablesSD.dicOfColorCombinations, with at least two colour ids that are
        /// keys in dicOfColors.
        /// </summary>
        public void SetMaterialWinAndroid(Material material, string materialName)
        {
            int id = -1;
            int idOfDiff = -1;
            int idOfNorm = -1;

            bool revComb = false;

            // Filled with exactly two colours by the matching case; an unknown name leaves it
            // empty and the ids at -1, so the colors[0] read below would throw.
            List<Color> colors = new List<Color>();



            switch (materialName)
            {
                case "Inside":
                    id = insideValues.id;
                    idOfDiff = insideValues.idOfDiffuseTexture;
                    idOfNorm = insideValues.idOfNormalTexture;
                    revComb = insideValues.reverseColorsComb;
                    // Takes only the first two colour ids of the combination; any further ids are
                    // ignored on this path.
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[insideValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[insideValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                case "Heel":
                    id = heelValues.id;
                    idOfDiff = heelValues.idOfDiffuseTexture;
                    idOfNorm = heelValues.idOfNormalTexture;
                    revComb = heelValues.reverseColorsComb;
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[heelValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[heelValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                case "Accessory":
                    id = accessoryValues.id;
                    idOfDiff = accessoryValues.idOfDiffuseTexture;
                    idOfNorm = accessoryValues.idOfNormalTexture;
                    revComb = accessoryValues.reverseColorsComb;
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[accessoryValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[accessoryValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                case "Metal":
                    id = metalValues.id;
                    idOfDiff = metalValues.idOfDiffuseTexture;
                    idOfNorm = metalValues.idOfNormalTexture;
                    revComb = metalValues.reverseColorsComb;
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[metalValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[metalValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                case "Outside":
                    id = outsideValues.id;
                    idOfDiff = outsideValues.idOfDiffuseTexture;
                    idOfNorm = outsideValues.idOfNormalTexture;
                    revComb = outsideValues.reverseColorsComb;
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[outsideValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[outsideValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                case "Sole":
                    id = soleValues.id;
                    idOfDiff = soleValues.idOfDiffuseTexture;
                    idOfNorm = soleValues.idOfNormalTexture;
                    revComb = soleValues.reverseColorsComb;
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[soleValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[soleValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                case "Outline":
                    id = outlineValues.id;
                    idOfDiff = outlineValues.idOfDiffuseTexture;
                    idOfNorm = outlineValues.idOfNormalTexture;
                    revComb = outlineValues.reverseColorsComb;
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[outlineValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[outlineValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                case "InSole":
                    id = inSoleValues.id;
                    idOfDiff = inSoleValues.idOfDiffuseTexture;
                    idOfNorm = inSoleValues.idOfNormalTexture;
                    revComb = inSoleValues.reverseColorsComb;
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[inSoleValues.idOfCombination].colorCobinationIds[0]].color);
                    colors.Add(GlobalVariablesSD.dicOfColors[GlobalVariablesSD.dicOfColorCombinations[inSoleValues.idOfCombination].colorCobinationIds[1]].color);
                    break;
                default:
                    break;

            }

            // Swaps the two colours, so Color1 gets the combination's second colour and Color2 its
            // first.
            if (revComb)
            {
                colors.Reverse();

            }

            // The texture ids are appended to fixed Resources paths; for example idOfDiff 3 loads
            // "ShoeDesigner/Textures/thumb_diffuse_3". A missing asset gives null, because of the
            // "as" cast.
            Texture2D diffuse = Resources.Load("ShoeDesigner/Textures/thumb_diffuse_" + idOfDiff.ToString()) as Texture2D;
            Texture2D normal = Resources.Load("ShoeDesigner/Textures/thumb_normal_" + idOfNorm.ToString()) as Texture2D;
            material.SetTexture("_Diffuse", diffuse);
            material.SetTexture("_Normal", normal);

            // Tiling and shine come from ReturnMaterial, not from the switch above.
            float x = ReturnMaterial(materialName).diffuseTextureTileX;
            // The same tiling is applied to both textures, so the normal map stays lined up with
            // the diffuse map.
            float y = ReturnMaterial(materialName).diffuseTextureTileY;
            material.SetTextureScale("_Diffuse", new Vector2(x, y));
            material.SetTextureScale("_Normal", new Vector2(x, y));

            // The Color1/Color2 order set by the reverse step above decides which colour goes to
            // which shader slot.
            material.SetColor("_Color1", colors[0]);
            material.SetColor("_Color2", colors[1]);
            material.SetFloat("_Shininess", ReturnMaterial(materialName).shininess);

            // The menu buttons are updated here only outside "Main scene"; the lookup needs an
            // active object named UiCanvasMainMenu with a MenuManager.
            if (SceneManager.GetActiveScene().name != "Main scene")
            {
                GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().SetColorsToButtons(materialName, colors);
            }

        }
        /// <summary>
        /// Returns the live zone object, not a copy, so callers that edit the result change the
        /// shoe. Unknown names get a new SubstanceMaterial with default fields.
        /// </summary>
        public SubstanceMaterial ReturnMaterial(string name)
        {
            SubstanceMaterial substanceMaterial = new SubstanceMaterial();
            switch (name)
            {
                case "Inside":
                    substanceMaterial = insideValues;
                    break;
                case "Heel":
                    substanceMaterial = heelValues;
                    break;
                case "Accessory":
                    substanceMaterial = accessoryValues;
                    break;
                case "Metal":
                    substanceMaterial = metalValues;
                    break;
                case "Outside":
                    substanceMaterial = outsideValues;
                    break;
                case "Sole":
                    substanceMaterial = soleValues;
                    break;
                case "InSole":
                    substanceMaterial = inSoleValues;
                    break;
                case "Outline":
                    substanceMaterial = outlineValues;
                    break;
                default:
                    break;

            }
            return substanceMaterial;
        }

        /// <summary>
        /// Passes the procedural material to the matching zone; every zone uses full brightness (1)
        /// except "Outline".
        /// </summary>
        public void SetValuesOnProcedularMat(ProceduralMaterial mat, string materialName)
        {
            switch (materialName)
            {
                case "Inside":
                    insideValues.SetProcedularMaterial(mat, 1);
                    break;
                case "Heel":
                    heelValues.SetProcedularMaterial(mat, 1);
                    break;
                case "Accessory":
                    accessoryValues.SetProcedularMaterial(mat, 1);
                    break;
                case "Metal":
                    metalValues.SetProcedularMaterial(mat, 1);
                    break;
                case "Outside":
                    outsideValues.SetProcedularMaterial(mat, 1);
                    break;
                case "Sole":
                    soleValues.SetProcedularMaterial(mat, 1);
                    break;
                case "Outline":
                    // Outline has no values of its own on this path: it reuses the sole's colours
                    // at 0.8 brightness, so each RGB channel is scaled to 80%.
                    soleValues.SetProcedularMaterial(mat, 0.8f);
                    break;
                case "InSole":
                    inSoleValues.SetProcedularMaterial(mat, 1);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region ADD REMOVE COPY MODELS
        /// <summary>
        /// A HashSet, so adding a model that is already held changes nothing.
        /// </summary>
        public void SetModelRef(GameObject refModel)
        {
            refToOriginalModels.Add(refModel);
        }
        /// <summary>
        /// Affects only the source set; copies already placed by CopyRefsToLeftRight stay until
        /// DeleteRefToRightLeft runs.
        /// </summary>
        public void RemoveModelRef(GameObject refModel)
        {

            refToOriginalModels.Remove(refModel);
        }

        /// <summary>
        /// Turns the selected source models and accessories into separate left and right copies and
        /// mirrors the left side. Object paths depend on whether the active scene is "Main scene".
        /// Call DeleteRefToRightLeft before calling it again with a new selection, because the
        /// model copies are skipped while the left list is not empty.
        /// </summary>
        public void CopyRefsToLeftRight()
        {

            // The main shoes transform; only its local y is used below, to set the height of the
            // accessory holders.
            Transform shoes = null;

            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                shoes = GameObject.Find("3dScene/Shoes/RotationHolder/Shoes").transform;
            }
            else
            {
                shoes = GameObject.Find("Shoes").transform;
            }
            ///shoes
            if (refToLeftShoeModels.Count == 0)
            {
                // This loop runs only when there are no left model copies yet, so repeated calls
                // do not stack model clones.
                foreach (GameObject oneRef in refToOriginalModels)
                {
                    Transform shoeLeft = null;
                    Transform shoeRight = null;
                    Transform shVisual = null;
                    if (SceneManager.GetActiveScene().name == "Main scene")
                    {

                        shVisual = GameObject.Find("3dScene/Shoes/RotationHolder/Shoes").transform;
                        shoeLeft = GameObject.Find("3dScene/Shoes/RotationHolder/ShoesLeftCopy/ShoeLeft").transform;
                        shoeRight = GameObject.Find("3dScene/Shoes/RotationHolder/ShoesRightCopy/ShoeRight").transform;

                    }
                    else
                    {
                        shVisual = GameObject.Find("Shoes").transform;
                        shoeLeft = GameObject.Find("ShoeLeft").transform;
                        shoeRight = GameObject.Find("ShoeRight").transform;
                    }
                    // The left holder is moved to the local position of the visible shoes so the
                    // copies line up with the originals.
                    shoeLeft.localPosition = new Vector3(shVisual.localPosition.x, shVisual.localPosition.y, shVisual.localPosition.z);
                    GameObject leftCopy = GameObject.Instantiate(oneRef);
                    // Collider, animation and rotation-control components are removed from the
                    // copy, leaving a display-only mesh. Object.Destroy takes effect at the end of
                    // the frame, not at once.
                    Object.Destroy(leftCopy.GetComponent<MeshCollider>());
                    Object.Destroy(leftCopy.GetComponent<Animation>());
                    Object.Destroy(leftCopy.GetComponent<ScrollBarDisableRotOfModel>());
                    leftCopy.name = oneRef.name;
                    // Position and rotation are set in world space first; SetParent keeps the
                    // world pose, and the scale is then reset to one inside the holder.
                    leftCopy.transform.position = shoeLeft.position;
                    leftCopy.transform.rotation = shoeLeft.rotation;
                    leftCopy.transform.SetParent(shoeLeft);
                    leftCopy.transform.localScale = Vector3.one;
                    refToLeftShoeModels.Add(leftCopy);
                    ///right
                    shoeRight.localPosition = new Vector3(shVisual.localPosition.x, shVisual.localPosition.y, shVisual.localPosition.z);
                    // The right copy is made the same way as the left one, under the right holder.
                    GameObject rightCopy = GameObject.Instantiate(oneRef);
                    Object.Destroy(rightCopy.GetComponent<MeshCollider>());
                    Object.Destroy(rightCopy.GetComponent<Animation>());
                    Object.Destroy(rightCopy.GetComponent<ScrollBarDisableRotOfModel>());

                    rightCopy.name = oneRef.name;
                    rightCopy.transform.position = shoeRight.position;
                    rightCopy.transform.rotation = shoeRight.rotation;
                    rightCopy.transform.SetParent(shoeRight);
                    refToRightShoeModels.Add(rightCopy);
                    rightCopy.transform.localScale = Vector3.one;

                }
            }

            //accessory
            if (refToLeftShoeAccess.Count == 0 || SceneManager.GetActiveScene().name == "Main scene")
            {

                // Reached when there are no left accessory copies yet, or on every call in "Main
                // scene". It reads the accessories of GlobalVariablesSD.currentShoe, not this
                // shoe's own dictionary, and copies the keys first so the dictionary is not
                // enumerated directly.
                List<GameObject> keys = new List<GameObject>(GlobalVariablesSD.currentShoe.accessories.Keys);
                foreach (var item in keys)
                {

                    Transform accessLeftHolder = null;
                    Transform accessRightHolder = null;
                    if (SceneManager.GetActiveScene().name == "Main scene")
                    {

                        accessLeftHolder = GameObject.Find("3dScene/Shoes/RotationHolder/ShoesLeftCopy/AccessLeft").transform;
                        accessRightHolder = GameObject.Find("3dScene/Shoes/RotationHolder/ShoesRightCopy/AccessRight").transform;
                    }
                    else
                    {

                        accessLeftHolder = GameObject.Find("AccessLeft").transform;
                        accessRightHolder = GameObject.Find("AccessRight").transform;
                    }
                    // The holder keeps x and z at zero and takes only the height of the main shoes
                    // transform.
                    accessLeftHolder.localPosition = new Vector3(0, shoes.localPosition.y, 0);
                    // Only the holder's first child is cloned; it gets the holder's local
                    // position, rotation and scale, so the clone sits inside the new holder the
                    // way the holder sat in its own parent.
                    GameObject accLeft = GameObject.Instantiate(item.transform.GetChild(0).gameObject);
                    Object.Destroy(accLeft.transform.GetComponent<MeshCollider>());
                    Object.Destroy(accLeft.transform.GetComponent<Animation>());
                    accLeft.name = item.name;
                    accLeft.transform.SetParent(accessLeftHolder);
                    accLeft.transform.localPosition = item.transform.localPosition;
                    accLeft.transform.localRotation = item.transform.localRotation;
                    accLeft.transform.localScale = item.transform.localScale;

                    refToLeftShoeAccess.Add(accLeft);

                    //right

                    accessRightHolder.localPosition = new Vector3(0, shoes.localPosition.y, 0);
                    GameObject accRight = GameObject.Instantiate(item.transform.GetChild(0).gameObject);
                    Object.Destroy(accRight.transform.GetComponent<MeshCollider>());
                    Object.Destroy(accRight.transform.GetComponent<Animation>());
                    accRight.name = item.name;
                    accRight.transform.SetParent(accessRightHolder);
                    accRight.transform.localPosition = item.transform.localPosition;
                    accRight.transform.localRotation =  item.transform.localRotation;
                    accRight.transform.localScale = item.transform.localScale;

                    refToRightShoeAccess.Add(accRight);

                }
            }

            // The shadow is cloned and the left side mirrored once per cycle; scaleZ blocks a
            // second pass until DeleteRefToRightLeft clears it.
            if (!scaleZ)
            {
                GameObject shadow = null;
                Transform sLeft = null;
                Transform sRigth = null;
                if (SceneManager.GetActiveScene().name == "Main scene")
                {
                    shadow = GameObject.Find("3dScene/Shoes/RotationHolder/Shadow").gameObject;
                    sLeft = GameObject.Find("3dScene/Shoes/RotationHolder/ShoesLeftCopy").transform;
                    sRigth = GameObject.Find("3dScene/Shoes/RotationHolder/ShoesRightCopy").transform;
                }
                else
                {
                    shadow = GameObject.Find("Shadow").gameObject;
                    sLeft = GameObject.Find("ShoesLeftCopy").transform;
                    sRigth = GameObject.Find("ShoesRightCopy").transform;
                }
                // Each shadow clone is parented first and then given the original's local scale,
                // position and rotation, so it sits in its holder as the original sits in its own
                // parent.
                GameObject shLeft = GameObject.Instantiate(shadow);
                shLeft.name = "ShadowLeft";
                shLeft.transform.SetParent(sLeft);
                shLeft.transform.localScale = shadow.transform.localScale;
                shLeft.transform.localPosition = shadow.transform.localPosition;
                shLeft.transform.localRotation = shadow.transform.localRotation;

                GameObject shRight = GameObject.Instantiate(shadow);
                shRight.name = "ShadowRight";
                shRight.transform.SetParent(sRigth);
                shRight.transform.localScale = shadow.transform.localScale;
                shRight.transform.localPosition = shadow.transform.localPosition;
                shRight.transform.localRotation = shadow.transform.localRotation;
                // The original shadow is hidden and only the two clones render, so the pair of
                // shoes shows two shadows, not three.
                shadow.GetComponent<Renderer>().enabled = false;
                shRight.GetComponent<Renderer>().enabled = true;
                shLeft.GetComponent<Renderer>().enabled = true;
                shRight.SetActive(true);
                shLeft.SetActive(true);

                // A local z scale of -1 mirrors the left holder and everything under it, including
                // its copies and its shadow clone. The object is found by its bare name in both
                // scenes.
                GameObject.Find("ShoesLeftCopy").transform.localScale = new Vector3(1, 1, -1);
                scaleZ = true;
            }


        }
        /// <summary>
        /// Sets MeshRenderer.enabled on every object in the list; a null list does nothing, but an
        /// entry without a MeshRenderer makes GetComponent return null and throw.
        /// </summary>
        public void ShowRefModels(List<GameObject> listOfModels, bool show)
        {
            if (listOfModels != null)
            {
                foreach (GameObject item in listOfModels)
                {
                    item.transform.GetComponent<MeshRenderer>().enabled = show;
                }
            }
        }
        /// <summary>
        /// Reverses CopyRefsToLeftRight: destroys every left and right copy, empties the four lists
        /// so the next copy pass runs again, undoes the mirror and removes the shadow clones.
        /// </summary>
        public void DeleteRefToRightLeft()
        {
            DeleteRefModels(refToLeftShoeModels);
            DeleteRefModels(refToRightShoeModels);
            DeleteRefModels(refToLeftShoeAccess);
            DeleteRefModels(refToRightShoeAccess);
            refToLeftShoeAccess.Clear();
            refToRightShoeAccess.Clear();

            refToLeftShoeModels.Clear();
            refToRightShoeModels.Clear();

            // Scale is reset only if the mirror was applied, so the flag and the holder's scale
            // stay in step.
            if (scaleZ)
            {
                GameObject.Find("ShoesLeftCopy").transform.localScale = new Vector3(1, 1, 1);
                scaleZ = false;
            }

            // The shadow clones are found by the names given to them in CopyRefsToLeftRight.
            Object.Destroy(GameObject.Find("ShadowRight"));
            Object.Destroy(GameObject.Find("ShadowLeft"));
        }
        /// <summary>
        /// Destroys each object in the list but does not clear it; callers clear the list
        /// themselves, as DeleteRefToRightLeft does.
        /// </summary>
        public void DeleteRefModels(List<GameObject> list)
        {
            if (list != null)
            {
                if (list.Count != 0)
                {
                    foreach (GameObject item in list)
                    {

                        Object.Destroy(item);
                    }
                }

            }
        }

        /// <summary>
        /// Switches between the source view and the left/right view: source models and accessory
        /// meshes take `show`, and the copies take its opposite.
        /// </summary>
        public void ShowReferentOfOriginalModels(bool show)
        {
            List<GameObject> accessoryMeshes = new List<GameObject>();
            List<GameObject> keys = new List<GameObject>(accessories.Keys);
            foreach (var item in keys)
            {
                // The visible accessory mesh is the first child of each holder key, the same child
                // CopyRefsToLeftRight clones.
                accessoryMeshes.Add(item.transform.GetChild(0).gameObject);
            }
            ShowRefModels(accessoryMeshes, show);

            List<GameObject> originalModels = new List<GameObject>(refToOriginalModels);
            ShowRefModels(originalModels, show);

            // The copies always get the opposite state, so only one of the two views is visible at
            // a time.
            ShowLeftRightShoe(!show);

        }
        /// <summary>
        /// Applies one visibility state to all four copy lists; each list must hold objects that
        /// have a MeshRenderer.
        /// </summary>
        public void ShowLeftRightShoe(bool show)
        {
            ShowRefModels(refToLeftShoeModels, show);
            ShowRefModels(refToRightShoeModels, show);
            ShowRefModels(refToRightShoeAccess, show);
            ShowRefModels(refToLeftShoeAccess, show);
        }
        #endregion


    }
    #region Small small pieces part
    /// <summary>
    /// Catalogue data for one accessory, including its local transform as captured by
    /// SetTransoform.
    /// </summary>
    public class Accessories : ItemForBuying
    {
        public string name;
        public string meshName;
        public GameObject typeOfShoe;
        public int idOfColor;
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale;

        public Accessories() { }
        public Accessories(string name)
        {
            this.name = name;
        }
        public Accessories(string name, string meshName)
        {
            this.name = name;
            this.meshName = meshName;
        }

        /// <summary>
        /// Stores the transform's local values; the rotation is kept as Euler angles in degrees.
        /// </summary>
        public void SetTransoform(Transform tran)
        {
            position = tran.localPosition;
            rotation = tran.localEulerAngles;
            scale = tran.localScale;
        }




    }
    /// <summary>
    /// One catalogue colour; id is what combination lists refer to.
    /// </summary>
    public class MaterialColorSD
    {
        public int id;
        public Color color;
        public MaterialColorSD(Color col)
        {
            color = col;
        }
        public MaterialColorSD(int id, Color col)
        {
            this.id = id;
            color = col;
        }
        public MaterialColorSD()
        {

        }
    }
    /// <summary>
    /// An ordered list of colour ids; the order decides which colour goes to which slot unless a
    /// zone reverses it.
    /// </summary>
    public class MaterialColorCombination : ItemForBuying
    {
        public List<int> colorCobinationIds;

        /// <summary>
        /// Keeps the list passed in, not a copy, so later changes to that list show up in this
        /// combination.
        /// </summary>
        public MaterialColorCombination(List<int> combinationsIds)
        {
            colorCobinationIds = combinationsIds;
        }
        public MaterialColorCombination(int id, List<int> combinationsIds)
        {
            this.id = id;
            this.colorCobinationIds = combinationsIds;
        }
        public MaterialColorCombination()
        {
            this.colorCobinationIds = new List<int>();
        }
        /// <summary>
        /// Copies id, price and the ids into a new list, so later edits to comb's list do not reach
        /// this object.
        /// </summary>
        public void SetValues(MaterialColorCombination comb)
        {
            this.id = comb.id;
            colorCobinationIds = new List<int>();
            foreach (var item in comb.colorCobinationIds)
            {
                this.colorCobinationIds.Add(item);
            }

            this.price = comb.price;

        }


    }
    /// <summary>
    /// The stored settings for one material zone: texture ids, colour combination, reverse flag,
    /// shininess and tiling, plus the inherited id and price.
    /// </summary>
    public class SubstanceMaterial : ItemForBuying
    {
        public int idOfCombination;
        public int idOfDiffuseTexture;
        public int idOfNormalTexture;
        public string groupName;
        public string materialName;
        public bool oneColor;
        public float shininess;
        public float diffuseTextureTileX;
        public float diffuseTextureTileY;

        public bool reverseColorsComb;
        /// <summary>
        /// Sets reverseColorsComb to false, its default value anyway; the other fields keep their
        /// defaults.
        /// </summary>
        public SubstanceMaterial()
        {
            reverseColorsComb = false;
        }
        public SubstanceMaterial(string materialName)
        {
            this.materialName = materialName;
        }
        public SubstanceMaterial(int id, int price, int diffTexId, int normalTexId)
        {
            this.idOfDiffuseTexture = diffTexId;
            this.idOfNormalTexture = normalTexId;
            this.id = id;
            this.price = price;
        }
        /// <summary>
        /// Copies every field, materialName included, so the target takes on the source's zone name
        /// as well.
        /// </summary>
        public void SetValues(SubstanceMaterial sub)
        {
            this.idOfDiffuseTexture = sub.idOfDiffuseTexture;
            this.idOfNormalTexture = sub.idOfNormalTexture;
            this.id = sub.id;
            this.idOfCombination = sub.idOfCombination;
            this.price = sub.price;
            this.groupName = sub.groupName;
            this.materialName = sub.materialName;
            this.oneColor = sub.oneColor;
            this.shininess = sub.shininess;
            this.diffuseTextureTileX = sub.diffuseTextureTileX;
            this.diffuseTextureTileY = sub.diffuseTextureTileY;
            this.reverseColorsComb = sub.reverseColorsComb;
        }

        /// <summary>
        /// Fills the zone with random values for price, shininess, combination and tiling; the
        /// texture ids and the reverse flag are not changed.
        /// </summary>
        public void Randomize()
        {

            List<int> listOfCombinations = new List<int>();
            foreach (var item in GlobalVariablesSD.listOfColorCombinations)
            {
                listOfCombinations.Add(item.id);
            }

            // The int overload of Random.Range excludes its top value, so price is 0 to 99, while
            // the float overload for shininess can return 0 to 1 inclusive.
            price = Random.Range(0, 100);
            shininess = Random.Range(0, 1f);

            // Picks one existing combination id; if GlobalVariablesSD.listOfColorCombinations is
            // empty, Random.Range(0, 0) returns 0 and the index throws.
            idOfCombination = listOfCombinations[Random.Range(0, listOfCombinations.Count)];

            // Integer overload, so each tile count is a whole number from 1 to 29, stored as a
            // float.
            diffuseTextureTileX = Random.Range(1, 30);
            diffuseTextureTileY = Random.Range(1, 30);

        }

        /// <summary>
        /// Writes the zone's colours, shininess and tiling into a procedural material and rebuilds
        /// its textures at once; shadeMaterialColor scales each RGB channel. A null material does
        /// nothing.
        /// </summary>
        public void SetProcedularMaterial(ProceduralMaterial mat, float shadeMaterialColor)
        {
            if (mat != null)
            {
                // Throws if idOfCombination is not a key in dicOfColorCombinations.
                MaterialColorCombination comb = GlobalVariablesSD.dicOfColorCombinations[idOfCombination];

                List<int> colCombIds = new List<int>();
                foreach (var item in comb.colorCobinationIds)
                {
                    colCombIds.Add(item);
                }

                if (reverseColorsComb)
                {
                    // Reverses a local copy, so the shared combination's id order is not changed.
                    colCombIds.Reverse();

                }
                List<Color> listOfColorsCombination = new List<Color>();
                // Each id is matched against GlobalVariablesSD.listOfColors by a linear scan; ids
                // with no match add nothing, and an id listed twice adds its colour twice.
                foreach (var item in colCombIds)
                {
                    foreach (var col in GlobalVariablesSD.listOfColors)
                    {
                        if (col.id == item)
                        {
                            listOfColorsCombination.Add(col.color);
                        }
                    }
                }
                int i = 1;
                Color c;
                c = new Color();
                if (listOfColorsCombination.Count != 0)
                {
                    // Fills DiffuseColor1, DiffuseColor2 and onward for as long as the material
                    // has that property, so the number of slots comes from the material and not
                    // from the combination.
                    while (mat.HasProceduralProperty("DiffuseColor" + i))
                    {
                        Color col;

                        // Slots beyond the number of colours reuse the last one. For example, two
                        // colours and three slots give slot 1 the first colour and slots 2 and 3
                        // the second.
                        if (i - 1 <= listOfColorsCombination.Count - 1)
                        {
                            col = listOfColorsCombination[i - 1];
                        }
                        else
                        {
                            col = listOfColorsCombination[listOfColorsCombination.Count - 1];
                        }

                        // Alpha is 1 from the three-argument Color constructor; with a shade of
                        // 0.8, a colour (1, 0.5, 0) becomes (0.8, 0.4, 0).
                        c = new Color(col.r * shadeMaterialColor, col.g * shadeMaterialColor, col.b * shadeMaterialColor);
                        mat.SetProceduralColor("DiffuseColor" + i, c);
                        i++;
                    }

                }
                // The buttons get the unshaded colours, keyed by the material's name, and the call
                // runs even when no colours matched.
                GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().SetColorsToButtons(mat.name, listOfColorsCombination);

                // A shininess of -1 leaves the material's own value unchanged.
                if (shininess != -1)
                {
                    mat.SetFloat("_Shininess", shininess);
                }

                // mainTextureScale and _BumpMap get the same tiling, keeping the normal map
                // aligned with the diffuse map.
                mat.mainTextureScale = new Vector2(diffuseTextureTileX, diffuseTextureTileY);
                mat.SetTextureScale("_BumpMap", new Vector2(diffuseTextureTileX, diffuseTextureTileY));
                // Regenerates the procedural textures right away, so the new colours show without
                // waiting for a later rebuild.
                mat.RebuildTexturesImmediately();
            }

        }

    }

    /// <summary>
    /// One saved design entry; the parameterless constructor gives date a fixed default, not the
    /// current time.
    /// </summary>
    [System.Serializable]
    public class SaveItemSD
    {
        public int indexName;
        public string userName;
        public System.DateTime date;
        public SaveItemSD()
        {
            date = new System.DateTime(2000, 1, 1);
        }
        public SaveItemSD(int indexName, string userName, System.DateTime date)
        {
            this.indexName = indexName;
            this.userName = userName;
            this.date = date;
        }
    }
    #endregion

    //Shoe pieces(can be different shoe pieces, with different pieces of material)
    public class PartOfShoe : ItemForBuying
    {
        public bool hasMetal;
        public bool hasAccessory;
        public string groupName;
        public string objectName;

        public List<string> listPart;

        public PartOfShoe() { }
        /// <summary>
        /// Passes id and price to the ItemForBuying base, clears both flags and creates an empty
        /// part-name list; the parameterless constructor leaves listPart null.
        /// </summary>
        public PartOfShoe(int id, int price, string grName, string objName) : base(id, price)
        {
            this.hasMetal = false;
            this.hasAccessory = false;
            this.groupName = grName;
            this.objectName = objName;
            this.listPart = new List<string>();

        }
    }
    /// <summary>
    /// Back upper part, with two flags for its middle sides.
    /// </summary>
    public class BackShoe : PartOfShoe
    {
        public bool middleLeft;
        public bool middleRight;

        public BackShoe(int id, string grName, string obName, int price, bool middleLeft, bool middleRight) : base(id, price, grName, obName)
        {
            this.middleLeft = middleLeft;
            this.middleRight = middleRight;

        }
        public BackShoe()
        {

        }

    }
    /// <summary>
    /// Front upper part, which also carries a name and a list for the middle section.
    /// </summary>
    public class FrontShoe : PartOfShoe
    {
        public bool pointy;
        public List<string> listPartMiddle;
        public string middleName;

        public bool large;
        public FrontShoe(int id, string grName, string obName, bool pointy, int price, string middleName, bool large) : base(id, price, grName, obName)
        {
            this.large = large;
            // listPartMiddle exists only after this constructor; the parameterless one leaves it
            // and listPart null.
            this.listPartMiddle = new List<string>();

            this.pointy = pointy;
            this.middleName = middleName;
        }
        public FrontShoe()
        {

        }
    }
    public class FrontSole : PartOfShoe
    {
        public bool isPlatform;


        /// <summary>
        /// Front sole part with a platform flag.
        /// </summary>
        public FrontSole(int id, string grName, string obName, int price, bool isPlatform) : base(id, price, grName, obName)
        {
            this.isPlatform = isPlatform;
            // Replaces the empty list the base constructor already created with another empty
            // list; the result is the same.
            this.listPart = new List<string>();

        }
        public FrontSole()
        {

        }
    }
    /// <summary>
    /// Back sole part with no fields beyond the PartOfShoe base.
    /// </summary>
    public class BackSole : PartOfShoe
    {
        public BackSole(int id, string grName, string obName, int price) : base(id, price, grName, obName)
        {

        }
        public BackSole()
        {

        }
    }
}
