/*
 * Shows an objective image and sets GameManager.gamePaused when a layer-9 object hits this 3D
 * collider. ResumeGame hides the image, hides and locks the cursor and clears the pause flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveGuid : MonoBehaviour
{
    public GameManager gameManager;
    public Image objectiveImage;


    private void Start()
    {
        gameManager = gameManager.GetComponent<GameManager>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collision Enter");
        // Checking gamePaused stops a second contact from pausing again while the image is already
        // shown.
        if (collision.gameObject.layer == 9 && !gameManager.gamePaused)
        {
            Debug.Log("Image Turend On");
            PauseGame();
            objectiveImage.gameObject.SetActive(true);
        }
    }

    public void PauseGame()
    {
        // The cursor is freed so the image's UI can be clicked.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        gameManager.gamePaused = true;
    }

    public void ResumeGame()
    {

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        gameManager.gamePaused = false;
        objectiveImage.gameObject.SetActive(false);
    }

}
