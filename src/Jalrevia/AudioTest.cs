/*
 * Keys 1, 2 and 3 post the first three audio events on this object.
 */
using UnityEngine;

namespace Jalrevia
{
    public class AudioTest : MonoBehaviour
    {
        public AudioEvent[] audioEvents;

        private void Update()
        {
            // Indexes 0 to 2 are read directly, so the array needs at least three entries.
            if (Input.GetKeyDown(KeyCode.Alpha1))
                audioEvents[0].Post(gameObject);

            if (Input.GetKeyDown(KeyCode.Alpha2))
                audioEvents[1].Post(gameObject);

            if (Input.GetKeyDown(KeyCode.Alpha3))
                audioEvents[2].Post(gameObject);
        }
    }
}
