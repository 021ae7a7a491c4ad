// The start's settings: command line --name=value, else the GAME_* environment, else defaults that
// keep every address on this machine.
using System;

namespace Host
{
	public class Settings
	{
		public string Market = "APP_STORE";      // APP_STORE | AND_MARKET | KT | SKT | LGT
		public string Platform = "Android";      // a RuntimePlatform name
		public string Language = "English";      // a SystemLanguage name
		public bool Lite;
		public int Seed = 1;
		public string Prefs;                     // PlayerPrefs file; none keeps them in memory
		public string RankingHost = "127.0.0.1";
		public int RankingPort = 28100;
		public string BillingHost = "127.0.0.1";
		public string FbUser;
		public string FbFriends;
		public string ReviewAnswer = "Later";    // the button pressed on the iPhone review prompt: OK | Later

		/// <summary>Copies --name=value arguments into the GAME_NAME environment.</summary>
		public static void ApplyArgs(string[] args)
		{
			foreach (string a in args)
			{
				if (!a.StartsWith("--") || a.IndexOf('=') < 0) continue;
				string name = a.Substring(2, a.IndexOf('=') - 2).Replace('-', '_').ToUpperInvariant();
				Environment.SetEnvironmentVariable("GAME_" + name, a.Substring(a.IndexOf('=') + 1));
			}
		}

		public static Settings FromEnvironment()
		{
			Settings s = new Settings();
			s.Market = Env("MARKET", s.Market);
			s.Platform = Env("PLATFORM", s.Platform);
			s.Language = Env("LANGUAGE", s.Language);
			s.Lite = Env("LITE", "0") == "1";
			s.Seed = int.Parse(Env("SEED", s.Seed.ToString()));
			s.Prefs = Env("PREFS", null);
			s.RankingHost = Env("RANKING_HOST", s.RankingHost);
			s.RankingPort = int.Parse(Env("RANKING_PORT", s.RankingPort.ToString()));
			s.BillingHost = Env("BILLING_HOST", s.BillingHost);
			s.FbUser = Env("FB_USER", null);
			s.FbFriends = Env("FB_FRIENDS", null);
			s.ReviewAnswer = Env("REVIEW_ANSWER", s.ReviewAnswer);
			return s;
		}

		static string Env(string name, string dflt)
		{
			string v = Environment.GetEnvironmentVariable("GAME_" + name);
			return string.IsNullOrEmpty(v) ? dflt : v;
		}
	}
}
