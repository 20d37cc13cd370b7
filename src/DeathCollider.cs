/*
 * Loads the 2DClock scene when an object on layer 9 enters this 2D trigger collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 9)
        {
            SceneManager.LoadScene("2DClock");
        }
    }
}
