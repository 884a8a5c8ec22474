/*
 * Each frame, turns this object to face the GameCamera main camera whenever one exists.
 */
using UnityEngine;

public class AlwayLookCamera : MonoBehaviour {

    void Update()
    {
        if (GameCamera.Instance != null && GameCamera.Instance.MainCamera != null)
            transform.LookAt(GameCamera.Instance.MainCamera.transform);
    }
}
