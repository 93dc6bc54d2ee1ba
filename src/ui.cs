/*
 * Builds and refreshes the screen HUD through a SpriteManager. Start creates hidden menu and
 * end-screen buttons, a background strip, the bonus button, and pools of ten score digits and two
 * multiplier digits. Each frame, Update lays out the current score and multiplier from digit
 * regions of the atlas. It shows the bonus button while values.hasBonus is set. player unhides the
 * end-screen sprites at game over and hides bonusSprite when the bonus is used. Start must run
 * before Update, which depends on the arrays it creates.
 */
using UnityEngine;

public class ui : MonoBehaviour
{
    public SpriteManager sm;

    Sprite[] score;
    Sprite[] multiplier;
    Sprite bgScore;
	
	public Sprite yourScoreSprite;
	public Sprite shareSprite;
	public Sprite highScoreSprite;
	public Sprite playSprite;
	public Sprite bonusSprite;
	public Sprite rateSprite;
	public Sprite rankSprite;
	public Sprite leaderboardSprite;
	public Sprite multiplierSprite;

    int multiplierCount;
    string scoreString;
    /// <summary>
    /// Pixel rectangle for each digit 0-9 in the atlas: x and y of the corner, then width and
    /// height.
    /// </summary>
    Vector4[] scoreUVs;

    Vector3 scorePosition = Vector3.zero;
    Vector3 multiplierPosition = Vector3.zero;

    float scoreSize = 40;
    float multiplierSize = 40;

    /// <summary>
    /// Writes each decimal digit of values.score into score[i] from left to right and hides the
    /// unused slots. Each digit is scoreSize tall with a width scaled by its UV aspect. The counter
    /// advances by that width so the digits pack without gaps.
    /// </summary>
    public void UpdateScore()
    {
        // The code treats offsets as centres: it subtracts half the height here and adds half the
        // width per digit.
        Vector3 counter = scorePosition + new Vector3(0, -(scoreSize / 2), 0);
        
        scoreString = values.score.ToString();

        for (int i = 0; i < 10; i++)
        {
            if (i > scoreString.Length - 1)
                score[i].hidden = true;
            else
            {
                score[i].hidden = false;

                score[i].lowerLeftUV = sm.PixelCoordToUVCoord(new Vector2(scoreUVs[int.Parse(scoreString[i].ToString())].x, scoreUVs[int.Parse(scoreString[i].ToString())].y));

                score[i].uvDimensions = sm.PixelSpaceToUVSpace(new Vector2(scoreUVs[int.Parse(scoreString[i].ToString())].z, scoreUVs[int.Parse(scoreString[i].ToString())].w));

                score[i].SetSizeXY(scoreSize * (score[i].uvDimensions.x / score[i].uvDimensions.y), scoreSize);

                score[i].offset = counter + new Vector3 (score[i].width / 2, 0, 0);

                counter += new Vector3(score[i].width, 0, 0);
            }
        }
    }

    /// <summary>
    /// Shows activeBeacons.Count - 3, floored at 1. With 5 active beacons it reads 2; with 3 or
    /// fewer it reads 1. Up to two digits are laid out the same way as the score.
    /// </summary>
    public void UpdateMultiplier ()
    {
        Vector3 counter = multiplierPosition + new Vector3(0, -(multiplierSize / 2), 0);

        multiplierCount = player.activeBeacons.Count - 3;

        if (multiplierCount < 1)
            multiplierCount = 1;

        for (int i = 0; i < 2; i++)
        {
            if (i > multiplierCount.ToString().Length - 1)
                multiplier[i].hidden = true;
            else
            {
                multiplier[i].hidden = false;

                multiplier[i].lowerLeftUV = sm.PixelCoordToUVCoord(new Vector2(scoreUVs[int.Parse(multiplierCount.ToString()[i].ToString())].x, scoreUVs[int.Parse(multiplierCount.ToString()[i].ToString())].y));

                multiplier[i].uvDimensions = sm.PixelSpaceToUVSpace(new Vector2(scoreUVs[int.Parse(multiplierCount.ToString()[i].ToString())].z, scoreUVs[int.Parse(multiplierCount.ToString()[i].ToString())].w));

                multiplier[i].SetSizeXY(multiplierSize * (multiplier[i].uvDimensions.x / multiplier[i].uvDimensions.y), multiplierSize);

                multiplier[i].offset = counter + new Vector3(multiplier[i].width / 2, 0, 0);

                counter += new Vector3(multiplier[i].width, 0, 0);
            }
        }
    }

    void Update()
    {
        UpdateScore();
        UpdateMultiplier();
        bonusSprite.hidden = !values.hasBonus;
    }

