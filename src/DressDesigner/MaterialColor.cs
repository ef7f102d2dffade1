/*
 * A colour paired with an id, used for the three colour slots of a Pattern; SetValues copies both
 * fields.
 */
using UnityEngine;

namespace DressDesigner {
    
    public class MaterialColor : DressParts {

        public Color color;

        public MaterialColor(Color col) 
        {
            color = col;
        }

        public MaterialColor(int id, Color col) 
        {
            this.id = id;
            color = col;
        }

        public MaterialColor() { }

        public void SetValues(MaterialColor col) 
        {
            color = col.color;
            id = col.id;
        }
    }
}
