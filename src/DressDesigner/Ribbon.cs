/*
 * An accessory whose full constructor marks it as not a rhinestone, which also clears isDressPart.
 * It adds a flag saying whether it has three colours.
 */
using UnityEngine;

namespace DressDesigner
{
    public class Ribbon : Accessories
    {
        public bool hasThreeColors;

        public Ribbon(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
        {
            isRhinestone = false;
        }

        public Ribbon() : base()
        {
        }
    }
}
