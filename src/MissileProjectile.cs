using UnityEngine;

public class MissileProjectile : MonoBehaviour
{
    [SerializeField] [Range(0, 10)] private float Timer = 5;

    public GameObject missile;
    public Transform originPoint;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        TicToc();
        // Timer counts down and resets to 5, so after the first drop a missile spawns every 4 s.
        // The Inspector value only sets the first delay, which is Timer minus 1.
        if (Timer <=1 )
        {
            Drop();
            Timer = 5;
        }
        
    }

    void Drop()
    {
        Instantiate(missile, originPoint.position, Quaternion.identity);
    }

    void TicToc()
    {
        Timer -= Time.deltaTime;
    }

    
}
