using DressDesigner;
using UnityEngine;

/// <summary>
/// Moves the 3D camera in to the dress part being edited and back out to its start position,
/// a little each frame, looking at currentLookAt.
/// </summary>
public class CameraMenager : MonoBehaviour
{
    // moveIn holds from MoveCameraIn until MoveCameraOut, moveOut from MoveCameraOut (and at
    // start) until MoveCameraIn.
    public bool moveIn, moveOut = true;
    public bool zoomIn;
    public Vector3 currentLookAt;

    Transform cameraTransform;
    Vector3 targetPosition;
    bool moving;

    void Awake()
    {
        cameraTransform = GameObject.Find("3dScene").transform.Find("CameraHolder").Find("3DCamera");
        // The holder is the pivot the camera tilts around, so it starts as the point looked at.
        currentLookAt = cameraTransform.parent.position;
    }

    void Update()
    {
        if (moving)
        {
            cameraTransform.localPosition = Vector3.Lerp(cameraTransform.localPosition, targetPosition, Time.deltaTime * 5f);
            if (Vector3.Distance(cameraTransform.localPosition, targetPosition) < 0.001f)
            {
                cameraTransform.localPosition = targetPosition;
                moving = false;
            }
            cameraTransform.LookAt(currentLookAt);
        }
    }

    public void MoveCameraIn()
    {
        // Both sleeves share one camera position; turning the dress shows the right one.
        targetPosition = GlobalVariables.cameraPositions[GlobalVariables.typeOfDressPart];
        moving = true;
        moveIn = true;
        moveOut = false;
        GetComponent<MenuMenager>().HideShareDesignBtn(true);
        GetComponent<MenuMenager>().arrowsToRotate.SetActive(false);
        // "Center" (after a new design or a restore) has no angle, so the dress keeps its turn.
        if (GlobalVariables.angelsForRotation.ContainsKey(GlobalVariables.typeOfDressPart))
        {
            GetComponent<RotationOfModel>().RotateDress();
        }
    }

    public void MoveCameraOut()
    {
        targetPosition = GlobalVariables.cameraPositions["StartPosition"];
        moving = true;
        moveIn = false;
        moveOut = true;
        if (GetComponent<MenuMenager>().CurrentMenu.name == "SelectModels")
        {
            GetComponent<MenuMenager>().HideShareDesignBtn(false);
            GetComponent<MenuMenager>().arrowsToRotate.SetActive(true);
        }
    }
}
