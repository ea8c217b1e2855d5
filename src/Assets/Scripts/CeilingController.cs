/*
 * Keeps this object at the player's x position. Each time the player has moved a random distance
 * past the last spawn, it clones a random cloud prefab ahead and gives it the player and the
 * removal distance, so CloudController destroys it once it falls behind. A player entering its
 * trigger gets shocked.
 */
using UnityEngine;

public class CeilingController : MonoBehaviour 
{
	public Transform m_Player;
	public Vector3 m_Pos;

	public GameObject[] m_CloudPrefabs;
		public float[] m_SpawnDistance;
	float m_NextSpawnDistance;
	public float m_SpawnLead;
	float m_LastSpawn;
	public float m_RemoveDistance;
	public float m_HeightVariance;
	
	// Use this for initialization
	void Start () 
	{
		m_LastSpawn = m_Player.position.x;
		m_NextSpawnDistance = Random.Range(m_SpawnDistance[0], m_SpawnDistance[1]);
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_Pos.x = m_Player.position.x;
		transform.position = m_Pos;
		if(m_Pos.x - m_LastSpawn > m_NextSpawnDistance)
		{
			m_LastSpawn = m_Pos.x;
			m_NextSpawnDistance = Random.Range(m_SpawnDistance[0], m_SpawnDistance[1]);
			GameObject obj = Instantiate(m_CloudPrefabs[Random.Range(0, m_CloudPrefabs.Length)]) as GameObject;
			// Vector3.down times a random value in plus or minus m_HeightVariance moves the cloud
			// up or down by at most that amount.
			obj.transform.position = m_Pos + Vector3.right * m_SpawnLead + Vector3.down * Random.Range(-m_HeightVariance, m_HeightVariance);
			obj.SetActive(true);
			obj.GetComponent<CloudController>().m_Player = m_Player;
			obj.GetComponent<CloudController>().m_RemoveDistance = m_RemoveDistance;
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == "Player")
		{
			collider.gameObject.GetComponent<BirdContol>().PlayShocked();
		}
	}
}
