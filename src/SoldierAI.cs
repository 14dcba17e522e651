using UnityEngine;
using AstarClasses;

/// <summary>
/// Gurard AI which handles polling for triggers, sounds, etc
/// And also handles transitions from hearing to full noticing/investigating to presenting
/// </summary>
public class SoldierAI : MerryGearObject
{
	/// <summary>
	/// The AI states.
	/// </summary>
	public enum AIState{
	        None,
	        Idle, 			//walking around
		Notice,			//Noticed something... but not sure what they saw yet
		Investigate,		//they noitced something and are now investigating
		LookAround,		//they exausted their targets and are now looking in any posible direction
		Return, 		//After they are done presenting or went back as far as we told them to they will return
		ScriptedMove,		//Go towards a scripted node... usually used for post investigation
		Fainted,		//They fell asleep, can be awakened
		Frozen,			//they are frozen with freezing spray... can only be destroyed
		Thaw,			//The ai is thawing... about to wake up
		FaintAwaken,		//They are waking up from fainting
		Afraid,			//They are afraid fo something... have them run away in the opposite direction of the object scaring them
	};
	
	/// <summary>
	/// The notice types.
	/// </summary>
	public enum NoticeTypes{
		None,Sound,Sight
	}
	/// <summary>
	/// The line of sight radius, amount of angles around the character which are viewable
	/// </summary>
	public float lineOfSightRadius = 90;
	/// <summary>
	/// The max Y difference S this AI can see.... so if its too high or too low, it cant see it
	/// </summary>
	public float maxYDifference = 100;
	/// <summary>
	/// The guard run speed.
	/// </summary>
	public float guardRunSpeed = 2.5f;
	/// <summary>
	/// The guard walk speed.
	/// </summary>
	public float guardWalkSpeed = 1.25f;
	/// <summary>
	/// The max view distance.
	/// </summary>
	public float maxViewDistance = 100;
	/// <summary>
	/// The min alert distance, so if the AI is within the radius, it will alert faster than being farther away
	/// </summary>
	public float minAlertDistance = 50;
	/// <summary>
	/// The current view priority, each target has a priority, if the current object its looking at.. its priority is higher, then skip it
	/// </summary>
	public int currentViewPriority = -1;
	/// <summary>
	/// The look around angle, how much you look around to notice something
	/// </summary>
	public float lookAroundAngle = 25;
	/// <summary>
	/// The num looks, how much the AI should look around if it didn't see something it noitced the first time
	/// </summary>
	public int NumLooks = 4;
	/// <summary>
	/// The look time, how long it stars at each angle
	/// </summary>
	public float LookTime = 1;
	
	/// <summary>
	/// the current AI state is set to idle
	/// </summary>
	private AIState currentState = AIState.Idle;
	
	/// <summary>
	/// The current node, then here is thecurrent node its targeting.. will look towards/go towards 1/time first and then go onto its target
	/// </summary>
	public AINode currentNode;
	
	/// <summary>
	/// The movement caused by gravity
	/// </summary>
	private Vector3 gravityMovement = Vector3.zero;
	public float gravity = 20f;
	
	/// <summary>
	/// The path seeker, uses astar to find the shortest path
	/// </summary>
	private Seeker seeker;
	
	/// <summary>
	/// Raycasthit to restore information about the targets hit
	/// </summary>
	private RaycastHit hit;
	
	/// <summary>
	/// What does the ai needs to watch for... usually does not look though the ground but is a simple raycast to make it faster and is used for possible sightings
	/// </summary>
	public LayerMask	mask;
	
	/// <summary>
	/// The camera object which is in charge of making the camera turn red if its caught
	/// </summary>
	private MGSCamera			cameraObject;
	
	/// <summary>
	/// The smoke burst used for different effects
	/// </summary>
	public GameObject 		smokeBurst;
	/// <summary>
	/// The alert threshhold.. at 100% its game over
	/// </summary>
	public float alertThreshhold = 0;
	/// <summary>
	/// The alert game over time, a grace period where they player can still losea palyer before game entering the game over state
	/// </summary>
	public float alertGameOverTime = 0;
	
	
	/// <summary>
	/// The model combiner.
	/// </summary>
	public StitchParts		myModelCombiner;
	
