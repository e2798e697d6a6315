/*
 * Scene-wide singleton reached through static methods, all of which depend on instance being set
 * in Awake. It turns score events into floating world-space labels and adds their points to Score,
 * records one-time achievements, and supplies random materials and panic points. It also runs the
 * panic switch: StartPanic disables the spawners, and after panicDelay seconds panicked goes true
 * for Person objects to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    public static Manager instance;
    public Material[] bodyMats;
    public Material[] hairMats;
    public Canvas canvas;
    public GameObject textPrefab;
    public GameObject floatingObjectPrefab;
    public Transform[] panicPoints;
    public Text scoreText;
    public float panicDelay = 1;
    public bool startPanic;
    private float panicCounter;
    public Spawner[] spawners;
    public bool panicked;

	// Use this for initialization
	void Awake ()
    {
        instance = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // panicCounter only grows until it reaches panicDelay, after which panicked stays true.
        if (startPanic)
        {
            if (panicCounter < panicDelay)
            {
                panicCounter += Time.deltaTime;
            }
            else
            {
                panicked = true;
            }
        }

        scoreText.text = "Score: " + Score.instance.value.ToString();
	}

    public static void StartPanic()
    {
        // Repeated calls do nothing once panic has started.
        if (!instance.startPanic)
        {
            instance.startPanic = true;

            foreach (Spawner spawner in instance.spawners)
            {
                spawner.gameObject.SetActive(false);
            }
        }
    }

    public static GameObject CreateAchievement(string achievementName, string value, int score, Vector3 worldPos, float offset = 0)
    {
        // An achievement name pays out only the first time; later calls return null, so callers
        // cannot count on getting a label back.
        if (!Score.instance.achievements.Contains(achievementName))
        {
            Score.instance.secretSound.Play();
            Score.instance.achievements.Add(achievementName);
            GameObject textObject = CreateScore(value, score, worldPos, offset);
            textObject.GetComponent<Text>().color = Color.green;
            return textObject;
        }

        return null;
    }

    public static GameObject CreateScore(string value, int score, Vector3 worldPos, float offset = 0)
    {
        // The Corn upgrade doubles the points for both the label and the totals: Crash! at 200
        // becomes "Crash! - 400pts" and adds 400.
        if (Score.instance.upgrades.Contains("Corn"))
        {
            score *= 2;
        }

        value = value + " - " + score.ToString() + "pts";

        GameObject instantiatedText = (GameObject)Instantiate(instance.textPrefab, worldPos, Quaternion.identity);
        Text text = instantiatedText.GetComponent<Text>();
        text.text = value;
        // Parenting with worldPositionStays false and then resetting the local values places the
        // label at the canvas origin, shifted by offset along z.
        instantiatedText.transform.SetParent(instance.canvas.transform, false);
        instantiatedText.transform.localPosition = new Vector3(0, 0, offset);
        instantiatedText.transform.localRotation = Quaternion.identity;
        instantiatedText.transform.localScale = Vector3.one;

        // The floating object supplies the movement and lifetime; the label follows it through
        // WorldSpaceUI.anchor and is destroyed shortly after it.
        GameObject instantiatedObject = (GameObject)Instantiate(instance.floatingObjectPrefab, worldPos, Quaternion.identity);
        FloatingText floatingText = instantiatedObject.GetComponent<FloatingText>();
        floatingText.text = text;
        text.GetComponent<WorldSpaceUI>().anchor = instantiatedObject.transform;

        Score.instance.value += score;
        Score.instance.money += score;

        return instantiatedText;
    }

    public static int GetRandom()
    {
        // The same index also picks the hair material, so hairMats needs at least as many entries
        // as bodyMats.
        return Random.Range(0, instance.bodyMats.Length);
    }

    public static Transform GetPanicPoint()
    {
        return instance.panicPoints[Random.Range(0, instance.panicPoints.Length)];
    }

    public static Material GetBodyMat(int i)
    {
        return instance.bodyMats[i];
    }

    public static Material GetHairMat(int i)
    {
        return instance.hairMats[i];
    }
}
