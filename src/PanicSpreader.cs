/*
 * Grows a trigger sphere by growthRate units per second until its radius passes 100, and marks
 * each Person-tagged collider it reaches as panicked.
 */
using UnityEngine;

public class PanicSpreader : MonoBehaviour
{
    public SphereCollider panicSphere;
    public float growthRate = 1;

	// Update is called once per frame
	void Update ()
    {
        if (panicSphere.radius < 100)
            panicSphere.radius += Time.deltaTime * growthRate;
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Person")
        {
            collider.GetComponentInParent<Person>().panicked = true;
        }
    }
}
