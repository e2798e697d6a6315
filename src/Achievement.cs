/*
 * Awards a one-time achievement, named by achievementName and worth score, when a Poop-tagged
 * collider enters this trigger.
 */
using UnityEngine;

public class Achievement : MonoBehaviour
{
    public string achievementName;
    public int score;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Poop")
        {
            Manager.CreateAchievement(achievementName, achievementName, score, transform.position, 0.1f);
        }
    }
}
