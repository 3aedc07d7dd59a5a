/*
 * When this object's Button is clicked, finds the first perspective, isometric and top-down camera
 * components. Each one that exists and is enabled has its current final offset, rotation and
 * distance or Size passed to its SetResetValues.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickSetResetValues : MonoBehaviour
{
    Button btn;

    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClickSetInitValues);
    }

    void OnClickSetInitValues()
    {
        // FindObjectOfType returns one match or null, so only one camera of each type is handled.
        var perspCam = FindObjectOfType<Exoa.Cameras.CameraPerspective>();
        var isoCam = FindObjectOfType<Exoa.Cameras.CameraIsometricOrtho>();
        var topdCam = FindObjectOfType<Exoa.Cameras.CameraTopDownOrtho>();

        if (perspCam != null && perspCam.enabled)
        {
            // The perspective camera passes its distance as the third value.
            perspCam.SetResetValues(perspCam.FinalOffset, perspCam.FinalRotation, perspCam.FinalDistance);
        }
        if (isoCam != null && isoCam.enabled)
        {
            // The orthographic cameras pass Size where the perspective camera passes distance.
            isoCam.SetResetValues(isoCam.FinalOffset, isoCam.FinalRotation, isoCam.Size);
        }
        if (topdCam != null && topdCam.enabled)
        {
            topdCam.SetResetValues(topdCam.FinalOffset, topdCam.FinalRotation, topdCam.Size);
        }
    }
}
