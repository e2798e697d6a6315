/*
 * Flies a rigidbody straight at a target and removes itself on arrival; a hit from a Poop-tagged
 * collider turns it into a falling ragdoll.
 */
using UnityEngine;

public class Bird : MonoBehaviour
{
    public Transform target;
	public float speed = 3;
    public bool isRagDoll;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Velocity is overwritten every frame, so steering stops only once isRagDoll is set or no
        // target remains.
        if (!isRagDoll && target != null)
        {
            rigidbody.velocity = (target.position - transform.position).normalized * speed;

            if (Vector3.Distance(target.position, transform.position) < 1)
            {
                Destroy(this.gameObject);
            }
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision)
        {
            if (contact.otherCollider.tag == "Poop")
            {
                // Setting isRagDoll ends the steering in Update, leaving gravity and the small
                // downward push to move the bird.
                isRagDoll = true;
                rigidbody.useGravity = true;
                rigidbody.AddForce(Vector3.down);
            }
        }
    }
}
