/*
 * Each frame, turns the object to face the main camera about the vertical axis only, and stops
 * turning while its renderer is off screen.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Transform cameraNode;

    bool beUpdate;

    #region MonoBehaviour
    void Awake()
    {
        cameraNode = Camera.main.transform;
        beUpdate = true;
    }

    void Update()
    {
        if (!beUpdate)
        {
            return;
        }

        Vector3 dir = cameraNode.position - transform.position;
        // Dropping the height difference keeps the object upright however high or low the camera
        // sits.
        dir.y = 0f;
        dir.Normalize();
        transform.rotation = Quaternion.LookRotation(dir);
    }

    void OnBecameVisible()
    {
        beUpdate = true;
    }

    void OnBecameInvisible()
    {
        beUpdate = false;
    }
    #endregion
}
