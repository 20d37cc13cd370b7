using UnityEngine;

public class OrbLavitation : MonoBehaviour
{
    float maxDistance = 5f;
    float looptime = 1.5f;
    float timer;
    bool direction;
    

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // The speed scales with world height. At y = 2 the orb rises at 7 units/s, so higher orbs
        // move faster.
        float distance = transform.position.y + maxDistance ;
        
        if(!direction)
        {
            transform.Translate(0f, distance * Time.deltaTime, 0f);
            if (timer >= looptime)
            {
                direction = !direction;
                timer = 0;
            }
        }

        // The downward step uses y - 5, which is negative only while y is below 5.
        distance = transform.position.y - maxDistance;

        if(direction)
        {
            transform.Translate(0f, distance * Time.deltaTime, 0f);
            if(timer <= looptime)
            {
                direction = !direction;
                timer = 0;
            }
        }
    }
}
