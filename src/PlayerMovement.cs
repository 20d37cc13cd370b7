/*
 * A first-person 3D controller that runs only while GameManager reports no pause. It moves the
 * body from axis input, jumps on Space when a short downward ray finds ground, turns the body from
 * mouse X and pitches a camera pivot from mouse Y. The pitch is kept in its own field and clamped,
 * not read back from the transform.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Transform _CameraBase;
    private GameManager gameManager;

    
    public GameObject gameManagerObj;
    public Rigidbody rigidBody;

    public float playerSpeed = 13f;
    public float rotationSpeed = 65f;
    float sprintSpeed = 1.7f;
    float jumpForce = 30f;
    public float fallMultiplayer = 3f;

    float _CameraAngel;

    // Start is called before the first frame update
    void Start()
    {
        // _CameraAngel is still 0 here, so the pivot starts level.
        Vector3 ang = Vector3.right * _CameraAngel;
        _CameraBase.localRotation = Quaternion.identity;
        _CameraBase.localRotation = Quaternion.Euler(ang);
        gameManager = gameManagerObj.GetComponent<GameManager>();
        rigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!gameManager.gamePaused)
        {
            _Move();
            _Rotate();
        }
    }

    void _Move()
    {
        float xAxis = Input.GetAxis("Horizontal");
        float zAxis = Input.GetAxis("Vertical");


        // Adds (fallMultiplayer - 1) of extra gravity each frame; with 3 and the default -9.81
        // that is about -19.6 per second on top of normal gravity.
        rigidBody.velocity += Vector3.up * Physics.gravity.y * (fallMultiplayer - 1) * Time.deltaTime;

        // The ray starts 0.1 above the pivot and reaches 0.3, so it only hits ground within 0.2
        // below the pivot.
        if (Input.GetKeyDown(KeyCode.Space)  && Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z), Vector3.down, 0.3f))
        {
            // Leaves any platform parent before the jump.
            transform.SetParent(null);
            // The impulse uses the fixed physics step, not the frame time, so the jump is the same at
            // any frame rate.
            rigidBody.AddForce(Vector3.up * jumpForce * 100 * Time.fixedDeltaTime, ForceMode.Impulse);

        }

        

            

        // Translate works in local space, so input follows the body's facing, and Left Shift
        // scales only forward and back movement, by 1.7.
        transform.Translate(new Vector3(xAxis, 0, Input.GetKey(KeyCode.LeftShift) ? zAxis * sprintSpeed : zAxis) * playerSpeed * Time.deltaTime);
    }

    void _Rotate()
    {
        float x_mouse = Input.GetAxis("Mouse X");
        float y_mouse = Input.GetAxis("Mouse Y");

        transform.Rotate(Vector3.up * x_mouse * rotationSpeed * Time.deltaTime);
        _CameraAngel += y_mouse * rotationSpeed * Time.deltaTime;
        // Limits the pitch to between -40 and 85 degrees about the local x axis.
        _CameraAngel = Mathf.Clamp(_CameraAngel, -40, 85);
        Vector3 vec = Vector3.right * _CameraAngel;
        _CameraBase.localRotation = Quaternion.Euler(vec);
    }
}
