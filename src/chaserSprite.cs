/*
 * Holds one bug's sprite, target, colour and state; disable marks it inactive and hides its
 * sprite.
 */
using UnityEngine;

public class chaserSprite : MonoBehaviour
{
	public enum bugState {seeking, circling};
	
	public Sprite sprite;
	public bool isActive;
	public bugState state;
	public Transform target;
	public int bugcolor;
	
	public void disable ()
	{
		isActive = false;
		sprite.hidden = true;
	}
}
