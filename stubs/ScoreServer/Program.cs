// Stand-in for the game's score server (allscores.aspx): it decrypts each request with the game's
// own Encryption and keeps devices and scores in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

ScoreServer.Build(args).Run();

public static class ScoreServer
{
	public static WebApplication Build(string[] args)
	{
		var app = WebApplication.Create(args);
		var uids = new Dictionary<string, int>();
		var nicks = new Dictionary<string, string>();
		var scores = new List<(string device, int score, DateTime time)>();

		// v = did|nick, did|1|score|0 or did|1|0|type|salt; a=3 asks the same as a plain uid request.
		app.MapGet("/allscores.aspx", (string v) =>
		{
			string[] f = Encryption.Decrypt(v).Split('|');
			lock (scores)
			{
				if (f.Length == 2)
				{
					if (!uids.ContainsKey(f[0]))
						uids[f[0]] = uids.Count + 1;
					nicks[f[0]] = f[1];
					return uids[f[0]].ToString();
				}
				if (f.Length == 4)
				{
					int score = int.Parse(f[2]);
					scores.Add((f[0], score, DateTime.Now));
					return (1 + scores.Count(s => s.score > score)) + "|" + scores.Where(s => s.device == f[0]).Max(s => s.score);
				}
				DateTime since = f[3] == "2" ? DateTime.Now.AddDays(-7) : f[3] == "3" ? DateTime.Today : DateTime.MinValue;
				return string.Concat(scores.Where(s => s.time >= since).OrderByDescending(s => s.score)
					.Select(s => nicks.GetValueOrDefault(s.device, "") + "|" + s.score + "\n"));
			}
		});
		return app;
	}
}
