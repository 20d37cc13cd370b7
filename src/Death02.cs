/*
 * Loads the 2DClock scene when no camera sees this renderer any more.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Death02 : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        SceneManager.LoadScene("2DClock");
    }
}
