/*
 * Mirrors the camera's image horizontally by negating the projection's x scale before culling, and
 * inverts culling while rendering because the mirror reverses triangle winding.
 */
using UnityEngine;

public partial class CameraFlipper : MonoBehaviour {
    private Vector3 flipVector;
    private Camera camera;

    private void Awake() {
        flipVector = new Vector3(-1, 1, 1);
        camera = GetComponent<Camera>();
    }

    private void OnPreCull() {
        // Resetting first stops the flip from compounding across frames.
        camera.ResetWorldToCameraMatrix();
        camera.ResetProjectionMatrix();
        camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(flipVector);
    }

    private void OnPreRender() {
        GL.invertCulling = true;
    }

    private void OnPostRender() {
        GL.invertCulling = false;
    }
}
