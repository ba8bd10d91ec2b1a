/*
 * Shatters glass when a tagged ball passes through this trigger while moving toward negative z.
 * Balls that hit the goalkeeper are ignored. A sphere cast from ballStartPos toward the ball finds
 * glass pieces. Still-kinematic pieces become dynamic and get half the ball's momentum as an
 * impulse at the hit point. The score is told once per trigger whenever the cast finds anything,
 * even if every piece was already loose.
 */
using UnityEngine;

public class OnGlassHit : MonoBehaviour
{
    public string ballTag;
    public Transform ballStartPos;
    public LayerMask glassMask;


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == ballTag)
        {
            if(other.attachedRigidbody.velocity.z >= 0)
                return;
            
            if (other.GetComponent<ShootBall>() && other.GetComponent<ShootBall>().HittedGoalKeeper)
                return;
            
            Ray ray = new Ray(ballStartPos.position, other.transform.position - ballStartPos.position);
            
            RaycastHit[] hits = Physics.SphereCastAll(ray,0.07f, Mathf.Infinity, glassMask);
            if (hits.Length > 0)
            {
                var momentum = other.attachedRigidbody.velocity * other.attachedRigidbody.mass;
                foreach (var hit in hits)
                {
                    if (hit.rigidbody.isKinematic == false)
                        continue;

                    hit.rigidbody.isKinematic = false;
                    hit.rigidbody.AddForceAtPosition(momentum * 0.5f, hit.point, ForceMode.Impulse);
                }
                FindObjectOfType<ScoreManager>().TargetHit();
            }
        }
    }
}
