using UnityEngine;

public class Explosion : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // The effect removes itself half a second after spawning.
        Destroy(this.gameObject, 0.5f);
    }
}
