/*
 * Shuttles this object at constant speed between its start position and a target, turning round on
 * arrival.
 */
using UnityEngine;

public class ShuttleMovement : MonoBehaviour
{

    Vector3 startPos;
    public Transform target;
    public float speed;
    bool moveUp;

    // Start is called before the first frame update
    void Start()
    {
        // The start point is captured once, so the object returns here even if it is moved later.
        startPos = transform.position;
        moveUp = true;
    }

    // Update is called once per frame
    void Update()
    {
        // This is the distance allowed this frame; e.g. speed 4 at 0.02 s moves 0.08 units.
        float time = speed * Time.deltaTime;

        // Vector3 == compares approximately, and MoveTowards lands exactly on its goal, so arrival
        // is detected.
        if (transform.position == target.position)
        {
            moveUp = false;
        }
        else if (transform.position == startPos)
        {
            moveUp = true;
        }

        if (!moveUp)
        {
            transform.position = Vector3.MoveTowards(transform.position, startPos, time);
            return;
        }
        else if (moveUp)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, time);
        }

    }
}
