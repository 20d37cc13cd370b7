/*
 * Marks a tube connection point by its direction and a collider that can let things pass or block
 * them.
 */
using Jalrevia;
using UnityEngine;

public class Connector: MonoBehaviour
{
    public Transform attachPoint;
    [HideInInspector] public Vector2 direction;

    BoxCollider2D collider;

    [HideInInspector] public bool isConnected = false;

    private OverlayInteraction _overlayInteraction;
    public OverlayInteraction Overlay => _overlayInteraction;

    private void Awake()
    {
        collider = GetComponent<BoxCollider2D>();
        // Unit vector pointing from the attach point toward this connector, fixed once at Awake;
        // moving either afterwards does not update it.
        direction = (transform.position - attachPoint.position).normalized;
        _overlayInteraction = GetComponent<OverlayInteraction>();
    }

    private void Update()
    {
    }

    public void Open()
    {
        // As a trigger the collider reports overlaps without blocking; Close restores solid
        // collisions.
        collider.isTrigger = true;
    }

    public void Close()
    {
        collider.isTrigger = false;
    }

}
