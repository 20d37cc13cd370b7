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
        // The speed is the height left below maxDistance, so the orb slows as it nears y = 5.
        float distance = maxDistance - transform.position.y;
        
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
            if(timer >= looptime)
            {
                direction = !direction;
                timer = 0;
            }
        }
    }
}
