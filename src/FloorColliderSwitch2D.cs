/*
 * Reverses the linked FloorMoving2D when an object on layer 8 enters this trigger, and starts its
 * pause.
 */
using UnityEngine;

public class FloorColliderSwitch2D : MonoBehaviour
{
    public FloorMoving2D floorMoving;
    void OnTriggerEnter2D(Collider2D collision)
    {
        // The reachedTarget check stops repeated entries during the pause from flipping the
        // direction back.
        if (collision.gameObject.layer == 8 && !floorMoving.reachedTarget)
        {
            Debug.Log("Collision Enter");
            floorMoving.direction = !floorMoving.direction;
            floorMoving.reachedTarget = true;
            floorMoving.timer = 0;
        }
    }
}
