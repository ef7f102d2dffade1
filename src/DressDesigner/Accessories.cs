/*
 * Records an accessory's placement and animates it back to an earlier pose. Each SetLast* call
 * pushes the model's current local position, Z rotation, local rotation or X scale onto its own
 * capped history, with the newest entry first. While stopMove is set,
 * ReturnToModelLastPositionScaleRot is called each frame and steps the model toward the oldest
 * stored entries. The return ends when the scale arrives and clears stopMove. The property setters
 * and SetModel re-register the accessory under its model name in
 * GlobalVariables.dress.dicOfAccessories through UpdateDescription, so that entry and the scene
 * description always point at this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DressDesigner
{
    public class Accessories : DressParts
    {
        public bool stopMove;

        /// <summary>
        /// Cap for each history list; once a list holds 30 entries, the oldest is dropped before a
        /// new one goes in.
        /// </summary>
        private int maxUndo;
        /// <summary>
        /// Each history keeps the newest value at index 0 and the oldest at the end, which is the
        /// entry the ReturnToModelLast* methods restore.
        /// </summary>
        private List<Vector3> historyOfPosition;
        /// <summary>
        /// Copy of historyOfPosition.Count, refreshed by every SetLastPosition call, including
        /// calls that record nothing.
        /// </summary>
        public int numOfUndosForPosition;
        private List<float> historyOfRotationZ, historyOfScale;
        private List<Quaternion> historyOfRotationForLerping;

        public List<string> collidedWith;
        public string placedOnDressPart;

        /// <summary>
        /// Taken from the global counter GlobalVariables.id, so each constructed accessory gets the
        /// next number unless SetValuesForInstantiate overwrites it.
        /// </summary>
        public int instantiateId;
        public bool animateRotScalePos;

        public Vector3 localEulerAngles;

        /// <summary>
        /// The backing fields are public, and SetValues writes them directly so that copying does
        /// not trigger UpdateDescription.
        /// </summary>
        public Vector3 positionValue;
        public float rotationZValue, scaleValue;
        public Quaternion rotationForLerpingValue;
        public bool isRhinestoneValue;

        /// <summary>
        /// Both constructors bump the global id counter before reading it, so ids start one above
        /// the counter's value.
        /// </summary>
        public Accessories() : base()
        {
            GlobalVariables.id++;
            instantiateId = GlobalVariables.id;
            numOfUndosForPosition = 0;
            animateRotScalePos = false;
            maxUndo = 30;
            historyOfPosition = new List<Vector3>();
            historyOfScale = new List<float>();
            historyOfRotationZ = new List<float>();
            historyOfRotationForLerping = new List<Quaternion>();
            collidedWith = new List<string>();
        }

        public Accessories(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
        {
            GlobalVariables.id++;
            instantiateId = GlobalVariables.id;
            maxUndo = 30;
            historyOfPosition = new List<Vector3>();
            historyOfScale = new List<float>();
            historyOfRotationZ = new List<float>();
            historyOfRotationForLerping = new List<Quaternion>();
            collidedWith = new List<string>();
        }

        public Vector3 position 
        {
            get { return positionValue; }
            // Copies the components into the existing field and then refreshes the description and
            // dictionary entry.
            set { positionValue.x = value.x; positionValue.y = value.y; positionValue.z = value.z; UpdateDescription(); }
        }

        public float rotationZ 
        {
            get { return rotationZValue; }
            set { rotationZValue = value; UpdateDescription(); }
        }

        public float scale
        {
            get { return scaleValue; }
            set { scaleValue = value; UpdateDescription(); }
        }

        public Quaternion rotationForLerping
        {
            get { return rotationForLerpingValue; }
            set { rotationForLerpingValue = value; UpdateDescription(); }
        }

        public bool isRhinestone 
        {
            get { return isRhinestoneValue; }
            // Marking an accessory as a rhinestone, or clearing the mark, also sets isDressPart to
            // false.
            set { isRhinestoneValue = value;isDressPart = false; UpdateDescription(); }
        }

        /// <summary>
        /// Runs only when the model has a "Model" child with a DescriptionForAccessories whose
        /// NAME_OF_ACC is non-empty. The entry is removed before it is re-added because
        /// Dictionary.Add throws on a key that is already present.
        /// </summary>
        private void UpdateDescription() 
        {
            
            if (refToModel != null)
            {
                
                var desc = refToModel.transform.Find("Model").GetComponent<DescriptionForAccessories>();
                if (desc != null && desc.NAME_OF_ACC != string.Empty)
                {
                    GlobalVariables.dress.RemoveFromList(refToModel.name);
                    desc.SetAccessories(this);
                    GlobalVariables.dress.dicOfAccessories.Add(refToModel.name, this);
                }
            }
        }

        public void SetDressMaterial(Pattern dm)
        {
            refToDressMat.SetValues(dm);
            UpdateDescription();
        }

        /// <summary>
        /// Both this accessory and the given object need a child named "Model". The given object's
        /// mesh becomes both the render mesh and the collision mesh, and refToMaterial is re-read
        /// from this model's own renderer.
        /// </summary>
        public void SetModel(GameObject model) 
        {
            refToModel.transform.Find("Model").GetComponent<MeshFilter>().sharedMesh = model.transform.Find("Model").GetComponent<MeshFilter>().sharedMesh;
            refToModel.transform.Find("Model").GetComponent<MeshCollider>().sharedMesh = model.transform.Find("Model").GetComponent<MeshFilter>().sharedMesh;

            refToMaterial = refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
            
            UpdateDescription();
        }

        public void SetLastRotation()
        {
            // While a return animation runs, nothing is recorded, except that an empty history
            // still gets its first entry.
            if (!stopMove || historyOfRotationZ.Count == 0)
            {
                // Example: with 30 entries, the one at index 29 is removed and the new value is
                // inserted at 0, so the count stays at 30.
                if (historyOfRotationZ.Count == maxUndo)
                {
                    historyOfRotationZ.RemoveAt(maxUndo - 1);
                }

                // The newest entry goes in at the front.
                historyOfRotationZ.Insert(0, refToModel.transform.Find("Model").localEulerAngles.z);
                rotationZ = refToModel.transform.Find("Model").localEulerAngles.z;
            }
        }

        public void SetLastGlobalRotation()
        {
            if (!stopMove || historyOfRotationForLerping.Count == 0)
            {
                if (historyOfRotationForLerping.Count == maxUndo)
                {
                    historyOfRotationForLerping.RemoveAt(maxUndo - 1);
                }

                historyOfRotationForLerping.Insert(0, refToModel.transform.localRotation);
                rotationForLerping = refToModel.transform.localRotation;
            }
        }

        public void SetLastPosition()
        {
            if (!stopMove || historyOfPosition.Count == 0)
            {
                if (historyOfPosition.Count == maxUndo)
                {
                    historyOfPosition.RemoveAt(maxUndo - 1);
                }

                historyOfPosition.Insert(0, refToModel.transform.localPosition);
                position = refToModel.transform.localPosition;
            }
            // Updated even when stopMove blocks recording.
            numOfUndosForPosition = historyOfPosition.Count;
        }

        public void SetLastScale()
        {
            if (!stopMove || historyOfScale.Count == 0)
            {
                if (historyOfScale.Count == maxUndo)
                {
                    historyOfScale.RemoveAt(maxUndo - 1);
                }

                historyOfScale.Insert(0, refToModel.transform.Find("Model").localScale.x);
                scale = refToModel.transform.Find("Model").localScale.x;
            }
        }

        /// <summary>
        /// Moves elements up by shifts places within the same list, working from the end so that no
        /// value is overwritten before it is read. Example: [a,b,c,d] with shifts 1 becomes
        /// [a,a,b,c]. The length never changes, and if shifts is at least Count the loop does not
        /// run.
        /// </summary>
        public void ShiftRight<T>(List<T> lst, int shifts)
        {

            for (int i = lst.Count - shifts - 1; i >= 0; i--)
            {
                lst[i + shifts] = lst[i];
            }
        }

        /// <summary>
        /// One animation step back to the stored state. It is called every frame while stopMove is
        /// set. The scale goes back once position and rotation are in place, and its end clears the
        /// flag.
        /// </summary>
        public void ReturnToModelLastPositionScaleRot() 
        {
            // The single & evaluates all three calls, so position and both rotations all step in
            // the same frame instead of stopping at the first one that has not arrived.
            if (ReturnToModelLastPosition() & ReturnToModelLastGlobalRot() & ReturnToModelLastRot())
            {
                ReturnToModelLastScale();
            }
        }

        public bool ReturnToModelLastPosition() 
        {
            bool arrived = true;

            if (stopMove == true)
            {
                arrived = false;

                if (historyOfPosition.Count >= 1)
                {
                    // The oldest entry is the target, and the position history is collapsed to
                    // just that entry. The rotation and scale histories are left as they are.
                    var tempPosition = historyOfPosition[historyOfPosition.Count - 1];
                    historyOfPosition.Clear();
                    historyOfPosition.Add(tempPosition);

                    
                    if (Vector3.Distance(refToModel.transform.localPosition, tempPosition) > 0.0002f)
                    {
                        // With a factor of Time.deltaTime * 10, each frame covers about a sixth of
                        // the remaining gap at 60 fps, so the model eases in and then snaps within
                        // 0.0002.
                        refToModel.transform.localPosition = Vector3.Lerp(refToModel.transform.localPosition, tempPosition, Time.deltaTime * 10);
                        
                    }
                    else
                    {
                        arrived = true;
                    }
                }
            }

            return arrived;
        }

        public bool ReturnToModelLastScale()
        {
            bool arrived = true;

            if (stopMove == true)
            {
                arrived = false;

                if (historyOfScale.Count >= 1)
                {
                    float historyLast = historyOfScale[historyOfScale.Count - 1];
                    // The stored X value is applied to all three axes, so any non-uniform scale is
                    // replaced with a uniform one.
                    if (Vector3.Distance(refToModel.transform.Find("Model").localScale, new Vector3(historyLast, historyLast, historyLast)) > 0.02f)
                    {
                        refToModel.transform.Find("Model").localScale = 
                            Vector3.Lerp(refToModel.transform.Find("Model").localScale, new Vector3(historyLast, historyLast, historyLast), Time.deltaTime * 10);

                        scale = refToModel.transform.Find("Model").localScale.x;
                    }
                    else
                    {
                        arrived = true;
                        // On arrival, the renderer gets back the material kept in
                        // DescriptionForAccessories.currentMaterial. Clearing stopMove then makes
                        // all four ReturnToModelLast* methods report arrival without acting.
                        refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = refToModel.transform.Find("Model").GetComponent<DescriptionForAccessories>().currentMaterial;
                        stopMove = false;
                    }
                }
            }

            return arrived;
        }

        public bool ReturnToModelLastRot() 
        {
            bool arrived = true;

            if (stopMove == true)
            {
                arrived = false;

                if (historyOfRotationZ.Count >= 1)
                {
                    float currentZ = refToModel.transform.Find("Model").localEulerAngles.z;
                    var tempRot = historyOfRotationZ[historyOfRotationZ.Count - 1];

                    // Compared and lerped as angles, so 359 and 1 count as 2 apart.
                    if (Mathf.Abs(Mathf.DeltaAngle(currentZ, tempRot)) > 0.02f)
                    {
                        var stepZ = Mathf.LerpAngle(currentZ, tempRot, Time.deltaTime * 10);
                        Vector3 tempVector;
                        // Only the Z angle is kept; the X and Y of the child's local rotation are
                        // set to zero at every step.
                        tempVector.x = 0;
                        tempVector.y = 0;
                        tempVector.z = stepZ;
                        refToModel.transform.Find("Model").localEulerAngles = tempVector;
                        rotationZ = tempVector.z;
                    }
                    else
                    {
                        arrived = true;
                    }
                }
            }

            return arrived;
        }

        public bool ReturnToModelLastGlobalRot()
        {
            bool arrived = true;

            if (stopMove == true)
            {
                arrived = false;

                if (historyOfRotationForLerping.Count >= 1)
                {
                    Quaternion tempRot = historyOfRotationForLerping[historyOfRotationForLerping.Count - 1];

                    // Back when both are the same rotation: q and -q count alike, so |dot| near 1.
                    if (Mathf.Abs(Quaternion.Dot(refToModel.transform.localRotation, tempRot)) < 0.99995f)
                    {
                        // Quaternion.Lerp normalises its result, so every step is a valid rotation
                        // that closes a fixed fraction of the gap.
                        Quaternion stepRotation = Quaternion.Lerp(refToModel.transform.localRotation, tempRot, Time.deltaTime * 10);
                        refToModel.transform.localRotation = stepRotation;
                        rotationForLerping = stepRotation;
                    }
                    else
                    {
                        arrived = true;
                    }
                }
            }

            return arrived;
        }

        public void SetMaterial()
        {
            SetRefToDressMaterial(refToDressMat);
        }

        /// <summary>
        /// Keeps the source's instantiateId in place of the one this instance took in its
        /// constructor, so the copy shares that id.
        /// </summary>
        public void SetValuesForInstantiate(Accessories acc) 
        {
            instantiateId = acc.instantiateId;
            SetValues(acc);
        }

        /// <summary>
        /// Copies shallowly: refToModel, textures and the list items are shared with acc, while the
        /// Pattern values go through refToDressMat.SetValues. The histories are not copied, and
        /// stopMove and collidedWith are reset.
        /// </summary>
        public void SetValues(Accessories acc)
        {
            id = acc.id;
            localEulerAngles = acc.localEulerAngles;
            name = acc.name;
            refToModel = acc.refToModel;
            unlocked = acc.unlocked;
            // The source's accessories are appended to this instance's existing list, not put in
            // its place.
            if (acc.listOfAccessories != null && acc.listOfAccessories.Count != 0) 
            {
                foreach (Accessories acce in acc.listOfAccessories)
                {
                    listOfAccessories.Add(acce);
                }
            }
            placedOnDressPart = acc.placedOnDressPart;
            refToDressMat.SetValues(acc.refToDressMat);
            // The material is read from the source model's renderer, which means acc.refToModel
            // needs a "Model" child with a MeshRenderer.
            refToMaterial = acc.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
            isRhinestoneValue = acc.isRhinestoneValue;
            positionValue = acc.positionValue;
            rotationZValue = acc.rotationZValue;
            scaleValue = acc.scaleValue;
            rotationForLerpingValue = acc.rotationForLerpingValue;
            stopMove = false;
            collidedWith = new List<string>();
            ambientOcclusionMap = acc.ambientOcclusionMap;
            normalMap = acc.normalMap;
        }

        /// <summary>
        /// Looks among the parent's children for names whose part before the first '_' matches that
        /// of name, and returns the highest trailing number plus one. With no match it returns 0.
        /// </summary>
        private int FindMaxId(string name, Transform parent) 
        {
            int maxId = -1;

            foreach (Transform child in parent) 
            {
                string[] child_name = child.name.Split('_');
                if (child.name.Split('_')[0] == name.Split('_')[0])
                {
                    // The text after the last '_' must parse as an int, otherwise int.Parse
                    // throws. Example: the children "Bow_3" and "Bow_7", searched with "Bow_x",
                    // give 8.
                    int currentObjId = int.Parse(child_name[child_name.Length - 1]);
                    if (currentObjId > maxId)
                    {
                        maxId = currentObjId;
                    }
                }
            }
            maxId += 1;

            return maxId;
        }
    }
}
