/*
 * Drives the lantern the player steers. A click on a beacon sets it as the target: the lantern
 * seeks it, then circles it. A second click on the circled beacon either delivers carried bugs,
 * lights an unlit beacon, or swaps the load. The static activeBeacons list is shared with
 * spriteController and ui. When it is empty, Update ends the round, shows the end-screen sprites
 * and starts SubmitScore. Start must run first, because it resets the static values and fills that
 * list. setColor keeps currentColor and the lantern sprite's UVs in step.
 */
using UnityEngine;
using System.Collections;

public class player : MonoBehaviour
{
	/// <summary>
	/// Seeking moves straight at targetBeacon. Circling orbits it, and is the only state in which a
	/// click can pick a new target.
	/// </summary>
	enum playerState {seeking, circling};
	playerState state = playerState.circling;

	public TextMesh scoreText;

	public bomb bombprefab;
	
	public int currentColor;
	
	public int bugCount;

	public Animator animator;
	public Transform go;
	
	public spriteFollow lanternSprite;
	public LinkedSpriteManager sm;
	public spriteController sc;
	
	/// <summary>
	/// Static, so spriteController and ui read the same list. Start clears it because a static
	/// keeps its contents across a level reload. Entries are Transforms and are cast back on every
	/// read.
	/// </summary>
	public static ArrayList activeBeacons = new ArrayList();
	
	Sprite sprite;
	beacon[] beacons;
	
	/// <summary>
	/// Passed to the Animator as the integer "running". It is set to 1 after any click that hits a
	/// collider and back to 0 at game over.
	/// </summary>
	int isRunning = 0;
	
	beacon targetBeacon;
	RaycastHit hit;
	Transform mytransform;
	TrailRenderer trailRenderer;
	/// <summary>
	/// Level time of the last bonus activation. Starting at 0 means the 20-second end check already
	/// fires from 20 s after level load.
	/// </summary>
	float lastBonusStart = 0;
	Rect bonusRect;
	
	ui myui;
	
	UIText uiText;
	
	sfx sound;
	
	//Let's start!
	void Start ()
	{
		sound = FindObjectOfType(typeof(sfx)) as sfx;
		trailRenderer = GetComponent<TrailRenderer>();
		uiText = GameObject.Find("spriteText2d").GetComponent(typeof(UIText)) as UIText;
		
		myui = FindObjectOfType(typeof(ui)) as ui;
		
		// Top-right square, one sixth of the screen width on a side, in Input.mousePosition
		// coordinates (origin bottom-left). For example, on 1200x800 it spans x 1000-1200 and y
		// 600-800.
		bonusRect = new Rect(Screen.width - Screen.width/6, Screen.height - Screen.width/6, Screen.width/6, Screen.width/6);

		mytransform = transform;
	
		// Gives animator layer 1 full weight so its animation is applied on top of the base layer.
		animator.SetLayerWeight(1, 1);
		
		activeBeacons.Clear ();
		
		// Resets the shared statics left over from the previous round. GameIsActive = true is what
		// lets Update take the gameplay branch.
		values.hasBonus = false;
		values.bonusSpeed = 1;
		values.nextBonusScore = 250;
		values.emitSpeed = 10;
		values.score = 0;
		values.GameIsActive = true;
		
		// spriteFollow assigns this sprite in its own Start. It must be set before setColor, which
		// writes UVs into it.
		sprite = lanternSprite.sprite;
		
		setColor (currentColor);

		// The full array is kept for click tests in Update, but only beacons that start with bugs
		// count as active.
		beacons = FindObjectsOfType(typeof(beacon)) as beacon[];
		
		foreach (beacon b in beacons)
		{
			if (b.bugCount > 0)
			{
				activeBeacons.Add (b.transform);
			}
		}
		
		//Get the score position on the screen
		scoreText.transform.position += new Vector3(-Screen.width/2, Screen.height/2, 0);
		// The score text is shifted half a screen left and up, and the result is published for
		// other scripts.
		values.scorePosition = scoreText.transform.position;
	}
	
	/// <summary>
	/// Coroutine started once at game over. It sends a '|'-joined string holding the stored "did"
	/// value and the score, passed through Encryption.Encrypt and URL-escaped. It then shows the
	/// first two '|'-separated fields of the reply as rank and high score. A reply with fewer than
	/// two fields leaves the labels as Update set them.
	/// </summary>
	IEnumerator SubmitScore ()
	{
		string vars = Encryption.Encrypt(Encryption.GetString("did") + "|1|" + values.score + "|0");
		WWW www = new WWW("http://scores.example/allscores.aspx?v=" + WWW.EscapeURL(vars));
		yield return www;
		
		string[] response = www.text.Split(new char[]{'|'});
		if (response.Length < 2)
			yield break;
		
		uiText.rankText.setMessage(response[0].Trim());
		uiText.highScoreText.setMessage(response[1].Trim());
	}
	
