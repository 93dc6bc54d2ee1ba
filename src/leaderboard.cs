/*
 * Shows an online score table under the player's editable nickname and server-assigned number.
 * Coroutines send encrypted requests and fill shared state (scores, uid) that OnGUI reads each
 * frame. Start loads or requests the uid, then fetches the first board. Update cycles the board
 * type through 1 to 3 when an arrow area is clicked, starts a new fetch, swaps the visible title
 * sprite and drives touch scrolling. OnGUI draws the header, then either the list or "Loading..."
 * while the list is empty, and editing the nickname stores it and requests a new uid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class leaderboard : MonoBehaviour {

  /// <summary>
  /// Their font sizes are overwritten in Start relative to screen height.
  /// </summary>
  public GUIStyle leftStyle, rightStyle, centerStyle;

  private SpriteManager sm;
  private Sprite alltimeSprite, weekSprite, todaySprite;
  private Sprite rightSprite, leftSprite;

  /// <summary>
  /// One table row, kept as the text the server sent; the score is never parsed as a number.
  /// </summary>
  private class Score
  {
    public string name, score;
  }

  /// <summary>
  /// Filled by getLeaderBoard and drawn by OnGUI; while it is empty OnGUI shows "Loading..."
  /// instead of the list.
  /// </summary>
  private List<Score> scores = new List<Score>();

  private Vector2 scrollPosition = Vector2.zero;
  /// <summary>
  /// Vertical drag speed in pixels per frame, taken from the touch delta while a finger moves and
  /// decaying by 5% per frame once no finger is down.
  /// </summary>
  private float scrollSpeed;

  /// <summary>
  /// Board shown and requested: 1, 2 or 3, matching the all-time, week and today title sprites in
  /// Update.
  /// </summary>
  private int leaderboardType = 1;

  private string nickname = string.Empty;
  private string uid = string.Empty;

	/// <summary>
	/// Asks the server for a uid built from the stored device ID and nickname, then shows the
	/// reply; it is stored only when not empty, so a failed request is made again next visit.
	/// </summary>
	private IEnumerator getUID()
	{
		// Read before the wait so the reply can be matched against the nickname it was requested
		// for.
		string nick = Encryption.GetString("nick");
		var vars = Encryption.Encrypt(Encryption.GetString("did") + "|" + nick);	
    WWW www = new WWW(string.Format("http://scores.example/allscores.aspx?v={0}", WWW.EscapeURL(vars)));
    Debug.Log(string.Format("http://scores.example/allscores.aspx?v={0}", WWW.EscapeURL(vars)));
		yield return www;
    Debug.Log("Downloaded UID: " + www.text);
    // A reply for a nickname since edited is stale; the newer request's reply sets the uid.
    if (nick != Encryption.GetString("nick"))
      yield break;
		if (www.text != string.Empty)
			Encryption.SetString("uid", www.text);
    uid = www.text;
  }

	IEnumerator getLeaderBoard()
	{
    // Clearing before the wait makes OnGUI show "Loading..." until the reply arrives.
    scores.Clear();
    int type = leaderboardType;

		// Device id, two fixed fields, the board type and a fixed suffix are joined with '|' and
		// encrypted as one string.
		var vars = Encryption.Encrypt(Encryption.GetString("did") + "|1|0|" + leaderboardType.ToString() + "|salt");
    Debug.Log(string.Format("http://scores.example/allscores.aspx?v={0}", WWW.EscapeURL(vars)));
    WWW www = new WWW(string.Format("http://scores.example/allscores.aspx?v={0}", WWW.EscapeURL(vars)));
		yield return www;

    // Several fetches can overlap when the player taps the arrows quickly: a reply for a board
    // no longer shown is dropped, and the list is cleared again after the wait.
    if (type != leaderboardType)
      yield break;
    scores.Clear();

    StringReader sr = new StringReader(www.text);
    string line;
    // Each reply line is read as name|score; anything after a second '|' is ignored.
    while ((line = sr.ReadLine()) != null) {
      string[] bits = line.Split('|');
      Score s = new Score();
      s.name = bits[0];
      s.score = bits[1];
      scores.Add(s);
    }
	}
	
  // Use this for initialization
  void Start () 
  {
    // With no stored uid one is requested; otherwise the stored one is shown at once.
    if (!PlayerPrefs.HasKey("uid"))
    {
      StartCoroutine("getUID");
    }
    else
    {
      uid = Encryption.GetString("uid");
      Debug.Log(uid);
    }
    nickname = Encryption.GetString("nick");

    StartCoroutine("getLeaderBoard");
  
    // Sizes follow screen height: at 1080 pixels high, 1080 * 0.04 = 43.2 gives 43 and 1080 * 0.06
    // = 64.8 gives 64.
    rightStyle.fontSize = (int)(Screen.height * 0.04f);
    leftStyle.fontSize = (int)(Screen.height * 0.04f);
    centerStyle.fontSize = (int)(Screen.height * 0.06f);

    sm = GetComponent<SpriteManager>();

    // Titles are 5% of screen height tall with width from the atlas region's aspect ratio: at
    // height 1000 the 406x74 region becomes 50 by 274.3. All three share one spot 35% of height
    // above centre.
    alltimeSprite = sm.AddSprite(gameObject, Screen.height * 0.05f * 406f/74f, Screen.height * 0.05f, sm.PixelCoordToUVCoord(237, 81), sm.PixelSpaceToUVSpace(406,74), new Vector3(0, Screen.height * 0.35f, 150), false);
    weekSprite = sm.AddSprite(gameObject, Screen.height * 0.05f * 522f/85f, Screen.height * 0.05f, sm.PixelCoordToUVCoord(5, 173), sm.PixelSpaceToUVSpace(522,85), new Vector3(0, Screen.height * 0.35f, 150), false);
    todaySprite = sm.AddSprite(gameObject, Screen.height * 0.05f *230f / 85f, Screen.height * 0.05f, sm.PixelCoordToUVCoord(4, 260), sm.PixelSpaceToUVSpace(230, 85), new Vector3(0, Screen.height * 0.35f, 150), false);

    // x is half the screen width minus half the arrow width, so each arrow sits flush against its
    // screen edge.
    rightSprite = sm.AddSprite(gameObject, Screen.height * 0.05f * 147f/85f, Screen.height * 0.05f, sm.PixelCoordToUVCoord(88, 88), sm.PixelSpaceToUVSpace(147,85), new Vector3(Screen.width/2-Screen.height * 0.05f * 147f/85f/2f, Screen.height * 0.35f, 150), false);
    leftSprite = sm.AddSprite(gameObject, Screen.height * 0.05f * 147f/85f, Screen.height * 0.05f, sm.PixelCoordToUVCoord(3, 88), sm.PixelSpaceToUVSpace(147,85), new Vector3(-Screen.width/2+Screen.height * 0.05f * 147f/85f/2f, Screen.height * 0.35f, 150), false);

    // Only the all-time title starts visible, matching leaderboardType 1.
    todaySprite.hidden = true;
    weekSprite.hidden = true;
  }
  
  // Update is called once per frame
  void Update () 
  {
    if (Input.GetMouseButtonDown(0))
    {
      // Mouse coordinates start at the bottom left, so 0.825 to 0.875 of the height is the band
      // around the arrows placed 0.35 above centre.
      if (new Rect(0, Screen.height * 0.825f, Screen.height * 0.05f * 147f/85f, Screen.height * 0.05f).Contains(Input.mousePosition))
      {
        leaderboardType--;
        if (leaderboardType < 1)
        {
          leaderboardType = 3;
        }

        // Each tap starts another fetch; an earlier one still waiting drops its reply.
        StartCoroutine("getLeaderBoard");
      }

      if (new Rect(Screen.width - Screen.height * 0.05f * 147f/85f, Screen.height * 0.825f, Screen.height * 0.05f * 147f/85f, Screen.height * 0.05f).Contains(Input.mousePosition))
      {
        leaderboardType++;
        if (leaderboardType > 3)
        {
          leaderboardType = 1;
        }

        StartCoroutine("getLeaderBoard");
      }

      // Runs on every click, even outside the arrows, keeping the title in step with
      // leaderboardType.
      switch (leaderboardType)
      {
        case 1: alltimeSprite.hidden = false; weekSprite.hidden = true; todaySprite.hidden = true; break;
        case 2: alltimeSprite.hidden = true; weekSprite.hidden = false; todaySprite.hidden = true; break;
        case 3: alltimeSprite.hidden = true; weekSprite.hidden = true; todaySprite.hidden = false; break;
      }
    }

    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Application.LoadLevel("menu");
    }

    // Only the first touch counts, and the speed holds unchanged while that finger rests.
    if (Input.touchCount > 0) 
    {
      if (Input.touches[0].phase == TouchPhase.Moved) {
    scrollSpeed = Input.touches[0].deltaPosition.y;
      }
    }
    else
    {
       scrollSpeed *= 0.95f;
    }

    // The scroll view in OnGUI takes this position and hands back any change it makes itself.
    scrollPosition.y += scrollSpeed;
  }

  void OnGUI()
  {
    GUI.skin.label.fontSize = (int)(Screen.height * 0.03f);

    GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * 0.2f));
    GUILayout.Label("Nickname:", rightStyle, GUILayout.Width(Screen.width * 0.3f));
    GUILayout.Box(string.Empty, GUILayout.Width(Screen.width*0.005f));
    // Input is capped at 10 characters.
    string newNickname = GUILayout.TextField(nickname, 10, leftStyle, GUILayout.Width(Screen.width * 0.3f));
    GUILayout.Label("#" + uid, rightStyle, GUILayout.Width(Screen.width * 0.3f));
    GUILayout.EndHorizontal();

    // Every keystroke stores the nickname and starts a uid request; getUID drops replies for
    // nicknames since replaced.
    if (newNickname != nickname)
    {
      Encryption.SetString("nick", newNickname);
      StartCoroutine("getUID");
      nickname = newNickname;
    }

    if (scores.Count > 0)
    {
      scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width));
      for (int i = 0; i < scores.Count; i++)
      {
        GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * 0.05f));
        GUILayout.Label((i+1).ToString(), leftStyle, GUILayout.Width(Screen.width * 0.1f));
        GUILayout.Label(scores[i].name, leftStyle, GUILayout.Width(Screen.width * 0.5f));
        GUILayout.FlexibleSpace();
        GUILayout.Label(scores[i].score, rightStyle);
        GUILayout.EndHorizontal();
      }
      GUILayout.EndScrollView();
    }
    else
    {
      GUILayout.Label("Loading...", centerStyle, GUILayout.Width(Screen.width));
    }

    // An empty row reserving the bottom 10% of the screen height.
    GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * 0.1f));
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
  }
}
