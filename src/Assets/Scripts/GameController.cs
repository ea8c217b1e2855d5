/*
 * Starts paused with the begin screen shown; a tap unpauses, and a double tap toggles the pause.
 * While running, Update raises Time.timeScale, the terrain's height variance and its cliff chance
 * at set rates per second, each capped at its maximum. Escape quits.
 */
using UnityEngine;

public class GameController : MonoBehaviour 
{
	public bool m_IsPaused;

	public GameObject BeginGameObj;

	public float SpeedRate;
	public float TimeScale;
	public float MaxTimeScale;

	public InfiniteTerrain TerrainScript;
	public float TerrainHeightSpeed;
	public float MaxTerrainHeight;
	public float TerrainCliffSpeed;
	public float MaxCliffHeight;

	// Use this for initialization
	void Start () 
	{
		BeginGameObj.SetActive(true);
		m_IsPaused = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_IsPaused)
		{
			Time.timeScale = 0;
		}
		else
		{
			//update the timescale to speed things up
			Time.timeScale += SpeedRate * Time.deltaTime;
			if(Time.timeScale > MaxTimeScale)
				Time.timeScale = MaxTimeScale;
			TimeScale = Time.timeScale;

			TerrainScript.heightVariance += TerrainHeightSpeed * Time.deltaTime;
			if(TerrainScript.heightVariance > MaxTerrainHeight)
				TerrainScript.heightVariance = MaxTerrainHeight;
			TerrainScript.cliffChance += TerrainCliffSpeed * Time.deltaTime;
			if(TerrainScript.cliffChance > MaxCliffHeight)
				TerrainScript.cliffChance = MaxCliffHeight;
		}
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}

	void OnTap(TapGesture gesture)
	{
		if(m_IsPaused)
		{
			if(BeginGameObj.activeSelf)
				BeginGameObj.SetActive(false);
			// Resets the speed ramp to normal speed whenever play resumes by tap.
			Time.timeScale = 1;
			m_IsPaused = !m_IsPaused;
		}
	}

	void OnDoubleTap(TapGesture gesture)
	{
		m_IsPaused = !m_IsPaused;
	}
}
