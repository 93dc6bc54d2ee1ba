using UnityEngine;

public class beacon : MonoBehaviour
{
	//Index into values.colors, 4 is dark
	public int lampColor;
	public int bugCount;
	public int bugsCircling;
	
	//Index in particleRender.points, set by particleRender
	public int particle;
	
	public void addBugs (int n)
	{
		bugCount += n;
		
		//Same multiplier the ui shows
		values.addScore (n * Mathf.Max (player.activeBeacons.Count - 3, 1));
	}
	
	public void removeBugs (int n)
	{
		bugCount = Mathf.Max (bugCount - n, 0);
		
		//No bugs left, the light goes out
		if (bugCount == 0)
		{
			setColor (4);
			player.activeBeacons.Remove (transform);
		}
	}
	
	public void setColor (int c)
	{
		lampColor = c;
		particleRender.points[particle].color = values.colors[c];
	}
}
