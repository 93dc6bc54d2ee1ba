/*
 * Plays the menu and main levels through Play's commands. It checks which level loads, how bugs
 * move between lamps and the lantern, and the score, bonus and game over screen. Hero and Ui look
 * up the live objects on every use, because each load replaces the level. Clicks are screen
 * points: lamps[4] sits at 240,660 and lamps[1] at 360,560.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static player Hero { get { return (player)Object.FindObjectOfType(typeof(player)); } }
	static ui Ui { get { return (ui)Object.FindObjectOfType(typeof(ui)); } }

	[Theory]
	[InlineData("click 240 320", "main")]
	[InlineData("click 240 240", "howtoplay")]
	[InlineData("click 240 160", "leaderboard")]
	[InlineData("click 20 320", "menu")]
	public void MenuBandsLoadTheirLevels(string click, string level)
	{
		Play.Load("menu");
		Play.Run(click, "show");
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void EscapeQuitsFromTheMenu()
	{
		Play.Load("menu");
		Play.Run("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LanternTakesDeliversAndLightsTheDarkLamp()
	{
		beacon[] lamps = Play.StartGame();
		// Clicking a lamp, waiting and clicking again takes one of its bugs. The lantern then
		// carries one bug of colour 0.
		string shown = Play.Run("click 120 560", "wait 2", "click 120 560", "show");
		Assert.Contains("lamp at 120,560 red bugs 1", shown);
		Assert.Contains("lantern at", shown);
		Assert.Equal((0, 1), (Hero.currentColor, Hero.bugCount));

		// Five lamps lit: the multiplier is 2.
		shown = Play.Run("click 240 660", "wait 2", "click 240 660", "show");
		Assert.Contains("PlayOneShot delivered", shown);
		Assert.Contains("text score \"2\"", shown);
		Assert.Equal(2, lamps[4].bugCount);

		// The last bug of a lamp puts it out; it lights the dark lamp in its colour.
		shown = Play.Run("click 120 560", "wait 2", "click 120 560", "click 240 140", "wait 4", "click 240 140", "show");
		Assert.Contains("lamp at 120,560 dark bugs 0", shown);
		Assert.Contains("lamp at 240,140 red bugs 1", shown);
		Assert.Equal(4, values.score);
		Assert.Equal(5, player.activeBeacons.Count);
	}

	[Fact]
	public void AWrongLampSetsTheCarriedBugsLooseAndGivesOneOfItsOwn()
	{
		beacon[] lamps = Play.StartGame();
		// Carrying red to the lamp at 360,560 plays the wrong sound and lets the red bug loose.
		// The lantern then takes one bug of that lamp's colour, and the lamp keeps one.
		string said = Play.Run("click 120 560", "wait 2", "click 120 560", "click 360 560", "wait 3", "click 360 560");

		Assert.Contains("PlayOneShot wrong", said);
		chaserSprite loose = Hero.sc.sprites.Single(c => c.isActive);
		Assert.Equal(0, loose.bugcolor);
		Assert.Equal((1, 1, 1), (Hero.currentColor, Hero.bugCount, lamps[1].bugCount));
	}

	[Fact]
	public void MoreThanFiveCirclingDrainALampDark()
	{
		beacon[] lamps = Play.StartGame();
		// Six bugs circle lamps[4]. After 2 seconds its count has fallen to 1, and after another
		// 1.5 seconds it goes dark and leaves activeBeacons.
		for (int i = 0; i < 6; i++)
			Hero.sc.addBug(lamps[4].transform.position, lamps[4].transform, 1);
		Play.Run("wait 2");
		Assert.Equal((6, 1), (lamps[4].bugsCircling, lamps[4].bugCount));

		string shown = Play.Run("wait 1.5", "show");
		Assert.Contains("lamp at 240,660 dark bugs 0", shown);
		Assert.DoesNotContain(lamps[4].transform, player.activeBeacons.Cast<Transform>());
	}

	[Fact]
	public void TheLanternCatchesOnlyBugsOfItsColour()
	{
		Play.StartGame();
		Play.Run("click 120 560", "wait 2", "click 120 560");
		// Beside the lantern on its far side from the lamp, so the bugs are still seeking.
		Transform lamp = player.activeBeacons[0] as Transform;
		Vector3 near = Hero.transform.position + (Hero.transform.position - lamp.position).normalized * 1.5f;
		Hero.sc.addBug(near, lamp, 0);
		Hero.sc.addBug(near, lamp, 2);

		Assert.Contains("PlayOneShot caught", Play.Run("show"));
		// Only the colour 0 bug is caught. The colour 2 bug stays the single active sprite, and
		// nothing reaches the lamp.
		Assert.Equal(2, Hero.bugCount);
		Assert.Equal(2, Hero.sc.sprites.Single(c => c.isActive).bugcolor);
		Assert.Equal(0, lamp.GetComponent<beacon>().bugsCircling);
	}

	[Fact]
	public void TheBonusShowsPastTwoHundredFiftyAndDoublesSpeedForTwentySeconds()
	{
		Play.StartGame();
		Play.Run("show");
		Assert.True(Ui.bonusSprite.hidden);
		// A total of 251 passes the first threshold, so the bonus icon is drawn.
		values.addScore(251);
		Assert.Contains("atlas 0,512 256x256", Play.Run("show"));

		// Tapping the icon hides it, doubles the speed and turns on the trail. After 20 seconds
		// both are back to normal.
		Play.Run("click 440 760");
		Assert.Equal(2, values.bonusSpeed);
		Assert.True(Hero.GetComponent<TrailRenderer>().enabled);
		Assert.True(Ui.bonusSprite.hidden);
		Play.Run("wait 20");
		Assert.Equal(1, values.bonusSpeed);
		Assert.False(Hero.GetComponent<TrailRenderer>().enabled);
	}

	[Fact]
	public void WhenEveryLampIsOutTheButtonsAndTheScoreShow()
	{
		string shown = Play.GameOver(42);

		Assert.False(values.GameIsActive);
		Assert.False(Ui.playSprite.hidden || Ui.shareSprite.hidden || Ui.rateSprite.hidden || Ui.leaderboardSprite.hidden);
		Assert.Equal("42", Play.Row(shown, 640));

		// These clicks open a share mail with the score in its text and then a store page.
		string opened = Play.Run("click 240 160", "click 240 720");
		Assert.Contains("OpenURL mailto:?subject=", opened);
		Assert.Contains("I%20just%20scored%2042", opened);
		Assert.Contains("OpenURL https://store.example/", opened);
	}

	[Theory]
	[InlineData("click 240 320", "main")]
	[InlineData("click 240 390", "leaderboard")]
	[InlineData("key Escape", "menu")]
	public void TheGameOverButtonsLoadTheirLevels(string command, string level)
	{
		Play.GameOver(42);
		Play.Run(command, "show");
		Assert.Equal(level, Application.loadedLevelName);
		// If deltaTime equals timeSinceLevelLoad, the new level has run exactly one frame.
		Assert.Equal(Time.deltaTime, Time.timeSinceLevelLoad);
	}

	[Fact]
	public void ShowTextRisesAndIsGoneAfterASecond()
	{
		Play.StartGame();
		// The text starts at y 2 in colour 2. Half a second later it has risen and grown, and by
		// 1.1 seconds its object is gone.
		riseText.ShowText("12", values.colors[2], new Vector3(1, 2, 0));
		Play.Run("wait 0.5");
		TextMesh text = Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>().Single(t => t.text == "12");
		Assert.True(text.transform.position.y > 2 && text.transform.localScale.x > 1);
		Assert.Equal(values.colors[2], text.color);

		Play.Run("wait 0.6");
		Assert.DoesNotContain(text.gameObject, Engine.objects);
	}
}
