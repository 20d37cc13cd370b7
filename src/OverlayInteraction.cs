/*
 * Fades an overlay effect in or out by animating the _AlphaEffect float on the first material of
 * each listed renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverlayInteraction : MonoBehaviour
{
    [SerializeField] private Renderer[] _renderers;
    private List<Material> _mats;

    [SerializeField] private float _fadeOverlay = 0.1f;

    Coroutine _coroutine;

    void Awake()
    {
        _mats = new List<Material>();
        foreach (var r in _renderers)
        {
            if (r != null)
            {
                // Renderer.materials gives this renderer its own material copies, so the fade
                // affects this object only.
                _mats.Add(r.materials[0]);
            }
        }
    }

    IEnumerator FadeOverlay(bool show)
    {

        // Starts from the first material's current value so a fade that interrupts another
        // continues smoothly; without the property it starts from the opposite end.
        float startFade = _mats[0].HasProperty("_AlphaEffect") ? _mats[0].GetFloat("_AlphaEffect") : show ? 0 : 1;
        float endFade = show ? 1 : 0;

        float startTime = Time.time;

        // With _fadeOverlay 0.1 the loop runs about 0.1 s, and yielding first means the first
        // update lands on the next frame.
        while (Time.time < startTime + _fadeOverlay)
        {
            yield return null;
            foreach (Material mat in _mats)
            {
                if (mat.HasProperty("_AlphaEffect"))
                {
                    mat.SetFloat("_AlphaEffect",
                    Mathf.Lerp(startFade, endFade, (Time.time - startTime) / _fadeOverlay));
                }
            }
        }

        _coroutine = null;
    }

    public void ManageOverlay(bool show)
    {
        // Returns when no renderers were set, which also keeps FadeOverlay from reading _mats[0]
        // on an empty list.
        if (_mats.Count == 0)
            return;

        // Stops any running fade so two coroutines never write the same property at once.
        if (_coroutine != null)
            StopCoroutine(_coroutine);

        _coroutine = StartCoroutine(FadeOverlay(show));
    }
}
