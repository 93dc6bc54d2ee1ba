/*
 * Main menu: places the logo, builds three button sprites from the atlas, and in Update turns
 * clicks inside fixed screen bands into scene loads; Escape quits.
 */
using UnityEngine;

public class menu : MonoBehaviour {

  public GameObject BaxterLogo;
  public Sprite howtoplaySprite;
  public Sprite newGameSprite;
  public Sprite leaderboardSprite;

  // Use this for initialization
  private SpriteManager sm;

  void Start () 
  {
    sm = GetComponent<SpriteManager>();
    BaxterLogo.transform.localScale = new Vector3(Screen.width * 0.75f, 0, Screen.width * 0.75f);
    BaxterLogo.transform.position = new Vector3(0,Screen.height * 0.3f,1);

    // Heights are 10% or 5% of screen height with widths from each atlas region's aspect ratio; at
    // height 1000 the 233x139 region gives 100 by 167.6.
    newGameSprite = sm.AddSprite(gameObject, Screen.height * 0.1f * 233f/139f, Screen.height * 0.1f, sm.PixelCoordToUVCoord(273, 507), sm.PixelSpaceToUVSpace(233,139), new Vector3(0, -Screen.height * 0.1f,  150), false);
    leaderboardSprite = sm.AddSprite(gameObject, Screen.height * 0.05f * 526f/125f, Screen.height * 0.05f, sm.PixelCoordToUVCoord(423, 1010), sm.PixelSpaceToUVSpace(526, 125), new Vector3(0, -Screen.height * 0.3f,  150), false);
    howtoplaySprite = sm.AddSprite(gameObject, Screen.height * 0.05f * 297f/84f, Screen.height * 0.05f, sm.PixelCoordToUVCoord(421, 599), sm.PixelSpaceToUVSpace(297, 84), new Vector3(0, -Screen.height * 0.2f,  150), false);
  }
  
  // Update is called once per frame
  void Update () 
  {
    if (Input.GetMouseButtonDown(0))
    {
      // Mouse y counts from the bottom, so 0.35 to 0.45 of the height surrounds the new-game
      // sprite placed 0.1 below centre. Each band covers the middle third of the width, whatever
      // the sprite's width.
      if (new Rect(Screen.width/3, Screen.height * 0.35f, Screen.width/3, Screen.height*0.1f).Contains(Input.mousePosition))
      {
        Application.LoadLevel("main");
      }

      // 0.175 to 0.225 of the height, around the leaderboard sprite 0.3 below centre.
      if (new Rect(Screen.width/3, Screen.height * 0.175f, Screen.width/3, Screen.height*0.05f).Contains(Input.mousePosition))
      {
        Application.LoadLevel("leaderboard");
      }

      // 0.275 to 0.325 of the height, around the how-to-play sprite 0.2 below centre.
      if (new Rect(Screen.width/3, Screen.height * 0.275f, Screen.width/3, Screen.height*0.05f).Contains(Input.mousePosition))
      {
        Application.LoadLevel("howtoplay");
      }
    }

    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Application.Quit();
    }
  }
}
