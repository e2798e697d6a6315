/*
 * Follows the target set by Controller in one of two modes chosen by poop.cinematicMode. Normally
 * FixedUpdate eases the camera toward the target plus offsetVector at a fixed pitch, while Update
 * turns yaw to trail the poop's horizontal motion. In cinematic mode Update orbits the target with
 * mouse-driven pitch and yaw, and pulls the camera in where the Background layer blocks the arm.
 * poop must be set whenever target is.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour
{
    public Transform target;
    public Vector3 offsetVector;
    public float followSpeed = 10;
    public float pitch;
    public float yaw;
    public float armLength = 2;
    public float mouseSensitivity = 4;
    public Vector3 cinematicOffset;
    public Poop poop;
    public float followPitch;

    // Use this for initialization
    void Start()
    {
        // Detaching the camera stops it from moving along with its former parent.
        transform.parent = null;
    }

    void FixedUpdate()
    {
        if (target != null && !poop.cinematicMode)
        {
            transform.position = Vector3.Slerp(transform.position, target.position + offsetVector, followSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(new Vector3(followPitch, 0, 0));
        }
    }

    void Update()
    {
        if (target != null)
        {
            if (poop.cinematicMode)
            {
                RaycastHit hit;
                float actualArmLength = 0;

                // Casts from the orbit centre out along the arm, hitting only the Background
                // layer; a hit shortens the arm to the hit distance.
                if (Physics.Raycast(target.position + cinematicOffset, Quaternion.Euler(new Vector3(pitch, yaw, 0)) * Vector3.forward, out hit, armLength, 1 << LayerMask.NameToLayer("Background")))
                {
                    actualArmLength = (hit.point - (target.position + cinematicOffset)).magnitude;
                }
                else
                {
                    actualArmLength = armLength;
                }

                transform.position = target.position + cinematicOffset + (Quaternion.Euler(new Vector3(pitch, yaw, 0)) * Vector3.forward) * actualArmLength;
                transform.LookAt(target.position + cinematicOffset);

                pitch += Input.GetAxis("Mouse Y") * mouseSensitivity;
                yaw += Input.GetAxis("Mouse X") * mouseSensitivity;

                // Clamping short of ±90 keeps LookAt from flipping when the camera points straight
                // up or down.
                pitch = Mathf.Clamp(pitch, -89, 89);

                if (yaw >= 360)
                {
                    yaw -= 360;
                }

                if (yaw < 0)
                {
                    yaw += 360;
                }
            }
            else
            {
                Vector3 horizontalVelocity = poop.rigidbody.velocity;
                horizontalVelocity.y = 0;

                if (horizontalVelocity.magnitude > 0)
                {
                    // Puts the orbit arm opposite the direction of travel: moving along +z gives
                    // 180, which points the arm toward −z, and moving along +x gives 270, which
                    // points it toward −x.
                    yaw = Mathf.Atan2(horizontalVelocity.z, -horizontalVelocity.x) * Mathf.Rad2Deg + 90;
                }
            }
        }
    }
}
