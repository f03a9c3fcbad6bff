/*
 * Each frame, copies the main camera's position, rotation, field of view and clip planes onto this
 * object's camera so both render the same view. It does nothing while there is no main camera.
 */
using UnityEngine;

public class InWorldUiCam : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Camera.mainCamera == null)
            return;

        transform.position = Camera.mainCamera.transform.position;
        transform.rotation = Camera.mainCamera.transform.rotation;

        camera.fov = Camera.mainCamera.fov;
        camera.farClipPlane = Camera.mainCamera.farClipPlane;
        camera.nearClipPlane = Camera.mainCamera.nearClipPlane;
    }
}
