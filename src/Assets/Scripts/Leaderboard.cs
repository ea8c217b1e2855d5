/*
 * Handles name entry and the online score board, which is stored as GameScore objects through
 * Parse. Start turns the WordList resource into a list of blocked words and restores the saved
 * name. CheckName rejects any name containing one of those words; otherwise it saves the name and
 * submits the score. LoadScores saves the score, fetches the top scores and counts higher ones to
 * rank the player, while UpdateLeaderboard does the same without saving. Both poll their tasks
 * once per frame and end in ParseLeaderboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class Leaderboard : MonoBehaviour
{
	public static Leaderboard MyInstance;

	TextAsset WordList;
	string[] wordsFromFile;

	public UIInput NameInput;
	public GameObject InvalidNameLabel;
	public GameObject SubmitNameDialog;
	public GameObject PlayAgainButton;
	public GameObject LeaderboardPanel;
	public GameObject LoadingScoresPanel;

	public UILabel[] Rows;

	public UILabel Current;

	public bool didSubmit;
	// Use this for initialization
	void Start ()
	{
		didSubmit = false;
		MyInstance = this;

		LoadingScoresPanel.SetActive(false);
		LeaderboardPanel.SetActive(false);

		InvalidNameLabel.SetActive(false);
		SubmitNameDialog.SetActive(true);

		WordList = Resources.Load ("WordList") as TextAsset;
		// Each line of the resource becomes one entry; the loop below strips the word tags and
		// spaces from it.
		wordsFromFile = WordList.text.Split(new char[] { '\n' });

		for(int i = 0; i < wordsFromFile.Length; i ++)
		{
			wordsFromFile[i] = wordsFromFile[i].Replace("<word>", string.Empty);
			wordsFromFile[i] = wordsFromFile[i].Replace("</word>", string.Empty);
			wordsFromFile[i] = wordsFromFile[i].Replace(" ", string.Empty);
		}

		string Name = PlayerPrefs.GetString("SBDR_UserName", string.Empty);
		if(Name != string.Empty)
		{
			// Shows the saved name as both the placeholder and the current text.
			NameInput.defaultText = NameInput.value = Name;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void CheckName()
	{
		SubmitNameDialog.SetActive(false);
		string UserText = NameInput.value;
		bool isValid = true;
		for(int i = 0; i < wordsFromFile.Length; i ++)
		{
			// This is a substring match, so a name is rejected if any entry appears anywhere
			// inside it.
			if(UserText.Contains(wordsFromFile[i]))
			{
				isValid = false;
			}
		}

		if(UserText == string.Empty || UserText == "Enter Name...")
		{
			isValid = false;
		}
		
		if(isValid == false)
		{
			StartCoroutine(InvalidName());
		}
		else
		{
			PlayerPrefs.SetString("SBDR_UserName", UserText);
			PlayerPrefs.Save();
			// The submitted score is the run's total distance truncated to an int.
			SubmitScore((int)LevelController.MyInstance.m_TotalDistance, UserText);
		}
	}
	
	IEnumerator InvalidName()
	{
		SubmitNameDialog.SetActive(false);
		PlayAgainButton.SetActive(false);
		InvalidNameLabel.SetActive(true);
		// Puts the placeholder back into the input; the dialog reappears after 1.5 s.
		NameInput.value = NameInput.defaultText;
		yield return new WaitForSeconds(1.5f);
		SubmitNameDialog.SetActive(true);
		InvalidNameLabel.SetActive(false);
		PlayAgainButton.SetActive(true);
	}

	void SubmitScore(int score, string name)
	{
		// A run of 300 or more also sends an OfferComplete analytics event with the distance.
		if(LevelController.MyInstance.m_TotalDistance >= 300f)
		{
			Analytics.gua.sendEventHit("OfferComplete", LevelController.MyInstance.m_TotalDistance.ToString(), null, -1);
		}
		didSubmit = true;
		StartCoroutine(LoadScores(score, name));
	}

	IEnumerator LoadScores(int score, string name)
	{
		LoadingScoresPanel.SetActive(true);
		PlayAgainButton.SetActive(false);
		yield return 1;
		Parse.ParseObject gameScore = new Parse.ParseObject("GameScore");
		gameScore["score"] = score;
		gameScore["playerName"] = name;
		gameScore["deviceName"] = SystemInfo.deviceUniqueIdentifier;
		System.Threading.Tasks.Task saveTask = gameScore.SaveAsync();
		
		// Polls once per frame until the save finishes, whether it succeeded or failed.
		while (!saveTask.IsCompleted)
			yield return 1;
		Debug.Log("Scores Submitted");

		Parse.ParseQuery<Parse.ParseObject> query = new Parse.ParseQuery<Parse.ParseObject>("GameScore")
			.OrderByDescending("score");
		
		yield return 1;
		query.Limit(7);
		var scoreTask = query.FindAsync();
		
		while (!scoreTask.IsCompleted)
			yield return 1;
		// If fetching fails, the board is shown empty with no rank line.
		if(scoreTask.IsFaulted)
		{
			ParseLeaderboard(new Parse.ParseObject[0], string.Empty);
			yield break;
		}
		Debug.Log("Query Submitted");
		IEnumerable<Parse.ParseObject> results = scoreTask.Result;

		query = new Parse.ParseQuery<Parse.ParseObject>("GameScore")
			.OrderByDescending("score")
				.WhereGreaterThan("score", score);
		yield return 1;
		var currentTask = query.CountAsync();
		while (!currentTask.IsCompleted)
			yield return 1;
		if(currentTask.IsFaulted)
		{
			// If the count fails, the fetched top scores are still shown, just without a rank
			// line.
			ParseLeaderboard(results, string.Empty);
			yield break;
		}
		string currentPos = (currentTask.Result + 1).ToString() + "#  " + name + " - " + score + " Points";
		ParseLeaderboard(results, currentPos);
	}

	public void ShowLeaderboard()
	{
		StartCoroutine(UpdateLeaderboard());
	}

	IEnumerator UpdateLeaderboard()
	{
		for(int i = 0; i < Rows.Length; i ++)
		{
			Rows[i].text = "Loading...";
		}
		Current.text = string.Empty;
		LeaderboardPanel.SetActive(true);
		Debug.Log("Updating Leaderboard");
		Parse.ParseQuery<Parse.ParseObject> query = new Parse.ParseQuery<Parse.ParseObject>("GameScore")
			.OrderByDescending("score");
		
		yield return 1;
		query.Limit(100);
		var scoreTask = query.FindAsync();
		
		while (!scoreTask.IsCompleted)
			yield return 1;
		if(scoreTask.IsFaulted)
		{
			ParseLeaderboard(new Parse.ParseObject[0], string.Empty);
			yield break;
		}
		Debug.Log("Query Submitted");
		IEnumerable<Parse.ParseObject> results = scoreTask.Result;
		query = new Parse.ParseQuery<Parse.ParseObject>("GameScore")
			.OrderByDescending("score")
				.WhereGreaterThan("score", LevelController.MyInstance.m_TotalDistance);
		yield return 1;
		var currentTask = query.CountAsync();
		while (!currentTask.IsCompleted)
			yield return 1;
		if(currentTask.IsFaulted)
		{
			ParseLeaderboard(results, string.Empty);
			yield break;
		}
		string currentPos = (currentTask.Result + 1).ToString() + "#  " + LevelController.MyInstance.m_TotalDistance.ToString("N0") + " Points";
		ParseLeaderboard(results, currentPos);
	}

	void ParseLeaderboard(IEnumerable<Parse.ParseObject> results, string currentPos)
	{
		// Clears every row first, so fewer results leave the remaining rows blank.
		for(int i = 0; i < Rows.Length; i ++)
		{
			Rows[i].text = string.Empty;
		}
		Current.text = currentPos;
		int count = 0;
		LoadingScoresPanel.SetActive(false);
		LeaderboardPanel.SetActive(true);
		PlayAgainButton.SetActive(true);
		foreach(Parse.ParseObject gameScore in results)
		{
			// Stops after seven rows no matter how many results arrive, so Rows needs at least
			// seven labels.
			if(count >= 7) 
				break;
			Debug.Log(gameScore["score"]);
			// The bracketed hex codes are NGUI color tags for the rank, name and points.
			Rows[count].text = "[d50000]" + (count+1).ToString() + "#  [ffffff]" + (string)gameScore["playerName"]+ " - [ffaa22]" + gameScore.Get<int>("score").ToString() + " Points";
			count++;
		}
	}
}
