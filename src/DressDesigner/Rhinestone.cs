/*
 * An accessory whose full constructor sets isRhinestone, which also clears isDressPart; the
 * parameterless constructor leaves the flag false.
 */
using UnityEngine;

namespace DressDesigner
{
    public class Rhinestone : Accessories
    {
        public Rhinestone(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
        {
            isRhinestone = true;
        }

        public Rhinestone() : base()
        {
        }
    }
}
