/*
 * Controls one end of a generated tube. It holds every rigidbody of the tube, as filled in by
 * TubeGenerator, plus the neighbouring section its joint falls back to. AttachToConnector makes
 * the end kinematic and, each frame, steers it by velocity onto the connector's attach point and
 * direction. It then makes the end static and grabbable again, plays particles and opens the
 * connector. DetachFromConnector undoes the connector link, and DestroyTube detaches and schedules
 * destruction of every piece.
 */
using Jalrevia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TubeEnd : MonoBehaviour
{
    [SerializeField] Jalrevia.AudioEvent pipeDisconnectAudio;
    
    [SerializeField] Transform directionTransform;
    /// <summary>
    /// Adjacent tube section. Detach and DetachFromConnector repoint the FixedJoint2D here when the
    /// player lets go.
    /// </summary>
    [HideInInspector] public Rigidbody2D connectSection;
    [HideInInspector] public List<Rigidbody2D> rb2dList = new List<Rigidbody2D>();
    Rigidbody2D rb2d;
    Vector2 direction;
    Connector attachedConnector;
    OverlayInteraction _overlayInteraction;
    /// <summary>
    /// False while AttachCoroutine runs, so Player.SearchTubeEnd refuses to hand out an end that is
    /// mid-snap.
    /// </summary>
    [HideInInspector] public bool canBeGrabed = true;

    [SerializeField] ParticleSystem _particleConnection;

    public OverlayInteraction Overlay => _overlayInteraction;

	void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
		_overlayInteraction = GetComponent<OverlayInteraction>();
    }

    public void AddRigidbody(Rigidbody2D rb)
    {
        rb2dList.Add(rb);
    }

	public void SeeThrough(bool see)
	{
        foreach(Rigidbody2D currentRigibody in rb2dList)
        {
            // Only pieces tagged TubeSection are hidden. Ends stay visible.
            if (currentRigibody.gameObject.CompareTag("TubeSection"))
            {
                currentRigibody.gameObject.GetComponent<MeshRenderer>().enabled = !see;
            }
        }
    }

    public void AttachToConnector(Connector connector)
    {
        // Disabled until AttachCoroutine finishes seating the end and turns it back on.
        GetComponent<BoxCollider2D>().enabled = false;
        SeeThrough(true);
        connector.isConnected = true;
        rb2d.bodyType = RigidbodyType2D.Kinematic;
        canBeGrabed = false;
        attachedConnector = connector;
        StartCoroutine(AttachCoroutine(connector));
    }

    IEnumerator AttachCoroutine(Connector connector) {
        Vector2 targetPosition = connector.attachPoint.position;
        Vector2 targetOrientation = connector.direction;
        
        bool closeEnough = false;
        bool rotateEnough = false;

        while (!closeEnough || !rotateEnough) {
            Vector2 direction = targetPosition - (Vector2)transform.position;
            // Speed factor is five times the distance, clamped to 0.2–100. At 0.1 units away this
            // gives 0.5, so velocity = direction × deltaTime × 50 × 0.5.
            float distance = Mathf.Clamp(direction.magnitude * 5, 0.2f, 100f);
            // Within 0.02 units the position counts as reached and motion stops.
            if (direction.magnitude > 0.02f) {
                rb2d.velocity = direction.normalized * Time.deltaTime * 50 * distance;
            }
            else {
                rb2d.velocity = Vector2.zero;
                closeEnough = true;
            }

            this.direction = (directionTransform.position - transform.position).normalized;

            // Turns against the signed angle at 10 degrees per second per degree, so 20° off gives
            // -200 °/s. Within ±2° rotation stops and counts as aligned.
            float angle = Vector2.SignedAngle(targetOrientation, this.direction);

            if (angle > 2f) {
                rb2d.angularVelocity = -10 * angle;
            } else if (angle < -2f) {
                rb2d.angularVelocity = -10 * angle;
            }
            else {
                rb2d.angularVelocity = 0;
                rotateEnough = true;
            }

            yield return null;
        }

        GetComponent<BoxCollider2D>().enabled = true;
        // Static once seated, so it stays fixed until GrabTubeEnd makes it dynamic again.
        rb2d.bodyType = RigidbodyType2D.Static;
        canBeGrabed = true;

		if (_particleConnection != null) _particleConnection.Play();

		connector.Open();
    }

    public void Detach() {
        GetComponent<FixedJoint2D>().connectedBody = connectSection;
    }

    public void DetachFromConnector() {
        GetComponent<FixedJoint2D>().connectedBody = connectSection;

        rb2d.bodyType = RigidbodyType2D.Dynamic;
        // Only an end that was attached plays the disconnect sound and frees and closes its
        // connector. A second call just resets the joint and body type.
        if (attachedConnector != null) {
            pipeDisconnectAudio.Post(this.gameObject);
            attachedConnector.isConnected = false;
            attachedConnector.Close();
            attachedConnector = null;
        }
    }

    public void DestroyTube()
    {
        foreach (Rigidbody2D rb in rb2dList)
        {
            // Ends are detached from their connectors before destruction. Every other piece goes
            // through its Joint component's DestroySection.
            if (rb.GetComponent<TubeEnd>() != null)
            {
                rb.GetComponent<TubeEnd>().DetachFromConnector();
                rb.GetComponent<TubeEnd>().DestroySection();
            }
            else
            {
                rb.GetComponent<Joint>().DestroySection();
            }
        }
    }

    public void DestroySection()
    {
        StartCoroutine(DestroyCoroutine());
    }

    IEnumerator DestroyCoroutine()
    {
        // Each piece waits a random 1–2 s, so the tube falls apart piece by piece.
        yield return new WaitForSeconds(Random.Range(1f, 2f));
        Destroy(this.gameObject);
    }
}
