using UnityEngine;

public class ExplsnAnim : MonoBehaviour
{
    public Animation anim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// This plays Explosion on every new contact with an object tagged floor.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "floor")
        {
            anim.Play("Explosion");
        }
    }
}
