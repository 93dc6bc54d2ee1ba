/*
 * Checks three core pieces: how sprite text lays out under each anchor, when the bonus is marked
 * in values, and how encrypted prefs are stored. xUnit builds a new instance for each test, so the
 * constructor loads the main level before every one of them. It also runs a frame so that
 * spriteText2d exists when a test looks for it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
	public CoreTests()
	{
		Play.Load("main");
		Engine.Frame();
	}

	/// <summary>
	/// Each sprite's offset is its centre, so the edge is the centre minus half its width. Min
	/// throws if the message has no sprites.
	/// </summary>
	static float Left(SpriteTextMessage m) { return m.sprites.Min(s => s.offset.x - s.width / 2); }
	static float Right(SpriteTextMessage m) { return m.sprites.Max(s => s.offset.x + s.width / 2); }

	[Fact]
	public void CentredDigitsMoveLeftByHalfTheirWidthAndStayCentredWhenReplaced()
	{
		var st = GameObject.Find("spriteText2d").GetComponent<SpriteText>();
		SpriteTextMessage left = st.AddMessage("10", new Vector3(100, 50, 0), 14, textAnchor.UpperLeft);
		SpriteTextMessage centred = st.AddMessage("10", new Vector3(100, 50, 0), 14, textAnchor.Center);
		Engine.Frame();

		// '1' is 46 and '0' 110 pixels wide in a 140 high atlas row, so 14 high they span 15.6.
		Assert.Equal(100, Left(left), 3);
		Assert.Equal(115.6f, Right(left), 3);
		// A centred message splits the 15.6 span evenly, 7.8 on each side of x 100.
		Assert.Equal(100 - 7.8f, Left(centred), 3);
		Assert.Equal(100 + 7.8f, Right(centred), 3);

		centred.setMessage("7");
		Engine.Frame();
		// Whatever width the single glyph of "7" has, its two edges must stay the same distance
		// from 100.
		Assert.Equal(100 - Right(centred), Left(centred) - 100, 3);
		Assert.Single(centred.sprites);
	}

	[Fact]
	public void BonusIsMarkedOnlyOncePastEachTwoHundredFifty()
	{
		// values is static and shared by every test, so the bonus state is reset here first.
		values.score = 0;
		values.hasBonus = false;
		values.nextBonusScore = 250;

		// A total of exactly 250 leaves the bonus unmarked; 251 marks it and moves the threshold
		// to 500.
		values.addScore(250);
		Assert.False(values.hasBonus);
		values.addScore(1);
		Assert.True(values.hasBonus);
		Assert.Equal(500, values.nextBonusScore);
		values.activateBonus();
		// The total of 451 is still under the new 500 threshold, so the bonus stays unmarked.
		values.addScore(200);
		Assert.False(values.hasBonus);
	}

	[Fact]
	public void EncryptedPrefsRoundTripAndAnAbsentKeyIsEmpty()
	{
		PlayerPrefs.DeleteAll();
		Encryption.SetString("nick", "Lamplighter");

		Assert.Equal("Lamplighter", Encryption.GetString("nick"));
		// PlayerPrefs holds only the encrypted form under the same key.
		Assert.NotEqual("Lamplighter", PlayerPrefs.GetString("nick"));
		Assert.Equal("", Encryption.GetString("uid"));
	}
}
