/*
 * Logs each click and, outside the editor, sends a Button_Press analytics event with the object
 * name.
 */
using UnityEngine;

public class AnalyticsButtonPress : MonoBehaviour {

	void OnClick()
	{
		Debug.Log("Pressed " + gameObject.name);
		if(Application.isEditor) return;
		Analytics.gua.sendEventHit("Button_Press", gameObject.name, null, -1);
	}
}
