/*
 * Marks overlaps between accessories while one of them is being placed. When the accessory whose
 * instantiateId matches this component's ID enters the trigger of another object carrying this
 * component, three things happen: the other object's parent name is added to
 * GlobalVariables.currentAccessories.collidedWith, movement is stopped, and the model is flagged
 * through the Animator's "WrongPos" bool or by swapping its shared material. Leaving the last
 * overlap undoes all of it. SetAccessories has to run first, because an empty NAME_OF_ACC makes
 * every handler skip its work. Start fetches the warning materials from GlobalVariables.materials,
 * and ChangeMaterialForBlink flips between the blink material and the saved one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DressDesigner
{
    public class DescriptionForAccessories : MonoBehaviour
    {
        /// <summary>
        /// Compared with GlobalVariables.currentAccessories.instantiateId so that only the
        /// accessory being placed reacts; stays -1 until SetAccessories runs.
        /// </summary>
        public int ID = -1;
        /// <summary>
        /// Key into GlobalVariables.dress.dicOfAccessories; while it is empty the trigger handlers
        /// and ChangeMaterialForBlink do nothing.
        /// </summary>
        public string NAME_OF_ACC = string.Empty;

        private Material wrongPositionMaterial;
        private Material wrongPositionMaterialForBlink;
        /// <summary>
        /// Material the model had before its first overlap; it is captured lazily in OnTriggerEnter
        /// and put back on exit and by the blink toggle.
        /// </summary>
        public Material currentMaterial;

        /// <summary>
        /// If get triger collider from accesories.
        /// Set on accesories "wrong position" actual true
        /// Include color change on accesories
        /// </summary>
        /// <param name="other"></param>
        void OnTriggerEnter(Collider other)
        {
            // Assumes the other collider has a parent transform. The parent's name is what gets
            // tracked, so several colliders under one parent count as a single overlap.
            string nameOfObjectWhichCollide = other.transform.parent.name; //ime objekta koji je se trenutno sudario
            if (this.NAME_OF_ACC != string.Empty)
            {
                if (GlobalVariables.currentAccessories != null)
                {
                    // Only colliders that carry this same component count as overlaps; any other
                    // collider in the scene is ignored.
                    if (other.transform.GetComponent<DescriptionForAccessories>() != null)
                    {
                        if (GlobalVariables.currentAccessories.instantiateId == this.ID)
                        {
                            // A repeated enter from an object already in the list neither adds it
                            // again nor marks the model again.
                            if (!GlobalVariables.currentAccessories.collidedWith.Contains(nameOfObjectWhichCollide))
                            {
                                GlobalVariables.currentAccessories.collidedWith.Add(nameOfObjectWhichCollide);
                                GlobalVariables.currentAccessories.stopMove = true;

                                // Captured only while still null, which is before the first swap,
                                // so it holds the real material rather than the warning one.
                                if (this.currentMaterial == null)
                                {
                                    this.currentMaterial = GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
                                }

                                // The same ANIMATE_WRONG_POSITION flag picks the restore path in
                                // OnTriggerExit, so marking and unmarking use the same mechanism
                                // as long as the flag is unchanged.
                                if (GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().ANIMATE_WRONG_POSITION)
                                    this.transform.GetComponent<Animator>().SetBool("WrongPos", true);
                                else
                                    GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = this.wrongPositionMaterial;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// During the exit from trigger collider.
        /// Include change material on accesories
        /// </summary>
        /// <param name="other"></param>
        void OnTriggerExit(Collider other)
        {
            string nameOfObjectWhichCollide = other.transform.parent.name;
            if (this.NAME_OF_ACC != string.Empty)
            {
                if (GlobalVariables.currentAccessories != null)
                {
                    if (other.transform.GetComponent<DescriptionForAccessories>() != null)
                    {
                        if (GlobalVariables.currentAccessories.instantiateId == this.ID)
                        {
                            if (GlobalVariables.currentAccessories.collidedWith.Contains(nameOfObjectWhichCollide))
                            {
                                GlobalVariables.currentAccessories.collidedWith.Remove(nameOfObjectWhichCollide);
                            }

                            // Movement resumes only when no overlaps remain. Touching A and B
                            // gives [A, B]; leaving A leaves [B] and the part stays stopped;
                            // leaving B empties the list and restores the model.
                            if (GlobalVariables.currentAccessories.collidedWith.Count == 0)
                            {
                                GlobalVariables.currentAccessories.stopMove = false;
                                if (GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().ANIMATE_WRONG_POSITION)
                                    this.transform.GetComponent<Animator>().SetBool("WrongPos", false);
                                else
                                    GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = this.currentMaterial;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vehichle changes any time material of accesories on red and then executs back on old material
        /// </summary>
        public void ChangeMaterialForBlink()
        {
            if (this.NAME_OF_ACC != string.Empty)
            {
                // Compares material references, so successive calls alternate: the warning colour
                // on one call, the saved currentMaterial on the next.
                if (GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial != wrongPositionMaterialForBlink)
                {
                    GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = this.wrongPositionMaterialForBlink;
                }
                else
                {
                    GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = this.currentMaterial;
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            // Each accessory gets its own clone of the warning material, which is released when
            // the accessory is destroyed; the blink material is the shared asset and is not
            // cloned.
            this.wrongPositionMaterial = Object.Instantiate(GlobalVariables.materials["WrongPosition"]);
            this.wrongPositionMaterialForBlink = GlobalVariables.materials["WrongPosChangeColor"];
            accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        // The clone made in Start goes with its accessory.
        void OnDestroy()
        {
            Destroy(this.wrongPositionMaterial);
        }

        /// <summary>
        /// Setting description kind from values of accessories
        /// </summary>
        /// <param name="acc"></param>
        public void SetAccessories(Accessories acc)
        {
            // NAME_OF_ACC takes the model's object name, which is the key used to find the
            // accessory in dicOfAccessories.
            this.ID = acc.instantiateId;
            this.NAME_OF_ACC = acc.refToModel.name;
        }



        private AccessoriesMenager accessoriesMenagerScript;
    }
}
