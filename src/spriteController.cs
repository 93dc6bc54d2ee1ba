/*
 * Owns a pool of 150 bug sprites and moves them. Update spawns one bug per emitter at an interval
 * that shrinks with level time. Seeking bugs head for their target, and circling bugs orbit it.
 * Every three seconds, each beacon is trimmed to five circling bugs. A bug that touches a lantern
 * of its own colour goes to the player. player reads sprites and calls addBug. Each beacon's
 * bugsCircling count is raised here when a bug arrives and lowered when the bug is picked up.
 */
using UnityEngine;

public class spriteController : MonoBehaviour
{
	public GameObject prefab;
	public SpriteManager sm;
	
	GameObject[] emitters;
	
	public chaserSprite[] sprites;
	
	player player;
	
	/// <summary>
	/// Set to -9 so the first wave comes about 1 s after load with the default emitSpeed of 10 (t -
	/// (-9) &gt; 10).
	/// </summary>
	float lastGroupTime = -9;
	float lastDeathTick = 0;
	
	sfx sound;
	
	void Start ()
	{
		sound = FindObjectOfType(typeof(sfx)) as sfx;
		player = (player)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(player));
		emitters = GameObject.FindGameObjectsWithTag ("emitter");
		sprites = new chaserSprite[150];
		for (int i=0;i<sprites.Length;i++)
		{
			GameObject b = (GameObject)Instantiate (prefab, Vector3.zero, Quaternion.identity);
			sprites[i] = b.GetComponent<chaserSprite>();
			sprites[i].sprite = sm.AddSprite (b, 0.75f, 0.75f, 128,0,128,128, false);
			
			sprites[i].sprite.hidden = true;
		}
	}
	
	/// <summary>
	/// Takes the first inactive pool entry; the loop stops there because c is no longer null. When
	/// all 150 are active, nothing is added.
	/// </summary>
	public void addBug (Vector3 pos, Transform target, int inColor)
	{
		chaserSprite c = null;
		for (int v=0; c==null && v<sprites.Length; v++)
		{
			if (!sprites[v].isActive)
			{
				c = sprites[v];
				
				c.isActive = true;
				c.sprite.hidden = false;
				c.state = chaserSprite.bugState.seeking;
				c.target = target;
				c.bugcolor = inColor;
				
				//Give the right color yo
				c.sprite.lowerLeftUV = new Vector2(values.colorUVs[inColor].x, values.colorUVs[inColor].y);
				c.sprite.uvDimensions = new Vector2(values.colorUVs[inColor].z, values.colorUVs[inColor].w);
				
				c.transform.position = pos;
			}
		}
	}
	
	void Update ()
	{
		//Randomly add bugs at a given time
		if (Time.timeSinceLevelLoad - lastGroupTime > values.emitSpeed)
		{
			lastGroupTime = Time.timeSinceLevelLoad;
			
			//Y'all be spawning quites a bit!
			values.emitSpeed = 10 - Time.timeSinceLevelLoad / 90;
			
			if (player.activeBeacons.Count > 0)
			{
				for (int i=0;i<emitters.Length;i++)
				{
					addBug (emitters[i].transform.position,
					player.activeBeacons[Random.Range(0, player.activeBeacons.Count)] as Transform, Random.Range (0,4)); 
				}
			}
		}
		
		//Remove bugs every so often;
		if (Time.timeSinceLevelLoad - lastDeathTick > 3)
		{
			lastDeathTick = Time.timeSinceLevelLoad;
			
			// Every 3 s, each active beacon with more than 5 circling bugs loses the excess. For
			// example, 8 circling gives removeBugs(3).
			Transform[] beaconArray = (Transform[])player.activeBeacons.ToArray (typeof(Transform));
			
			foreach (Transform t in beaconArray)
			{
				beacon b = t.GetComponent<beacon>();
				
				if (b.bugsCircling > 5)
				{
					b.removeBugs (b.bugsCircling - 5);
				}
			}
		}
		
		for (int i=0; i<sprites.Length; i++)
		{
			if (sprites[i].isActive)
			{
				if (sprites[i].state == chaserSprite.bugState.seeking)
				{
					//Go toward the beacon!
					Vector3 dir = (sprites[i].target.position - sprites[i].transform.position).normalized;
					// Moves at 7 units/s and counts as arrived within 3 units, when it starts
					// circling and is added to the beacon's count.
					sprites[i].transform.Translate(dir * 7 * Time.deltaTime, Space.World);
					
					//We got there!!  Circle around
					if (Vector3.Distance (sprites[i].transform.position, sprites[i].target.position) < 3)
					{
						sprites[i].state = chaserSprite.bugState.circling;
						
						sprites[i].target.GetComponent<beacon>().bugsCircling ++;
					}
				}
				else if (sprites[i].state == chaserSprite.bugState.circling)
				{
					//We're circling!
					sprites[i].transform.position = values.RotateAroundPoint (sprites[i].transform.position, 
					sprites[i].target.position, Quaternion.Euler (Vector3.back * 80 * Time.deltaTime));
				}
				
				//Let's see if we hit you!  Celebrate!
				if (Vector3.Distance (player.transform.position, sprites[i].transform.position) < 2 && sprites[i].bugcolor == player.currentColor)
				{
					//Play the got it sound
					sound.Play (0);
					
					//Added a new bug!
					player.bugCount ++;
					
					//Beacon knows that one is over
					if (sprites[i].state == chaserSprite.bugState.circling)
						sprites[i].target.GetComponent<beacon>().bugsCircling--;
										
					sprites[i].disable ();
				}
			}
		}
	}
}
