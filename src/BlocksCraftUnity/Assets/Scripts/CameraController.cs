/*
 * Pans and zooms an orthographic camera with the mouse and keeps its view inside minX..maxX by
 * minY..maxY. Zoom, right-button drag and clamping run in that order each frame, and zoom and drag
 * also clamp right after they move. Sizes are read from Camera.main, but the transform moved is
 * this object's own.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float zoomSpeed = 2f;
    public float minZoom = 2f;
    public float maxZoom = 20f;
    public float dragSpeed = 0.5f;
    public float minX = -10f;
    public float maxX = 10f;
    public float minY = -10f;
    public float maxY = 10f;

    private Camera cam;
    private Vector3 lastMousePosition;

    void Start()
    {
        cam = Camera.main;
    }

    void Update()
    {
        HandleZoom();
        HandleCameraDrag();
        ClampCameraPosition();
    }

    private void HandleZoom()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0f)
        {
            Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            float prevZoom = cam.orthographicSize;
            float newZoom = Mathf.Clamp(prevZoom - scroll * zoomSpeed, minZoom, maxZoom);
            float zoomRatio = newZoom / prevZoom;

            Vector3 offset = mousePos - transform.position;
            // Scaling the camera-to-cursor offset keeps the world point under the cursor fixed:
            // with the cursor 4 units right and the size going from 10 to 5, the camera moves 2
            // units toward it.
            Vector3 newPos = mousePos - offset * zoomRatio;

            cam.orthographicSize = newZoom;
            transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);

            ClampCameraPosition();
        }
    }

    private void HandleCameraDrag()
    {
        if (Input.GetMouseButtonDown(1)) // ПКМ
        {
            lastMousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(1))
        {
            Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            // Old point minus new point moves the camera against the drag, so the scene follows
            // the cursor.
            Vector3 move = lastMousePosition - mousePos;
            transform.position += move;
            lastMousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            ClampCameraPosition();
        }
    }

    private void ClampCameraPosition()
    {
        float camHeight = cam.orthographicSize;
        float camWidth = cam.orthographicSize * cam.aspect;

        // A view wider than the range is centred on it; otherwise the centre stays half a view
        // inside each edge. For example, size 5, aspect 2 and range -10..10 pin X to 0.
        float clampedX = camWidth * 2 > maxX - minX ? (minX + maxX) / 2 : Mathf.Clamp(transform.position.x, minX + camWidth, maxX - camWidth);
        float clampedY = camHeight * 2 > maxY - minY ? (minY + maxY) / 2 : Mathf.Clamp(transform.position.y, minY + camHeight, maxY - camHeight);

        transform.position = new Vector3(clampedX, clampedY, transform.position.z);
    }
}
