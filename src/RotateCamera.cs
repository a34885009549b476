/*
 * Turns the camera by gyroscope yaw in AR mode on devices with a gyroscope, and otherwise by
 * arrow-key and on-screen stick axes. Start picks the mode once and Update keeps to it, and in
 * stick mode both inputs add into the shared rotX and rotY angles.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RotateCamera : MonoBehaviour
{

    private bool isGyroSupported;
    private float gyroSpeed = 100;
    private float touchSpeed = 100;
    private float arrowSpeed = 100;

    private GameObject gameStick;

    float mouseX, mouseY;
    private Quaternion localRotation; 
    private float rotY = 0f;
    private float rotX = 0f;

    // Use this for initialization
    void Start()   {

        // Outside AR mode isGyroSupported keeps its default false, so stick and arrow control is
        // used even on a device with a gyroscope.
        if (PlayerPrefs.GetString("GameMode") == "AR") {
            gameStick = GameObject.Find("MobileSingleStickControl");

            isGyroSupported = SystemInfo.supportsGyroscope;
        }
        if (isGyroSupported)       {

            gameStick.SetActive(false);
            Input.gyro.enabled = true;
        }
        else       {
            // Seeding the accumulated angles from the current orientation keeps the first
            // moveCamera call from snapping the camera to zero.
            Vector3 rot = transform.localRotation.eulerAngles;
            rotY = rot.y;
            rotX = rot.x;
        }
    }

    void Update() {


        if (isGyroSupported)         {

           moveWithGyroScope ();

        }
        else       {

            moveWithArrow();
            // Both sources run in the same frame, so their turns add up.
            moveWithTouchControls();


        }


    }

    private void moveWithGyroScope() {

        // Only the y rotation rate is read, with its sign flipped, so the gyroscope only yaws the
        // camera.
        GetComponent<Camera>().transform.Rotate(0, -Input.gyro.rotationRateUnbiased.y * (gyroSpeed * Time.deltaTime), 0);

    }

    private void moveWithArrow() {

        moveCamera(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), arrowSpeed);
    }

    private void moveWithTouchControls() {

        moveCamera(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"), touchSpeed);
    }

    private void moveCamera(float horizontal, float verticle, float moveSpeed) {

        mouseX = horizontal;
        mouseY = -verticle;
        // Example: horizontal 1, speed 100 and deltaTime 0.02 add 2 degrees to rotY this frame.
        rotY += mouseX * moveSpeed * Time.deltaTime;
        rotX += mouseY * moveSpeed * Time.deltaTime;

        // Roll is pinned at zero, so only yaw and pitch build up.
        localRotation = Quaternion.Euler(rotX, rotY, 0.0f);
        transform.rotation = localRotation;


    }

}
