/*
 * Runs a shot: the camera glides from the menu pose to the shooting pose, then a looping meter
 * animation sets shot strength until Space spawns a poop, launches it and hands it to the
 * FollowCam. Awake resets time scale and builds one AudioSource per splat clip, and R reloads the
 * menu level at any time. ResetShot destroys the poop, clears the camera's targets and returns to
 * the menu pose so the glide starts again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Controller : MonoBehaviour
{
    public GameObject poopPrefab;
    public GameObject currentPoop;
    public Camera viewCamera;
    public float poopForce = 15;
    public Transform camStartPos;
    public Animator poopMeterAnimator;
    public Image meter;
    public Image bar;
    public float fadeTime = 0.5f;
    public float menuToShootTime = 1;
    private float currentMenuToShootTime = 0;
    public bool isReadyToShoot;
    private bool isReadying;
    public Transform menuStartPos;
    public Transform shootStartPos;
    public string levelName = string.Empty;
    public string levelMenuName = string.Empty;
    public AudioClip[] splatClips;
    public float volume = 0.7f;
    List<AudioSource> sources = new List<AudioSource>();

    void Awake()
    {
        // Restores normal speed and a 0.02 physics step in case a previous scene left time scaled.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        isReadying = true;

        foreach (AudioClip clip in splatClips)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.playOnAwake = false;
            source.minDistance = 10;
            source.volume = volume;
            sources.Add(source);
        }
    }

	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel(levelMenuName);
        }

        if (isReadyToShoot)
        {
            meter.gameObject.SetActive(true);
            bar.gameObject.SetActive(true);

            AnimatorStateInfo state = poopMeterAnimator.GetCurrentAnimatorStateInfo(0);

            // Folds the meter animation into a whole-number step from 0 to 10: take the fractional
            // loop position, mirror values above 0.5, then scale by 20 and floor. Normalized time
            // 1.3 gives 0.3, then 6; 2.75 gives 0.25, then 5.
            float t = state.normalizedTime;
            t = t - Mathf.Floor(t);

            if (t > 0.5f)
            {
                t = 1 - t;
            }

            t = t * 2;
            t = t * 10;
            t = Mathf.Floor(t);

            if (currentPoop == null)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Freezing the animator keeps the meter showing the strength that was used.
                    poopMeterAnimator.speed = 0;
                    // Requires at least one splat clip, since an empty sources list cannot be
                    // indexed.
                    sources[Random.Range(0, sources.Count)].Play();
                    currentPoop = (GameObject)Instantiate(poopPrefab, transform.position, transform.rotation);
                    // Force is along world forward, not the spawner's facing; a step of 6 with
                    // poopForce 15 gives 90, applied as acceleration.
                    currentPoop.rigidbody.AddForce((Vector3.forward * t) * poopForce, ForceMode.Acceleration);
                    viewCamera.GetComponent<FollowCam>().target = currentPoop.transform;
                    viewCamera.GetComponent<FollowCam>().poop = currentPoop.GetComponent<Poop>();
                }
            }
            else
            {
                // While a poop is in flight, the meter and bar fade out and Space no longer fires.
                meter.CrossFadeAlpha(0, fadeTime, false);
                bar.CrossFadeAlpha(0, fadeTime, false);
            }
        }
        else
        {
            if (meter != null)
            {
                meter.gameObject.SetActive(false);
            }

            if (bar != null)
            {
                bar.gameObject.SetActive(false);
            }

            if (isReadying)
            {
                currentMenuToShootTime += Time.deltaTime;

                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Space skips the rest of the glide by jumping the timer to its end.
                    currentMenuToShootTime = menuToShootTime;
                }

                if (currentMenuToShootTime >= menuToShootTime)
                {
                    isReadyToShoot = true;
                }

                // Vector3.Lerp and Quaternion.Slerp clamp the ratio to 1, so a timer past its end
                // leaves the camera at the shooting pose.
                viewCamera.transform.position = Vector3.Lerp(menuStartPos.position, shootStartPos.position, currentMenuToShootTime / menuToShootTime);
                viewCamera.transform.rotation = Quaternion.Slerp(menuStartPos.rotation, shootStartPos.rotation, currentMenuToShootTime / menuToShootTime);
            }
        }
    }

    void ResetShot()
    {
        Destroy(currentPoop);
        currentPoop = null;
        viewCamera.GetComponent<FollowCam>().poop = null;
        viewCamera.GetComponent<FollowCam>().target = null;
        // Setting isReadying and clearing isReadyToShoot restarts the glide from the menu pose on
        // the next Update.
        isReadying = true;
        currentMenuToShootTime = 0;
        isReadyToShoot = false;
        viewCamera.transform.position = menuStartPos.position;
        viewCamera.transform.rotation = menuStartPos.rotation;
    }
}
