/*
 * Snaps to target each frame and creates the 2x2 sprite that player recolours in setColor.
 */
using UnityEngine;

public class spriteFollow : MonoBehaviour 
{
	public SpriteManager sm;
	public Transform target;
	
	Transform mytransform;
	public Sprite sprite;
	
	void Start ()
	{
		mytransform = transform;
		
		sprite = sm.AddSprite(this.gameObject, 2, 2, 0,0,64,64, false);    
	}
	
	void Update ()
	{
		mytransform.position = target.position;
	}
}
