using UnityEngine;

public class CameraRotator : MonoBehaviour
{
    public float sensitivity = 6.0f;
    public float maxRot = 40.0f;
    public float minRot = -40.0f;
    private float rotationY = 0f;
    private float MouseX;
    private float MouseY;

    public Axis axes = Axis.MouseX;

    // Use this for initialization
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void Awake()
    {
        // The search starts at the parent, as GetComponentInParent also checks this object; a
        // rotator with no parent keeps its own sensitivity.
        CameraRotator ourParentsRotator = transform.parent ? transform.parent.GetComponentInParent<CameraRotator>() : null;

        if (ourParentsRotator)
        {
            sensitivity = ourParentsRotator.sensitivity;
        }

    }
    // Update is called once per frame
    void Update()
    {

        if (axes == Axis.MouseX)
        {
            MouseX = Input.GetAxis("Mouse X");
            transform.Rotate(0, MouseX * sensitivity, 0);
        }

        else if (axes == Axis.MouseY)
        {
            MouseY = Input.GetAxis("Mouse Y");
            MouseY *= sensitivity;
            // Subtracting makes moving the mouse up tilt the view up; the clamp keeps the pitch
            // between minRot and maxRot degrees.
            rotationY -= MouseY;
            rotationY = Mathf.Clamp(rotationY, minRot, maxRot);
            // Keeps the current yaw and resets roll, so only pitch is written here.
            float rotationx = transform.localEulerAngles.y;
            transform.localEulerAngles = new Vector3(rotationY, rotationx, 0);

        }

        if (Input.GetKey(KeyCode.Escape))
        {
            // Escape frees the cursor only; nothing here locks it again.
            Cursor.lockState = CursorLockMode.None;
        }
    }

    public enum Axis
    {
        MouseX, MouseY
    }
}
