using UnityEngine;

// The rest of the partial class WolfCamera (src/WolfCamera.cs): the scent view switch.
public partial class WolfCamera : MonoBehaviour
{
    public void ToggleScentView(bool on)
    {
        scentToggle = on;
        if (scentCam)
            scentCam.enabled = on;
        if (scentPlumeCam)
            scentPlumeCam.enabled = on;
        // The scent box reads the scent camera's raycasts only while the view is on.
        if (scentDisplay)
            scentDisplay.enabled = on;
        if (!cameras || !cameraTarget)
            return;
        if (on)
        {
            // From the wolf's eyes, tilted down; the rig turns with the target, which LateUpdate
            // keeps on the wolf's heading.
            cameraTarget.eulerAngles = new Vector3(scentCameraTiltAngle, transform.eulerAngles.y, 0);
            cameras.parent = cameraTarget;
            cameras.localRotation = Quaternion.identity;
        }
        else if (cameras.parent == cameraTarget)
        {
            cameras.parent = null;
            cameraTarget.eulerAngles = new Vector3(0, cameraTarget.eulerAngles.y, 0);
        }
    }
}