    void Start()
    {
        // Digit heights scale with the screen: 7.5% of the height for the score and 5% for the
        // multiplier.
        scoreSize = Screen.height*0.075f;
        multiplierSize = Screen.height*0.05f;

        scoreUVs = new Vector4[10];

        scoreUVs[0] = new Vector4(0, 750, 110, 140);
        scoreUVs[1] = new Vector4(122, 750, 46, 140);
        scoreUVs[2] = new Vector4(178, 750, 102, 140);
        scoreUVs[3] = new Vector4(293, 750, 84, 140);
        scoreUVs[4] = new Vector4(391, 750, 92, 140);
        scoreUVs[5] = new Vector4(494, 750, 99, 140);
        scoreUVs[6] = new Vector4(603, 750, 96, 140);
        scoreUVs[7] = new Vector4(708, 750, 101, 140);
        scoreUVs[8] = new Vector4(822, 750, 107, 140);
        scoreUVs[9] = new Vector4(940, 750, 82, 140);
		
		//The multiplier symbol
		multiplierSprite = sm.AddSprite(this.gameObject, Screen.height*0.05f*402f/92f, Screen.height*0.05f, sm.PixelCoordToUVCoord (3,608), sm.PixelSpaceToUVSpace(402,92),
		new Vector3(Screen.height*0.05f*402f/92f/2, Screen.height*0.475f,0), false);
		
		//The rate button
        rateSprite = sm.AddSprite(this.gameObject, Screen.height*0.1f*465f/114f, Screen.height*0.1f, sm.PixelCoordToUVCoord (416,874), sm.PixelSpaceToUVSpace(465,114),
        new Vector3(0, Screen.height*0.4f, 0), false);
		
		//The share button
		shareSprite = sm.AddSprite(this.gameObject, Screen.height*0.2f*362f/257f, Screen.height*0.2f, sm.PixelCoordToUVCoord (41,1020), sm.PixelSpaceToUVSpace(362,257),
        new Vector3(0, -Screen.height*0.3f,0), false);
		
		//The new score button
		yourScoreSprite = sm.AddSprite(this.gameObject, Screen.height*0.05f*516f/132f, Screen.height*0.05f, sm.PixelCoordToUVCoord (508,504), sm.PixelSpaceToUVSpace(516,132),
		new Vector3(-(Screen.height*0.05f*516f/132f)/2, Screen.height*0.3f,0), false);
		
		//The high score button
		highScoreSprite = sm.AddSprite(this.gameObject, Screen.height*0.05f*398f/135f, Screen.height*0.05f, sm.PixelCoordToUVCoord (278,365), sm.PixelSpaceToUVSpace(398,135),
		new Vector3(-(Screen.height*0.05f*398f/135f)/2, Screen.height*0.2f,0), false);
		
		//The new rank button
		rankSprite = sm.AddSprite(this.gameObject, Screen.height*0.05f*222f/99f, Screen.height*0.05f, sm.PixelCoordToUVCoord (700,352), sm.PixelSpaceToUVSpace(222,99),
		new Vector3(-(Screen.height*0.05f*222f/99f)/2, Screen.height*0.1f,0), false);
		
		//Play button
        playSprite = sm.AddSprite(this.gameObject, Screen.height*0.1f*233f/139f, Screen.height*0.1f, sm.PixelCoordToUVCoord (273,507), sm.PixelSpaceToUVSpace(233,139),
        new Vector3(0, -Screen.height*0.1f,0), false);
		
		//The leaderboard button
        leaderboardSprite = sm.AddSprite(this.gameObject, Screen.height*0.05f*526f/125f, Screen.height*0.05f, sm.PixelCoordToUVCoord (423,1010), sm.PixelSpaceToUVSpace(526,125),
        new Vector3(0, 0, 150), false);
		
		//Turn off the sprites
		leaderboardSprite.hidden = true;
		// The multiplier symbol and bgScore stay visible. Rate and share are hidden further down.
		rankSprite.hidden = true;
		yourScoreSprite.hidden = true;
		highScoreSprite.hidden = true;
		playSprite.hidden = true;

        scorePosition = new Vector3(-Screen.width / 2, Screen.height / 2, 0);
        // Multiplier digits start where the symbol ends, since the symbol is centred at half its
        // own width.
        multiplierPosition = new Vector3(Screen.height*0.05f*402f/92f, Screen.height * 0.5f, 0);

        score = new Sprite[10];

        for (int i = 0; i < score.Length; i++)
        {
            // Placeholder size and UVs, which UpdateScore replaces before a digit is shown. Digits
            // use drawLayer 1000, against 0 for bgScore and 10 for bonusSprite.
            score[i] = sm.AddSprite(this.gameObject, 100, 100, new Vector2(0, 424), new Vector2(0, 88), Vector3.zero, false);
            score[i].hidden = true;
            score[i].drawLayer = 1000;
        }

        multiplier = new Sprite[2];

        for (int i = 0; i < multiplier.Length; i++)
        {
            multiplier[i] = sm.AddSprite(this.gameObject, 100, 100, new Vector2(0, 424), new Vector2(0, 88), Vector3.zero, false);
            multiplier[i].hidden = true;
            multiplier[i].drawLayer = 1000;
        }

		rateSprite.hidden = true;
		shareSprite.hidden = true;


        // Full-width strip a quarter of the width tall. Its UVs divide pixel values by 1024
        // directly instead of using sm's conversion helpers.
        bgScore = sm.AddSprite(this.gameObject, Screen.width, Screen.width/4, new Vector2(0, 768) / 1024, new Vector2(1024, 256) / 1024,
        new Vector3(0, Screen.height / 2 - Screen.width /8, 0), false);
        bgScore.SetDrawLayer(0);

        // Square of width/6, the same size as player's bonusRect tap zone, offset toward the
        // top-right corner.
        bonusSprite = sm.AddSprite(this.gameObject, Screen.width/6, Screen.width/6,
        new Vector2(0, 512) / 1024, new Vector2(256, 256) / 1024, new Vector3(Screen.width/2 - Screen.width / 12,
        Screen.height/2 - Screen.width / 12, 0), false);

        bonusSprite.drawLayer = 10;
       
        bonusSprite.hidden = true;
    }
}