	/// <summary>
	/// The animator.
	/// </summary>
	private GuardAnimation animator;
    private CharacterController controller;
	
	/// <summary>
	/// The component that follows the found path
	/// </summary>
	private AIFollow aifollow;
	
	/// <summary>
	/// A pop up bubble above the guard for a sight
	/// </summary>
	public animateEmote emote;
	/// <summary>
	/// The sleep particle emmiter.
	/// </summary>
	public ParticleEmitter sleepEmitter;
	
	/// <summary>
	/// The finished path flag.
	/// </summary>
	public bool finishedPathFlag = false;
	/// <summary>
	/// The next look.
	/// </summary>
	public float NextLook;
	/// <summary>
	/// Wether or not they are actually on the round... useful so they dont make sounds in mid air
	/// </summary>
	public bool       grounded;
	/// <summary>
	/// The search path.
	/// </summary>
	public bool searchPath;
	
	/// <summary>
	/// The scared sounds.
	/// </summary>
	public AudioClip[] scaredSounds;
	/// <summary>
	/// The faint sounds.
	/// </summary>
	public AudioClip[] faintSounds;
	/// <summary>
	/// The hu hsounds.
	/// </summary>
	public AudioClip[] huhSounds;
	/// <summary>
	/// The investigate hear sounds.
	/// </summary>
	public AudioClip[] InvestigateHearSounds;
	/// <summary>
	/// The investigate sight sounds.
	/// </summary>
	public AudioClip[] InvestigateSightSounds;
	/// <summary>
	/// The imagination sounds.
	/// </summary>
	public AudioClip[] ImaginationSounds;
	/// <summary>
	/// The snore sound.
	/// </summary>
	public AudioClip SnoreSound;
	/// <summary>
	/// The awaken sound.
	/// </summary>
	public AudioClip AwakenSound;
	/// <summary>
	/// The alert chime.
	/// </summary>
	public AudioClip AlertChime;
	
	
	private bool isAlert = false;
	/// <summary>
	/// The snore time, how often they snore when asleep
	/// </summary>
	public float snoreTime = 3f;
	/// <summary>
	/// The next snore, the time when the next snore should occur
	/// </summary>
	public float nextSnore = 0f;
	/// <summary>
	/// The sleep time, how long they sleep before they wake up
	/// </summary>
	private float sleepTime = 20f;
	/// <summary>
	/// The scared time, how long they will respond to the scare from hitting the ai with the scare dart
	/// </summary>
	private float scaredTime = 10f;
	
	/// <summary>
	/// The voice which hte ai produces
	/// </summary>
	public AudioSource voice;
	
	/// <summary>
	/// The current notice, so Sight or sound
	/// </summary>
	public NoticeTypes currentNotice = NoticeTypes.None;
	
	/// <summary>
	/// The last notice.
	/// </summary>
	public NoticeTypes lastNotice = NoticeTypes.None;
	
	/// <summary>
	/// The state count down.
	/// </summary>
	public float stateCountDown;
	/// <summary>
	/// The sight timer.
	/// </summary>
	public float sightTimer;
	/// <summary>
	/// The investigate location.
	/// </summary>
	private Vector3 investigateLocation = new Vector3();
	/// <summary>
	/// The scripted location.
	/// </summary>
	private Vector3 scriptedLocation = new Vector3();
	/// <summary>
	/// The time to rotate.
	/// </summary>
	private float timeToRotate = 0f;
	/// <summary>
	/// The current rotate time.
	/// </summary>
	private float currentRotateTime = 0f;
	/// <summary>
	/// The next node time.
	/// </summary>
	private float nextNodeTime = 0f;
	/// <summary>
	/// The next node location.
	/// </summary>
	private Vector3 nextNodeLocation;
	/// <summary>
	/// The next type of walking (run/walk)
	/// </summary>
	private AINode.WalkType nextWalkType;
	/// <summary>
	/// Set to try if its loade, then it will execute when time says so... just a buffer zone sort of
	/// </summary>
	private bool nextNodeLoaded = false;
	/// <summary>
	/// The next node ignored position.
	/// </summary>
	private bool nextNodeIgnoredPos = false;
	/// <summary>
	/// The base look angle, the angle when we start looking around
	/// </summary>
	private Vector3 baseLookAngle = new Vector3();
	/// <summary>
	/// The scripted angle, the angle they were rotated to in the map
	/// </summary>
	private Quaternion scriptedAngle = new Quaternion();
	/// <summary>
	/// The desired angle, the angle we want to get to
	/// </summary>
	private Quaternion desiredAngle = new Quaternion();
	/// <summary>
	/// The start angle of the rotation
	/// </summary>
	private Quaternion startAngle = new Quaternion();
	
