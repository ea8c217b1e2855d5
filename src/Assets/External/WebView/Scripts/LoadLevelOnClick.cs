using UnityEngine;

/// <summary>
/// This script can be attached to buttons to make them load a specified level when they are clicked on.
/// </summary>

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;
	public UILabel LoadingLabel;
	public int LastView;
	void Start()
	{
		LastView = PlayerPrefs.GetInt("LastView", 0);
	}

	/// <summary>
	/// Does nothing when levelName is empty. Otherwise it shows the label and disables the
	/// collider, so repeated clicks cannot start a second load.
	/// </summary>
	void OnClick ()
	{
		if (!string.IsNullOrEmpty(levelName) )
		{
			LoadingLabel.text = "LOADING...";
			LoadingLabel.gameObject.SetActive(true);
			collider.enabled = false;
			StartCoroutine(DelayLoadLevel());
		}
	}

	System.Collections.IEnumerator DelayLoadLevel()
	{
		// After ten counted loads, the next click only resets the saved counter and re-enables the
		// collider. No level is loaded on that click.
		if(LastView >= 10)
		{
			collider.enabled = true;
			LastView = 0;
			Debug.LogWarning("Showing Offerwall");
			PlayerPrefs.SetInt("LastView", 0);
			PlayerPrefs.Save();
		}
		else
		{
			LastView ++;
			PlayerPrefs.SetInt("LastView", LastView);
			PlayerPrefs.Save();
			// This is reset to 1 because WaitForSeconds runs on scaled time and would never finish
			// at a timeScale of 0.
			Time.timeScale = 1;
			yield return new WaitForSeconds(1f);
			Application.LoadLevel(levelName);
		}
	}
}
