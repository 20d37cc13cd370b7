/*
 * Drives a 2D character. Each frame it sets horizontal velocity from the Horizontal axis, adds
 * extra downward pull and handles jumps on the W key. The same axis value sets the running
 * animation through Player_Animation. Touching an object tagged floor resets the jump counters,
 * and only that makes jumping possible again.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    private Player_Animation playerAnimation;

    public Rigidbody2D _rigidBody;

    [SerializeField] [Range(0, 10)] private int maxHoriz = 5;
    [SerializeField] [Range(0, 5000)] private int jumpForce = 1500;

    public float fallMultiplayer = 2.5f;

    public bool isJumping;

    public int jumpCount;

    public float jumpTimer;

    // Start is called before the first frame update
    void Start()
    {
        playerAnimation = gameObject.GetComponent<Player_Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        _Movement();
        Jump();
    }

    public void _Movement()
    {
        Vector2 vec = _rigidBody.velocity;
        float xAxis = Input.GetAxis("Horizontal");

        // Input within 0.1 of zero counts as standing, so slight stick drift does not start the
        // run animation.
        if (Mathf.Abs(xAxis) < 0.1f)
        {
            playerAnimation.IsRunnig(false);
        }
        else
        {
            playerAnimation.IsRunnig(true);
        }

        // Velocity x is replaced, not added to, so horizontal speed follows input at once; e.g.
        // axis 0.5 times maxHoriz 5 gives 2.5.
        xAxis *= maxHoriz;
        vec.x = xAxis;
        _rigidBody.velocity = vec;
    }

    public void Jump()
    {
        // Uses the 3D Physics.gravity y value; with the default -9.81 and fallMultiplayer 2.5 this
        // adds about -14.7 to velocity per second.
        _rigidBody.velocity += Vector2.up * Physics.gravity.y * (fallMultiplayer - 1) * Time.deltaTime;

        // After two jumps isJumping is set, so a further press matches neither branch until a
        // floor contact.
        if (jumpCount >= 2)
        {
            isJumping = true;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            if(!isJumping)
            {
                _rigidBody.AddForce(Vector2.up * jumpForce);
                jumpCount += 1;
                jumpTimer += Time.deltaTime;
                // Unparenting lets the jump leave a moving platform.
                transform.SetParent(null);
            }
            else if(isJumping && jumpCount < 2)
            {
                // Zeroing velocity first makes this jump the same height whatever the current fall
                // speed.
                _rigidBody.velocity = new Vector2(0f, 0f);
                _rigidBody.AddForce(Vector2.up * 0f);
                _rigidBody.AddForce(Vector2.up * (jumpForce));
                jumpCount += 1;
                jumpTimer += Time.deltaTime;
                transform.SetParent(null);
            }
            
            

        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "floor")
        {
            isJumping = false;
            jumpCount = 0;
            jumpTimer = 0;
        }

    }
}
