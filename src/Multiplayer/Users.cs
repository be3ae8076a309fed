/*
 * Builds a fake leaderboard around the real player. A singleton created on first access loads a
 * saved top from PlayerPrefs. If none is saved, it generates scores along a cubic curve so the
 * player's XP lands at a random index between 25 and 75, adds unique random names from a JSON
 * resource and saves the result. ChangeTop later raises every entry by random amounts tied to the
 * player's XP change and re-sorts ascending. The list currentUsers and the index
 * currentPositionRealPlayer are shared, and each CalculateTopOnlyScore call overwrites that index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MiniJSON;
using System.Linq;

namespace Multiplayer
{
	/// <summary>
	/// MultiPlayer - singletone
	/// </summary>
	public class Users
	{
		public enum Period
		{
			DAY,
			WEEK,
			ALL,
			DEBUG
		}

		private static Users instance;
		/// <summary>
		/// Resources name of the TextAsset whose JSON object holds a "username" array.
		/// </summary>
		private string nameBD = "usernames";
		/// <summary>
		/// Inclusive bounds for the player's index; the upper bound plus one goes to Random.Next,
		/// whose maximum is exclusive.
		/// </summary>
		private int lowLimitForRealPlayer = 25;
		private int highLimitForRealPlayer = 75;
		private int currentPositionRealPlayer = 5;
		/// <summary>
		/// Entry count of every generated top; CalculateLevel, GenerateTop's fill loop and
		/// GetCurrentPositionRealPlayer assume currentUsers has this many.
		/// </summary>
		private int countTopPlayers = 100;
		private int oldScoreRealUser;
		/// <summary>
		/// Filled once by GetCurrentScore; later calls return the same list and position whatever
		/// score they pass.
		/// </summary>
		private static List<int> currentScore;

		private static int position;

		private System.Random randomizer = new System.Random ();

		public List<User> currentUsers;

		public Users ()
		{
		}

		public static Users Instance {
			get {
				// First access loads the DAY top, which may generate and save a new one, so it
				// reads Resources and writes PlayerPrefs.
				if (instance == null) {
					instance = new Users ();
					instance.LoadTopUsers (Period.DAY);
				}
				return instance;
			}
		}

		

		public static int LevelRealUser { 
			get {
				try {
					// Any exception from the level lookup is logged and yields 0.
					return AchievementsManager.CurrentLvl + 1;
				} catch (Exception e) {
					Debug.Log (e.Message);
					return 0;
				}
			}
		}

		public static string NickNameRealUser {
			get {
				return AppInfo.Instance.PlayerName;
			}
		}

		public static int ScoreRealUser {
			get {
				return AchievementsManager.CurrentXP;
			}
		}

		public int PositionRealUser {
			get {
				return currentPositionRealPlayer;
			}
		}


		//---------------public methods-------------------
		public List<int> GetCurrentScore (int score, out int position)
		{
			if (currentScore == null) {
				currentScore = CalculateTopOnlyScore (score, out Users.position);
			}
			position = Users.position;
			
			return currentScore;
		}

		public string GetPlayer ()
		{
			return GenerateUsers (1) [0];
		}

		public List<string> GetPlayers (int count)
		{
			return GenerateUsers (count);
		}

		public List<string> GetTopPlayer (int count, Period period = Period.DAY)
		{
			return new List<string> ();
		}

		public void CalculateTop ()
		{
		}

		public void GenerateTop ()
		{
			// The index drawn inside CalculateTopOnlyScore gets 110% of the player's XP, e.g. XP
			// 1000 gives 1100 there; the out argument stores that index for CalculateLevel.
			var scores = CalculateTopOnlyScore ((int)(1.1 * ScoreRealUser), out currentPositionRealPlayer);
			var names = GenerateUsers (countTopPlayers);

			var levels = CalculateLevel (LevelRealUser, currentPositionRealPlayer);

			currentUsers = new List<User> ();

			for (int i = 0; i < countTopPlayers; i++) {
				currentUsers.Add (new User (names [i], scores [i], levels [i]));
			}


			foreach (var user in currentUsers) {
				// Scans from the top index down to 1, so the last match wins: level becomes the
				// smallest i ≥ 1 whose threshold exceeds the score. Index 0 is never checked, and
				// a score at or above every threshold keeps its CalculateLevel value.
				for (int i = AchievementsManager.PlayerLevels.Length - 1; i > 0; i--) {
					if (user.score < AchievementsManager.PlayerLevels [i]) {
						user.level = i;
					}
				}
			}

			SaveTopUsers (Period.DAY);
		}

		private List<int> CalculateLevel (int levelRealPlayer, int positionRealPlayer)
		{
			List<int> result = new List<int> ();

			for (int i = 0; i < currentPositionRealPlayer; i++) {
				// Level moves one step per 15 indices of distance, using integer division. E.g.
				// level 5 at index 40 gives index 10 level 5−30/15=3 and index 85 level 5+45/15=8;
				// levels never go below 0.
				result.Add (Math.Max (levelRealPlayer - Math.Abs (positionRealPlayer - i)/15, 0));
			}
			for (int i = currentPositionRealPlayer; i < countTopPlayers; i++) {
				result.Add (Math.Max (levelRealPlayer + Math.Abs (positionRealPlayer - i)/15, 0));
			}

			return result;
		}

		public List<int> CalculateTopOnlyScore (int score, out int position)
		{
			List<int> result = new List<int> ();
			currentPositionRealPlayer = randomizer.Next (lowLimitForRealPlayer, highLimitForRealPlayer + 1);
			position = currentPositionRealPlayer;
			// Scores rise with index, so index 0 is the bottom. E.g. score 1100 at index 40:
			// f(40)=67190, index 20 gets ceil(8790·1100/67190)=144, index 99 about 16206, and
			// indices 0 and 1 are clamped to 0 because f is negative there.
			double factor = score / DistributionFunc (currentPositionRealPlayer);
			for (int i = 0; i < currentPositionRealPlayer; i++) {
				result.Add (Math.Max (0, (int)Math.Ceiling (factor * DistributionFunc (i))));
			}
			for (int i = currentPositionRealPlayer; i < countTopPlayers; i++) {
				// With zero XP the curve restarts above the player: index pos gets f(1)=−7,
				// clamped to 0, and pos+1 gets f(2)=6.
				if (factor == 0) {
					result.Add (Math.Max (0, (int)Math.Ceiling (DistributionFunc (i - currentPositionRealPlayer + 1))));
				} else {
					result.Add (Math.Max (0, (int)Math.Ceiling (factor * DistributionFunc (i))));
				}
			}
			

			return result;
		}

		private double DistributionFunc (double x)
		{
			return (x * x * x + 2 * x * x - 10);
		}

		public void ChangeTop (Period typePeriod = Period.DAY)
		{
			// Uses the absolute difference, so an XP drop also raises entries; unchanged XP leaves
			// the top untouched.
			var delta = Math.Abs (ScoreRealUser - oldScoreRealUser);
			if (delta == 0) {
				return;
			}
			foreach (var user in currentUsers) {
				// Adds a random amount from 0 to 2·delta−1, e.g. 0 to 99 when delta is 50.
				user.score += randomizer.Next (0, 2 * delta);
				// 99 survives only when the score reaches every threshold from index 1 up.
				user.level = 99;
				for (int i = AchievementsManager.PlayerLevels.Length - 1; i > 0; i--) {
					if (user.score < AchievementsManager.PlayerLevels [i]) {
						user.level = i;
					}
				}
			}

			// Ascending by score, matching the bottom-first order CalculateTopOnlyScore produces.
			currentUsers.Sort ((User x, User y) => { 
				if (x.score > y.score) {
					return 1;
				} else if (x.score < y.score) {
					return -1;
				} else {
					return 0;
				}
			});

			oldScoreRealUser = ScoreRealUser;
		}

		public void CalculateXPCurrentLVL(){
			for (int i = AchievementsManager.PlayerLevels.Length - 1; i >= 0 ; i--) {
				
			}
		}

		public int GetCurrentPositionRealPlayer ()
		{
	
			// Returns the highest index whose score is at or below the real score, or 0, the
			// bottom, if none is. Assumes currentUsers holds countTopPlayers entries.
			for (int i = countTopPlayers - 1; i >= 0; i--) {
				if (currentUsers [i].score <=  ScoreRealUser) {
					return i;
				}
			}
			return 0;
		}

		public void ResetTop (Period typePeriod = Period.DAY)
		{
		}

		//---------------private methods-------------------
		private List<string> GenerateUsers (int count = 10)
		{
			// Loads and parses the name resource again on every call.
			var textAsset = Resources.Load (nameBD) as TextAsset;
			var usernames = (Json.Deserialize (textAsset.text) as Dictionary<string, object>) ["username"] as List<object>;
			List<string> result = new List<string> ();

			// count must be between 1 and the number of names, since GetRandomUniqNicks keeps
			// drawing until it holds exactly count distinct indices.
			var lst = GetRandomUniqNicks (count, usernames.Count);
			foreach (var index in lst) {
				result.Add ((string)usernames [index]);
			}
			return result;
		}

		private List<int> GetRandomUniqNicks (int count, int maxValue)
		{
			var result = new List<int> ();
			var random = new System.Random ();
			bool isDone = false;
			while (!isDone) {
				var pre = random.Next (maxValue);
				var index = result.FindIndex (res => {
					return pre == res;
				});
				// Duplicate draws are dropped and drawn again.
				if (index == -1) {
					result.Add (pre);
					if (result.Count == count) {
						isDone = true;
					}
				}
				
			}
			return result;
		}

		private List<int> GetFirstUniqNicks (int count, int maxValue)
		{
			List<int> result = new List<int> ();
			for (var i = 0; i < count && i < maxValue; i++) {
				result.Add (i);
			}
			return result;
		}

		//PlayerPrefs Usage
		private bool SaveTopUsers (Period period = Period.DAY)
		{
			var json = new List<Dictionary<string, object>> ();
			foreach (var item in currentUsers) {
				json.Add (item.ToDictionary ());
			}
			var topTxt = Json.Serialize (json);
	
			// Keys carry the period name, e.g. Multiplayer_Top_DAY; the time key has no underscore
			// before it (Multiplayer_Top_TimeDAY).
			PlayerPrefs.SetString ("Multiplayer_Top_" + period.ToString (), topTxt);
			// Stores the player's XP as the baseline ChangeTop compares against after the next
			// load.
			PlayerPrefs.SetInt ("Multiplayer_USER_" + period.ToString (), ScoreRealUser);
			PlayerPrefs.SetString ("Multiplayer_Top_Time" + period.ToString (), DateTime.Now.ToString ());
			PlayerPrefs.Save ();
			return true;
		}

		private void LoadTopUsers (Period period = Period.DAY)
		{
			string json = PlayerPrefs.GetString ("Multiplayer_Top_" + period.ToString (), "[]");
			// With no saved baseline, the current XP is used, so ChangeTop sees no change until XP
			// moves.
			oldScoreRealUser = PlayerPrefs.GetInt ("Multiplayer_USER_" + period.ToString (), ScoreRealUser);

			var result = Json.Deserialize (json) as List<object>;
			currentUsers = new List<User>();
			foreach (var item in result) {
				// A non-object entry is only logged; the User constructor then gets null and
				// ContainsKey throws.
				if (item as Dictionary<string, object> == null) {
					Debug.Log ("NULL");
					
				}
				currentUsers.Add (new User (item as Dictionary<string, object>));
			}
			// An empty or missing saved top triggers generation, which also saves it.
			if (currentUsers.Count < 1) {
				GenerateTop ();
			}
		}
	}
}
