/*
 * Plays a randomly chosen clip from hits through AudioManager when PlaySound is passed an object
 * that has a ShootBall.
 */
using UnityEngine;

public class GoalKeeperHit : MonoBehaviour
{
    public AudioClip[] hits;

    public void PlaySound(GameObject other)
    {
        var shootBall = other.GetComponent<ShootBall>();
        if (shootBall != null)
            Singleton<AudioManager>.Instance.Play(hits[Random.Range(0, hits.Length)]);
    }
}
