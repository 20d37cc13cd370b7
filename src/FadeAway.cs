/*
 * Waits three seconds, then fades the assigned Text from its current colour to transparent over
 * three more seconds. Update starts the coroutine once and disables itself; the coroutine keeps
 * running after that, because disabling a component does not stop its coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class FadeAway : MonoBehaviour
{
    public Text text;
    float fadeOutTime = 3f;
    float timer;

    private void Start()
    {
        GetComponent<Text>();
        timer = 0;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if(timer >= fadeOutTime)
        {
            FadeOut();
            enabled = false;
        }
    }

    public void FadeOut()
    {
        StartCoroutine(FadeOutRoutine());
    }

    IEnumerator FadeOutRoutine()
    {
        Color originalColor = text.color;

        for (float t = 0.01f; t < fadeOutTime; t += Time.deltaTime)
        {
            // Mathf.Min caps the blend at 1; e.g. at t = 1.5 the text is halfway to Color.clear.
            text.color = Color.Lerp(originalColor, Color.clear, Mathf.Min(1, t/fadeOutTime));
            yield return null;
        }
    }
}
