/*
 * Calls GameLost on the assigned GameManager when an object on layer 9 hits this object's 3D
 * collider.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour
{
    public GameManager gameManager;

    private void Start()
    {
        // Needs the field assigned in the Inspector first.
        gameManager = gameManager.GetComponent<GameManager>();
    }

    private void OnCollisionEnter(Collision collision)
    {        
        if(collision.gameObject.layer == 9)
        {
            gameManager.GameLost();
        }
    }
}
