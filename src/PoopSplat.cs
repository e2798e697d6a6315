/*
 * A splat that shows a random quarter of its texture (offsets of 0 or 0.5 on each axis) and
 * ragdolls any Person entering its trigger, scoring "Slip!" if not already ragdolled.
 */
using UnityEngine;

public class PoopSplat : MonoBehaviour {
	public Renderer render;
	
	void Awake () {
		render.material.mainTextureOffset = new Vector2(0.5f * Random.Range(0, 2), 0.5f * Random.Range(0, 2));
	}

	void OnTriggerEnter(Collider collider) {
		if(collider.tag == "Person") {
			if(!collider.GetComponentInParent<Person>().isRagDoll) {
				Manager.CreateScore("Slip!", 25, collider.gameObject.transform.position, 0);
			}
			collider.GetComponentInParent<Person>().SetRagdollState(false);
		}
	}
}
