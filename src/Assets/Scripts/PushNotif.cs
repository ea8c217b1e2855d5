using UnityEngine;

public class PushNotif : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Reports the app open to Parse each time Awake runs, without waiting for the returned
		// task.
		Parse.ParseAnalytics.TrackAppOpenedAsync();
	}
	
	void Start () 
	{

	}
	void Update () 
	{
	
	}
}
