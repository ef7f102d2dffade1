/*
 * Holds the detail normal map settings of a pattern. SetValues copies every field except name, and
 * LoadTextures loads the detail map and its preview from Resources by nameOfDetalNormalMap.
 * Resources.Load returns null for a missing asset, which leaves the texture null.
 */
using System;
using UnityEngine;

namespace DressDesigner
{
    public class DressMaterial
    {
        public string name = String.Empty;
        public Color specularColor;
        public float smoothness, intensity;
        public int id;
        public float detailNormalMapTile;
        public string nameOfDetalNormalMap;
        public bool unlocked;
        public Texture2D detailNormalMapPreview;
        public Texture2D detailNormalMap;

        public DressMaterial()
        {

        }

        public void SetValues(DressMaterial mat) 
        {
            specularColor = mat.specularColor;
            smoothness = mat.smoothness;
            intensity = mat.intensity;
            id = mat.id;
            detailNormalMapTile = mat.detailNormalMapTile;
            unlocked = mat.unlocked;
            nameOfDetalNormalMap = mat.nameOfDetalNormalMap;
            detailNormalMapPreview = mat.detailNormalMapPreview;
            detailNormalMap = mat.detailNormalMap;
        }

        public void LoadTextures()
        {
            detailNormalMap = Resources.Load("DressDesigner/Textures/DetailNormalMaps/" + nameOfDetalNormalMap) as Texture2D;
            detailNormalMapPreview = Resources.Load("DressDesigner/Textures/DetailNormalMapsPreview/" + nameOfDetalNormalMap) as Texture2D;
        }
    }
}
