/*
 * Spawns drops forever in waves, one wave type picked at random per cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropGenerator : MonoBehaviour
{
    public GameObject dropToSpawn;
    
    void Start()
    {
        StartCoroutine(SpawnDrop());
    }

    IEnumerator SpawnDrop()
    {
        while(true)
        {
            // The integer overload excludes the upper bound, so value is 0, 1 or 2 with equal
            // chance and exactly one branch runs.
            var value = Random.Range(0, 3);

            if (value == 0)
            {
                // Each wave spawns 60 drops at 0.2 s apart, about 12 seconds of flow, all from
                // this object's position.
                for (int i = 0; i < 60; i++)
                {
                    // SetType is called right after Instantiate, so Drop.Awake has already run and
                    // counted the drop before its type is set.
                    Instantiate(dropToSpawn, transform.position, Quaternion.identity).GetComponent<Drop>().SetType(Drop.Type.water);
                    yield return new WaitForSeconds(0.2f);
                }
            }

            else if (value == 1)
            {
                for (int i = 0; i < 60; i++)
                {
                    Instantiate(dropToSpawn, transform.position, Quaternion.identity).GetComponent<Drop>().SetType(Drop.Type.alcool);
                    yield return new WaitForSeconds(0.2f);
                }
            }

            else if (value == 2)
            {
                for (int i = 0; i < 60; i++)
                {
                    Instantiate(dropToSpawn, transform.position, Quaternion.identity).GetComponent<Drop>().SetType(Drop.Type.food);
                    yield return new WaitForSeconds(0.2f);
                }
            }

            // The pause comes after each wave, making a full cycle about 12 + 30 = 42 seconds.
            yield return new WaitForSeconds(30f);
        }
    }
}
