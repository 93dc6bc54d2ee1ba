using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws digit strings as sprites and owns every message it creates; removing a message also
/// removes its sprites from this manager.
/// </summary>
public class SpriteText : SpriteManager
{
	//	array of UVs (corresponds to atlas)
	public SpriteTextUV [] UVCoords;
	private List <SpriteTextMessage>Messages;
	// Use this for initialization
	void Start () {
		//	init messages if not init already
		if (Messages == null)
			Messages = new List<SpriteTextMessage>();
	
	}
	
	// Update is called once per frame
	void Update () {
		//	update message by effect
		foreach(SpriteTextMessage stm in Messages)
			stm.update();		
	}
	
	public void Clear ()
	{	
		//	clear existing message list
		//	most likely for between game/menu/elevators
		foreach(SpriteTextMessage stm in Messages.ToArray())
			RemoveMessage(stm);
	}
	
	public void RemoveMessage (SpriteTextMessage stm)
	{
		//	remove sprites (UV-modified quads) from sprite management
		foreach(Sprite s in stm.sprites)
			RemoveSprite(s);	
		
		//	remove from message list
		Messages.Remove(stm);
	}
	
	/// <summary>
	/// Messages may be added before Start runs, so the list is created here too. An empty string
	/// gives a message with no sprites.
	/// </summary>
	public SpriteTextMessage AddMessage (string inStr, Vector3 position, float size, textAnchor inAnchor)
	{
		//	init message if not done so already
		if (Messages == null)
			Messages = new List<SpriteTextMessage>();
		
		//	create new message
		SpriteTextMessage stm = new SpriteTextMessage(inStr,position, size, this, this.gameObject, inAnchor);
		
		//	add to message list
		Messages.Add(stm);
		
		//	return string for caller reference
		return stm;
	}
}

public class SpriteTextMessage {
	//	message effect for the update package
	public textEffect effect;
	public textAnchor anchor;
	//	sprite array (display)
	public Sprite [] sprites;
	
	//	message strings
	private string message;
	private float size;
	private GameObject go;
	private float width;

	//	sprite text manager
	private SpriteText st;
	
	//	position->offset per ea. sprite
	public Vector3 position = Vector3.zero;
	
	//	effect modification vars
	private float amplitude = 2f;
	private float frequency = 0.5f;
	
	
	//	constructor (takes string, geometric info, UV information)
	public SpriteTextMessage (string inStr, Vector3 inposition, float insize, SpriteText inst, GameObject ingo, textAnchor inAnchor)
	{
		//	local assignments
		go = ingo;
		message = inStr;
		position = inposition;
		size = insize;
		sprites = new Sprite[inStr.Length];
		st = inst;
		
		// Bounce height follows screen size: 0.5% of height, e.g. 5.4 at 1080.
		amplitude = Screen.height * 0.005f;
		
		Vector3 cp = position;		
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i] = st.AddSprite(go, size,size, Vector2.zero, Vector2.zero, Vector3.zero, false);
			// Each character must be a digit; its value indexes UVCoords directly, so entries 0 to
			// 9 must hold the glyphs for 0 to 9.
			sprites[i].lowerLeftUV = st.PixelCoordToUVCoord(new Vector2(st.UVCoords[int.Parse(inStr[i].ToString())].UV.x,st.UVCoords[int.Parse(inStr[i].ToString())].UV.y));
			sprites[i].uvDimensions = st.PixelSpaceToUVSpace(new Vector2(st.UVCoords[int.Parse(inStr[i].ToString())].UV.z,st.UVCoords[int.Parse(inStr[i].ToString())].UV.w));
			
			// Glyph width is size times the atlas aspect ratio, and the offset is its centre, e.g.
			// size 20 and ratio 0.5 give width 10 at pen x + 5.
			sprites[i].SetOffsetXY(cp + new Vector3(size * (sprites[i].uvDimensions.x/sprites[i].uvDimensions.y)/2,0,0));
			sprites[i].SetSizeXY(size*(sprites[i].uvDimensions.x/sprites[i].uvDimensions.y),size);
			sprites[i].hidden = false;
			sprites[i].drawLayer = 5000;
			
			cp += new Vector3(sprites[i].width,0,0);
			width += sprites[i].width;			
		}	
		
		setAnchor(inAnchor);
	}
	
	public void hide ()
	{
		for (int i = 0; i < sprites.Length; i++)
			sprites[i].hidden = true;
	}
	
	public void show ()
	{
		for (int i = 0; i < sprites.Length; i++)
			sprites[i].hidden = false;
	}
	
	public void setMessage (string inMessage)
	{
		//	new message string
		message = inMessage;
		
		//	destroy sprites
		foreach (Sprite s in sprites)
			st.RemoveSprite(s);
		
		//	new sprite array, size of new message
		sprites = new Sprite[message.Length];
		
		// Width accumulates per glyph, so it restarts before rebuilding.
		width = 0;
		Vector3 cp = position;		
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i] = st.AddSprite(go, size,size, Vector2.zero, Vector2.zero, Vector3.zero,false);
			sprites[i].lowerLeftUV = st.PixelCoordToUVCoord(new Vector2(st.UVCoords[int.Parse(message[i].ToString())].UV.x,st.UVCoords[int.Parse(message[i].ToString())].UV.y));
			sprites[i].uvDimensions = st.PixelSpaceToUVSpace(new Vector2(st.UVCoords[int.Parse(message[i].ToString())].UV.z,st.UVCoords[int.Parse(message[i].ToString())].UV.w));
			
			sprites[i].SetOffsetXY(cp + new Vector3(size * (sprites[i].uvDimensions.x/sprites[i].uvDimensions.y)/2,0,0));
			sprites[i].SetSizeXY(size*(sprites[i].uvDimensions.x/sprites[i].uvDimensions.y),size);
			sprites[i].hidden = false;
			sprites[i].drawLayer = 5000;
			
			cp += new Vector3(sprites[i].width,0,0);
			width += sprites[i].width;			
		}	
		
		// Glyphs were rebuilt from position, so the stored anchor is applied again.
		setAnchor(anchor);
	}
	
	public void update ()
	{
		//	check for effect (bouncing letter), and modify sprite offsets
		if (effect == textEffect.bouncing)
		{			
			for (int i = 0; i < sprites.Length; i++)
			{
				// Each glyph is shifted by i*frequency radians, giving a travelling wave with a
				// period of 2π/5, about 1.26 s. Only y moves.
				sprites[i].SetOffsetXY(new Vector3(sprites[i].offset.x,position.y + Mathf.Sin(Time.timeSinceLevelLoad * 5 + i*frequency) * amplitude, sprites[i].offset.z));
			}
		}
		else
		{
			for (int i = 0; i < sprites.Length; i++)
				if (!sprites[i].hidden)
					sprites[i].SetOffsetXY(new Vector3(sprites[i].offset.x,sprites[i].offset.y, position.z));
		}
	}
	
	public void setAnchor (textAnchor inAnchor)
	{
		anchor = inAnchor;
	
		// Only Center moves glyphs, shifting them left by half the total width, e.g. 60 wide moves
		// 30.
		switch (anchor)
		{
		case textAnchor.Center:
			for (int i = 0; i < sprites.Length; i++)
				sprites[i].SetOffsetXY(sprites[i].offset + new Vector3(-width/2, 0,0));
			break;
		}
	}
}

//	string -> UV pair
[System.Serializable]
public class SpriteTextUV {
	public string character;
	public Vector4 UV;
	
}
