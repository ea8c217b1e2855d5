/*
 * Spawns trees ahead of the player as it moves right. Each time the player passes m_TreeLastSpawn,
 * the threshold moves ahead by the stored distance. With probability m_TreeSpawnChance, a random
 * tree prefab is then cloned onto the ground found by a downward raycast, given a random scale
 * plus the prefab's parent and rotation, and handed to CloudController to be removed once it is
 * behind the player.
 */
using UnityEngine;

public class GroundController : MonoBehaviour 
{
	public GameObject m_Player;

	public GameObject[] m_TreePrefabs;

	public float[] m_TreeSpawnDistance;
	public float m_TreeNextSpawnDistance;
	public float m_TreeRemoveDistance;
	public float m_TreeSpawnLead;
	public float m_TreeLastSpawn;
	public Vector3 m_TreeHeightOffset;

	public Vector2 m_TreeScaleVariance;

	public float m_TreeSpawnChance;
	public float m_CurrentTreePlayerPos;

	public GameObject Ground;
	public LayerMask GroundLayer;
	
	// Use this for initialization
	void Start () 
	{
		m_Player = GameObject.Find("Player");
		m_TreeLastSpawn = m_Player.transform.position.x;
		m_TreeNextSpawnDistance = Random.Range(m_TreeSpawnDistance[0], m_TreeSpawnDistance[1]);
	}
	
	// Update is called once per frame
	void Update () 
	{
		SpawnTree();
	}

	public void SpawnTree()
	{
		m_CurrentTreePlayerPos = m_Player.transform.position.x;
		if(m_CurrentTreePlayerPos > m_TreeLastSpawn)
		{
			// This threshold uses the distance drawn at the previous successful spawn; a new
			// distance is drawn only when a tree is placed.
			m_TreeLastSpawn = m_Player.transform.position.x + m_TreeNextSpawnDistance;
			//try to instantiate a tree
			if(Random.value < m_TreeSpawnChance)
			{
				//if the chance succeeds, raycast to find where to spawn it
				RaycastHit2D hit = Physics2D.Raycast(m_Player.transform.position + Vector3.right * m_TreeSpawnLead,-Vector2.up, 100f,  GroundLayer);
				
				m_TreeNextSpawnDistance = Random.Range(m_TreeSpawnDistance[0], m_TreeSpawnDistance[1]);
				int randIndex = Random.Range(0, m_TreePrefabs.Length);
				GameObject obj = Instantiate(m_TreePrefabs[randIndex]) as GameObject;
				obj.tag = m_TreePrefabs[randIndex].tag;
				Vector3 pos = hit.point;
				pos += m_TreeHeightOffset;
				obj.transform.position = pos;
				obj.transform.parent = m_TreePrefabs[randIndex].transform.parent;
				// The random factor scales the prefab's own scale, e.g. a range of 0.8 to 1.2
				// gives trees 80% to 120% of the prefab's size.
				obj.transform.localScale = m_TreePrefabs[randIndex].transform.localScale * Random.Range(m_TreeScaleVariance.x, m_TreeScaleVariance.y);
				obj.transform.localRotation = m_TreePrefabs[randIndex].transform.localRotation;
				obj.SetActive(true);
				obj.GetComponent<CloudController>().m_Player = m_Player.transform;
				obj.GetComponent<CloudController>().m_RemoveDistance = m_TreeRemoveDistance;
			}
		}
	}
}