	/// <summary>
	/// The freeze material.
	/// </summary>
	public Material freezeMat;
	/// <summary>
	/// The feet.
	/// </summary>
	private Feet feet;
	
	/// <summary>
	/// The last played sound.
	/// Dont replay the same footstep.. so use this to make sure the ai dont continously play the same sound
	/// </summary>
	private string _lastPlayedSound = "";
	
	/// <summary>
	//// Will start a rotation of the game object to a certain angle
	/// </summary>
	/// <param name='newAngle'>
	/// New angle.
	/// </param>
	/// <param name='rotationTime'>
	/// Rotation time.
	/// </param>
	public void startRotate(Vector3 newAngle, float rotationTime){
		startAngle = transform.rotation;
		desiredAngle.eulerAngles = newAngle;
		timeToRotate = rotationTime;
		currentRotateTime = 0;
	}
	/// <summary>
	/// updates the particle emmiter count for the sleeping cloud over the ai's head
	/// </summary>
	/// <param name="num"></param>
	private void SetSleepAmount(int num){
		sleepEmitter.maxEmission = num;
	}
	/// <summary>
	/// Initialize the AI
	/// </summary>
	private void Start ()
	{
		myModelCombiner = transform.root.GetComponentInChildren<StitchParts>();
		currentViewPriority = -1;
		cameraObject = Camera.main.GetComponent<MGSCamera>();
		SetSleepAmount(0);
		
		animator = GetComponent<GuardAnimation>();
		
		controller = GetComponent<CharacterController>();
		desiredAngle = transform.rotation;
		scriptedAngle = transform.rotation;
		
		scriptedLocation = transform.position;
		
		seeker = GetComponent<Seeker>();
		aifollow = GetComponent<AIFollow>();
	}
	
