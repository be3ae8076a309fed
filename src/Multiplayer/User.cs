/*
 * Holds one leaderboard entry (name, score, level), built from values or from a deserialized JSON
 * dictionary and written back under the same three keys by ToDictionary. Both constructors throw
 * unless the name is non-empty and score and level are zero or more.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Multiplayer
{
	public class User
	{
		public string name = string.Empty;
		/// <summary>
		/// The -1 defaults make a missing dictionary key fail validation.
		/// </summary>
		public int score = -1;
		public int level = -1;

		private string keyName = "name";
		private string keyScore = "score";
		private string keyLevel = "level";

		public User (string name, int score, int level)
		{
			this.name = name;
			this.score = score;
			this.level = level;
			UserValidation ();
		}

		public User (Dictionary<string, object> data)
		{
			if (data.ContainsKey (keyName)) {
				this.name = (string)data [keyName];
			}
			if (data.ContainsKey (keyScore)) {
				// The boxed value is unboxed as long and then narrowed; any other boxed type
				// throws InvalidCastException.
				this.score = (int)(long)data [keyScore];
			}
			if (data.ContainsKey (keyLevel)) {
				this.level = (int)(long)data [keyLevel];
			}
			UserValidation ();
		}

		private void UserValidation ()
		{
			if (string.IsNullOrEmpty (this.name)) {
				throw new Exception ("invalid name");
				
			}
			if (score < 0) {
				throw new Exception ("invalid scope");
				
			}
			if (level < 0) {
				throw new Exception ("invalid level");
				
			}
		}

		public Dictionary<string, object> ToDictionary ()
		{
			return new Dictionary<string, object> () {  {keyName, name},
                                                        {keyScore, score},
                                                        {keyLevel, level} };
		}
	}
}
