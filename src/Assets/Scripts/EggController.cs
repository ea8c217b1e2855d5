using UnityEngine;

public class EggController : MonoBehaviour 
{

	public float MyPoints;
	public ParticleSystem PointEffect;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.tag == "Player")
		{
			// The shared effect is moved here and emits before the egg is destroyed.
			PointEffect.transform.position = transform.position;
			PointEffect.Emit(1);
			// Egg points go straight into the distance total, so they add to the score.
			LevelController.MyInstance.m_TotalDistance += MyPoints;
			Destroy(gameObject);
		}
	}
}
