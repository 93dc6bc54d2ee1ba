/*
 * Static state shared by the scripts: score and bonus threshold, spawn interval, bonus flags,
 * per-colour UV cells, textures and colours, and a rotation helper. Indices 0-3 are the bug
 * colours; index 4 exists only in lightTextures, colorUVs and colors.
 */
using UnityEngine;

public class values : MonoBehaviour
{
	public static int score = 0;
	public static Vector3 scorePosition = Vector3.zero;

    public static bool GameIsActive = false;

	public static Texture2D[] dropTextures = new Texture2D[]
	{
		Resources.Load ("dropRed") as Texture2D,
		Resources.Load ("dropGreen") as Texture2D,
		Resources.Load ("dropBlue") as Texture2D,
		Resources.Load ("dropYellow") as Texture2D
	};
	
	public static Texture2D[] lightTextures = new Texture2D[]
	{
		Resources.Load ("lightRed") as Texture2D,
		Resources.Load ("lightGreen") as Texture2D,
		Resources.Load ("lightBlue") as Texture2D,
		Resources.Load ("lightYellow") as Texture2D,
		Resources.Load ("lightBlack") as Texture2D
	};
	
	public static Vector4[] colorUVs = new Vector4[]
	{
		new Vector4 (.75f,0,.25f,.25f),
		new Vector4 (.5f,0,.25f,.25f),
		new Vector4 (.25f,0,.25f,.25f),
		new Vector4 (0,.25f,.25f,.25f),
		new Vector4 (0,0,.25f,.25f)
	};
	
	public static Color[] colors = new Color[]
	{
		new Color (1,0,0,1),
		new Color (0,1,0,1),
		new Color (.22f,.74f,1,1),
		new Color (1,1,0,1),
		new Color (0,0,0,0)
	};
	
	private static GameObject mtext = Resources.Load("text") as GameObject;
	
    public static TextMesh textPrefab
    {
        get { return mtext.GetComponent<TextMesh>(); }
    }
	
	public static float emitSpeed = 10;
	public static bool hasBonus = false;
	public static int bonusSpeed = 1;
	public static int nextBonusScore = 250;
	
	/// <summary>
	/// Ignores counts of zero or less. Passing nextBonusScore grants a bonus and raises the
	/// threshold by 250; one call moves it by at most one step. For example, 240 + 20 = 260 &gt;
	/// 250 gives a bonus, with the next at 500.
	/// </summary>
	public static void addScore (int cnt)
	{
		if (cnt > 0)
		{
			score += cnt;
			
			if (score > nextBonusScore)
			{
				hasBonus = true;
				nextBonusScore = nextBonusScore + 250;
			}
		}
	}
	
	public static void activateBonus ()
	{
		hasBonus = false;
		// Doubles the movement speeds that player multiplies by bonusSpeed.
		bonusSpeed = 2;
	}
	
	public static void endBonus ()
	{
		bonusSpeed = 1;
	}
	
    /// <summary>
    /// Moves point to the origin relative to pivot, rotates it by angle, and shifts it back.
    /// </summary>
    public static Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
    {
        Vector3 dir = point - pivot;
        dir = angle * dir;
        point = dir + pivot;
        return point;
    }
}

public enum textEffect
{
    idle, bouncing
};

public enum textAnchor
{
    UpperLeft, UpperCenter, Center
};
