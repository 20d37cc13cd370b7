/*
 * Activates the assigned object when a layer-9 object enters this 3D trigger.
 */
using UnityEngine;

public class YouCanMove : MonoBehaviour
{
    public GameObject youCanMove;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            youCanMove.SetActive(true);
        }
    }
}
