/*
 * Creates three empty messages on this object's SpriteText, stacked at 30, 20 and 10 percent of
 * screen height, letters 5 percent of screen height tall, all set to bounce.
 */
using UnityEngine;

public class UIText : MonoBehaviour {
	private SpriteText st;
	public SpriteTextMessage scoreText;
	public SpriteTextMessage highScoreText;
	public SpriteTextMessage rankText;
	
	// Use this for initialization
	void Start () {
		//	get component
		st = GetComponent<SpriteText>();
		
		//	create 3 messages anchored upper-left
		//	and set effects
		scoreText = st.AddMessage(string.Empty, new Vector3(0,Screen.height * 0.3f,0), Screen.height * 0.05f, textAnchor.UpperLeft);
		highScoreText = st.AddMessage(string.Empty, new Vector3(0,Screen.height * 0.2f,0), Screen.height * 0.05f, textAnchor.UpperLeft);
		rankText = st.AddMessage(string.Empty, new Vector3(0,Screen.height * 0.1f,0), Screen.height * 0.05f, textAnchor.UpperLeft);
		
		// Empty strings make no sprites, so the bounce shows only after setMessage adds digits.
		scoreText.effect = textEffect.bouncing;
		highScoreText.effect = textEffect.bouncing;
		rankText.effect = textEffect.bouncing;	
	}
	
	
}
