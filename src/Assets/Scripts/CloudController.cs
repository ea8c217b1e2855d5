using UnityEngine;

public class CloudController : MonoBehaviour 
{

	public Transform m_Player;
	public float m_RemoveDistance;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Destroyed once it is more than m_RemoveDistance behind the player on x.
		if(m_Player.position.x - transform.position.x > m_RemoveDistance)
		{
			Destroy(gameObject);
		}
	}
}
