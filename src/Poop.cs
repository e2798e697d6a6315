/*
 * Controls a falling poop made of several rigidbodies: the player steers it in the air until a
 * collision turns on cinematic mode, which starts a real-time slow-motion hold and then ramps time
 * back to normal. Start builds one splat AudioSource per clip and applies purchased upgrades read
 * from Score.instance.upgrades. FixedUpdate pulls every body down with custom gravity.
 * OnCollisionEnter starts the panic once, plays a splat, scores and ragdolls Person hits and
 * places decals through CreatePoop. Update, CreatePoop and OnCollisionStay share the
 * currentDecalTime cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Poop : MonoBehaviour {
	public bool cinematicMode;
	public float timeScaleFactor = 0.1f;
	public float currentSlowmoTime = 0.0f;
	public float slowmoTime = 1.0f;
	public float speedUp = 1.0f;
	/// <summary>
	/// Ramp value for Time.timeScale after the slow-motion hold; Start seeds it with
	/// timeScaleFactor so the ramp begins from the slowed speed.
	/// </summary>
	private float currentTimeScale = 0.0f;

	public GameObject poopDecal;
	public float airStrength = 1.0f;
	public float groundStrength = 1.0f;
	public float groundSpeed = 2.0f;
	public float jumpStrength = 1.0f;
	public float maxSpeed = 10.0f;
	public float maxVelocityChange = 10.0f;
	public float jumpRayLength = 0.2f;
	public float movement = 1.0f;
	public float gravity;
	/// <summary>
	/// Decal cooldown in scaled seconds; CreatePoop places a decal only while this is at or below
	/// zero.
	/// </summary>
	private float currentDecalTime = 0.0f;
	public float decalTime = 0.1f;
	public Rigidbody[] bodies;
	public float poopOffset;

	public Material cornMat;
	public Renderer poopRenderer;
	public AudioClip[] splatClips;
	public float volume = 0.7f;
	public GameObject poopExplosion;
	public GameObject poopParticle;
	List<AudioSource> sources = new List<AudioSource>();
	void Start() {
		currentTimeScale = timeScaleFactor;
		// Each clip gets its own AudioSource so OnCollisionEnter can play a random one.
		foreach(AudioClip clip in splatClips) {
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.playOnAwake = false;
			source.minDistance = 10;
			source.volume = volume;
			sources.Add(source);
		}
		// Time.timeScale is global and survives scene loads, so it is reset here; fixedDeltaTime
		// stays 0.02 × timeScale so physics steps shrink with time.
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		// CottonCandy halves the custom gravity used in FixedUpdate.
		if(Score.instance.upgrades.Contains("CottonCandy")) {
			gravity /= 2;
		}
		if(Score.instance.upgrades.Contains("Burrito")) {
			transform.localScale = Vector3.one * 1.5f;
		}
		if(Score.instance.upgrades.Contains("Chicken")) {
			airStrength *= 1.5f;
		}
		if(Score.instance.upgrades.Contains("Chicken")) {
			groundStrength *= 1.5f;
		}
		if(Score.instance.upgrades.Contains("Milk")) { 
			decalTime /= 2.0f;
		}
		if(Score.instance.upgrades.Contains("Corn")) {
			poopRenderer.material = cornMat;
		}
		// Burger and Gum change each body's collider material, and the torques set the bodies
		// tumbling.
		foreach(Rigidbody body in bodies) {
			if(Score.instance.upgrades.Contains("Burger")) {
				body.GetComponent<SphereCollider>().material.staticFriction = 0.1f;
			}
			if(Score.instance.upgrades.Contains("Burger")) {
				body.GetComponent<SphereCollider>().material.dynamicFriction = 0.1f;
			}
			if(Score.instance.upgrades.Contains("Gum")) {
				body.GetComponent<SphereCollider>().material.bounciness = 1;
			}

			// Each random axis component lies in [-1, 1] before scaling by 500, and fixed spins
			// about up and right are added.
			body.AddTorque(new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1) * 500.0f);
			body.AddTorque(Vector3.up * 1000.0f);
			body.AddTorque(Vector3.right * 500.0f);
		}
	}

	void Update () {
		if(cinematicMode) {
			// Dividing scaled deltaTime by timeScale gives real time, so slowmoTime is in real
			// seconds: at factor 0.1 a 1/60 s frame adds 0.00167 / 0.1 ≈ 0.0167.
			if(currentSlowmoTime <= slowmoTime) {
				Time.timeScale = timeScaleFactor;
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
				currentSlowmoTime += Time.deltaTime / Time.timeScale;
			} else {
				// Scaled deltaTime makes the ramp speed up as time speeds up; the clamp keeps
				// timeScale within [0, 1].
				currentTimeScale += Time.deltaTime * speedUp;
				currentTimeScale = Mathf.Clamp(currentTimeScale, 0.0f, 1.0f);
				Time.timeScale = currentTimeScale;
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
			}
			Vector3 movement = Vector3.zero;
			movement.x += Input.GetAxis("Horizontal");
			movement.z += Input.GetAxis("Vertical");
			// Only inputs longer than 1 are normalized, so a diagonal is no stronger than one
			// axis.
			if(movement.magnitude > 1) {
				movement.Normalize();
			}
			bool didJump = false;
			//jump
			if(this.movement > 0 && Input.GetKeyDown(KeyCode.Space) && Physics.Raycast(transform.position, Vector3.down, jumpRayLength, ~(1 <<  LayerMask.NameToLayer("Poop")))) {
				didJump = true;
			}

			// The input turns into camera space, pitch included, so forward follows the camera.
			movement = Camera.main.transform.TransformDirection(movement);
			// The field this.movement, not the local vector, is a time budget: ground steering
			// stops after that many seconds in total.
			if(this.movement > 0) {
				this.rigidbody.AddForce(movement * groundStrength);
				this.movement -= Time.deltaTime;
			}
			if(didJump) {
				// VelocityChange adds jumpStrength straight to velocity, whatever the mass.
				this.rigidbody.AddForce(Vector3.up * jumpStrength, ForceMode.VelocityChange);
			}
		} else {
			// Before impact, raw axis input pushes in world space with airStrength, without
			// normalizing.
			Vector3 movement = Vector3.zero;
			movement.x += Input.GetAxis("Horizontal");
			movement.z += Input.GetAxis("Vertical");
			this.rigidbody.AddForce(movement * airStrength);
		}
		// The cooldown counts scaled time, so slow motion also slows the decal rate.
		if(currentDecalTime	> 0)
			currentDecalTime -= Time.deltaTime;
	}

	void FixedUpdate() {
		foreach(Rigidbody body in bodies) {
			// Force = gravity × mass, so every body gets the same acceleration whatever its mass.
			body.AddForce(new Vector3(0, -gravity * body.mass, 0));
		}
	}

	void OnCollisionEnter(Collision collision) {
		// isLarge can only be true on the impact that starts cinematic mode, so only that impact's
		// decals grow.
		bool isLarge = false;

		if(!cinematicMode) {
			cinematicMode = true;
			Manager.StartPanic();

			if(Score.instance.upgrades.Contains("Chili")) {
				GameObject particle = Instantiate(poopParticle, transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
				Destroy(particle, 0.5f);
				isLarge = true;
			}

			// The break stops after the first contact, so at most one Person quote is said.
			foreach(ContactPoint contact in collision.contacts) {
				if(contact.otherCollider.tag == "Person") {
					contact.otherCollider.GetComponentInParent<Person>().SayQuote();
				}
				break;
			}
		}

		sources[Random.Range(0, sources.Count)].Play();
		// Person and Blocker surfaces get no decal; a Person scores 100 only if not yet a ragdoll,
		// then is ragdolled either way.
		foreach(ContactPoint contact in collision.contacts) {
			if(contact.otherCollider.tag != "Person" && contact.otherCollider.tag != "Blocker") {
				CreatePoop(contact, isLarge);
			}
			if(contact.otherCollider.tag == "Person") {
				if(!contact.otherCollider.GetComponentInParent<Person>().isRagDoll) {
					Manager.CreateScore("Splat!", 100, contact.point, 0);
				}
				contact.otherCollider.GetComponentInParent<Person>().SetRagdollState(false);
				if(contact.otherCollider.GetComponentInParent<Person>().isBusinessMan) {
					Manager.CreateAchievement("Messy Business", "Messy Business", 250, contact.point + Vector3.up * 0.25f, 0);
				}
			}
		}
	}

	void CreatePoop(ContactPoint contact, bool isLarge) {
		if(currentDecalTime <= 0) {
			// LookRotation(-normal) points the decal's forward into the surface, so subtracting
			// forward moves it out along the normal, 0.02 further when large.
			GameObject decal = (GameObject)Instantiate(poopDecal, contact.point, Quaternion.LookRotation(-contact.normal));
			decal.transform.position -= decal.transform.forward * (poopOffset + (isLarge ? 0.02f : 0));
			// The large size of 3 is set after Milk's 1.5, so it wins when both apply.
			if(Score.instance.upgrades.Contains("Milk")) {
				decal.transform.localScale = Vector3.one * 1.5f;
			}
			if(isLarge) {
				decal.transform.localScale = Vector3.one * 3.0f;
			}
			// A random spin about its own facing axis.
			decal.transform.Rotate(Vector3.forward, Random.value * 360.0f, Space.Self);
			// Parenting to the hit object keeps the decal on it if it moves.
			decal.transform.parent = contact.otherCollider.gameObject.transform;
			// Restarting the cooldown means a multi-contact collision places at most one decal.
			currentDecalTime = decalTime;
		}
	}

	void OnCollisionStay(Collision collision) {
		// Sliding faster than 0.5 leaves a trail of normal-size decals, spaced by the cooldown.
		if(rigidbody.velocity.magnitude > 0.5f) {
			foreach(ContactPoint contact in collision.contacts) {
				if(contact.otherCollider.tag != "Person" && contact.otherCollider.tag != "Blocker") {
					CreatePoop(contact, false);
				}
			}
		}
	}
}