	/// <summary>
	/// Update the AI per frame
	/// </summary>
	private void Update ()
	{
		//if Froze.. the animations must stop
		if(currentState == AIState.Frozen){
			animator.animatingObject.enabled = false;
		}else{
			animator.animatingObject.enabled = true;
		}
		
		//if path is finished ... then do something
		if(aifollow.HasReachedTarget()){
			//make sure we only do this once
			if(!finishedPathFlag){
				FinishedPatrol();
				finishedPathFlag=true;
			}
		}else{
			//we reset it once the path is flagged as cleared.. which is usually when we run the setPath() function
			finishedPathFlag = false;
		}
		
		//no more gravity if grounded
		if(grounded){
			gravityMovement = Vector3.zero;
		}
		//apply gravity
		gravityMovement.y -=  gravity * Time.deltaTime;
		CollisionFlags flags = controller.Move(gravityMovement * Time.deltaTime);
		// grounded is set from this frame's move, so the check above and the footstep check use
		// what happened on the previous frame.
		grounded =	(flags & CollisionFlags.CollidedBelow) != 0;
		
		
		//so we can rotate smoothly
		currentRotateTime += Time.deltaTime;
		
		
		
		//if we have reached the next node time
		if(nextNodeTime <= Time.time){
			//and there is a next node
			if(nextNodeLoaded){
				//set the next node stuff
				scriptedLocation = nextNodeLocation;
				//if we are in idle or scripted state, then make it go to the next node
				if(currentState == AIState.Idle || currentState == AIState.ScriptedMove){
					// Run speed is set first as a default for walk types the switch does not
					// handle.
					aifollow.speed = guardRunSpeed;
					
					switch(nextWalkType){
                      			case AINode.WalkType.Run: 
                        			aifollow.speed = guardRunSpeed;
                        			break;
			    			case AINode.WalkType.Walk:
                        			aifollow.speed = guardWalkSpeed;
                        			break;
                      			}
					currentState = AIState.ScriptedMove; 
					seeker.StartPath(seeker.transform.position, scriptedLocation);
				}
				
				//set it is loaded to false
				nextNodeLoaded = false;
			}
			
			//if there is still a current node... it can go in a never ending loop :O
			if(currentNode != null){
				//add the waiting time between nodes
				nextNodeTime += currentNode.delayBefore;
				//set the next walk type
				nextWalkType = currentNode.walkType;
				//set the angle for after waiting at its prev node
				Vector3 newAngles = currentNode.transform.rotation.eulerAngles;
				//dont tilt in x
				newAngles.x = 0;
				scriptedAngle.eulerAngles = newAngles;
				//if to ignored node pos
				nextNodeIgnoredPos = currentNode.ignoreNodePosition;
				// When the node ignores its position, nextNodeLocation keeps the previous value,
				// so the guard stays at the old spot and only takes the new angle and delay.
				if(!currentNode.ignoreNodePosition){
					//save the location of the next node
					nextNodeLocation = currentNode.transform.position;
				}
				//advance to the next node
				currentNode = currentNode.nextNode;
				//set the next node loaded..
				nextNodeLoaded = true;
			}
		}
		
		//if we are looking around.. notice something and looked in the exact direction of the initial notice didnt see it
		if(currentState == AIState.LookAround){
			
			//if we are time to look, pick a random angle to look towards
			if(Time.time >= NextLook){
				// NextLook moves forward by a fixed step rather than from the current time, so
				// looks stay on a steady beat even when a frame is late.
				NextLook += LookTime;
				Vector3 baseLook = baseLookAngle;
				// Random.Range with ints excludes the upper bound, so this adds -1, 0 or +1 times
				// lookAroundAngle, turning left, straight or right from the base angle.
				baseLook.y += Random.Range(-1,2) * lookAroundAngle;
				startRotate(baseLook,0.2f);
			}
			
			//have a smooth look around
			transform.rotation = Quaternion.Slerp(startAngle,desiredAngle,currentRotateTime/timeToRotate);
		}
		
		//or if in idle or noticing... then look smoothly at your target
		if(currentState == AIState.Idle || currentState == AIState.Notice){
			// Slerp clamps t to 1, so once currentRotateTime passes timeToRotate the guard holds
			// the desired angle.
			transform.rotation = Quaternion.Slerp(startAngle,desiredAngle,currentRotateTime/timeToRotate);
		}
		
		//or we are afraid.. then rotate away from whatever we are afraid of
		if(currentState == AIState.Afraid){
			transform.rotation = Quaternion.Slerp(startAngle,desiredAngle,currentRotateTime/timeToRotate);
		}
		
		//if we are about to thaw
		if(stateCountDown <= Time.time && currentState == AIState.Thaw){
			//reset our speed
			aifollow.speed = guardRunSpeed;
			
			//go back to our position
			seeker.StartPath(seeker.transform.position, scriptedLocation);
			//reset the notice
			currentNotice = NoticeTypes.None;
			//set state to return
			currentState = AIState.Return;
		}
		
		//if we are about to wake up from fainting
		if(stateCountDown <= Time.time && currentState == AIState.FaintAwaken){
			//reset our speed
			aifollow.speed = guardRunSpeed;
			
			//go back to our position
			seeker.StartPath(seeker.transform.position, scriptedLocation);
			//reset the notice
			currentNotice = NoticeTypes.None;
			
			//set state to return
			currentState = AIState.Return;
			
			animator.StopAnimation("wake");
		}
		
		//if we are about to recompose ourselves after being startled
		if(stateCountDown <= Time.time && currentState == AIState.Afraid){
			//make a crazy can noise
			voice.clip = ImaginationSounds[Random.Range(0,ImaginationSounds.Length)];
			voice.Play();
			//reset our speed
			aifollow.speed = guardWalkSpeed;
			
			//go back to our position
			seeker.StartPath(seeker.transform.position, scriptedLocation);
			//reset the notice
			currentNotice = NoticeTypes.None;
			
			//set state to return
			currentState = AIState.Return;
			
			animator.StopAnimation("scared_jump");
			animator.StopAnimation("scared");
		}
		
		//if we are still frozen and time to snore
		if(stateCountDown > Time.time  &&  currentState == AIState.Frozen){
			//update the sleep particle emitter count
			SetSleepAmount((int)((stateCountDown - Time.time)  / (sleepTime / 4)));
			//if its time to snore
			if(nextSnore <= Time.time){
				//make a Z in smoke
				Instantiate(smokeBurst,transform.position - new Vector3(0,controller.height / 2,0), transform.rotation);
				//increment the snore time
				nextSnore += snoreTime;
			}
		}
		
		//if we are still faint and time to snore
		if(stateCountDown > Time.time && currentState == AIState.Fainted){
			//update the sleep particle emitter count
			SetSleepAmount((int)((stateCountDown - Time.time)  / (sleepTime / 4)));
			//if its time to snore
			if(nextSnore <= Time.time){
				//play the snore sound
				voice.clip = SnoreSound;
				voice.Play();
				//increment the snore time
				nextSnore += snoreTime;
			}
		}
		
		//if we finished frezing
		if(stateCountDown <= Time.time && currentState == AIState.Frozen){
			//remove the weapon
			myModelCombiner.EquipWeapon(null);
			//set our layer to enemies so shots to AI while frozen dont make a clattering noise while the AI stands there still frozen
			gameObject.layer = LayerMask.NameToLayer("Enemies");
			//thaw in 2.5 seconds
			stateCountDown = Time.time + 2.5f;
			//send the thaw state
			currentState = AIState.Thaw;
			
			//make a new burst of smoke when freeze is done
			Instantiate(smokeBurst,transform.position - new Vector3(0,controller.height / 2,0), transform.rotation);
			
			//queue the idle animation
			animator.animatingObject.CrossFadeQueued("idle").speed = animator.animatingObject["idle"].speed;
			
			//play a supprise noise
			voice.clip = faintSounds[Random.Range(0,faintSounds.Length)];
			voice.Play();
		}
		
		//if the ai is finished sleeping... wake up
		if(stateCountDown <= Time.time && currentState == AIState.Fainted){
			SetSleepAmount(0);
			//set the layer back to enemies
			gameObject.layer = LayerMask.NameToLayer("Enemies");
			//set the countdown time.. so the ai looks around dazed and confused
			stateCountDown = Time.time + 2.5f;
			//stop the faint and sleep animations
			animator.StopAnimation("faint");
			animator.StopAnimation("sleep");
			//set the state to wake up
			currentState = AIState.FaintAwaken;
			//call code to tell the code that it should play the wake animation
			animator.animatingObject.PlayQueued("wake").speed = animator.animatingObject["wake"].speed;
			//after wake is done make sure to go to idle... 1 shot animation
			animator.animatingObject.CrossFadeQueued("idle").speed = animator.animatingObject["idle"].speed;
			
			//pay an awaken sound
			voice.clip = AwakenSound;
			voice.Play();
		}
		
		//if we are not frozen.. and not fainted.. but its sight polling time.. then do the code
		if(currentState != AIState.Fainted && currentState != AIState.FaintAwaken && currentState != AIState.Frozen && currentState != AIState.Thaw && sightTimer <= Time.time){
			// Sight is polled every 0.1 seconds instead of every frame, because each poll searches
			// all objects tagged Sightable and casts a line to each one.
			sightTimer = Time.time + .1f;
			
			//find all the sight targets
			GameObject[] sightingGameObjects = GameObject.FindGameObjectsWithTag("Sightable");
			Transform bestTransform = null;
			float closestDistance = Mathf.Infinity;
			
			//loop through all the targets and check if they are within our line of sight cone... which is the lineOfSightRadius
			foreach(GameObject sightedObject in sightingGameObjects){
			        
				//the the sightable object
			        SightTarget sightedObjectTarget = sightedObject.GetComponent<SightTarget>();
				//check the priority
				if(sightedObjectTarget.Priority() < currentViewPriority){
					continue;	
				}
				
				//get the transforms
				var nextTargetTransform = sightedObject.transform;
				var nextTargetPosition = nextTargetTransform.position;
				var myPositions = transform.position;
				Vector3 direction = (sightedObject.transform.position - transform.position);
				float sqrDistance = direction.sqrMagnitude;
				
				//if our object is too far away to see.... then skip ittt
				if(sqrDistance > sightedObjectTarget.myNoticeRange){
					continue;	
				}
				
				//check the y difference... make sure its within our  sight line... dont want to see things from miles above us, our camera doesnt work like tf2 ;)
				if(Mathf.Abs(nextTargetPosition.y - myPositions.y ) <= maxYDifference / 2){
					//set the y to 0 cuz we dont want the AI to tilt as it moves towards something... and besides, if its in the Y diffference, then it really wont change the look at players
					nextTargetPosition.y = 0;
					myPositions.y = 0;
					
					//get the current look rotation towards target
					Quaternion targetRotation = Quaternion.LookRotation (nextTargetPosition - myPositions);
					//get the angle from our current rotation to looking at the target
					float AngleBetween = Quaternion.Angle (transform.rotation, targetRotation);
					
					//if the target is in our "sight" then check if its visible
					if(AngleBetween <= lineOfSightRadius){
						//check our sight with a regular raycast
						if(!Physics.Linecast(transform.position,nextTargetTransform.position,out hit,mask)){
							//set our priority to the priority of this target
							currentViewPriority = sightedObjectTarget.Priority();
							bestTransform = nextTargetTransform;
							// closestDistance holds the squared distance of the last visible
							// target accepted, not a true minimum; a later target of equal or
							// higher priority replaces an earlier one whatever its distance.
							closestDistance = sqrDistance;				
						}
					}
				}
			}
			
			//if still not caught and they should be game over..... then game over
			if(alertGameOverTime != 0 && alertGameOverTime <= Time.time){
				print("GAME OVER");
			}
			
			//set the transform of the target to look towards and make sure the AI keeps looking at its target... in case it moves
			if(bestTransform){
				SightTarget sightedObjectTarget = bestTransform.gameObject.GetComponent<SightTarget>();
				
				//call the sight target
				sightedObjectTarget.Sight(this);
				
				//should we raise/lower alert
				if(sightedObjectTarget.IncreaseAlert() && !isAlert){
					//increment the alert... based on how close it is
					alertThreshhold += Mathf.Max(0,minAlertDistance - closestDistance) / minAlertDistance;
					// Reaching 1 clamps the alert, starts a one second grace period and sets
					// isAlert, and the increase above never runs again once isAlert is set.
					if(alertThreshhold >= 1){
						alertThreshhold = 1;
						alertGameOverTime = Time.time + 1;
						//play the alert on the main camera so user always sees it
						Camera.main.GetComponent<AudioSource>().PlayOneShot(AlertChime);
						
						//pop a ! symbol above their heads
						emote.emote("alert");
						
						isAlert = true;
						
						//make the player face the enemy
						cameraObject.AlertCam(transform);
					}
				}
				
				
				//set the investigate location
				investigateLocation = bestTransform.position;
				
				
				//if this target is our notice but we are changing it... move towards new location.. they are easily destracted
				if(currentState == AIState.Investigate){
					searchPath = true;
				}
				
				//notice the sighting if we havent already
				if(currentNotice != NoticeTypes.Sight){
					notice(NoticeTypes.Sight);
				}
				
				//if we are noticing... look towards it
				if(currentState == AIState.Notice){
					rotateTowardsInvestigate();
				}
			}else{
				//we are no longer in alert, start removing our alert
				alertThreshhold -= .1f;
				alertThreshhold = Mathf.Max(0,alertThreshhold);
			}
		}
		
		//if temp notice time is up... then move to investigation
		if(stateCountDown <= Time.time  && currentState == AIState.Notice){
			//do a little speak me
			switch(currentNotice){
			case NoticeTypes.Sight:
				voice.clip = InvestigateSightSounds[Random.Range(0,InvestigateSightSounds.Length)];
				voice.Play();
				break;
			case NoticeTypes.Sound:
				voice.clip = InvestigateHearSounds[Random.Range(0,InvestigateHearSounds.Length)];
				voice.Play();
				break;
			}
			
			//reset our priority
			currentViewPriority = -1;
			//set our path
			searchPath = true;
			//set the state
			currentState = AIState.Investigate;
		}//if done looking around, then go back to previous state
		else if(stateCountDown <= Time.time  && currentState == AIState.LookAround){
			//speak some words
			switch(lastNotice){
			case NoticeTypes.Sight:
				voice.clip = ImaginationSounds[Random.Range(0,ImaginationSounds.Length)];
				voice.Play();
				break;
			case NoticeTypes.Sound:
				voice.clip = ImaginationSounds[Random.Range(0,ImaginationSounds.Length)];
				voice.Play();
				break;
			}
			//create a new path in case we see something mid path and forget whats going on
			aifollow.speed = guardRunSpeed;
			seeker.StartPath(seeker.transform.position, scriptedLocation);
			//reset the last notice
			lastNotice = NoticeTypes.None;
			//set the state to Return
			currentState = AIState.Return;
		}else if(searchPath && currentState != AIState.Notice){				//if done with anything else besides noticing.. notice is a wait thingy so dont skip past it
			//make sure not to loop this part
			searchPath = false;
			//create a path
			aifollow.speed = guardRunSpeed;
			seeker.StartPath(seeker.transform.position, investigateLocation);
		}
	}
	
