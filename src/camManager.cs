/*
 * Scrolls this object rightward from Cam's x at camSpeed, and the speed rises over time.
 */
using UnityEngine;

public class camManager : MonoBehaviour
{
    public Transform Cam;

    [SerializeField] [Range(0, 10)] private float camSpeed = 2;
    [SerializeField] [Range(0, 10)] private float countDown;

    private void Update()
    {
        // x is Cam's x plus camSpeed times the frame time, and y and z stay fixed at 0 and -10.
        transform.position = new Vector3(Cam.position.x + 1 * Time.deltaTime * camSpeed, 0, -10);
        Counter();

        // countDown passes 10 after about ten seconds, so the speed steps up by 0.5 roughly every
        // ten seconds.
        if(countDown > 10)
        {
            camSpeed += 0.5f;
            countDown = 0;
        }
    }

    void Counter()
    {
        countDown += 1 * Time.deltaTime;
    }
}
