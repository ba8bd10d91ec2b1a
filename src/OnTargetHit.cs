/*
 * When a ball enters this trigger and has not hit a target yet, it adds a hit in ScoreManager,
 * marks the ball, triggers the Active animation, spawns shootParticle and destroys this target
 * after half a second.
 */
using UnityEngine;

public class OnTargetHit : MonoBehaviour
{
    private Animator _animator;
    public string targetActive = "Active";
    public string ballTag = "Ball";
    public BallCreator ballCreator;
    public GameObject shootParticle;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
    }
    void OnTriggerEnter(Collider other)
    {
        
        var shootBall = other.GetComponent<ShootBall>();
        if (shootBall != null  && !shootBall.HittedTarget) {
            GameObject.Find("ScoreManager").GetComponent<ScoreManager>().TargetHit();
            shootBall.HittedTarget = true;
            _animator.SetTrigger(targetActive);
            Instantiate(shootParticle, transform.position, Quaternion.identity);
            Destroy(gameObject, 0.5f);
        }
    }
}
