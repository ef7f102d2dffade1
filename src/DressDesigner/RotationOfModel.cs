/*
 * Lets the user turn the dress model by dragging and tilt the camera up and down, and animates the
 * model to preset angles for each dress part or to face the selected accessory. Awake caches the
 * scene objects and the starting camera and holder state that the reset methods restore, then
 * starts a turn to the "StartPosition" angle. Each frame, Update eases the camera tilt back when
 * asked and advances the accessory-focus turn. Unless a GUI press or a blocking menu is active, it
 * also reads the mouse: a short click picks a dress-part scroll, and a drag tilts or turns. The
 * rotateToFocusAcc flag is shared: the focus methods set it and any drag clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DressDesigner
{
    public class RotationOfModel : MonoBehaviour
    {
        Camera mainCamera;
        GameObject clickedItem;
        bool isRotating;
        /// <summary>
        /// Drag anchor: each rotation step measures mouse movement from here and then moves it
        /// forward.
        /// </summary>
        Vector3 lastPositionOfMouse = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Where the button went down; compared with the release point to tell a click from a drag.
        /// </summary>
        Vector3 pressPositionOfMouse;
        /// <summary>
        /// Target rotation that the RotateModelHolder coroutine eases the holder toward.
        /// </summary>
        public Quaternion angleOfModel;
        /// <summary>
        /// Target for the accessory-focus turn, filled in by RotateModelToCurrentAccessories and
        /// consumed each frame by RotateModelHolderAcc.
        /// </summary>
        public Quaternion angleToFocusAccessories;
        public bool rotateToFocusAcc;
        bool positiveRotToFocusAcc;
        Vector3 startRotationOfRotationHolder;
        Vector3 positionOfCamera;
        Vector3 rotaionOfCamera;
        GameObject rotationHolder;
        GameObject cameraHolder;
        GameObject rotationHolderShoes;

        ModelMenager modelMenagerScript;
        MenuMenager menuMengaerScript;
        AccessoriesMenager accessoriesMenagerScript;

        /// <summary>
        /// Set by ResotreHorisontalRotation; while true, Update eases the camera tilt back to 19
        /// degrees and clears the flag on arrival.
        /// </summary>
        bool enableHorisontalRotate;

        public bool disableBothRotations;
        public bool disableRotateForAcc;

        /// <summary>
        /// Object picked for turning on the first drag step of a press; kept until the button is
        /// released so the drag does not switch targets midway.
        /// </summary>
        GameObject draggedObject;

        /// <summary>
        /// The state captured here is what the Reset methods later restore, so it must be read
        /// before anything rotates the scene.
        /// </summary>
        void Awake()
        {
            angleToFocusAccessories = new Quaternion();

            if (GameObject.Find("ScriptsHolder") != null)
            {
                modelMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<ModelMenager>();
                menuMengaerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
                accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();
            }

            rotationHolder = GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").gameObject;
            rotationHolderShoes = GameObject.Find("3dScene/Shoes").gameObject;
            cameraHolder = GameObject.Find("3dScene").transform.Find("CameraHolder").gameObject;

            mainCamera = GameObject.Find("3dScene").transform.Find("CameraHolder").Find("3DCamera").GetComponent<Camera>();

            // This is the Euler rotation of this component's own object, which ResetRotateOfModel
            // later writes onto the holder.
            startRotationOfRotationHolder = this.transform.eulerAngles;
            positionOfCamera = mainCamera.transform.position;
            rotaionOfCamera = GameObject.Find("3dScene").transform.Find("CameraHolder").transform.eulerAngles;

            SetAngleForRotation("StartPosition");
        }

        void Update()
        {
            if (enableHorisontalRotate)
            {
                // Each frame closes a deltaTime*10 share of the gap, which is about a sixth at 60
                // fps; once within 0.1 degree, the easing stops.
                if (Mathf.Abs(cameraHolder.transform.eulerAngles.x - 19.0f) > 0.1f)
                {
                    float currentAngle = Mathf.Lerp(cameraHolder.transform.eulerAngles.x, 19.0f, Time.deltaTime * 10.0f);

                    Vector3 toCurrentAngle = new Vector3(currentAngle, 0.0f, 0.0f);

                    cameraHolder.transform.eulerAngles = toCurrentAngle;
                }
                else
                {
                    enableHorisontalRotate = false;
                }
            }




            if (GlobalVariables.currentAccessories != null)
            {
                Vector3 apos = GlobalVariables.dress.GetPartOfDress("DressBelts").refToModel.transform.position;
            }
            // Runs every frame so an accessory-focus turn started elsewhere keeps animating
            // without its own coroutine.
            RotateModelHolderAcc();


            // ScrollBarDisableRotOfModel sets clickedOnGUI while a scrollbar is held, so dragging
            // a scrollbar does not also turn the model.
            if (GlobalVariables.clickedOnGUI == false && menuMengaerScript.CurrentMenu.name != "Load" && menuMengaerScript.CurrentMenu.name != "Alert" && menuMengaerScript.CurrentMenu.name != "Options")
            {
                if (Input.GetMouseButtonDown(0))
                {
                    lastPositionOfMouse = pressPositionOfMouse = Input.mousePosition;
                    // Stores whatever Parser.RaycastFunction returns for layer 12 under the press
                    // point.
                    clickedItem = Parser.RaycastFunction(Input.mousePosition, 1 << 12, mainCamera);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // A release within 5 pixels of the press counts as a click; anything farther
                    // is treated as a drag and picks nothing.
                    if (Vector3.Distance(pressPositionOfMouse, Input.mousePosition) < 5.0f)
                    {
                        if (GlobalVariables.dress.currentAccesoriesForPlaceing == null)
                        {
                            if (menuMengaerScript.CurrentMenu.name == "SelectModels")
                            {
                                if (GlobalVariables.currentAccessories == null)
                                {
                                    // A hit on layer 8 is a scroll item; its parent's name gives
                                    // the dress-part type, and the scrolls are refreshed only when
                                    // that type differs from the current one.
                                    GameObject clickedOnObject = Parser.RaycastFunction(Input.mousePosition, 1 << 8, mainCamera);
                                    if (clickedOnObject != null)
                                    {
                                        string typeOfScroll = clickedOnObject.transform.parent.name;

                                        if (menuMengaerScript.CurrentMenu.name != "SelectModels")
                                        {
                                            menuMengaerScript.ShowMenu(GameObject.Find("Canvas").transform.Find("SelectModels").GetComponent<Menu>());
                                        }

                                        if (GlobalVariables.typeOfDressPart != typeOfScroll)
                                        {
                                            modelMenagerScript.Refresh3DSrolls(typeOfScroll);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (disableBothRotations == false)
                {
                    // Screen.height / 200 and Screen.width / 50 are integer divisions, so on
                    // 1920x1080 the tilt starts after 5 pixels of movement and the turn after 38.
                    // Both thresholds measure the full 2D distance from the anchor.
                    if (Input.GetMouseButton(0) && Vector2.Distance(lastPositionOfMouse, Input.mousePosition) > (Screen.height / 200))
                    {
                        HorisontalRotation();
                    }
                    if (Input.GetMouseButton(0) && Vector2.Distance(lastPositionOfMouse, Input.mousePosition) > (Screen.width / 50))
                    {
                        RotateModel();
                    }
                }
            }
            // Kept outside the GUI gate so that releasing over a menu still drops the dragged
            // object.
            if (Input.GetMouseButtonUp(0))
            {
                draggedObject = null;
            }
        }

        public void HorisontalRotation()
        {
            rotateToFocusAcc = false;
            float angleMultiple;
            GameObject parent = GameObject.Find("3dScene").transform.Find("CameraHolder").gameObject;
            // Example: the mouse moves up 100 px at aspect 1.6, giving 62.5; 90 * 62.5 * 0.0008 =
            // 4.5 degrees of tilt.
            angleMultiple = (Input.mousePosition.y - lastPositionOfMouse.y) / mainCamera.aspect;
            // Only the vertical anchor moves on, so each step tilts by the movement since the last
            // one and the turn still measures the whole horizontal drag.
            lastPositionOfMouse.y = Input.mousePosition.y;

            float maxChangeAngle = (Quaternion.Euler(90.0f, 0.0f, 0.0f)).eulerAngles.x;
            float currentAngle = parent.transform.eulerAngles.x;

            maxChangeAngle = maxChangeAngle * angleMultiple * 0.0008f;
            // The step is applied only if the tilt stays strictly between 6 and 40 degrees;
            // otherwise the whole step is skipped rather than clamped.
            if (currentAngle - maxChangeAngle < 40.0f && currentAngle - maxChangeAngle > 6.0f)
            {
                parent.transform.Rotate(-maxChangeAngle, 0.0f, 0.0f);
            }
        }

        public void RotateDress()
        {
            SetAngleForRotation(GlobalVariables.typeOfDressPart);
        }

        IEnumerator RotateModelHolder()
        {
            // Arrived when both are the same rotation: q and -q count alike, so |dot| near 1.
            while (Mathf.Abs(Quaternion.Dot(angleOfModel, rotationHolder.transform.rotation)) < 0.9999995f)
            {
                Quaternion currentRot = Quaternion.Lerp(rotationHolder.transform.rotation, angleOfModel, Time.deltaTime * 7.0f);
                rotationHolder.transform.rotation = currentRot;
                yield return null;
            }
        }

        public void RotateModelHolderAcc()
        {
            if (GlobalVariables.currentAccessories != null && disableRotateForAcc == false)
            {
                // Compares the target's Y angle with the holder's local Y; within 0.4 degree, or
                // once the flag is off, the turn ends and the flag is cleared.
                if (Mathf.Abs(angleToFocusAccessories.eulerAngles.y - rotationHolder.transform.localEulerAngles.y) > 0.4f && rotateToFocusAcc)
                {
                    Quaternion currentRot = Quaternion.Lerp(rotationHolder.transform.rotation, angleToFocusAccessories, Time.deltaTime * 7.0f);
                    rotationHolder.transform.rotation = currentRot;
                }
                else
                {
                    rotateToFocusAcc = false;
                }
            }
        }

        public void RotateModelToCurrentAccessories()
        {
            if (GlobalVariables.currentAccessories != null && disableRotateForAcc == false)
            {
                // The accessory's backward direction is flattened onto the ground plane, so only
                // its heading matters.
                Vector3 normalOfTool = -GlobalVariables.currentAccessories.refToModel.transform.forward;

                Vector3 normalTo = new Vector3(0.0f, 0.0f, 1.0f);
                normalOfTool = new Vector3(normalOfTool.x, 0.0f, normalOfTool.z);
                float angle = Parser.Angle360(normalOfTool, normalTo, new Vector3(0.0f, 1.0f, 0.0f));
                // The angle that Parser.Angle360 gives from +Z around the Y axis is turned into a
                // new holder Y. At 180 the target equals the current Y, so there is no turn; at 90
                // the target is 90 degrees below it.
                angle = rotationHolder.transform.localEulerAngles.y - (180.0f - angle);
                angleToFocusAccessories.eulerAngles = new Vector3(0.0f, angle, 0.0f);
                rotateToFocusAcc = true;
            }
        }

        public void SetAngleForRotation(string typeOfDressPart)
        {
            // An empty type leaves the current target and rotation untouched.
            if (typeOfDressPart != string.Empty)
            {
                // The angle for each part type comes from GlobalVariables.angelsForRotation.
                SetAngleForRotation(GlobalVariables.angelsForRotation[typeOfDressPart]);

                Quaternion toModel;
                toModel = new Quaternion();
                toModel.eulerAngles = new Vector3(0.0f, GlobalVariables.angelsForRotation[typeOfDressPart], 0.0f);
                angleOfModel = toModel;
                StartCoroutine(RotateModelHolder());
            }
        }

        public void SetAngleForRotation(float angle)
        {
            Quaternion toModel;
            toModel = new Quaternion();
            toModel.eulerAngles = new Vector3(0.0f, angle, 0.0f);
            angleOfModel = toModel;
            StartCoroutine(RotateModelHolder());
        }

        public void ResotreHorisontalRotation()
        {
            enableHorisontalRotate = true;
        }

        public void ResetRotateOfModel()
        {
            // Snaps at once, with no easing, and does not stop a running RotateModelHolder
            // coroutine.
            rotationHolder.transform.eulerAngles = startRotationOfRotationHolder;
        }

        public void ResetPostionOfCamera()
        {
            mainCamera.transform.position = positionOfCamera;
        }

        public void ResetRotaionOfCamera()
        {
            mainCamera.transform.parent.transform.eulerAngles = rotaionOfCamera;
        }

        public void RotateModel()
        {
            // Shoes are tried first, within 500 units, and the model holder only if no shoe was
            // hit.
            if(draggedObject == null)
            {
                int whatMask = 1 << LayerMask.NameToLayer("Shoes");
                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 500, whatMask))
                {
                    draggedObject = hit.collider.gameObject;
                }

                if(draggedObject == null)
                {
                    whatMask = 1 << LayerMask.NameToLayer("RotationHolder");
                    if (Physics.Raycast(ray, out hit, 500, whatMask))
                    {
                        draggedObject = hit.collider.gameObject;
                    }
                }
            }

            if(draggedObject != null)
            {
                rotateToFocusAcc = false;
                float angleMultiple;

                angleMultiple = (Input.mousePosition.x - lastPositionOfMouse.x) / mainCamera.aspect;
                lastPositionOfMouse = Input.mousePosition;

                angleMultiple *= 2;

                // This is the Y component of the quaternion, about 0.0872, not an angle in
                // degrees.
                float maxChangeAngle = (Quaternion.Euler(0.0f, 10.0f, 0.0f)).y;

                Vector3 tmp = draggedObject.transform.localEulerAngles;
                tmp.x = 0.0f;
                // Example: a 100 px move right at aspect 1.6 gives 125 after doubling; 125 *
                // 0.0872 * 0.75 is about 8.2 degrees off local Y. X and Z are zeroed so the object
                // only yaws.
                tmp.y -= angleMultiple * maxChangeAngle * 0.75f;
                tmp.z = 0.0f;
                draggedObject.transform.localEulerAngles = tmp;
            }

        }
    }
}
