/*
 * Turns the object with the mouse or the alternate axes and zooms a child camera with the scroll
 * wheel, but only while the cursor is locked. Escape toggles the lock, and a left click locks it
 * again. Yaw is applied by rotating the object directly, while pitch is kept in rotationY, clamped
 * and written back as the local X angle.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]

public class MouseLook : MonoBehaviour
{
    private Camera cam;
    private float zoom;
    private float zoomBase;

    private bool cursorLocked;

    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    public float yMultiValKey = 1f;
    public float xMultiValKey = 1f;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -60F;
    public float maximumY = 60F;

    float rotationY = 0F;

    void Awake() {
        if (GetComponentInChildren<Camera>() != null) {
            cam = GetComponentInChildren<Camera>(true);
            // The starting field of view becomes the widest zoom allowed.
            zoomBase = zoom = cam.fieldOfView;

        }
    }

    void Start ()
    {
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

	public float zoomMax = 15;
	private float sensitivity = 10;
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CursorLockSwitch();

        if (!cursorLocked)
            if (Input.GetKeyDown(KeyCode.Mouse0))
                CursorLockSwitch();

        if (cursorLocked) {
            if (cam != null) {
                // Scrolling up narrows the view. From 60, a scroll of 1 at sensitivity 10 gives
                // 50, and the value is held between zoomMax (15) and the starting value.
                zoom -= Input.mouseScrollDelta.y * sensitivity;
                zoom = Mathf.Clamp (zoom, zoomMax, zoomBase);
                cam.fieldOfView = zoom;
            }

            if (axes == RotationAxes.MouseXAndY)
            {
                HandleHorizontal();
                HandleVertical();
            }
            else if (axes == RotationAxes.MouseX)
                HandleHorizontal();
            else
                HandleVertical();
        }
    }

    private void HandleHorizontal() {
        // A nonzero alternate axis takes priority over the mouse for that frame.
        if (Input.GetAxis("AltHorizontal") != 0)
            transform.Rotate(0, Input.GetAxis("AltHorizontal") * xMultiValKey, 0);
        else
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
    }

    private void HandleVertical(){
        if (Input.GetAxis("AltVertical") != 0)
            rotationY += Input.GetAxis("AltVertical") * yMultiValKey;
        else
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        // Negating the angle makes upward mouse movement tilt the view up, and roll is reset to 0.
        transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
    }

    void CursorLockSwitch()
    {
        if (!cursorLocked) {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = (false);
        } else {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = (true);
        }
        cursorLocked = !cursorLocked;
    }

}
