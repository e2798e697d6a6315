using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    public Text text;
    public float floatSpeed = 1;
    public float aliveTime = 1;

	// Use this for initialization
	void Start ()
    {
        Destroy(this.gameObject, aliveTime);
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.position += Vector3.up * floatSpeed * Time.deltaTime;
	}

    void OnDestroy()
    {
        if (text != null)
        {
            // The label is parented to the canvas, not to this object, so it must be destroyed
            // separately.
            Destroy(text.gameObject, 0.1f);
        }
    }
}
