/*
 * On click, disables its collider, sends a CustomAdHit analytics event with Title, and opens URL
 * one frame later.
 */
using UnityEngine;
using System.Collections;

public class OpenURL : MonoBehaviour
{
    public string Title;
	public string URL;
	
	void OnClick()
	{
		collider.enabled = false;
		Analytics.gua.sendEventHit("CustomAdHit", Title, null, -1);
		StartCoroutine(OpenCustomAdLink());
	}
	
	IEnumerator OpenCustomAdLink () 
	{
		yield return 1;
		Application.OpenURL(URL);
	}
}
