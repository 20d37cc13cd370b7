/*
 * Scores a drop by its type and then removes it.
 */
using UnityEngine;

public class Collector : MonoBehaviour
{
    public Drop.Type type;
    public int scoreValue;

    public void Collect(Drop drop)
    {
        // Urine scores scoreValue and poop scores twice that (5 gives 10); any other type scores
        // nothing but is still destroyed.
        if(drop.type == Drop.Type.urine)
        {
            UIManager.Instance.UpdateScore(scoreValue);
        }
        else if(drop.type == Drop.Type.poop)
        {
            UIManager.Instance.UpdateScore(scoreValue * 2);
        }

        drop.DestroyDrop();
    }
}