	/// <summary>
	/// Notice the specified object
	/// </summary>
	/// <param name='type'>
	/// Type of notice (sound or sight)
	/// </param>
	public void notice(NoticeTypes type){
		//set the search path false.. so it will pause even if its moving
		searchPath = false;
		
		//pick a random sound of "huh?"
		voice.clip = huhSounds[Random.Range(0,huhSounds.Length)];
		//put a bubble ontop of the guards head
		emote.emote("question");
		
		voice.Play();
		//2 second countdown to investigate
		stateCountDown = Time.time + 2;
		//state should be notice
		currentState = AIState.Notice;
		//clear the path in case its moving
		SendMessage("clearPath",null,SendMessageOptions.DontRequireReceiver);
		//stop moving
		aifollow.Stop();
		
		//flag the notice type
		currentNotice = type;
	}
	
	/// <summary>
	/// Rotates towards investigation location
	/// </summary>
	public void rotateTowardsInvestigate(){
		//get the direction towards the investigate location
		Vector3 targetDir = investigateLocation;
		Vector3 currentDir = transform.position;
		targetDir.y = 0; currentDir.y = 0;
		//start a new rotation
		startRotate(Quaternion.LookRotation(targetDir - currentDir).eulerAngles,0.2f);
	}
	
	/// <summary>
	/// When finished moving, make sure to go into a new state based upon the current
	/// </summary>
	public void FinishedPatrol(){
		
		//if we are returning.. then look at its node position
		if(currentState == AIState.Return || currentState == AIState.ScriptedMove){
			//start rotating back to where they were before they went on the trek
			startRotate(scriptedAngle.eulerAngles,0.2f);
			
			//set the state to idle
			currentState = AIState.Idle;
			//reset the priority
			currentViewPriority = -1;
		}else if(currentState == AIState.Investigate){			//if we are finished going towards a player... then look arround
			//starting angle to look around
			Vector3 targetDir = investigateLocation;
			Vector3 currentDir =  transform.position;
			targetDir.y = 0;
			currentDir.y = 0;
			Vector3 newRotation = Quaternion.LookRotation(targetDir - currentDir).eulerAngles;
			baseLookAngle = newRotation;
			//rotate to it
			startRotate(newRotation, .2f);
			//save what sent us into the active state
			lastNotice = currentNotice;
			//reset the notice
			currentNotice = NoticeTypes.None;
			//set the state to look around
			currentState = AIState.LookAround;
			//total time to look around
			stateCountDown = Time.time + LookTime * NumLooks;
			//reset the look countdown
			NextLook = Time.time + LookTime;
		}
		
		//clear the path
		aifollow.Stop();
		SendMessage("clearPath",null,SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Freeze the AI, put it into frozen state
	/// </summary>
	public void Freeze(){
		// A second freeze while frozen does nothing, so the countdown is not restarted and a
		// second smoke burst is not made.
		if(currentState == AIState.Frozen){return;}
		
		//apply the freezing material
		SkinnedMeshRenderer[] skins = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer renderer in skins){
			renderer.material = freezeMat;
		}
		
		//Set the layer so bullets dont bounce awkwardly
		gameObject.layer = LayerMask.NameToLayer("EnemiesNotShootable");
		//amount of time to sleep
		stateCountDown = Time.time + sleepTime;
		//the next puff of smoke comes one snoreTime after this one
		nextSnore = Time.time + snoreTime;
		//clear the path
		SendMessage("clearPath",null,SendMessageOptions.DontRequireReceiver);
		
		//stop laterating
		aifollow.Stop();
		
		//save the frozen state
		currentState = AIState.Frozen;
		
		//make a new burst of smoke
		Instantiate(smokeBurst,transform.position - new Vector3(0,controller.height/2,0), transform.rotation);
	}
	
	/// <summary>
	/// make the AI faint
	/// </summary>
	public void Faint(){
		// A frozen guard cannot be made to faint, and an already fainted one does not restart its
		// sleep.
		if(currentState == AIState.Fainted || currentState == AIState.Frozen){return;}
		
		//go to the not shootable layer cuz they are fully asleep
		gameObject.layer = LayerMask.NameToLayer("EnemiesNotShootable");
		//amount of time to sleep
		stateCountDown = Time.time + sleepTime;
		
		//pick a random fainting sound
		voice.clip = faintSounds[Random.Range(0,faintSounds.Length)];
		voice.Play();
		
		// The first snore comes two seconds after fainting, then every snoreTime.
		nextSnore = Time.time + 2;
		//change the animation
		animator.animatingObject.CrossFade("faint",0);
		animator.animatingObject.PlayQueued("sleep").speed = animator.animatingObject["sleep"].speed;
		
		//clear the path
		SendMessage("clearPath",null,SendMessageOptions.DontRequireReceiver);
		
		//stop laterating
		aifollow.Stop();
		
		//set the state fainting
		currentState = AIState.Fainted;
	}
	
	/// <summary>
	/// Scare the AI
	/// </summary>
	/// <param name='backDir'>
	/// Quaternion of direction to run straight back from
	/// </param>
	public void Scare(Quaternion backDir){
		// A repeat scare while afraid is ignored, so the scare time is not extended.
		if(currentState == AIState.Afraid){return;}
		
		//pop a ! symbol above their heads
		emote.emote("alert");
		
		//amount of time to get scared and compose yourself
		stateCountDown = Time.time + scaredTime;
		
		//pick a scared sound
		voice.clip = scaredSounds[Random.Range(0,scaredSounds.Length)];
		
		voice.Play();
		//play the animation in a loop
		animator.animatingObject.CrossFade("scared_jump",0);
		animator.animatingObject.PlayQueued("scared").speed = animator.animatingObject["scared"].speed;
		
		//clear the path
		SendMessage("clearPath",null,SendMessageOptions.DontRequireReceiver);
		
		//stop laterating
		aifollow.Stop();
		
		//save the state
		currentState = AIState.Afraid;
		//start a rotation to look away
		startRotate(backDir.eulerAngles,0.05f);
	}
	
	
	/// <summary>
	/// Hear the specified object.
	/// </summary>
	/// <param name='ASObj'>
	/// The Audiolbe sound object
	/// </param>
	public override void Hear(AudibleSound ASObj){
		//return if AI is in incapacitated state
		if(currentState == AIState.Fainted || currentState == AIState.FaintAwaken || currentState == AIState.Afraid || currentState == AIState.Frozen || currentState == AIState.Thaw){return;}
		
		//get the offset to the sound
		Vector3 offset = ASObj.transform.position - transform.position;
		float sqrDistance = offset.sqrMagnitude;
		//if its within the hearing range
		if(sqrDistance <= ASObj.soundRange){
			//if we arnt already checking this out.. and we arnt already noticing something that we dont already know what it is... so that is not sight.. and we arnt just confused after we were noticing something for a while
			if((currentState != AIState.Investigate && currentNotice != NoticeTypes.Sound) || currentState == AIState.LookAround){
				//start noticing
				notice(NoticeTypes.Sound);
			}
			
			//update our investigate location
			investigateLocation = ASObj.transform.position;
			//rotate towards where this investigation is
			rotateTowardsInvestigate();
			
			//tell the ai to look for a path
			searchPath = true;
		}
	}
	/// <summary>
	/// Plays a footstep sound when a foot touches the ground
	/// </summary>
	public void CheckFootStep(string parameter)
	{
		// Feet is found lazily on the first footstep call and then kept.
		if(this.feet==null) this.feet = GetComponentInChildren<Feet>();
		// The same footstep name is never played twice in a row, and no steps play while the guard
		// is in the air.
		if(this.grounded && this._lastPlayedSound != parameter)
		{
			this._lastPlayedSound = parameter;
			feet.playStep(parameter,grounded);	
		}
	}
}
