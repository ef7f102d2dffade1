/*
 * Holds the garment-part model and the shared state of the dress designer. DressParts keeps a
 * part's model, thumbnail, material, Pattern and the accessories placed on it. DressTop,
 * DressBottom, Belt and Sleeve extend it; DressTop also owns left and right sleeve collections,
 * and Sleeve can mirror its accessories onto another part. Material changes go through
 * SetRefToDressMaterial, which copies the Pattern and queues it on
 * MaterialMenager.listForGenerateTextures unless a rhinestone is the current accessory.
 * GlobalVariables is a static store of catalogs, the current selection, camera positions and
 * default ids; many DressParts methods read it and expect GlobalVariables.dress and a
 * "ScriptsHolder" object to exist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DressDesigner
{
    public class DressTop : DressParts
    {
        /// <summary>
        /// Both constructors create these collections empty, so callers can add sleeves without
        /// null checks.
        /// </summary>
        public List<Sleeve> listLeftSleeves;
        public List<Sleeve> listRightSleeves;
        public Dictionary<string, Sleeve> dicLeftSleeves;
        public Dictionary<string, Sleeve> dicRightSleeves;
        public List<Sleeve> listLeftSleevesWithNative;
        public List<Sleeve> listRightSleevesWithNative;
        public DressTop()
        {
            dicLeftSleeves = new Dictionary<string, Sleeve>();
            dicRightSleeves = new Dictionary<string, Sleeve>();

            listLeftSleeves = new List<Sleeve>();
            listRightSleeves = new List<Sleeve>();

            listLeftSleevesWithNative = new List<Sleeve>();
            listRightSleevesWithNative = new List<Sleeve>();
        }

        /// <summary>
        /// Passes the shared fields to the five-argument DressParts constructor and then builds the
        /// sleeve collections.
        /// </summary>
        public DressTop(int id, string name, GameObject obj, GameObject refToThumb, Material mat)
            : base(id, name, obj, refToThumb, mat)
        {
            dicLeftSleeves = new Dictionary<string, Sleeve>();
            dicRightSleeves = new Dictionary<string, Sleeve>();

            listLeftSleeves = new List<Sleeve>();
            listRightSleeves = new List<Sleeve>();


            listLeftSleevesWithNative = new List<Sleeve>();
            listRightSleevesWithNative = new List<Sleeve>();
        }

    }

    public class DressBottom : DressParts
    {
        public DressBottom()
        {
        }

        public DressBottom(int id, string name, GameObject obj, GameObject refToThumb, Material mat)
            : base(id, name, obj, refToThumb, mat)
        {
        }
    }

    public class Belt : DressParts
    {
        public Belt()
        {
        }

        public Belt(int id, string name, GameObject obj, GameObject refToThumb, Material mat)
            : base(id, name, obj, refToThumb, mat)
        {
        }
    }

    public class Sleeve : DressParts
    {
        public Sleeve()
        {
        }

        public Sleeve(int id, string name, GameObject obj, GameObject refToThumb, Material mat)
            : base(id, name, obj, refToThumb, mat)
        {
        }

        /// <summary>
        /// Copies every accessory of this sleeve onto the part named by accessoriesIsOnSleeve,
        /// mirrored across the local X axis. Each accessory is cloned into
        /// currentAccesoriesForPlaceing and placed through AccessoriesMenager with typeOfDressPart
        /// temporarily switched. It then gets the mirrored position and rotation.
        /// </summary>
        public void MatchSleeveAccessories(string accessoriesIsOnSleeve)
        {
            // Saved here and restored after the loop, so the caller's selected part type survives
            // the temporary switch.
            string tempTypeOfDressPart = GlobalVariables.typeOfDressPart;
            foreach (Accessories acc in this.listOfAccessories)
            {
                GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
                GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(acc);

                GlobalVariables.typeOfDressPart = accessoriesIsOnSleeve;


                Vector3 accLocalPosition = acc.refToModel.transform.localPosition;
                Quaternion accLocalRotation = acc.refToModel.transform.localRotation;

                // Cleared before the instantiate call. The lines after it read currentAccessories,
                // so InstantiateCurrentAccessoriesForPlaceing has to assign the new accessory.
                GlobalVariables.currentAccessories = null;

                GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().InstantiateCurrentAccessoriesForPlaceing(true, true);
                // Mirrors the position across the YZ plane: (0.1, 0.2, 0.05) becomes (-0.1, 0.2,
                // 0.05).
                accLocalPosition.x *= -1;
                GlobalVariables.currentAccessories.refToModel.transform.localPosition = accLocalPosition;

                // Negating x and w gives the same rotation as negating y and z, which reflects the
                // rotation across the YZ plane. For example, (0, 0.38, 0, 0.92) becomes (0, 0.38,
                // 0, -0.92), the same turn about Y in the other direction.
                accLocalRotation.x *= -1;
                accLocalRotation.w *= -1;

                GlobalVariables.currentAccessories.refToModel.transform.localRotation = accLocalRotation;
            }
            GlobalVariables.typeOfDressPart = tempTypeOfDressPart;
            // Leaves no accessory selected for placing once the mirroring is done.
            GlobalVariables.currentAccessories = null;
            GlobalVariables.dress.currentAccesoriesForPlaceing = null;
        }
    }

    public class DressParts
    {
        /// <summary>
        /// True while the part is displayed; Hide does nothing unless it is set.
        /// </summary>
        public bool show;
        public string nameOfNormalMap;
        public string nameOfAmbientOcclusionMap;
        public Texture2D normalMap;
        public Texture2D ambientOcclusionMap;
        public float aoIntensity;

        public bool isDressPart;

        public int id;
        public string name;
        public GameObject refToModel;
        public GameObject refToThumbModel;
        public Material refToMaterial;
        public Pattern refToDressMat;
        public bool unlocked;
        // lista u kojoj se pamte svi aksesoari
        //  koji se nalaze na delu garderobe
        public List<Accessories> listOfAccessories;

        /// <summary>
        /// Every constructor creates a fresh Pattern and an empty accessory list and sets
        /// isDressPart. This one sets id to -1 and nulls the models; the others take the given id.
        /// </summary>
        public DressParts()
        {
            refToDressMat = new Pattern();
            name = string.Empty;
            refToModel = null;
            refToThumbModel = null;
            id = -1;
            listOfAccessories = new List<Accessories>();
            isDressPart = true;
        }
        public DressParts(int id, string name)
        {
            refToDressMat = new Pattern();
            this.name = name;
            this.id = id;
            listOfAccessories = new List<Accessories>();
            isDressPart = true;
        }
        public DressParts(int id, string name, GameObject obj)
        {
            refToDressMat = new Pattern();
            this.id = id;
            this.name = name;
            refToModel = obj;
            listOfAccessories = new List<Accessories>();
            isDressPart = true;
        }
        public DressParts(int id, string name, GameObject obj, GameObject thumbModel, Material refToMaterial)
        {
            refToDressMat = new Pattern();
            listOfAccessories = new List<Accessories>();
            this.id = id;
            this.name = name;
            refToModel = obj;
            this.refToMaterial = refToMaterial;
            isDressPart = true;
            refToThumbModel = thumbModel;
        }

        /// <summary>
        /// Removes the accessory with the given instantiateId. The index is found in the loop and
        /// removed afterwards, because removing during foreach would throw. With duplicates the
        /// last match is removed; with no match the list is left unchanged.
        /// </summary>
        public void RemoveFromList(int instantiateId)
        {
            int i = -1;
            foreach (Accessories a in this.listOfAccessories)
            {
                if (a.instantiateId == instantiateId)
                {
                    i = this.listOfAccessories.IndexOf(a);
                }
            }
            if (i != -1)
            {
                this.listOfAccessories.RemoveAt(i);
            }
        }
        /// <summary>
        /// Set material select parent material of type Pattern, and then load all properties of select parent material toatcual dress part
        /// </summary>
        /// <param name="part"></param>
        public void MatchMaterialAndPatternWith(DressParts part)
        {
            // Takes the pattern settings of the other part but keeps this part's ambient occlusion
            // map, normal map and material, so the copied look is generated on this part's own
            // textures.
            Pattern sellectParentMaterial = new Pattern();
            sellectParentMaterial.SetValues(part.refToDressMat);
            sellectParentMaterial.ambientOcclusionMap = this.ambientOcclusionMap;
            sellectParentMaterial.material = this.refToMaterial;
            sellectParentMaterial.normalMap = this.normalMap;
            this.SetRefToDressMaterial(sellectParentMaterial);
        }

        public void LoadTextures_AO_N()
        {
            // Paths are built from the stored names; the as cast yields null when the asset is
            // missing.
            this.normalMap = Resources.Load("DressDesigner/Textures/NormalMaps/" + this.nameOfNormalMap) as Texture2D;
            this.ambientOcclusionMap = Resources.Load("DressDesigner/Textures/AmbientOcclusion/" + this.nameOfAmbientOcclusionMap) as Texture2D;
        }

        /// <summary>
        /// Set old texture on all dress part.
        /// </summary>
        public void ResetMaterial()
        {
            // Builds the default look from the start ids, which index into the global lists;
            // startColorId 3 requires at least four entries in listOfColors.
            Pattern tempMat = new Pattern();
            tempMat.SetValues(GlobalVariables.listOfPatterns[GlobalVariables.startPatternId]);
            tempMat.detailMap.SetValues(GlobalVariables.listOfDetailMaps[GlobalVariables.startDetailMaterial]);
            // All three colour slots get the same default colour.
            tempMat.color1 = GlobalVariables.listOfColors[GlobalVariables.startColorId];
            tempMat.color2 = GlobalVariables.listOfColors[GlobalVariables.startColorId];
            tempMat.color3 = GlobalVariables.listOfColors[GlobalVariables.startColorId];

            tempMat.LoadTextures();
            // This part's maps are reloaded from their names so that the reset look carries them.
            this.LoadTextures_AO_N();
            tempMat.ambientOcclusionMap = this.ambientOcclusionMap;
            tempMat.normalMap = this.normalMap;
            tempMat.idOfAccessory = -1;
            tempMat.material = this.refToMaterial;
            refToDressMat.SetValues(tempMat);
        }

        /// <summary>
        /// Set texture to select dress part, and add texture to list  for later texture rendering, beacuse texture rendering is very expensive
        /// </summary>
        /// <param name="mat"></param>
        public void SetRefToDressMaterial(Pattern mat)
        {
            // Values are copied into the existing refToDressMat; the passed Pattern itself is not
            // stored.
            this.refToDressMat.SetValues(mat);
            // When a rhinestone is being placed, only the material's _BaseColor is set from
            // color1, and nothing is queued for texture generation.
            if(GlobalVariables.currentAccessories != null && GlobalVariables.currentAccessories.isRhinestone)
            {
                this.refToMaterial.SetColor("_BaseColor",mat.color1.color);
            }
            else
            {
                // The four flags are cleared before refToDressMat is queued on MaterialMenager,
                // which renders the texture later instead of during this call.
                refToDressMat.removeDiffuse = false;
                this.refToDressMat.removeNormal = false;
                refToDressMat.setPropToDiffuse = false;
                this.refToDressMat.setPropToNormal = false;
                GameObject.Find("ScriptsHolder").GetComponent<MaterialMenager>().listForGenerateTextures.Add(this.refToDressMat);
            }
        }

        /// <summary>
        /// Clear all accesorories, and destroy gameobjects
        /// </summary>
        public void ClearAllAccessories()
        {
            // Destroys the accessory models and empties the list. Unlike Hide, it leaves the
            // accessory list and dictionary of GlobalVariables.dress untouched.
            for (int i = 0; i < this.listOfAccessories.Count; i++)
            {
                GameObject.Destroy(listOfAccessories[i].refToModel);
            }
            this.listOfAccessories.Clear();
        }

        /// <summary>
        /// Add accessories on dress part list
        /// </summary>
        /// <param name="acc"></param>
        /// <returns></returns>
        public bool AddAccessories(Accessories acc)
        {
            // Does no duplicate check, and the result is always true.
            this.listOfAccessories.Add(acc);
            return true;
        }

        /// <summary>
        /// Copies the scalar fields and model references. The accessory list is new but holds the
        /// same Accessories objects; material, Pattern and maps are not copied.
        /// </summary>
        public void SetValues(DressParts part)
        {
            this.show = part.show;
            this.aoIntensity = part.aoIntensity;
            this.id = part.id;
            this.name = part.name;
            this.refToModel = part.refToModel;

            this.unlocked = part.unlocked;
            this.refToThumbModel = part.refToThumbModel;
            this.listOfAccessories = new List<Accessories>();
            if (part.listOfAccessories != null && part.listOfAccessories.Count != 0)
                foreach (Accessories acc in part.listOfAccessories)
                {
                    this.listOfAccessories.Add(acc);
                }
        }
        /// <summary>
        /// Show dress part and set colider
        /// </summary>
        public void Show()
        {
            this.show = true;
            // Components are added only when missing, so repeated Show calls reuse them.
            if (this.refToModel.GetComponent<SkinnedCollisionHelper>() == null)
            {
                this.refToModel.AddComponent<SkinnedCollisionHelper>();
            }
            if (this.refToModel.GetComponent<MeshCollider>() == null)
            {
                this.refToModel.AddComponent<MeshCollider>();
                MeshCollider mc = this.refToModel.GetComponent<MeshCollider>();
                SkinnedMeshRenderer smr = this.refToModel.GetComponent<SkinnedMeshRenderer>();
                // A newly added MeshCollider takes its shape from the SkinnedMeshRenderer's shared
                // mesh, which refToModel must have.
                mc.sharedMesh = smr.sharedMesh;
                mc.enabled = true;
            }
            else
            {
                MeshCollider mc = this.refToModel.GetComponent<MeshCollider>();
                mc.enabled = true;
            }
            // Set on every Show, whether the helper was just added or already present.
            this.refToModel.GetComponent<SkinnedCollisionHelper>().forceUpdate = true;
            this.refToModel.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
        /// <summary>
        /// Hide dress part, destroy all accessories, and disable  collider
        /// </summary>
        public void Hide()
        {
            // Acts only while the part is shown, so a second Hide does nothing.
            if (this.show)
            {
                this.show = false;
                if (this.listOfAccessories != null && this.listOfAccessories.Count != 0)
                {
                    foreach (Accessories acc in this.listOfAccessories)
                    {
                        int index = -1;
                        if (acc.refToModel != null)
                        {
                            // Each accessory is removed from both the dress's list and its
                            // dictionary by model name; an index of -1 means the name is not in
                            // the list, so nothing is removed from it.
                            index = GlobalVariables.dress.ReturnIndexForAccessories(acc.refToModel.name);

                            if (index != -1)
                            {
                                GlobalVariables.dress.lisOfAccessories.RemoveAt(index);
                            }
                            GlobalVariables.dress.dicOfAccessories.Remove(acc.refToModel.name);
                        }

                        // For accessories that are not rhinestones, the textures are taken off the
                        // material so that UnloadUnusedAssets, called after each one, can free
                        // them.
                        if (!acc.isRhinestone)
                        {
                            if (acc.refToMaterial.GetTexture("_BumpMap") != null)
                                acc.refToMaterial.SetTexture("_BumpMap", null);
                            if (acc.refToMaterial.GetTexture("_MainTex") != null)
                                acc.refToMaterial.SetTexture("_MainTex", null);
                            if (acc.refToMaterial.GetTexture("_OcclusionMap") != null)
                            {
                                acc.refToMaterial.SetTexture("_OcclusionMap", null);
                                acc.ambientOcclusionMap = null;
                            }

                            Resources.UnloadUnusedAssets();
                        }
                        GameObject.Destroy(acc.refToModel);
                    }
                    // The list is emptied after the foreach, because modifying it inside the loop
                    // would throw.
                    this.listOfAccessories.Clear();
                }

                // Renderer and collider are turned off only when a model exists; the accessory
                // cleanup above runs regardless.
                if (this.refToModel != null)
                    this.refToModel.GetComponent<SkinnedMeshRenderer>().enabled = false;
                if (this.refToModel != null)
                    this.refToModel.GetComponent<MeshCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Static state shared across scripts. The catalog lists and dictionaries declared here without
    /// initializers stay null until something assigns them.
    /// </summary>
    public static class GlobalVariables
    {
        #region DEFINIEANJE PROMENLJIVIH
        //definisanje promenljivih
        public static int stepForFBNative = 3;

        //definisnaje major aplikacije
        public static DressDesigner.Dress dress;

        //definisanje id za aksesoar uporebljava se za kloniranje
        public static int id;

        // Promenljiva u kojoj se cuvaju informacije o trenutno kreiranom aksesoaru
        public static Accessories currentAccessories;

        // maximalna velicina garderobe koja moze da se postavi prilikom pinch to zoom
        public static float maxScale = 6f;


        public static bool clickedOnGUI = false;

        /// <summary>
        /// Promenljive KOJE PAMTE AKTUELNO STANJE PONUDE
        /// </summary>
        public static string typeOfDressPart;
        public static string typeOfAccessories;
        public static string partToRefresh;
        public static string partToRefreshLast;

        /// <summary>
        /// Promenljiva u kojoj se pamti stanje rotacije pod 
        /// </summary>
        public static bool stopedRotateing;

        public static bool unlockAll = false;
        public static int numOfFreeDressTops = 3;
        public static int numOfFreeDressBottoms = 3;
        public static int numOfFreeDressBelts = 3;
        public static int numOfFreeDressLeftSleeves = 3;
        public static int numOfFreeDressRightSleeves = 3;
        public static int numOfFreeDressMaterials = 4;
        public static int numOfFreeDressColors = 5;
        public static int numOfFreeRhinestoneColors = 5;
        public static int numOfFreeDressPatterns = 4;
        public static int numOfFreeDressRibbons = 3;
        public static int numOfFreeDressRhinestones = 3;

        public static List<DressDesigner.MaterialColor> listOfColors;
        public static Dictionary<string, DressDesigner.MaterialColor> dicOfColors;

        public static List<DressDesigner.MaterialColor> listOfColorsWithNative;

        public static List<DressDesigner.MaterialColor> listOfColorsForAccessories;
        public static Dictionary<string, DressDesigner.MaterialColor> dicOfColorsForAccessories;

        public static List<DressDesigner.MaterialColor> listOfColorsForAccessoriesWithNative;

        public static List<DressDesigner.Pattern> listOfPatterns;
        public static Dictionary<string, DressDesigner.Pattern> dicOfPatterns;

        public static List<DressDesigner.Pattern> listOfPatternsWithNative;


        public static int[] valuesForTile = new[] { 1, 2, 3, 4, 5, 6 };


        public static List<DressDesigner.DressMaterial> listOfDetailMaps;
        public static Dictionary<string, DressDesigner.DressMaterial> dicOfDetailMaps;

        public static List<DressDesigner.DressMaterial> listOfDetailMapsWithNative;


        public static List<DressDesigner.DressTop> listOfDressTops;
        public static Dictionary<string, DressDesigner.DressTop> dicOfDressTops;
        /// <summary>
        /// Dict in which save name as key and id as value
        /// </summary>
        public static Dictionary<string, int> dicOfDressTopsNameToId;


        public static List<DressDesigner.Belt> listOfDressBelts;
        public static Dictionary<string, DressDesigner.Belt> dicOfDressBelts;

        public static List<DressDesigner.DressBottom> listOfDressBottoms;
        public static Dictionary<string, DressDesigner.DressBottom> dicOfDressBottoms;

        public static List<DressDesigner.Sleeve> listOfDressLeftSleeves;
        public static Dictionary<string, DressDesigner.Sleeve> dicOfDressLeftSleeves;

        public static List<DressDesigner.Sleeve> listOfDressRightSleeves;
        public static Dictionary<string, DressDesigner.Sleeve> dicOfDressRightSleeves;

        public static List<DressDesigner.DressTop> listOfDressTopsWithNative;

        public static List<DressDesigner.Belt> listOfDressBeltsWithNative;

        public static List<DressDesigner.DressBottom> listOfDressBottomsWithNative;

        public static List<DressDesigner.Sleeve> listOfDressLeftSleevesWithNative;

        public static List<DressDesigner.Sleeve> listOfDressRightSleevesWithNative;


        public static List<DressDesigner.Ribbon> listOfRibbons;
        public static Dictionary<string, DressDesigner.Ribbon> dicOfRibbons;

        public static List<DressDesigner.Rhinestone> listOfRhinestones;
        public static Dictionary<string, DressDesigner.Rhinestone> dicOfRhinestones;


        public static List<DressDesigner.Ribbon> listOfRibbonsWithNative;
        public static List<DressDesigner.Rhinestone> listOfRhinestonesWithNative;


        public static List<SaveItem> listSaveItem;

        /// <summary>
        /// Vector3 is a value type, so these positions are copied into cameraPositions when the
        /// class initializes; later changes to the fields do not reach the dictionary.
        /// </summary>
        public static Vector3 startPosition = new Vector3(0, -0.149f, -0.99f);
        public static Vector3 dressTopPosition = new Vector3(0, 0.07f, -0.6f);
        public static Vector3 dressBottomPosition = new Vector3(0, -0.27f, -0.65f);
        public static Vector3 dressBeltPosition = new Vector3(0, -0.08f, -0.4f);
        public static Vector3 dressSleevePosition = new Vector3(0, -0.04f, -0.5f);
        public static Vector3 dressCenterPosition = new Vector3(0, -0.184f, -0.887f);

        /// <summary>
        /// Keys are section names; both sleeve sections share dressSleevePosition.
        /// </summary>
        public static Dictionary<string, Vector3> cameraPositions = new Dictionary<string, Vector3>()
        {
            {"StartPosition", startPosition},
            {"DressBottoms", dressBottomPosition},
            {"DressBelts", dressBeltPosition },
            {"DressTops", dressTopPosition},
            {"DressRightSleeves", dressSleevePosition},
            {"DressLeftSleeves", dressSleevePosition },
            {"Center", dressCenterPosition}
        };

        public static Dictionary<string, Material> materials;

        /// <summary>
        /// Sleeves use 90 and 270 degrees and the other sections use 180. There is no "Center"
        /// entry, so indexing the dictionary with it would throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, int> angelsForRotation = new Dictionary<string, int>()
        {
            {"StartPosition", 180},
            {"DressBottoms", 180},
            {"DressBelts", 180},
            {"DressTops", 180},
            {"DressRightSleeves", 90},
            {"DressLeftSleeves", 270}
        };

        public static int currentMessageID;

        /// <summary>
        /// U ovim promenljivama se pamte sve podrazumevane vrednosti koje se postavljaju bilo gde u programu.
        /// </summary>
        public static int startColorId = 3;
        public static int startPatternId = 0;
        public static int startDetailMaterial = 0;
        public static int startColorOfRhinestones = 0;
        #endregion

        public static  string visitPageUrl = "https://www.facebook.com/example.studio.page";

        public static string rateUrlANDROID = "https://play.google.com/store/apps/details?id=com.example.dressgame";
        public static string rateUrlIOS = "https://itunes.apple.com/app/id0000000000";
        public static string rateUrlWINDOWS = "https://play.google.com/store/apps/details?id=com.example.othergame";
    }
}
