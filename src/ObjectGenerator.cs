using UnityEngine;

/// <summary>
/// Places the items of the collection levels; GameManager enables it on levels 3, 6 and 9, and
/// CollectObj counts ObjectCount up to totalObjects.
/// </summary>
public class ObjectGenerator : MonoBehaviour {

	public GameManager GM;
	public GameObject CollectPrefab;
	public Transform[] SpawnPoints;
	public int ObjectCount;
	public int totalObjects;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < SpawnPoints.Length; i++)
		{
			Instantiate(CollectPrefab, SpawnPoints[i].position, SpawnPoints[i].rotation);
		}
		totalObjects = SpawnPoints.Length;
		GM.ObjCounterText.text = "0/" + totalObjects;
	}
}
