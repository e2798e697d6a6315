/*
 * Spawns random prefabs at spawnTransform, each after a jittered delay, keeping at most maxCount
 * alive at once. Each clone's Person, Car or Bird component is aimed at the shared target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {
	public int maxCount = 100;
	public GameObject[] prefabs;
	public List<GameObject> spawnedList;

	public float spawnDelay = 0.1f;
	private float currentSpawnTime;

	public float jitter = 0.5f;

	public Transform spawnTransform;

	public Transform target;

	void Update () {
		// Destroyed objects compare equal to null in Unity; walking backwards lets RemoveAt drop
		// them without skipping entries.
		for(int i = spawnedList.Count - 1; i >= 0; i--) {
			if(spawnedList[i] == null) {
				spawnedList.RemoveAt(i);
			}
		}
		if(spawnedList.Count < maxCount && currentSpawnTime <= 0) {
			int index = Random.Range(0, prefabs.Length);
			GameObject clone = (GameObject)Instantiate(prefabs[index], spawnTransform.position, spawnTransform.rotation);
			// The next delay is spawnDelay plus [0, jitter]: with 0.1 and 0.5 and a random 0.4,
			// that is 0.3 s.
			currentSpawnTime = spawnDelay + (Random.value * jitter);
			spawnedList.Add(clone);
			Person person = clone.GetComponent<Person>();
			if(person != null) {
				person.target = target;
			}
			Car car = clone.GetComponent<Car>();
			if(car != null) {
				car.target = target;
			}
			Bird bird = clone.GetComponent<Bird>();
			if(bird != null) {
				bird.target = target;
			}
		}
		// The timer keeps falling while at the cap, so a spawn follows as soon as a slot frees.
		currentSpawnTime -= Time.deltaTime;
	}
}
