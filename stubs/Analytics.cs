// Stand-in for the Google Universal Analytics plug-in: hits are logged, the analytics service is not rebuilt.
using UnityEngine;

public class Analytics
{
	public static Analytics gua = new Analytics();

	public void sendEventHit(string category, string action, string label, int value) => Debug.Log("Analytics event " + category + ": " + action);
}
