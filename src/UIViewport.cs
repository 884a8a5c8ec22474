using UnityEngine;
/// <summary>
/// This script can be used on a camera and will duplicate the target's viewing rectangle.
/// Similar to split-screen effects you get in first person shooters, where the player can see
/// what's going on in another part of the world.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Camera whose viewing rectangle will be duplicated.
    /// </summary>
    public Camera sourceCamera;

    /// <summary>
    /// Optional top-left transform that will mark the top-left corner of the viewing rectangle.
    /// </summary>
    public Transform topLeft;

    /// <summary>
    /// Optional bottom-right transform that will mark the bottom-right corner of the viewing rectangle.
    /// </summary>
    public Transform bottomRight;

    /// <summary>
    /// How much of the source viewport's height will also be shown on the camera.
    /// </summary>
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();
        // Falls back to the main camera when no source camera is assigned.
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        // Without both corners, the camera's rect, size and enabled state are left as they are.
        if (topLeft != null && bottomRight != null)
        {
            // Only topLeft's activity switches the camera on or off.
            if (topLeft.gameObject.activeInHierarchy)
            {
                var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
                var br = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Screen y grows upward, so bottom-right supplies the rect's y. E.g. a 1920x1080
                // screen with tl (480,810) and br (1440,270) gives (0.25, 0.25, 0.5, 0.5).
                var rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
                // E.g. fullSize 1 and rect height 0.5 give orthographic size 0.5.
                var size = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
            else mCam.enabled = false;
        }
    }
}
