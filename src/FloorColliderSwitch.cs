/*
 * Reverses the linked FloorMoving when an object on layer 10 hits this collider, and starts its
 * pause.
 */
using UnityEngine;

public class FloorColliderSwitch : MonoBehaviour
{
    public FloorMoving floorMoving;
    void OnCollisionEnter(Collision collision)
    {
        // The reachedTarget check stops repeated contacts during the pause from flipping the
        // direction back.
        if (collision.gameObject.layer == 10 && !floorMoving.reachedTarget)
        {
            
            floorMoving.direction = !floorMoving.direction;
            floorMoving.reachedTarget = true;
            floorMoving.timer = 0;
        }
    }
}
