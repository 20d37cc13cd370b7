/*
 * Drives a Rewired-controlled Rigidbody2D avatar. Awake shrinks and disables it. SetNumDevice
 * binds a controller, enables the component and scales it in, and only then does Update read
 * input. Input accelerates the body. TakeCable grabs a nearby tube end by pointing that end's
 * FixedJoint2D at the player, or releases it, snapping it to a free connector when one is near.
 * While no button is pressed, CheckFocus highlights the grabbable end or free connector in reach.
 * Dash scales acceleration along a curve, and collision sounds use the speed from the last physics
 * step.
 */
using Jalrevia;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class Player : MonoBehaviour
{
    [Header("---Audio---")]
    [SerializeField] Jalrevia.AudioEvent grabAudio;
    [SerializeField] Jalrevia.AudioEvent pipeConnectAudio;
    [SerializeField] Jalrevia.AudioEvent dashAudio;
    [SerializeField] Jalrevia.AudioEvent playerJoinAudio;
    [SerializeField] Jalrevia.AudioEvent collisionAudio;
    [SerializeField] int moveSpeed;
    [SerializeField] bool _isPrintVelocity;

    Rigidbody2D rb2d;
    Rigidbody2D carriedRb2d;

    Vector3 _localScaleStart = new Vector3();
    [Header("--- Scale Emergence ---")]
    [SerializeField] float _timeScaleEmergence = 1f;

    [Header("--- Dash ---")]
    [SerializeField] AnimationCurve dashCurve;
    bool isDashing = false;
    /// <summary>
    /// Multiplies acceleration in Move. It is 1 at rest and is driven along dashCurve by
    /// DashCoroutine.
    /// </summary>
    float dashMultiplier = 1f;

	[SerializeField] AnimationCurve _curveScale;

	[SerializeField] float _minVelocitySoundMove = 5;
    [SerializeField] float _maxVelocitySoundMove = 16;
	[SerializeField] float _maxVolumeMove = 1;
	[SerializeField] float _minVelocitySoundCollision = 8;
    [SerializeField] float _maxVelocitySoundCollision = 16;
	[SerializeField] float _maxVolumeCollision = 1;
	/// <summary>
	/// Speed measured in FixedUpdate before the physics step. OnCollisionEnter2D uses it to get the
	/// approach speed rather than the speed after the impact response.
	/// </summary>
	float _previousMagnitude;
	[Header("--- Sound Move ---")]
    [SerializeField] AudioSource _soundMove;
    [Header("--- Sound Collision ---")]
    [SerializeField] AudioSource _soundCollision;
    [Header("--- Sound Other ---")]
    [SerializeField] AudioSource _soundDash;
    [SerializeField] AudioSource _soundConnector;
    [SerializeField] AudioSource _soundTube;
    

    Rewired.Player _controller;
    int _numDevice;
    bool _canControl;

    Connector _connectorFocus;
    TubeEnd _tubeEndFocus;

    public Rewired.Player Controller => _controller;

    void Awake() {
        rb2d = GetComponent<Rigidbody2D>();
        // Disabled until SetNumDevice runs, because _controller is null before then and Update
        // reads it.
        enabled = false;
        _localScaleStart = transform.localScale;
        // Near-zero starting scale. ScaleDisplayPlayer grows it back to the stored
        // _localScaleStart.
        transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
    }

    public void SetNumDevice(int numDevice) {
        playerJoinAudio.Post(gameObject);
        _controller = ReInput.players.GetPlayer(numDevice);
        enabled = true;
        StartCoroutine(ScaleDisplayPlayer());
    }

    IEnumerator ScaleDisplayPlayer() {
        float startTime = Time.time;
        Vector3 baseScale = transform.localScale;
        while (Time.time < startTime + _timeScaleEmergence)
        {
            yield return null;
            // Progress runs from 0 to 1 over _timeScaleEmergence seconds, for example 0.5 s of 1 s
            // gives 0.5, and is then fed through _curveScale. LerpUnclamped lets curve values
            // above 1 overshoot the final scale.
            float evalScale = Mathf.Clamp01((Time.time-startTime) / _timeScaleEmergence);
            transform.localScale = Vector3.LerpUnclamped(baseScale, _localScaleStart, _curveScale.Evaluate(evalScale));
        }
        // Control begins only after the emergence animation has ended.
        _canControl = true;
    }

    void Update() {
		if (!_canControl) return;
		Move();
        // On the press frame the grab or release replaces CheckFocus, so focus is only refreshed
        // on frames without a press.
        if (_controller.GetButtonDown("TakeCable")) {
            Interact();
        }
        else {
            CheckFocus();
        }
        if (_controller.GetButtonDown("Dash")) {
            Dash();
        }
	}

	void FixedUpdate() {
		float currentMagnitude = rb2d.velocity.magnitude;
		if (_isPrintVelocity) print(currentMagnitude);
		_previousMagnitude = currentMagnitude;
	}

	void OnCollisionEnter2D(Collision2D collision) {
        // Drops and tube parts make no collision sound. Anything else makes one if the approach
        // speed is at least _minVelocitySoundCollision (8 by default).
        if (!collision.gameObject.CompareTag("Drop") && !collision.gameObject.CompareTag("TubeSection") && !collision.gameObject.CompareTag("TubeEnd"))
        {
			if (_previousMagnitude < _minVelocitySoundCollision) return;
			collisionAudio.Post(this.gameObject);
        }
	}

    void ManageSoundMove() {
        float movementMagnitude = rb2d.velocity.magnitude;
        // Maps speed linearly onto volume. With the defaults 5 and 16, a speed of 10.5 gives (10.5
        // - 5) / 11 = 0.5, times _maxVolumeMove. Below 5 it is silent, and above 16 it is capped.
        _soundMove.volume = Mathf.Clamp01((movementMagnitude - _minVelocitySoundMove) / (_maxVelocitySoundMove - _minVelocitySoundMove)) * _maxVolumeMove;
    }

    void CheckFocus()
    {
        // With empty hands, focus follows the grabbable tube end near the player. While carrying,
        // it follows a free connector near the carried end.
        if (carriedRb2d == null)
        {
            if (SearchTubeEnd() == null)
            {
                if (_tubeEndFocus != null) _tubeEndFocus.Overlay.ManageOverlay(false);
                _tubeEndFocus = null;
            }
            else
            {
                TubeEnd currentTubeEnd = SearchTubeEnd().GetComponent<TubeEnd>();
                // Overlays change only when focus moves to a different object, so an unchanged
                // focus does not call ManageOverlay every frame.
                if (_tubeEndFocus != currentTubeEnd)
                {
                    if (_tubeEndFocus != null) _tubeEndFocus.Overlay.ManageOverlay(false);
                    _tubeEndFocus = currentTubeEnd;
                    _tubeEndFocus.Overlay.ManageOverlay(true);
                }
            }
        }
        else
        {
            Connector currentConnector = SearchConnector();
            if (currentConnector == null)
            {
                if (_connectorFocus != null) _connectorFocus.Overlay.ManageOverlay(false);
                _connectorFocus = null;
            }
            else
            {
                if (_connectorFocus != currentConnector)
                {
                    if (_connectorFocus != null) _connectorFocus.Overlay.ManageOverlay(false);
                    _connectorFocus = currentConnector;
                    _connectorFocus.Overlay.ManageOverlay(true);
                }
            }
        }
    }

    void Move() {
        Vector2 input = new Vector2(_controller.GetAxis("Horizontal"), _controller.GetAxis("Vertical"));
        // Normalizing keeps diagonal input as fast as straight input. Zero input stays zero.
        input = input.normalized;
        // Adds to velocity instead of setting it, so the body keeps momentum and accelerates at
        // moveSpeed times dashMultiplier per second.
        rb2d.velocity += input * Time.deltaTime * moveSpeed * dashMultiplier;
    }

    void Interact() {
        if (carriedRb2d == null) {
            GrabTubeEnd();
        }
        else {
            ReleaseTubeEnd();
        }
    }

    void GrabTubeEnd() {
        carriedRb2d = SearchTubeEnd();

        if (carriedRb2d != null) {
            grabAudio.Post(this.gameObject);
            // An end seated on a connector is static and must become dynamic to follow the joint.
            if (carriedRb2d.bodyType ==  RigidbodyType2D.Static) {
                carriedRb2d.bodyType = RigidbodyType2D.Dynamic;
            }
            // Frees any connector first. The next line then repoints the end's joint from its tube
            // section to the player.
            carriedRb2d.GetComponent<TubeEnd>().DetachFromConnector();
            carriedRb2d.gameObject.GetComponent<FixedJoint2D>().connectedBody = rb2d;
            // Heavier while carrying. ReleaseTubeEnd sets it back to 10.
            rb2d.mass = 15;
            if (_tubeEndFocus !=  null) _tubeEndFocus.Overlay.ManageOverlay(false);
            _tubeEndFocus = null;
        }
    }

    Rigidbody2D SearchTubeEnd() {
        // Looks within 1.5 units of the player on the TubeEnds layer. Only the first hit counts,
        // and it gives null while that end is mid-attach (canBeGrabed false).
        Collider2D[] searching = Physics2D.OverlapCircleAll(transform.position, 1.5f, LayerMask.GetMask("TubeEnds"));
        if (searching.Length != 0)
        {
            if (!searching[0].GetComponent<TubeEnd>().canBeGrabed) return null;
            return searching[0].gameObject.GetComponent<Rigidbody2D>();
        }
        return null;
    }

    void ReleaseTubeEnd() {
        Connector searchConnector = SearchConnector();
        if (searchConnector != null) {
            if (_connectorFocus != null) _connectorFocus.Overlay.ManageOverlay(false);
            _connectorFocus = null;
            // Starts the end's own snapping coroutine. Detach below still resets its joint to its
            // tube section.
            carriedRb2d.GetComponent<TubeEnd>().AttachToConnector(searchConnector);
            pipeConnectAudio.Post(this.gameObject);
        }
        // Runs whether or not a connector was found, so releasing away from a connector simply
        // drops the end.
        carriedRb2d.gameObject.GetComponent<TubeEnd>().Detach();
        rb2d.mass = 10;
        carriedRb2d = null;
    }

    Connector SearchConnector() {
        // Searches around the carried end, not the player, with radius 1.2. CheckFocus and
        // ReleaseTubeEnd call it only while carriedRb2d is set.
        Collider2D[] searching = Physics2D.OverlapCircleAll(carriedRb2d.transform.position, 1.2f, LayerMask.GetMask("Connectors"));
        if (searching.Length != 0)
        {
            // Only the first overlap is tested. If that connector is occupied, the result is null
            // even when a free one is also in range.
            if (!searching[0].GetComponent<Connector>().isConnected)
            {
                return searching[0].GetComponent<Connector>();
            }
        }
        return null;
    }

    void Dash() {
        // A dash cannot restart while one is running, and the sound plays only when a dash
        // actually starts.
        if (!isDashing) {
            StartCoroutine(DashCoroutine());
            dashAudio.Post(this.gameObject);
        }
    }

    IEnumerator DashCoroutine() {
        isDashing = true;
        float elapsedTime = 0f;
        // Length of the dash is the time of the curve's last key. A last key at 0.3 gives a 0.3 s
        // dash.
        float duration = dashCurve.keys[dashCurve.keys.Length - 1].time;
        while (elapsedTime < duration) {
            elapsedTime += Time.deltaTime; 
            // Curve value 0 gives a multiplier of 1 and value 1 gives 2.5, that is, 1 + 1.5 ×
            // curve.
            dashMultiplier = Mathf.LerpUnclamped(1f, 2.5f, dashCurve.Evaluate(elapsedTime));
            yield return null; 
        }
        isDashing = false;
    }
}
