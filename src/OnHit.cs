/*
 * Turns a character into a ragdoll on its first collision with an object whose name contains
 * "ball" (case-sensitive). After 0.05 seconds, each bone that has a collider becomes dynamic. It
 * gets the set mass and a push of force scaled by a random factor from 0 to 1. The root stops
 * animating and colliding, then is destroyed two seconds later. Its parent is then sent
 * instantiateNew.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnHit : MonoBehaviour {


    public Rigidbody[] boneRig;
    private bool hit;
    public Vector3 force = Vector3.one;
    public float mass = 1;

    [ContextMenu("Execute")]
    void Exec()
    {
        // Editor menu helper. GetComponentsInChildren also returns this object's own Rigidbody.
        boneRig = gameObject.GetComponentsInChildren<Rigidbody>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Contains("ball") && !hit)
        {
            StartCoroutine(hitByTheBall());
            hit = true;
        }
    }

    IEnumerator hitByTheBall()
    {
        yield return new WaitForSeconds(0.05f);

        for (int i = 0; i < boneRig.Length; i++)
        {
            if (boneRig[i].GetComponent<Collider>())
            {
                boneRig[i].GetComponent<Collider>().enabled = true;
                boneRig[i].isKinematic = false;
                boneRig[i].mass = mass;
                if (force.magnitude > 0)
                {
                    boneRig[i].AddForce(force * Random.value);
                }
            }
        }
        GetComponent<Animator>().enabled = false;
        GetComponent<Collider>().enabled = false;
        Destroy(GetComponent("BotControlScript"));
        // Runs after the bone loop, so the root body ends kinematic even if it was in boneRig.
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().useGravity = false;

        Destroy(gameObject, 2);

    }

    void OnDestroy()
    {
        transform.parent.SendMessage("instantiateNew");
    }

}
