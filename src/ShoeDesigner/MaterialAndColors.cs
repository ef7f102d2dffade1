using UnityEngine;

namespace ShoeDesigner
{
    /// <summary>
    /// A material of the finishing tint and the colours it eases to.
    /// </summary>
    [System.Serializable]
    public class MaterialAndColors
    {
        public Material material;
        public Color mainColor;
        public Color specularColor;
    }

    /// <summary>
    /// The original colours of a tinted material, kept by material name.
    /// </summary>
    public class MaterialNameAndColors
    {
        public string materialName;
        public Color mainColor;
        public Color specularColor;
    }
}
