/*
 * Describes how a dress part or accessory is coloured. It holds a channel-map pattern, up to three
 * colours, a detail normal map, tiling, and the part's normal and AO maps. Every Pattern gets the
 * same two ProceduralMaterial instances from GlobalVariables.materials:
 * SetDiffusePropertiesToProcedualMat feeds one the channel map, tiling and colours, and
 * SetNormalProperatisToProcedularMat feeds the other the normal and detail maps, and each then
 * rebuilds its textures. Because those materials are shared, each call overwrites whatever an
 * earlier Pattern set. UpdateMaterials links this pattern to the selected accessory or dress part.
 */
using System;
using UnityEngine;

namespace DressDesigner
{
    public class Pattern
    {
        public int idOfAccessory;
        public string name = String.Empty;
        public int id;
        public bool unlocked;
        public int numOfColors;
        public string nameOfChannelMap;
        public string typeOfDress;
        public DressMaterial detailMap;
        public MaterialColor color1, color2, color3;
        public float startTile;
        public Texture2D channelMapPreview;
        public Texture2D channelMap;
        public Texture2D normalMap;
        public Texture2D ambientOcclusionMap;
        public float aoIntensity;
        public Material material;

        public int currentTile = 1;
        public bool generateNormal = true;
        public bool generateDiffuse = true;

        public ProceduralMaterial diffuseProcMat;
        public ProceduralMaterial normalProcMat;
        public bool removeDiffuse, removeNormal, setPropToDiffuse, setPropToNormal;

        public Pattern()
        {
            // detailMap is its own object, so SetValues copies into it instead of sharing another
            // pattern's instance.
            detailMap = new DressMaterial();
            normalProcMat = GlobalVariables.materials["NormalBlend"] as ProceduralMaterial;
            diffuseProcMat = GlobalVariables.materials["PatternRGB"] as ProceduralMaterial;
        }


        /// <summary>
        /// Takes the pattern, detail map and colours from the first entries of the global lists.
        /// Because SetValues leaves typeOfDress alone, the rhinestone and ribbon checks test this
        /// pattern's own type.
        /// </summary>
        public void ResetMaterial() 
        {
            SetValues(GlobalVariables.listOfPatterns[0]);
            detailMap.SetValues(GlobalVariables.listOfDetailMaps[0]);
            color1 = GlobalVariables.listOfColors[0];
            color3 = GlobalVariables.listOfColors[0];
            color2 = GlobalVariables.listOfColors[0];
            
            if (typeOfDress == "Rhinestones")
            {
                color1 = GlobalVariables.listOfColorsForAccessories[GlobalVariables.startColorOfRhinestones];
            }

            if (typeOfDress == "Ribbons")
            {
                color1 = GlobalVariables.listOfColors[GlobalVariables.startColorId];
            }
        }

        public bool IsSame(Pattern p) 
        {
            if (idOfAccessory == p.idOfAccessory)
                return false;

            if (id != p.id)
                return false;

            if (numOfColors != p.numOfColors)
                return false;

            if (nameOfChannelMap != p.nameOfChannelMap)
                return false;

            if (color1 != p.color1)
                return false;

            if (color2 != p.color2)
                return false;

            if (color3 != p.color3)
                return false;

            if (detailMap.id != p.detailMap.id)
                return false;

            if (currentTile != p.currentTile)
                return false;

            return true;
        }

        /// <summary>
        /// A non-empty GlobalVariables.typeOfAccessories means an accessory is being edited. This
        /// pattern then becomes that accessory's pattern: a rhinestone gets color1 as its
        /// _BaseColor, and any other accessory gets its material linked. Otherwise the selected
        /// dress part's pattern is linked to that part's material.
        /// </summary>
        public void UpdateMaterials()
        {
            if (GlobalVariables.typeOfAccessories != string.Empty)
            {
                GlobalVariables.currentAccessories.refToDressMat = this;
                if (GlobalVariables.currentAccessories.isRhinestone)
                {

                    GlobalVariables.currentAccessories.refToMaterial.SetColor("_BaseColor", GlobalVariables.currentAccessories.refToDressMat.color1.color);
                }
                else
                {
                    GlobalVariables.currentAccessories.refToDressMat.material = GlobalVariables.currentAccessories.refToMaterial;
                }
                
            }
            else
            {
                GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat.material = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToMaterial;
            }
        }

