/*
 * Destroys any Car-tagged object that enters this trigger volume.
 */
using UnityEngine;

public class KillBox : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Car")
        {
            Destroy(collider.gameObject);
        }
    }
}