	//Update!
	void Update ()
	{
		//Is it still running?
		if (values.GameIsActive)
		{
			//Show the score
			scoreText.text = values.score.ToString();

			//Play the running animation
			animator.SetInteger ("running", isRunning);
			
			//Everythings bad!  If you're out of lights, you lose!!
			if (activeBeacons.Count == 0)
			{
				// Game over. Setting GameIsActive false makes this block run only once. Later
				// clicks go to the menu branch, which hit-tests these now-visible buttons.
				myui.playSprite.hidden = false;
				myui.yourScoreSprite.hidden = false;
				myui.leaderboardSprite.hidden = false;
				myui.highScoreSprite.hidden = false;
				myui.rankSprite.hidden = false;
				myui.shareSprite.hidden = false;
				myui.rateSprite.hidden = false;
				
				values.GameIsActive = false;
				
				//Let's call this thing off
				bugCount = 0; 
				// Colour 4 is the lantern's empty state, the same value it takes after a delivery.
				setColor (4);
				
				isRunning = 0;
				go.localRotation = Quaternion.identity;
				
				uiText.scoreText.setMessage (values.score.ToString());
				// The high-score label shows this round's score until the SubmitScore reply
				// overwrites it.
				uiText.highScoreText.setMessage (values.score.ToString());
				
				// Deactivated bugs are skipped by spriteController's update loop.
				for(int i=0;i<sc.sprites.Length;i++)
				{
					sc.sprites[i].isActive = false;
				}
				
				StartCoroutine ("SubmitScore");
			}
			else
			{
				// Once 20 s have passed since lastBonusStart, the speed multiplier returns to 1
				// and the trail is hidden. This repeats every frame after that point, not just
				// once.
				if (Time.timeSinceLevelLoad - lastBonusStart >= 20)
				{
					values.endBonus ();
					trailRenderer.enabled = false;
				}

				//Did you press the screen?
				if (Input.GetMouseButtonDown(0) && bonusRect.Contains(Input.mousePosition))
				{
					// A tap inside bonusRect is consumed here even without a bonus, so it never
					// reaches the beacon handling below.
					if (values.hasBonus)
					{
						values.activateBonus ();
						trailRenderer.enabled = true;
						myui.bonusSprite.hidden = true;
						lastBonusStart = Time.timeSinceLevelLoad;
					}
				}
				else
				{
					// The same raycast is repeated for each beacon, and each beacon is compared
					// with the hit, so only the beacon whose collider was hit acts.
					foreach (beacon b in beacons)
					{
						//Move the ship towards the light!
						if (Input.GetMouseButtonDown(0) && Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000))
						{
							isRunning = 1;	
							// Any click on a collider starts the running animation and tilts the
							// child "go" by 30 degrees.
							go.localRotation = Quaternion.Euler(30,0,0);
							
								//We're close!
							if (hit.transform == b.transform && 
								targetBeacon == b && 
								Vector3.Distance (mytransform.position, targetBeacon.transform.position) < 3)
							{
								//Clicked the right beacon here!
								if (currentColor == b.lampColor)
								{
									// Same colour: the beacon takes all carried bugs, and the
									// lantern goes back to empty colour 4.
									sound.Play (1);
									
									b.addBugs (bugCount);
									
									bugCount = 0;
									
									setColor (4);
								}
								else if (b.lampColor == 4 && bugCount > 0)
								{
									//Play the killer noise
									sound.Play (1);
									
									// An unlit beacon (colour 4) takes the lantern's colour and
									// joins activeBeacons, but only when bugs are carried.
									b.setColor (currentColor);
									
									activeBeacons.Add (b.transform);
									
									b.addBugs (bugCount);
									bugCount = 0;
									
									setColor (4);
								}
								else
								{
									//Clicked the wrong beacon here!
									//Play the explosion noise
									
									if (bugCount > 0)
									{
										// Wrong beacon: each carried bug is respawned 0.25 units
										// from the lantern at a random angle and flies to a random
										// active beacon. For example, with bugCount 3, addBug runs
										// three times.
										sound.Play (2);
										
									//Release the insects here!
										for (int i=0; i<bugCount; i++)
										{
											sc.addBug (mytransform.position + 
											values.RotateAroundPoint (Vector3.up * 0.25f, Vector3.zero, Quaternion.Euler (0,0,Random.Range (0,360))), 
											activeBeacons[Random.Range(0, activeBeacons.Count)] as Transform, currentColor);
										}
										
									}

									// If the target holds more than one bug, the lantern takes one
									// and adopts the beacon's colour. Otherwise it takes them all
									// and the beacon drops out of play.
									if (targetBeacon.bugCount > 1)
									{
										setColor(targetBeacon.lampColor);
										
									//Make another run here!
										bugCount = 1;
									
										targetBeacon.removeBugs (1);
									}
									else
									{
										// Read before removeBugs empties the beacon, or the
										// lantern would pick up nothing.
										bugCount = targetBeacon.bugCount;
										
										activeBeacons.Remove (b.transform);
										
										if (activeBeacons.Count > 0)
										{
											// Bugs that were chasing the lantern are retargeted to
											// a random remaining beacon and set back to seeking.
											foreach (chaserSprite o in sc.sprites)
											{
												if (o.isActive && o.target == mytransform)
												{
													o.target = activeBeacons[Random.Range(0,activeBeacons.Count)] as Transform;
													o.state = chaserSprite.bugState.seeking;
												}
											}
										}
										
										// Must run before b.setColor(4), or the lantern would copy
										// colour 4 instead of the beacon's old colour.
										setColor(targetBeacon.lampColor);
										
										b.removeBugs (b.bugCount);
										
										b.setColor (4);
									}
								}
							}
							//Going towards a beacon, and got a different one!
							else if (hit.transform == b.transform && state == playerState.circling)
							{
								//Set that new target
								targetBeacon = b;
								
								//Start that running motion
								state = playerState.seeking;
								
							}
						}
					}
				}
				
				
				//If you have a target and you are going far enough, move!
				if (targetBeacon != null)
				{
					// Moves at 6 units/s times bonusSpeed (12 during a bonus). Within 3 units it
					// turns 90 degrees and switches to circling.
					if (state == playerState.seeking)
					{
						//Find which way it is and go there!  That way, it doesn't trail the point
						Vector3 dir = (targetBeacon.transform.position - mytransform.position).normalized;
						
						//Look at that target!
						mytransform.LookAt (targetBeacon.transform.position, Vector3.back);
						
						//Go that way now
						mytransform.Translate (dir * 6 * values.bonusSpeed * Time.deltaTime, Space.World);
						
						//We found the ship and we're close!
						if (Vector3.Distance (mytransform.position, targetBeacon.transform.position) < 3)
						{
							mytransform.Rotate(0, 90, 0);
							
							state = playerState.circling;
						}	
					}
					else if (state == playerState.circling)
					{
						//Go around the point
						Vector3 relativePoint = transform.position - targetBeacon.transform.position;
						
						// Rotates the offset from the beacon about z by 100*bonusSpeed*deltaTime
						// degrees and moves by the difference, so the orbit keeps the radius where
						// seeking stopped. At 60 fps this is about 1.67 degrees per frame.
						Vector3 newpos = Quaternion.Euler (0,0,100*values.bonusSpeed*Time.deltaTime) * relativePoint;
						
						Vector3 shimmy = newpos - relativePoint; 
						
						transform.Translate(shimmy, Space.World);
						
						//Rotate towards it so you don't get so off course
						transform.LookAt(targetBeacon.transform.position, Vector3.back);
						transform.Rotate(new Vector3(0, 90, 0));
					}
				}
			}
		}
		//It's not running. We're looking for you to start spots
		else if (Input.GetMouseButtonDown(0))
		{
			// Tap zones in Input.mousePosition coordinates, measured as fractions of the height
			// from the bottom: play 35-45%, share 10-30%, rate 85-95%, leaderboard 45-52.5%.
			Rect playRect = new Rect(0, Screen.height*0.35f, Screen.width, Screen.height*0.1f);
			
			Rect shareRect = new Rect(0, Screen.height*0.1f, Screen.width, Screen.height*0.2f);
			
			Rect rateRect = new Rect(0, Screen.height*0.85f, Screen.width, Screen.height*0.1f);
			
			Rect leaderboardRect = new Rect(0, Screen.height*0.45f, Screen.width, Screen.height*0.075f);
			
			if (playRect.Contains (Input.mousePosition))
			{
				//Start the game
				Application.LoadLevel ("main");
			}
			if (shareRect.Contains (Input.mousePosition))
			{
				SocialConector.PostMessage (
					"I just scored " + values.score.ToString() + " in Baxter's Bugs! Check it out here: ", 
					"Baxter's Bugs!");
			}
			if (rateRect.Contains (Input.mousePosition))
			{
				SocialConector.Rate ();
			}
			
			if (leaderboardRect.Contains (Input.mousePosition))
			{
				Application.LoadLevel ("leaderboard");
			}
		}
		
		// Checked in both states, so Escape leaves for the menu during play as well.
		if (Input.GetKey (KeyCode.Escape))
		{
			Application.LoadLevel("menu");
		}
	}
	
	/// <summary>
	/// Stores c and points the lantern sprite at the c-th colorUVs cell (x, y are the lower-left
	/// corner; z, w are the size, in UV units). UpdateUV pushes the change to the sprite manager. c
	/// must index colorUVs, i.e. 0-4.
	/// </summary>
	void setColor (int c)
	{
		currentColor = c;

		//Apply the color here!
		sprite.lowerLeftUV = new Vector2 (values.colorUVs[c].x, values.colorUVs[c].y);
		sprite.uvDimensions = new Vector2(values.colorUVs[c].z, values.colorUVs[c].w);
		sm.UpdateUV (sprite);
	}
}
