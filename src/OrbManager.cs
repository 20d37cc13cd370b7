/*
 * Tracks two orbs. An ObtainedOrb call with 1 or 2 shows that orb's pickup marker and slot and
 * increments the count. The second call also starts a two-second delay, after which Update loads
 * build-index scene 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OrbManager : MonoBehaviour
{
    public GameObject[] Orbs;

    public GameManager gameManager;

    public GameObject pickedUp1;
    public GameObject pickedUp2;
    public int orbsCollected;
    float timer;
    bool timerRunning;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = gameManager.GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // timer runs from the start, but it only matters once timerRunning is set, and ObtainedOrb
        // zeroes it so the delay counts from the pickup.
        if (timer >= 2f && timerRunning)
        {
            _LoadScene();
        }
        
    }

    public void ObtainedOrb(int orbNumber)
    {
        
        // Numbers other than 1 or 2 change nothing, and Orbs needs at least two elements.
        if (orbNumber == 1)
        {
            pickedUp1.SetActive(true);
            Orbs[0].SetActive(true);
            orbsCollected += 1;
            timer = 0;
        }
        
        if(orbNumber == 2)
        {
            pickedUp2.SetActive(true);
            Orbs[1].SetActive(true);
            orbsCollected += 1;
            timer = 0;
            timerRunning = true;
        }
    }

    void _LoadScene()
    {
        SceneManager.LoadScene(2);
    }

}
