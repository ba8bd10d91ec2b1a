/*
 * Turns one ball into a single-use kick. With swipeControls off, a mouse press fires Kick(Vector2)
 * at once; with it on, Update starts aiming when a held press lands on ballAreaMask, draws a line
 * from the ball to the pointer, and LateUpdate fires Kick() on release. Once _kicked is set, both
 * update methods return early, so the ball takes no more input. Each kick reports to ScoreManager,
 * plays the kick clip, destroys this ball after destroyAfter seconds and asks ballCreator for the
 * next ball.
 */
using UnityEngine;

public class ShootBall : MonoBehaviour
{
    /// <summary>
    /// Set by OnTargetHit so one ball scores at most one target.
    /// </summary>
    public bool HittedTarget { get; set; }
    public bool HittedGoalKeeper { get; set; }

    public BallCreator ballCreator;
    public float kickForce = 5f;
    public float destroyAfter = 8f;
    public LayerMask kickMask;
    public LayerMask targetMask;
    public LayerMask ballAreaMask;
    
    public GameObject kickEffect;
    public AudioClip kick;
    public AudioClip[] hits;

    public bool swipeControls;
    public LineRenderer lineRenderer;

    private const float KICKDELAY = 0.08f;
    private bool _kicked;
    private float _delay;
    private bool _aiming;
    private bool _pointerOutOfScreen;

    private LayerMask defaultMask;

    private Rigidbody ballRigidbody;
    private float velocityThresholdSquared;

    void Start()
    {
        defaultMask =  LayerMask.NameToLayer("Default");
        if (lineRenderer != null) {
            // The aim line starts hidden with no points until an aim begins.
            lineRenderer.SetVertexCount(0);
            lineRenderer.gameObject.SetActive(false);
        }
        HittedGoalKeeper = false;
        HittedTarget = false;
        ballRigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        //If ball was hit :: stop here
        if (_kicked) return;

        if (!swipeControls)
        {
            //On mouse down :: add force forward
            if (Input.GetMouseButtonDown(0))
            {
                Kick(Input.mousePosition);
            }
        }
        else
        {
            var pointerScreenPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            var pointerScreenPosY = pointerScreenPos.y;
            var pointerScreenPosX = pointerScreenPos.x;
            // A pointer within 3% of any viewport edge cancels the aim and hides the line; for
            // example a viewport x of 0.98 counts as off screen.
            if (pointerScreenPosY < 0.03f || pointerScreenPosY > 0.97f || pointerScreenPosX < 0.03f || pointerScreenPosX > 0.97f)
            {
                _pointerOutOfScreen = true;
                _aiming = false;
                lineRenderer.gameObject.SetActive(false);
            }
            else
            {
                _pointerOutOfScreen = false;
            }
            //On mouse down :: RaycastHit stop and enable lineRenderers
            if (!_aiming && Input.GetMouseButton(0) && !_pointerOutOfScreen)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Aiming begins only when the pressed ray hits the ball area layer; the line's
                // first point is fixed at the ball's position.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, ballAreaMask))
                {
                    _aiming = true;
                    lineRenderer.gameObject.SetActive(true);
                    lineRenderer.SetVertexCount(2);
                    lineRenderer.SetPosition(0, transform.position);
                }
            }
            //set lineRenderer aim point
            if (_aiming && !_pointerOutOfScreen)
            {
                // The line's end follows the pointer projected onto the kick layer.
                lineRenderer.SetPosition(1, ScreenToWorldPos(Input.mousePosition, kickMask));
            }
        }

    }

    void LateUpdate()
    {
        //If ball was hit :: stop here
        if (_kicked)
            return;

        // Kick() runs before _aiming is cleared, because Kick() returns at once when not aiming.
        if (_aiming && Input.GetMouseButtonUp(0) && !_pointerOutOfScreen)
        {
            Kick();
            _aiming = false;
            lineRenderer.gameObject.SetActive(false); 
        }


    }

    Vector3 ScreenToWorldPos(Vector3 pos, LayerMask mask)
    {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(pos);

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
            return hit.point;
        }
        // With no hit the ball's own position is returned, which gives Kick() a zero force.
        return transform.position;
}
    /// Method not static, it's on the ball
    public void Kick()
    {
        if (!_aiming)
        {
            return;
        }

        //Get target position
        var target = ScreenToWorldPos(Input.mousePosition, kickMask);
        // Target height is clamped at 0, so a point hit below the ground is lifted to ground
        // level.
        target.y = target.y < 0 ? 0 : target.y;

        var force = target - transform.position;

        _kicked = true;

        var scoreManager = FindObjectOfType<ScoreManager>();
        if (scoreManager != null) {
            scoreManager.BallKicked();
        }

        // The body must be non-kinematic before AddForce, or the impulse would have no effect.
        ballRigidbody.isKinematic = false;

        // Force is not normalized here, so the impulse grows with distance: a target 4 units away
        // with kickForce 5 gives an impulse of 20.
        var ultimateForce = force * kickForce;
        ballRigidbody.AddForce(ultimateForce, ForceMode.Impulse);
        Singleton<AudioManager>.Instance.Play(kick);

        Destroy(gameObject, destroyAfter);
        ballCreator.CreateBallAfter(0.1f);
    }

    /// Method not static, it's on the ball
    /// Add force towards the pointed position to the Ball, and destroy after a set time
    public void Kick(Vector2 pos)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(pos);

        // If the ray finds nothing on kickMask within 100 units, nothing happens and the ball
        // stays kickable.
        if (Physics.Raycast(ray, out hit, 100f, kickMask))
        {
            _kicked = true;

            var scoreManager = FindObjectOfType<ScoreManager>();
            if (scoreManager != null) {
                scoreManager.BallKicked();
            }

            var force = (hit.point - transform.position);
            GetComponent<Rigidbody>().isKinematic = false;

            // Normalized force applied as an impulse, so click kicks have a fixed strength
            // whatever the distance.
            var ultimateForce = force.normalized * kickForce;

            GetComponent<Rigidbody>().AddForce(ultimateForce, ForceMode.Impulse);
            Singleton<AudioManager>.Instance.Play(kick);
            Destroy(gameObject, destroyAfter);
            ballCreator.CreateBallAfter(0.1f);
        }

    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact with a Player-tagged object plays a hit sound.
        if (!HittedGoalKeeper && collision.gameObject.tag == "Player") {
            HittedGoalKeeper = true;
            Singleton<AudioManager>.Instance.Play(hits[Random.Range(0, hits.Length)]);
        }
    }

    
}
