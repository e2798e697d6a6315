/*
 * Drives a wheeled car toward a target and scores hits from Poop and Person colliders. After a
 * Poop hit it switches into a swerve with fixed hard steering and ten times the torque. Start
 * paints every renderer with one randomly chosen material and hides the hood half the time.
 * FixedUpdate handles throttle and steering on each physics step.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public WheelCollider[] wheels;
    public float maxSpeed = 5;
    public float torque = 5;
    public Transform target;
    public WheelCollider frontRightWheel;
    public WheelCollider frontLeftWheel;
    public float steerAngle = 10;
    public Transform forwardVector;
    public Renderer[] renderers;
    public Material[] materials;
    public GameObject hood;
    public bool swerve;

    // Use this for initialization
    void Start()
    {
        // One index is drawn once so all renderers share a single material; materials must not be
        // empty.
        int randomIndex = Random.Range(0, materials.Length);

        foreach (Renderer renderer in renderers)
        {
            renderer.material = materials[randomIndex];
        }

        if (hood != null && Random.value <= 0.5f)
        {
            hood.SetActive(false);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.otherCollider.tag == "Poop")
            {
                // Only the first Poop contact scores, since swerve stays true afterwards.
                if (!swerve)
                {
                    Manager.CreateScore("Crash!", 200, contact.point);
                }

                swerve = true;
            }

            if (contact.otherCollider.tag == "Person")
            {
                // The check before SetRagdollState keeps a person who is already limp from scoring
                // Bonk again.
                if (!contact.otherCollider.GetComponentInParent<Person>().isRagDoll)
                {
                    Manager.CreateScore("Bonk!", 10, contact.point);
                }

                contact.otherCollider.GetComponentInParent<Person>().SetRagdollState(false);
            }
        }
    }

    void FixedUpdate()
    {
        foreach (WheelCollider wheel in wheels)
        {

            // Torque applies while speed is below maxSpeed and drops to zero at or above it; with
            // torque 5, a swerving car gets 50 per wheel.
            if (rigidbody.velocity.magnitude < maxSpeed)
            {
                if (!swerve)
                {
                    wheel.motorTorque = torque;
                }
                else
                {
                    wheel.motorTorque = torque * 10;
                }
            }
            else
            {
                wheel.motorTorque = 0;
            }
        }

        if (target != null)
        {
            Vector3 localTarget;

            // When forwardVector is set, its frame decides which side the target is on; otherwise
            // the car's own transform does.
            if (forwardVector == null)
            {
                localTarget = transform.InverseTransformPoint(target.position);
            }
            else
            {
                localTarget = forwardVector.InverseTransformPoint(target.position);
            }

            if (!swerve)
            {
                // Steering is full lock either way with no proportional step, and a target at
                // local x of exactly 0 counts as left.
                if (localTarget.x > 0)
                {
                    frontRightWheel.steerAngle = steerAngle;
                    frontLeftWheel.steerAngle = steerAngle;
                }
                else
                {
                    frontRightWheel.steerAngle = -steerAngle;
                    frontLeftWheel.steerAngle = -steerAngle;
                }
            }
            else
            {
                frontRightWheel.steerAngle = 30;
                frontLeftWheel.steerAngle = 30;
            }
        }
    }
}
