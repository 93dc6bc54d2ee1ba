/*
 * Runs the splash screen, the game over screen and the leaderboard against the score server that
 * Play starts. Play.Ask sends requests as if from other devices. Each device id carries a new
 * Guid, so entries left on the server by earlier runs don't affect the ranks or rows checked here.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	[Fact]
	public void TheSplashRegistersTheDeviceOnceAndLoadsTheMenu()
	{
		PlayerPrefs.DeleteAll();
		Play.Load("loader");
		// At 2.9 seconds the loader is still showing, but it has already stored a device id, a
		// nickname and a numeric uid. By 3.1 seconds the menu has loaded.
		Play.Run("wait 2.9");
		Assert.Equal("loader", Application.loadedLevelName);
		string device = Encryption.GetString("did");
		Assert.NotEqual("", Encryption.GetString("nick"));
		Assert.Matches("^[0-9]+$", Encryption.GetString("uid"));
		Play.Run("wait 0.2");
		Assert.Equal("menu", Application.loadedLevelName);

		// A second start keeps the device and asks for no uid.
		Encryption.SetString("uid", "kept");
		Play.Load("loader");
		Play.Run("wait 3.2");
		// The device id and the preset uid both survive the second start, so registration isn't
		// repeated.
		Assert.Equal((device, "kept", "menu"), (Encryption.GetString("did"), Encryption.GetString("uid"), Application.loadedLevelName));
	}

	[Fact]
	public void AFinishedGameShowsTheRankAndBestThatTheServerGives()
	{
		Encryption.SetString("did", "lamplighter-" + Guid.NewGuid());
		Play.Ask("rival-" + Guid.NewGuid() + "|1|900|0");
		Play.Ask("rival-" + Guid.NewGuid() + "|1|870|0");
		// These are scores for two rival devices and a best for this device. The rank and best
		// that the screen shows come from the server's reply, not from local state.
		Play.Ask(Encryption.GetString("did") + "|1|950|0");

		string shown = Play.GameOver(880);
		// Play.Row reads digits by their row on screen: the score at y 640, the best at 560 and
		// the rank at 480.
		Assert.Equal("880", Play.Row(shown, 640));
		Assert.Equal("950", Play.Row(shown, 560));
		Assert.Equal("3", Play.Row(shown, 480));
	}

	[Fact]
	public void TheLeaderboardListsTheChosenBoardAndARenameShowsAfterANewScore()
	{
		string crow = "crow-" + Guid.NewGuid();
		// This gives a new device the name Crow. The score that follows puts it on the board under
		// that name.
		Play.Ask(crow + "|Crow");
		Play.Ask(crow + "|1|860|0");
		// With prefs cleared, the loader registers a fresh device. The click at 240 160 then opens
		// the leaderboard from the menu.
		PlayerPrefs.DeleteAll();
		Play.Load("loader");
		Play.Run("wait 3.2", "click 240 160");
		string uid = Encryption.GetString("uid");

		string shown = Play.Run("wait 0.1", "show");
		Assert.Contains("gui Nickname: [" + Encryption.GetString("nick") + "] #" + uid, shown);
		Assert.Matches(@"gui \d+ Crow 860\n", shown);
		// Takes the last number of every ranked row and requires the numbers to be in descending
		// order.
		int[] scores = shown.Split('\n').Where(l => Regex.IsMatch(l, @"^gui \d+ ")).Select(l => int.Parse(l.Split(' ').Last())).ToArray();
		Assert.Equal(scores.OrderByDescending(s => s), scores);
		Assert.Contains("atlas 237,81 406x74", shown);

		// Each click on the board switch changes the atlas rectangle that the header is drawn
		// from.
		Assert.Contains("atlas 5,173 522x85", Play.Run("click 460 680", "show"));
		shown = Play.Run("click 20 680", "click 20 680", "show");
		Assert.Contains("atlas 4,260 230x85", shown);
		Assert.Contains("Crow 860", shown);

		// Ten backspaces empty the nickname field before typing. The new name is saved encrypted
		// at once.
		shown = Play.Run("type " + new string('\b', 10) + "Moth", "show");
		Assert.Contains("gui Nickname: [Moth] #" + uid, shown);
		Assert.Equal("Moth", Encryption.GetString("nick"));

		Play.GameOver(640);
		// The new name shows on the board only after a new score is sent. The click at 390 is the
		// game over leaderboard button.
		Assert.Matches(@"gui \d+ Moth 640\n", Play.Run("click 240 390", "wait 0.1", "show"));
	}
}
