/*
 * Handles two per-frame jobs on FixedUpdate. The first works through a queue of dress patterns,
 * one pattern per step, and fills each pattern's material with diffuse, normal and occlusion data.
 * That data comes from a matching accessory model, a flat colour or a procedural texture. The
 * loading indicator stays shown while the queue has entries. The second job flashes a clicked
 * material's emission or colour from black to red and back. ClickedOfMaterial starts the flash and
 * FixedUpdate runs it. Awake also fills GlobalVariables.materials from the MaterialsHolder
 * renderer, and other lookups here depend on that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DressDesigner {
public class MaterialMenager : MonoBehaviour
{
    // anim material
    private Material matForAnim;
    /// <summary>
    /// Maps a time value to the blend factor used each step of the flash.
    /// </summary>
    public AnimationCurve animCurve;
    public Color endEmissionColor;
    public Color startEmissionColor;
    /// <summary>
    /// The flash target as a vector: red while rising, switched to startEmissionColor once reached,
    /// then reset to red when the flash ends.
    /// </summary>
    private Vector4 endEmissionVec;
    public bool animateMaterial = false;
    // pre materialy ktore sa nacitaju
    private Texture2D blackTexture;
    /// <summary>
    /// When set, the flash drives "_Color" instead of "_EmissionColor" and the shader is left as it
    /// is.
    /// </summary>
    private bool isRhinestone;

    // zoznam materialov na generovanie
    public List<Pattern> listForGenerateTextures;
    private string typeOfDressPart;
    MenuMenager menuMenagerScript;
    private Material patternMaterialForGenration;
    private Material normalMaterialForGenration;

    // Use this for initialization
    void Awake()
    {
        // nacitanie scriptu pre menu
        menuMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();

        // nacitame black texturu
        blackTexture = Resources.Load("Textures/BlackTexture") as Texture2D;
        // naloadujem materially
        LoadMaterials();

        // materialy na geneorvanie 
        patternMaterialForGenration = GlobalVariables.materials["PatternRGBWin"];
        // Both lookups need LoadMaterials to have run first; a missing name makes the dictionary
        // indexer throw KeyNotFoundException.
        normalMaterialForGenration = GlobalVariables.materials["NormalBlendWin"];

        // priradim pre emitovanie cervenu farbu
        endEmissionColor = Color.red;

        // konverzia do vector4
        endEmissionVec.x = endEmissionColor.r;
        endEmissionVec.y = endEmissionColor.g;
        endEmissionVec.z = endEmissionColor.b;
        endEmissionVec.w = endEmissionColor.a;
        listForGenerateTextures = new List<Pattern>();
        // Lets substance processing use all processor cores, which shortens how long procedural
        // diffuse textures keep a pattern at the head of the queue.
        ProceduralMaterial.substanceProcessorUsage = ProceduralProcessorUsage.All;

    }

    /**
     * generovanie textur v materialoch do zoznamu
     **/
    private void GenerateTextures()
    {
        // The work is done on a separate Pattern given the head's values; at the end it is either
        // dropped or written back to the head.
        Pattern pattern = new Pattern();
        pattern.SetValues(listForGenerateTextures[0]);
        Material modelMaterial = null;

        bool changed = false;
        foreach (Accessories accesories in GlobalVariables.dress.lisOfAccessories)
        {
            // Only the first accessory matching this pattern is checked; the loop stops there
            // whether or not its model has a bump map.
            if (accesories.refToDressMat.IsSame(pattern))
            {
                modelMaterial = accesories.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
                // A model with its own normal map supplies every texture, so both flags are set
                // and the pattern finishes in this single step.
                if (modelMaterial.GetTexture("_BumpMap") != null)
                {
                    pattern.material.EnableKeyword("_NORMALMAP");
                    pattern.material.color = accesories.refToDressMat.material.color;
                    pattern.material.SetTexture("_MainTex", modelMaterial.GetTexture("_MainTex"));
                    pattern.material.SetTexture("_OcclusionMap", pattern.ambientOcclusionMap);
                    pattern.material.SetFloat("_OcclusionStrength", pattern.aoIntensity);
                    pattern.material.SetTexture("_BumpMap", modelMaterial.GetTexture("_BumpMap"));
                    pattern.material.SetColor("_SpecColor", modelMaterial.GetColor("_SpecColor"));
                    pattern.material.SetFloat("_Glossiness", modelMaterial.GetFloat("_Glossiness"));
                    pattern.material.SetTextureScale("_MainTex", modelMaterial.GetTextureScale("_MainTex"));
                    pattern.material.SetTextureScale("_BumpMap", modelMaterial.GetTextureScale("_BumpMap"));
                    pattern.removeDiffuse = true;
                    pattern.removeNormal = true;
                    changed = true;
                }
                break;
            }
        }

        // Without a usable accessory model, the normal map is always applied, and the diffuse is
        // either a flat colour or a procedural texture.
        if (!changed)
        {
            pattern.material.EnableKeyword("_NORMALMAP");
            // A single-colour pattern needs no generated diffuse. Its old main texture, which others
            // may share, is taken off and a flat colour is used instead.
            if (pattern.numOfColors == 1)
            {
                if (pattern.material.mainTexture != null)
                {
                    pattern.material.mainTexture = null;
                }
                pattern.material.SetColor("_Color", pattern.color1.color);
                pattern.material.SetTexture("_OcclusionMap", pattern.ambientOcclusionMap);
                pattern.material.SetFloat("_OcclusionStrength", pattern.aoIntensity);
                pattern.removeDiffuse = true;
            }
            else
            {
                CreateDiffuse(pattern);
            }
            CreateNormal(pattern);
        }

        // Finished patterns get smoothness and specular colour from their detail map before
        // leaving the queue; unfinished ones save their progress flags to the head for the next
        // step.
        if (pattern.removeNormal && pattern.removeDiffuse)
        {
            pattern.material.SetFloat("_Glossiness", pattern.detailMap.smoothness);
            pattern.material.SetColor("_SpecColor", pattern.detailMap.specularColor);
            listForGenerateTextures.RemoveAt(0);
            pattern.material.shader = pattern.material.shader;
        }
        else
        {
            listForGenerateTextures[0].SetValues(pattern);
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // ak nie su ziadne generovania tak skryje sa texticek, v opacnom pripade ked je nieco na vytvorenie spusta sa metoda na generovanie
        if (listForGenerateTextures.Count == 0)
        {
            // An empty queue hides the loading indicator; otherwise it stays shown and one step of
            // generation runs.
            menuMenagerScript.HideLoading(true);
        }
        else
        {
            menuMenagerScript.HideLoading(false);
            GenerateTextures();
        }

        // ak je nieco na animovanie (prekliknute farebne policko / button)
        if (matForAnim != null)
        {
            // Each step moves the colour part of the way to the target. For example, if the curve
            // gives 0.25, a channel at 0 heading for 1 goes to 0.25, then to 0.4375, and so on.
            animateMaterial = true;
            matForAnim.EnableKeyword("_EMISSION");
            Color emiColor;
            if (isRhinestone)
            {
                emiColor = matForAnim.GetColor("_Color");
            }
            else
            {
                emiColor = matForAnim.GetColor("_EmissionColor");
            }
            

            // konvertujem z color do mojho variantu aby sa dal pouzit lerp
            Vector4 solidColor = Parser.ColorToVec4(emiColor);

            // pouzitie lerp pre animovanie emisie a rozzarenia materialu
            solidColor = Vector4.Lerp(emiColor, endEmissionVec, animCurve.Evaluate(Time.deltaTime * 8f));

            //konvertujem spat na farbu
            emiColor = Parser.Vec4ToColor(solidColor);
            if (isRhinestone)
            {
                matForAnim.SetColor("_Color", emiColor);
            }
            else
            {
                matForAnim.SetColor("_EmissionColor", emiColor);
            }

            // Unity's Vector4 and Color equality allow a small tolerance, so the blend is treated
            // as arrived once close. At that point the target flips from red back to the start
            // colour.
            if (solidColor == endEmissionVec)
            {
                endEmissionVec = Parser.ColorToVec4(startEmissionColor);
            }
            // Reaching the start colour ends the flash. Non-rhinestone materials get their
            // specular shader again, chosen by dress part as in ClickedOfMaterial.
            if (emiColor == startEmissionColor)
            {
                animateMaterial = false;
                // nastavenie materialu do povodneho shaderu
                if (!isRhinestone)
                {
                    if (typeOfDressPart == "DressTops" || typeOfDressPart == "DressBelts" || typeOfDressPart == "DressBottoms")
                    {
                        matForAnim.shader = GlobalVariables.materials["StandardSpecularSetup"].shader;
                    }
                    else
                    {
                        matForAnim.shader = GlobalVariables.materials["StandardSpecularSetupCullOff"].shader;
                    }
                }
                matForAnim = null;
                endEmissionVec = Parser.ColorToVec4(endEmissionColor);
            }
        }
    }

    /**
     * vygenerovanie normal mapy
     **/
    public void CreateNormal(Pattern dressMat)
    {
        // nastavenie detail normalMapy
        dressMat.material.SetTexture("_DetailNormal", dressMat.detailMap.detailNormalMap);
        dressMat.material.SetTextureScale("_DetailNormal", new Vector2(dressMat.detailMap.detailNormalMapTile, dressMat.detailMap.detailNormalMapTile));

        // nastavenie normal textury
        dressMat.material.SetTexture("_BumpMap", dressMat.normalMap);
        dressMat.material.SetTexture("_OcclusionMap", dressMat.ambientOcclusionMap);
        dressMat.material.SetFloat("_OcclusionStrength", dressMat.aoIntensity);
        // Normal data needs no computation, so this step always marks the normal side as done on
        // the first call.
        dressMat.removeNormal = true;
    }

    /**
     * vygenerovanie diffuse textury
     **/
    public void CreateDiffuse(Pattern dressMat)
    {
        // ak nieje spusteny vypocet diffuse_map a este nebola vygenerovana textura spusti sa ten vypocet
        if (!dressMat.diffuseProcMat.isProcessing && !dressMat.removeDiffuse && !dressMat.setPropToDiffuse)
        {
            // Runs at most once per pattern because setPropToDiffuse guards it; later calls only
            // wait for processing to finish.
            Debug.Log("CreateDiffuse");
            dressMat.SetDiffusePropertiesToProcedualMat();
            dressMat.setPropToDiffuse = true;
        }

        // ked vypocita diffuse_map tak sa vytvori nova matna textura
        if (!dressMat.diffuseProcMat.isProcessing)
        {
            // The first generated texture is copied pixel by pixel into an ordinary Texture2D so
            // the material does not keep using the procedural one.
            ProceduralTexture proceduralTexture = dressMat.diffuseProcMat.GetGeneratedTexture(dressMat.diffuseProcMat.GetGeneratedTextures()[0].name);
            Texture2D dressBodyMatTexture = new Texture2D(proceduralTexture.width, proceduralTexture.height);
            dressBodyMatTexture.SetPixels32(proceduralTexture.GetPixels32(0, 0, proceduralTexture.width, proceduralTexture.height));
            dressBodyMatTexture.Apply();

            if (dressMat.material.GetTexture("_MainTex") != null)
            {
                dressMat.material.SetTexture("_MainTex", null);
            }
            // The old main texture was detached just above, so it can be freed here if nothing
            // else uses it.
            Resources.UnloadUnusedAssets();
            // White tint keeps the generated texture's colours as they are.
            dressMat.material.color = Color.white;
            dressMat.material.SetTexture("_MainTex", dressBodyMatTexture);
            dressMat.material.SetTexture("_OcclusionMap", dressMat.ambientOcclusionMap);
            dressMat.material.SetFloat("_OcclusionStrength", dressMat.aoIntensity);
            dressMat.removeDiffuse = true;
        }
    }

    /**
     * spustenie animacie materialu
     **/
    public void ClickedOfMaterial(Material materialForAnim, bool isRhinestone, string typeOfDress)
    {
        // Stored for FixedUpdate, which needs the dress part to pick the shader when the flash
        // ends.
        this.typeOfDressPart = typeOfDress;
        this.isRhinestone = isRhinestone;

        // uchovavanie informacie o animovanom materiale
        this.matForAnim = materialForAnim;

        // nastavenie emisie na cerveny material v zavislosti na shadri tmp
        if (!isRhinestone)
        {
            // Tops, belts and bottoms use the plain specular shader; any other part uses the
            // cull-off variant.
            if (typeOfDressPart == "DressTops" || typeOfDressPart == "DressBelts" || typeOfDressPart == "DressBottoms")
            {
                matForAnim.shader = GlobalVariables.materials["StandardSpecularSetup"].shader;
            }
            else
            {
                matForAnim.shader = GlobalVariables.materials["StandardSpecularSetupCullOff"].shader;
            }
            // A black illumination texture and black emission make every flash start from black.
            matForAnim.SetTexture("_Illum", blackTexture);
            startEmissionColor = Color.black;
            matForAnim.SetColor("_EmissionColor", startEmissionColor);
        }
        else
        {
            startEmissionColor = Color.black;
            matForAnim.SetColor("_Color", startEmissionColor);
        }
    }

    /**
     * slouzi na nacitanie materialu
     **/
    private void LoadMaterials()
    {
        // A new dictionary is made on each call; Dictionary.Add throws on two materials with the
        // same name, and null slots are skipped.
        GlobalVariables.materials = new Dictionary<string, Material>();
        var matHolder = GameObject.Find("MaterialsHolder").GetComponent<MeshRenderer>();

        foreach (Material material in matHolder.sharedMaterials)
        {
            if (material != null)
            {
                GlobalVariables.materials.Add(material.name, material);
            }
        }

    }

    // instancovanie pre zrkadlenie
    public Material IntantiateMaterial(string matName)
    {
        var matHolder = GameObject.Find("MaterialsHolder").GetComponent<MeshRenderer>();
        // Finds the index of the last shared material with that name. Reading Renderer.materials
        // then gives this renderer its own instances, and the one at that index is returned.
        int i = -1;
        int numOfMat = 0;
        foreach (Material material in matHolder.sharedMaterials)
        {
            if (material.name == matName)
            {
                i = numOfMat;
            }
            numOfMat++;
        }

        return matHolder.materials[i];
    }
}
}
