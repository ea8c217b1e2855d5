// The endless ground: segments of random height laid ahead of the player, with cliffs where a segment is left out.
using UnityEngine;
using System.Collections.Generic;

public class InfiniteTerrain : MonoBehaviour
{
	public Transform m_Player;
	public float m_SegmentWidth;
	public float m_BaseHeight;
	public float m_ViewDistance;

	public float heightVariance;
	public float cliffChance;

	float m_NextX;
	List<GameObject> m_Segments = new List<GameObject>();
	bool m_HasDied;

	void Awake ()
	{
		//lay the first ground with no cliff, so the player has somewhere to start
		m_NextX = -m_ViewDistance;
		while(m_NextX < m_ViewDistance)
			LaySegment(0);
	}

	void Update ()
	{
		while(m_NextX < m_Player.position.x + m_ViewDistance)
			LaySegment(cliffChance);

		while(m_Segments.Count > 0 && m_Segments[0].transform.position.x < m_Player.position.x - m_ViewDistance)
		{
			Destroy(m_Segments[0]);
			m_Segments.RemoveAt(0);
		}

		//the player fell to the bottom of a cliff
		if(!m_HasDied && m_Player.position.y <= 0)
		{
			m_HasDied = true;
			LevelController.MyInstance.Died();
		}
	}

	void LaySegment(float chance)
	{
		if(Random.value >= chance)
		{
			float height = m_BaseHeight + Random.Range(-heightVariance, heightVariance);
			GameObject segment = new GameObject("Segment");
			segment.tag = "Ground";
			segment.layer = gameObject.layer;
			segment.transform.parent = transform;
			segment.transform.position = new Vector3(m_NextX + m_SegmentWidth / 2, height / 2, 0);
			segment.AddComponent<BoxCollider2D>().size = new Vector2(m_SegmentWidth, height);
			m_Segments.Add(segment);
		}
		m_NextX += m_SegmentWidth;
	}
}
