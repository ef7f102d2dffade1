// Build index 0: the loading screen with its progress bar, label and the materials prefab.
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes;

namespace Player
{
    public static class LoadingScene
    {
        /// <summary>
        /// Entry i names slot i of MaterialsHolder's sharedMaterials and becomes that material's
        /// name. A name's position in this list is therefore the slot it occupies; MaterialsPrefab
        /// walks the list front to back.
        /// </summary>
        public static readonly string[] HolderMaterials = { "NormalBlend", "PatternRGB", "PatternRGBWin", "NormalBlendWin",
            "StandardSpecularSetup", "StandardSpecularSetupCullOff", "Deselected", "Selected", "SriteTilePattern",
            "SriteTileDetail", "Background", "MaterialForSliderModels", "MaterialForSliderModelsCullOff",
            "RhinestoneShader", "WrongPosition", "WrongPosChangeColor" };

        public static void Build()
        {
            GameObject canvas = Ui("Canvas", null, typeof(Canvas));
            Image bar = Ui("ProgressBar", canvas, typeof(Image)).GetComponent<Image>();
            // A Filled image draws only the fraction given by fillAmount. Starting at 0 shows an
            // empty bar, which Program.ShowTexts reports as "filled 0.00".
            bar.type = Image.Type.Filled;
            bar.fillAmount = 0f;
            Text label = Label("LoadingText", canvas, "Loading");

            GameObject loader = Obj("LoadingScreen", null);
            LoadLevelMenager load = loader.AddComponent<LoadLevelMenager>();
            load.progressBar = bar;
            // The prefab is built right here, so the loader holds it as soon as this component
            // exists.
            load.materials = MaterialsPrefab();
            LanguageManagerLoad language = loader.AddComponent<LanguageManagerLoad>();
            language.loadingObj = label;
            language.regularFont = new Font("Regular");
            language.fallBackFont = new Font("FallBack");
            language.koreanFont = new Font("Korean");
        }

        /// <summary>The "materials" prefab: MaterialsHolder carries every named material of the dress designer.</summary>
        static GameObject MaterialsPrefab()
        {
            GameObject prefab = EngineHost.CreatePrefab("Materials");
            MeshRenderer holder = Obj("MaterialsHolder", prefab, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            Material[] mats = new Material[HolderMaterials.Length];
            for (int i = 0; i < mats.Length; i++)
            {
                string n = HolderMaterials[i];
                // NormalBlend and PatternRGB each get a new ProceduralMaterial; every other name
                // goes through Mat.
                mats[i] = n == "NormalBlend" || n == "PatternRGB" ? new ProceduralMaterial() : Mat(n);
                // Naming after creation gives the two ProceduralMaterial entries, which Mat did
                // not make, their list name like the rest.
                mats[i].name = n;
            }
            holder.sharedMaterials = mats;
            return prefab;
        }
    }
}
