/*
 * Runs the level. Awake publishes the instance that EggController and Leaderboard read, and Start
 * resets the score and places the player on the ground near x 0. Each frame, Update adds the
 * player's x progress to m_TotalDistance and shows it. It also spawns food at random distances and
 * despawns tracked objects left behind. Died shows the final score, sends a RunComplete analytics
 * event and opens the leaderboard.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour 
{
	public static LevelController MyInstance;

	public GameObject[] m_FoodPrefabs;

	public List<GameObject> SpawnedObjs;
	public float DespawnDistance;

	public Transform m_Player;
	public GameObject Ground;
	public Collider2D GroundCollider;
	public LayerMask GroundLayer;

	public float[] m_SpawnDistance_Food;
	private float m_NextSpawnDistance_Food;
	public float m_SpawnLead_Food;
	private float m_LastSpawn_Food;
	public float m_HeightVariance_Food;
	public UILabel m_DistanceLabel;
	public float m_LastDistance;
	public float m_TotalDistance;

	public GameObject GameOverObj;
	public GameObject LeaderboardObj;
	public GameObject[] InGameUI;

	//End Result Labels
	public UILabel ScoreLabel;

	bool isDead;
	// Use this for initialization
	void Awake () 
	{
		MyInstance = this;
		isDead = false;
	}
	
	void Start()
	{
		GameOverObj.SetActive(false);
		for(int i = 0; i < InGameUI.Length; i ++)
		{
			InGameUI[i].SetActive(true);
		}
		m_TotalDistance = 0;
		m_LastSpawn_Food = m_Player.position.x;
		m_NextSpawnDistance_Food = Random.Range(m_SpawnDistance_Food[0], m_SpawnDistance_Food[1]);
		GroundCollider = Ground.GetComponent<Collider2D>();
		m_Player.position = new Vector3(0, 30, 0);
		m_LastDistance = m_Player.position.x;
		// m_LastDistance is taken at x 0; the player then drops onto the ground found by a ray
		// cast 100 units down from (0, 40), plus 5 units up.
		RaycastHit2D hit = Physics2D.Raycast(Vector2.up * 40, Vector3.down, 100f, GroundLayer);
		Debug.Log(hit.point);
		m_Player.position = (Vector3)hit.point + Vector3.up * 5;

	
	}
	// Update is called once per frame
	void Update () 
	{
		// Walks backwards so that RemoveAt does not skip entries; destroyed objects compare equal
		// to null and are dropped as well.
		for(int i = SpawnedObjs.Count - 1; i >= 0; i--)
		{
			if(SpawnedObjs[i] != null)
			{
				if(SpawnedObjs[i].transform.position.x + DespawnDistance < m_Player.transform.position.x)
				{
					Destroy(SpawnedObjs[i]);
					SpawnedObjs.RemoveAt(i);
				}
			}
			else
			{
				SpawnedObjs.RemoveAt(i);
			}
		}
		// Only the change in x is added, so the points eggs add directly to m_TotalDistance are
		// kept, and moving left lowers the score.
		m_TotalDistance += m_Player.position.x - m_LastDistance;
		m_LastDistance = m_Player.position.x;
		m_DistanceLabel.text = "Score: " + m_TotalDistance.ToString("N0");

		if(m_Player.position.x - m_LastSpawn_Food > m_NextSpawnDistance_Food)
		{
			SpawnFood();
		}
	}

	void SpawnFood()
	{
		m_LastSpawn_Food = m_Player.position.x;
		m_NextSpawnDistance_Food = Random.Range(m_SpawnDistance_Food[0], m_SpawnDistance_Food[1]);
		//get a random food object
		if(m_FoodPrefabs.Length > 0)
		{
			//instantiate it
			GameObject obj = Instantiate(m_FoodPrefabs[Random.Range(0, m_FoodPrefabs.Length)]) as GameObject;
			obj.transform.position = m_Player.position + Vector3.right * m_SpawnLead_Food;
			//raycast to the ground
			RaycastHit2D hit = Physics2D.Raycast(m_Player.position,-Vector2.up, 100f, GroundLayer);
			//set to that position + extra height variance
			obj.transform.position = new Vector3(obj.transform.position.x, hit.point.y + Random.value * m_HeightVariance_Food + 3, obj.transform.position.z);
			obj.SetActive(true);
			// Tracked so Update can destroy it once it is DespawnDistance behind the player.
			SpawnedObjs.Add(obj);
		}
	}

	public void Died()
	{
		// Fills the game-over label before the leaderboard, which reads m_TotalDistance for the
		// rank line.
		ScoreLabel.text = m_TotalDistance.ToString("N0") + " Points";
		isDead = true;
		Analytics.gua.sendEventHit("RunComplete", m_TotalDistance.ToString("N0"), null, -1);
		for(int i = 0; i < InGameUI.Length; i ++)
		{
			InGameUI[i].SetActive(false);
		}
		GameOverObj.SetActive(true);
		Leaderboard.MyInstance.ShowLeaderboard();
	}
}
