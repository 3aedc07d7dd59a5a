// A small replacement for the Exoa camera package, which no registry serves, written from its callers
// in src/ only. There is no gesture handling: the host sets each camera's current view and raises
// the help button's action.
using UnityEngine;

namespace Exoa.Events
{
    public static class CameraEvents
    {
        public enum Action { Help }

        public delegate void OnRequestButtonActionHandler(Action action, bool active);

        /// <summary>Raised when a camera button is pressed.</summary>
        public static OnRequestButtonActionHandler OnRequestButtonAction;
    }
}

namespace Exoa.Cameras
{
    /// <summary>A camera's current view, and the reset point it goes back to.</summary>
    public class CameraBase : MonoBehaviour
    {
        public Vector3 FinalOffset;
        public Quaternion FinalRotation;

        public Vector3 ResetOffset;
        public Quaternion ResetRotation;
        /// <summary>The distance of a perspective camera, the size of an orthographic one.</summary>
        public float ResetDistanceOrSize;

        public void SetResetValues(Vector3 offset, Quaternion rotation, float distanceOrSize)
        {
            ResetOffset = offset;
            ResetRotation = rotation;
            ResetDistanceOrSize = distanceOrSize;
        }
    }

    public class CameraPerspective : CameraBase
    {
        public float FinalDistance;
    }

    public class CameraIsometricOrtho : CameraBase
    {
        public float Size;
    }

    public class CameraTopDownOrtho : CameraBase
    {
        public float Size;
    }
}
