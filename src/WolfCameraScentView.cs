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
    }
}
