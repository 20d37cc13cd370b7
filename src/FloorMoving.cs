/*
 * Moves a platform back and forth between two Transforms and carries a layer-9 object by parenting
 * the player to it. The switch scripts flip direction, set reachedTarget and zero timer, and
 * Update ends the pause once timer reaches pauseTime.
 */
using UnityEngine;

public class FloorMoving : MonoBehaviour
{
    public Transform startPosition;
    public Transform endPosition;
    public bool direction = true;
    public float platformSpeed = 1f;
    private float pauseTime = 1.5f;

    public bool reachedTarget;
    public float timer;

    public GameObject player;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // The pause lasts 1.5 s, counted from the reversal.
        if (reachedTarget && timer >= pauseTime)
        {
            reachedTarget = false;
        }

        if (direction && !reachedTarget)
        {
            // Lerp covers a fixed share of the remaining gap each frame, so the platform slows
            // near the target; e.g. speed 1 at 0.02 s covers 2%.
            transform.position = Vector3.Lerp(transform.position, endPosition.transform.position, platformSpeed * Time.deltaTime);
        }

        if (!direction && !reachedTarget)
        {
            transform.position = Vector3.Lerp(transform.position, startPosition.transform.position, platformSpeed * Time.deltaTime);
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.layer == 9)
        {
            Debug.Log("Collision parant done");
            // The assigned player is parented, not the colliding object, so it rides along.
            player.transform.SetParent(transform);
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 9 )
        {
            player.transform.SetParent(null);
        }
    }
}
