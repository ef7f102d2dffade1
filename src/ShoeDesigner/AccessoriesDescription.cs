using UnityEngine;

namespace ShoeDesigner
{
    /// <summary>
    /// Sits on each decoration template and its placed copies: the catalogue id, the rhinestone
    /// colour id and the type ("ribbons" or "rhinestones").
    /// </summary>
    public class AccessoriesDescription : MonoBehaviour
    {
        public int idOfAccessoires;
        public int idOfRhinestoneColor;
        public string typeOfAccessories;
    }
}