        public void LoadTextures()
        {
            channelMap = Resources.Load("DressDesigner/Textures/ChannelMaps/" + nameOfChannelMap) as Texture2D;
            channelMapPreview = Resources.Load("DressDesigner/Textures/ChannelMapsPreview/" + nameOfChannelMap) as Texture2D;
        }

        /// <summary>
        /// Textures, the material and the colour objects are copied as references, while detailMap
        /// is copied field by field. name, typeOfDress and the procedural materials are not copied.
        /// </summary>
        public void SetValues(Pattern pattern)
        {
            generateDiffuse = pattern.generateDiffuse;
            generateNormal = pattern.generateNormal;
            aoIntensity = pattern.aoIntensity;
            id = pattern.id;
            unlocked = pattern.unlocked;
            nameOfChannelMap = pattern.nameOfChannelMap;
            detailMap.SetValues(pattern.detailMap);
            numOfColors = pattern.numOfColors;
            color1 = pattern.color1;
            color2 = pattern.color2;
            color3 = pattern.color3;
            currentTile = pattern.currentTile;
            startTile = pattern.startTile;
            channelMap = pattern.channelMap;
            channelMapPreview = pattern.channelMapPreview;
            normalMap = pattern.normalMap;
            ambientOcclusionMap = pattern.ambientOcclusionMap;
            material = pattern.material;
            idOfAccessory = pattern.idOfAccessory;
            removeDiffuse = pattern.removeDiffuse;
            removeNormal = pattern.removeNormal;
            setPropToDiffuse = pattern.setPropToDiffuse;
            setPropToNormal = pattern.setPropToNormal;
        }

        public void SetDiffusePropertiesToProcedualMat()
        {
            diffuseProcMat.SetProceduralTexture("pattern", channelMap);
            // currentTile is 1-based, so 1 reads valuesForTile[0]. Example: with valuesForTile[1]
            // = 2 and startTile = 3, currentTile 2 gives a tiling of 6 on both axes.
            float tempTile = GlobalVariables.valuesForTile[currentTile - 1] * startTile;
            diffuseProcMat.SetProceduralVector("patternTiling", new Vector4(tempTile, 0, 0, tempTile));
            // One colour fills all three slots. Two colours set only slots 1 and 3, so slot 2
            // keeps whatever value the shared material last had. Three colours send color3 to slot
            // 2 and color2 to slot 3.
            if (numOfColors == 1)
            {
                diffuseProcMat.SetProceduralColor("color1", color1.color);
                diffuseProcMat.SetProceduralColor("color2", color1.color);
                diffuseProcMat.SetProceduralColor("color3", color1.color);
            }
            else if (numOfColors == 2)
            {
                diffuseProcMat.SetProceduralColor("color1", color1.color);
                diffuseProcMat.SetProceduralColor("color3", color2.color);
            }
            else
            {
                diffuseProcMat.SetProceduralColor("color1", color1.color);
                diffuseProcMat.SetProceduralColor("color2", color3.color);
                diffuseProcMat.SetProceduralColor("color3", color2.color);
            }
            diffuseProcMat.isReadable = true;
            diffuseProcMat.RebuildTextures();
        }

        public void SetNormalProperatisToProcedularMat()
        {
            // Without a normal map, a blank one is loaded from Resources and stored, so later
            // calls reuse it.
            if (normalMap == null)
            {
                normalMap = Resources.Load("Textures/NormalMaps/BlankNormal") as Texture2D;

            }
            normalProcMat.SetProceduralTexture("normal", normalMap);
            normalProcMat.SetProceduralTexture("detailNormal", detailMap.detailNormalMap);
            normalProcMat.SetProceduralVector("detailNormalTiling", new Vector4(detailMap.detailNormalMapTile, 0, 0, detailMap.detailNormalMapTile));
            // The strength is the inverse of the detail intensity: an intensity of 0.3 gives 0.7.
            normalProcMat.SetProceduralFloat("strenght", 1f - detailMap.intensity);
            normalProcMat.isReadable = true;
            normalProcMat.RebuildTextures();
        }
    }
}
