/*
 * Turns a model around the world vertical axis and tilts the scene's camera holder with
 * left-button mouse drags, in one of two named scenes. Start picks the camera and records the
 * starting model rotation, camera position and holder angles so that the Reset methods can restore
 * them. A drag counts only when the press raycast hits an object on the Dress or Shoes layer.
 * While the button is held, vertical motion tilts the holder and horizontal motion calls
 * RotateModel. Input is ignored while GlobalVariablesSD.disableGUI is set, which the scroll list's
 * pointer handlers set when the list is touched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ShoeDesigner
{
    public class RotationOfModel : MonoBehaviour
    {
        Camera mainCamera;
        GameObject clickedItem;
        GameObject releasedItem;

        Vector3 lastPositionOfMouse = new Vector3(0, 0, 0);

        /// <summary>
        /// Set on each press, and true only when the press landed on a Dress or Shoes object; every
        /// drag step requires it.
        /// </summary>
        public bool isRotating;

        private Vector3 startRotationOfRotationHolder;

        private Vector3 positionOfCamera;
        private Vector3 rotaionOfCamera;
        /// <summary>
        /// Input is handled only while this is true, and Start sets it to true.
        /// </summary>
        public bool disableRotationOfModel;
        void Start()
        {
            // The active scene must have one of these two names, because mainCamera is read at the
            // end of Start.
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                mainCamera = GameObject.Find("3dScene").transform.Find("CameraHolder").Find("3DCamera").GetComponent<Camera>();
                rotaionOfCamera = GameObject.Find("3dScene/CameraHolder").transform.eulerAngles;
            }
            if (SceneManager.GetActiveScene().name == "MainMenuSD")
            {
                mainCamera = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<Camera>();
                rotaionOfCamera = GameObject.Find("HolderCamera").transform.eulerAngles;
            }

            disableRotationOfModel = true;
            startRotationOfRotationHolder = transform.eulerAngles;
            positionOfCamera = mainCamera.transform.position;
        }

        void LateUpdate()
        {

            if (disableRotationOfModel && !GlobalVariablesSD.disableGUI)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The press point becomes the reference from which both drag deltas are
                    // measured.
                    lastPositionOfMouse = Input.mousePosition;
                    clickedItem = RaycastFunction(Input.mousePosition);

                    if (clickedItem != null)
                    {
                        isRotating = true;

                    }
                    else
                    {
                        isRotating = false;
                    }

                    
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    releasedItem = RaycastFunction(Input.mousePosition);

                   

                }
                else if (Input.GetMouseButton(0) && Vector2.Distance(lastPositionOfMouse, Input.mousePosition) > Screen.height / 200 && isRotating)
                {

                    // Runs only on frames that are neither a press nor a release. The threshold
                    // Screen.height / 200 uses integer division, so 1080 rows give a move of more
                    // than 5 pixels.
                    GameObject holderCamera = null;
                    if (SceneManager.GetActiveScene().name == "Main scene")
                    {
                        holderCamera = GameObject.Find("3dScene/CameraHolder").gameObject;
                    }
                    else
                    {
                        holderCamera = GameObject.Find("HolderCamera").gameObject;
                    }

                    // Example: a 100-pixel upward move with aspect 16/9 gives 56.25, and times
                    // about 90 and 0.002 that gives about 10.1 degrees.
                    float heigtProngation = (Input.mousePosition.y - lastPositionOfMouse.y) / mainCamera.aspect;
                    float rotationAngel = Quaternion.Euler(90, 0, 0).eulerAngles.x;
                    float currentRotation = holderCamera.transform.eulerAngles.x;

                    rotationAngel *= heigtProngation * 0.002f;

                    // The tilt is applied only if the holder's resulting x angle stays between 6
                    // and 70 degrees. From 30, a step of 10.1 lands at about 19.9 and is applied,
                    // while a step past either bound is dropped whole, not clamped.
                    if (currentRotation - rotationAngel < 70 && currentRotation - rotationAngel > 6)
                    {
                        holderCamera.transform.Rotate(-rotationAngel, 0, 0);
                    }
                    // Each height step is taken once; the width is left to the turn below.
                    lastPositionOfMouse.y = Input.mousePosition.y;
                }




                // Uses width / 200 as the threshold, while the tilt branch uses height / 200. The
                // tilt branch moves only the height of lastPositionOfMouse forward, this one both.
                if (Input.GetMouseButton(0) && Vector2.Distance(lastPositionOfMouse, Input.mousePosition) > Screen.width / 200 && isRotating)
                {
                    // Example: 200 pixels to the right with aspect 16/9 gives 112.5, which
                    // RotateModel turns into about 59.7 degrees.
                    float widthProngation = (Input.mousePosition.x - lastPositionOfMouse.x) / mainCamera.aspect;

                    // Moving the reference to the current point makes each step relative to the
                    // last applied one.
                    lastPositionOfMouse = Input.mousePosition;
                    RotateModel(widthProngation);
                }
            }

        }

        public void ResetRotateOfModel()
        {
            // Restores the angles recorded in Start.
            transform.eulerAngles = startRotationOfRotationHolder;
        }

        public void ResetPostionOfCamera()
        {
            mainCamera.transform.position = positionOfCamera;
        }

        public void ResetRotaionOfCamera()
        {
            // Writes the holder angles saved in Start onto the camera's parent.
            mainCamera.transform.parent.eulerAngles = rotaionOfCamera;
        }

        public void RotateModel(float speed)
        {
            speed *= 1;
            // This is the y component of the quaternion for 90 degrees about Y, which is sin 45
            // degrees, about 0.7071. The turn is therefore speed times about 0.53 degrees.
            float rotationAngel = Quaternion.Euler(0, 90, 0).y;
            transform.Rotate(new Vector3(0, -1, 0), speed * rotationAngel * 0.75f, Space.World);

        }
        GameObject RaycastFunction(Vector3 vector)
        {
            // The Dress layer is tried first, so a Dress object is returned even when a Shoes
            // object lies nearer on the same ray. Each cast reaches 500 units.
            int layerMask = 1 << LayerMask.NameToLayer("Dress");
            RaycastHit hit;
            Ray ray = mainCamera.ScreenPointToRay(vector);
            if (Physics.Raycast(ray, out hit, 500, layerMask))
            {
                return hit.collider.gameObject;
            }
            else
            {
                layerMask = 1 << LayerMask.NameToLayer("Shoes");
                if (Physics.Raycast(ray, out hit, 500, layerMask))
                {
                    return hit.collider.gameObject;
                }
            }


            // Null means neither layer was hit, and then the press leaves isRotating false.
            return null;
        }

    }
}
