/*
 * Tube section that tears the whole tube down when its joint breaks and can remove itself after a
 * short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Joint : MonoBehaviour
{
    public TubeGenerator generator;

    /// <summary>
    /// Unity calls this when a Joint2D on this object breaks under force.
    /// </summary>
    private void OnJointBreak2D(Joint2D joint)
    {
        Debug.LogWarning("BREAK !");
        generator.DestroyTube();
    }

    public void DestroySection()
    {
        // Becoming a trigger first lets drops and parts pass through while the section waits to be
        // removed.
        GetComponent<BoxCollider2D>().isTrigger = true;

        StartCoroutine(DestroyCoroutine());
    }

    IEnumerator DestroyCoroutine()
    {
        // Random 1 to 2 seconds, so sibling sections disappear staggered.
        yield return new WaitForSeconds(Random.Range(1f, 2f));
        Destroy(gameObject);
    }
}
