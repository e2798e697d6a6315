/*
 * A pedestrian that walks a NavMeshAgent to its target, runs for a random panic point once panic
 * starts, and becomes a physics ragdoll when knocked over. Awake sets up the animated, kinematic
 * pose and one audio source per clip; Start picks matching body and hair materials. Update chooses
 * between walking, panicking and an inert ragdoll. velocity caches the agent's last walking
 * velocity so SetRagdollState can launch the limbs with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Person : MonoBehaviour
{
    public NavMeshAgent agent;
    public float flailSpeed = 10;
    public Transform target;
    public float runSpeed = 6;
    public Rigidbody[] bodyParts;
    public bool isRagDoll;
    public Animator animator;
    private Vector3 velocity;
    public SkinnedMeshRenderer bodyRenderer;
    public SkinnedMeshRenderer hairRenderer;
    public bool isBusinessMan;
    public bool panicked;
    private bool chosenRandomDirection;
    public AudioClip[] hitClips;
    public AudioClip[] yellsClips;
    public float volume = 0.7f;
    public float audioRange = 40;
    List<AudioSource> sources = new List<AudioSource>();
    List<AudioSource> yellSources = new List<AudioSource>();
    public float quoteVolume = 1.5f;

    void Awake()
    {
        // Puts the body parts into kinematic, animated mode; this works only while isRagDoll is
        // still false.
        if (enabled)
        {
            SetRagdollState(true);
        }

        // A random start point in the walk cycle keeps crowds from walking in step.
        animator.Play("Walking01", 0, Random.value);

        foreach (AudioClip clip in hitClips)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.playOnAwake = false;
            source.minDistance = audioRange;
            // Sources built from hitClips serve SayQuote and use quoteVolume, while the yell
            // sources below use volume.
            source.volume = quoteVolume;
            sources.Add(source);
        }

        foreach (AudioClip clip in yellsClips)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.playOnAwake = false;
            source.minDistance = audioRange;
            source.volume = volume;
            yellSources.Add(source);
        }
    }

    public void SayQuote()
    {
        sources[Random.Range(0, sources.Count)].Play();
    }

	void Start ()
    {
        agent.updatePosition = true;
        agent.updateRotation = true;

        int randomIndex = Manager.GetRandom();

        // Index 3 marks a business man, so the matching body and hair materials must sit at
        // position 3.
        if (randomIndex == 3)
        {
            isBusinessMan = true;
        }

        Material[] mats = bodyRenderer.materials;
        mats[0] = Manager.GetBodyMat(randomIndex);
        mats[1] = Manager.GetHairMat(randomIndex);
        bodyRenderer.materials = mats;
	}

    IEnumerator StartPanicCycle()
    {
        // A random delay of up to half a second staggers reactions, and about one person in twenty
        // then yells.
        yield return new WaitForSeconds(Random.value * 0.5f);
        animator.SetBool("Panicked", panicked);

        if (Random.value <= 0.05f)
        {
            yellSources[Random.Range(0, yellSources.Count)].Play();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Picks up the global panic from Manager once; people marked panicked elsewhere skip this
        // branch and the coroutine.
        if (!panicked && Manager.instance.panicked)
        {
            panicked = true;
            StartCoroutine("StartPanicCycle");
        }

        if (!isRagDoll && !panicked)
        {
            if (target != null)
            {
                agent.destination = target.position;
                Vector3 v = target.position - transform.position;
                v.y = 0;

                // Distance is measured on the horizontal plane only, so height differences do not
                // block arrival.
                if (v.magnitude < agent.stoppingDistance)
                {
                    Destroy(this.gameObject);
                }

                velocity = agent.velocity;
            }
        }
        else if (!isRagDoll && panicked)
        {
            if (!chosenRandomDirection)
            {
                // Gives a shove of one unit per second in a random heading, then runs the agent at
                // runSpeed toward a panic point; this happens once per person.
                agent.velocity = Quaternion.Euler(new Vector3(0, Random.value * 360, 0)) * Vector3.forward;
                agent.speed = runSpeed;
                target = Manager.GetPanicPoint();
                agent.destination = target.position;
                chosenRandomDirection = true;
            }

            if ((target.position - transform.position).magnitude < agent.stoppingDistance)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (agent.enabled)
            {
                // Stops and disables the agent once so it no longer fights the ragdoll physics.
                agent.Stop();
                agent.enabled = false;
            }
        }
	}

    public void SetRagdollState(bool state)
    {
        // Guarding on isRagDoll makes ragdolling one-way: once the person is limp, later calls do
        // nothing.
        if (!isRagDoll)
        {
            foreach (Rigidbody part in bodyParts)
            {
                part.isKinematic = state;

                if (!state)
                {
                    // Each limb gets the cached walk velocity plus random jitter of up to
                    // ±flailSpeed per axis, for example ±10 with the default.
                    part.velocity = velocity + new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1) * flailSpeed;
                }
            }

            isRagDoll = !state;
            animator.enabled = state;
        }
    }
}
