// Stand-in for the sprite-batching library: it keeps the sprites and their atlas rects and draws
// nothing; the start's show lists them. No Start or Awake of its own, since SpriteText hides it.
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	public List<Sprite> sprites = new List<Sprite>();

	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 UVDimensions, Vector3 offset, bool billboarded)
	{
		Sprite s = new Sprite { client = client, lowerLeftUV = lowerLeftUV, uvDimensions = UVDimensions, offset = offset };
		s.SetSizeXY(width, height);
		sprites.Add(s);
		return s;
	}

	public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight, bool billboarded)
	{
		return AddSprite(client, width, height, PixelCoordToUVCoord(left, bottom), PixelSpaceToUVSpace(pixelWidth, pixelHeight), Vector3.zero, billboarded);
	}

	public void RemoveSprite(Sprite s)
	{
		sprites.Remove(s);
	}

	// Nothing is batched here, so there is no mesh to refresh.
	public void UpdateUV(Sprite s) { }

	// The atlas is 1024 pixels square.
	public Vector2 PixelCoordToUVCoord(Vector2 p) { return p / 1024; }
	public Vector2 PixelCoordToUVCoord(int x, int y) { return PixelCoordToUVCoord(new Vector2(x, y)); }
	public Vector2 PixelSpaceToUVSpace(Vector2 p) { return p / 1024; }
	public Vector2 PixelSpaceToUVSpace(int x, int y) { return PixelSpaceToUVSpace(new Vector2(x, y)); }
}

// Its sprites belong to their client objects and move with them.
public class LinkedSpriteManager : SpriteManager { }

public class Sprite
{
	public GameObject client;
	public bool hidden;
	public Vector2 lowerLeftUV, uvDimensions;
	public Vector3 offset;
	public float width, height;
	public int drawLayer;

	public void SetSizeXY(float w, float h) { width = w; height = h; }
	public void SetOffsetXY(Vector3 o) { offset = o; }
	public void SetDrawLayer(int layer) { drawLayer = layer; }
}
