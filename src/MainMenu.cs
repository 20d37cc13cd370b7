/*
 * Menu button handlers that load build-index scene 1 or 2 or quit, after the cursor is freed and
 * shown on start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void _StartButton()
    {
        SceneManager.LoadScene(1);
    }

    public void _Tutorial()
    {
        SceneManager.LoadScene(2);
    }

    public void _ExitButton()
    {
        // Application.Quit has no effect in the Editor.
        Application.Quit();
    }
}
