/*
 * Drives a rigidbody first-person body. Update turns keys into a target Force and triggers one-off
 * jumps, crouches and state changes, and FixedUpdate applies Force as capped velocity changes.
 * Laying runs 0 standing, 1 lying down, 3 lying and 2 getting up, and the Lay coroutine advances
 * it. HandsState is -1 while SwitchHands is mid-swap, and both states decide which keys act.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewCharacterController : MonoBehaviour
{

		public Transform MainCamera;
	
		public Vector3 Force = new Vector3();
		
		public bool IsGrounded;
		
		public bool Crouched;
		
		public int Laying;
		
		public LayerMask LayLayerMask;
		
		public HandsFrameAdjust HFA;
		
		public GameObject HandsFrame;
		
		public PlayerTemperature PlayerTemp;
		
		public int HandsState;
		
		public MouseLook MouseY;
		
		public LightMatchstick LM;
		
		public AudioSource Footsteps;
	
		public AudioSource FootstepsRun;
	
		/// <summary>
		/// This value is kept between frames and reset to 1 only while W is held standing, so S, A
		/// or D alone reuse the last value.
		/// </summary>
		private float WalkCoefficient = 1;
	
		public Transform LayAxisLock;
	
		/// <summary>
		/// Holds 0 after lying forward and 1 after lying sideways; Lay(2) reads it to undo the same
		/// axis.
		/// </summary>
		private int LayDirection;
	
		private float LayTime = 0.8f;
	
		public Transform MatchstickHands;
	
		public void Start()
		{
				Physics.IgnoreLayerCollision(10,12,true);
				Physics.IgnoreLayerCollision(10,10,true);
				Physics.IgnoreLayerCollision(12,12,true);
				Physics.IgnoreLayerCollision(13,11,true);
				Physics.IgnoreLayerCollision(13,12,true);
	
		}
			
		public void FixedUpdate()
		{
				// Force is rebuilt every Update; each physics step a velocity change tops the speed
				// along it up to its length, never adding more than Force itself.
				float Missing = Mathf.Clamp(Force.magnitude - Vector3.Dot(rigidbody.velocity, Force.normalized), 0, Force.magnitude);
				// With a Force of length 10, a velocity of 4 along it gives 6, 12 gives 0, and -5
				// gives 15, which is clamped to 10. A zero Force adds nothing.
				rigidbody.AddForce(Force.normalized * Missing,ForceMode.VelocityChange);
		}
			
		public void Update()
		{
				Force = Vector3.zero;
				if(Input.GetKey("w"))
				{
						if(Laying == 0)
						{
								WalkCoefficient = 1;
								
								if(Input.GetKey("left shift") && PlayerTemp.Energy > 0.01f)
								{
										WalkCoefficient = 1.5f;
										PlayerTemp.BodyTemperature += 0.005f * Time.deltaTime;
										PlayerTemp.Energy -= 0.01f * Time.deltaTime;
										if((IsGrounded) && (!FootstepsRun.isPlaying))FootstepsRun.Play();
								}
								else
								{
										if((IsGrounded) && (!Footsteps.isPlaying))Footsteps.Play();
								}
								
						
								Force += transform.forward * 1;
						}
						else
						if(Laying == 3)
						{
								Force += MainCamera.forward * 1;
						}
				}
				if((Input.GetKey("s")) && (Laying == 0))
				{
						Force += -transform.forward * 0.5f;
						if((IsGrounded) && (!Footsteps.isPlaying))Footsteps.Play();
				}
				if((Input.GetKey("a")) && (Laying == 0))
				{
						Force += -transform.right * 0.75f;
						if((IsGrounded) && (!Footsteps.isPlaying))Footsteps.Play();
				}
				if((Input.GetKey("d")) && (Laying == 0))
				{
						Force += transform.right * 0.75f;
						if((IsGrounded) && (!Footsteps.isPlaying))Footsteps.Play();
				}
				
				// Normalizing discards the size of the key weights: S alone still ends at length
				// 10. The weights only tilt mixed directions, so W+D points about 37° right of
				// forward. With no keys held the vector stays zero.
				Force.Normalize();
				Force *= 10 * WalkCoefficient;
				
				if((Input.GetKeyDown("space")) && (IsGrounded) && (Laying == 0))
				{
						if(PlayerTemp.Energy > 0.01f)
						{
								// VelocityChange adds 200 directly to vertical velocity, ignoring
								// mass. With no Energy, a body warmer than 35.5 gets a jump of 100
								// instead, and the footsteps sound plays in either case.
								rigidbody.AddForce(new Vector3(0,200,0),ForceMode.VelocityChange);
								PlayerTemp.BodyTemperature += 0.005f;
								PlayerTemp.Energy -= 0.01f;
						}
						else
						if(PlayerTemp.BodyTemperature > 35.5f)rigidbody.AddForce(new Vector3(0,100,0),ForceMode.VelocityChange);
						Footsteps.Play();
				}
				// Both crouching and standing up need the body grounded and standing, so releasing
				// the key in the air keeps the 0.4 capsule height.
				if((Input.GetKeyDown("left ctrl")) && (IsGrounded) && (Laying == 0))
				{
						print("Crouch");
						Crouched = true;
						((CapsuleCollider)GetComponent(typeof(CapsuleCollider))).height = 0.4f;
				}
				if((Input.GetKeyUp("left ctrl")) && (IsGrounded) && (Laying == 0))
				{
						print("Crouch Up");
						Crouched = false;
						((CapsuleCollider)GetComponent(typeof(CapsuleCollider))).height = 1.5f;
				}
				
				if(Input.GetKeyDown("c") && (!Crouched) && (HandsState != -1) && (HandsState != 1))
				{
						if(Laying == 0)
						{
								// Lying forward needs 1 unit of clear space both ahead and behind,
								// measured 0.25 below the centre. Otherwise the code tries both
								// sides for a sideways lie, and it does nothing if neither pair is
								// clear.
								if((!Physics.Raycast(transform.position - new Vector3(0,0.25f,0), transform.forward, 1, LayLayerMask))&&
								   (!Physics.Raycast(transform.position - new Vector3(0,0.25f,0), -transform.forward, 1, LayLayerMask)))
								{
										// Setting 1 before the coroutine starts blocks movement
										// and further C presses until Lay finishes.
										Laying = 1;
										StartCoroutine(Lay(0));
								}
								else
								if((!Physics.Raycast(transform.position - new Vector3(0,0.25f,0), transform.right, 1, LayLayerMask))
								&&(!Physics.Raycast(transform.position - new Vector3(0,0.25f,0), -transform.right, 1, LayLayerMask)))
								{
										Laying = 1;
										StartCoroutine(Lay(1));
								}
						}
						else
						if(Laying == 3)
						{
								Laying = 2;
								StartCoroutine(Lay(2));
						}
				}

				// Switching to the physics hands also puts out the match and restores mouse look
				// and the locked cursor. A HandsState of -1 blocks both keys during a swap.
				if((Input.GetKeyDown("1")) && (HandsState != 0) && (HandsState != -1) && (!LM.GettingMatchstick))
				{
						print("Grab");
						StartCoroutine(SwitchHands(0));
						LM.Lit = false;
						MouseY.enabled = true;
						Screen.lockCursor = true;
				}
				else
				if((Input.GetKeyDown("2")) && (HandsState != 1) && (HandsState != -1) && (Laying == 0) && (!Input.GetMouseButton(0)))
				{
						// The matchstick hands need the body standing and the left mouse button
						// up; the cursor is unlocked but hidden.
						print("Matchstick");
						Screen.lockCursor = false;
						Screen.showCursor = false;
						StartCoroutine(SwitchHands(1));
				}
				
		}
	
		public IEnumerator Lay(int Type)
		{
				float StartTime = Time.time;
				float Interp = 0;
				
				Vector3 LockInitialRotation = LayAxisLock.localEulerAngles;
				((MouseLook)GetComponent(typeof(MouseLook))).enabled = false;
				if(Type == 0 || Type == 1)
				{
						// Types 0 and 1 lie down: the lock takes the body's rotation and
						// LieCoefficient is raised to 4. Type 2 gets up and eases drag to 1.
						LayAxisLock.rotation = transform.rotation;
						((PlayerTemperature)GetComponent(typeof(PlayerTemperature))).LieCoefficient = 4.0f;
				}
				else
				{
						rigidbody.drag = 1;
				}
				// Placing the lock at the body and parenting the body to it makes rotating the
				// lock turn the body about that point.
				LayAxisLock.position = transform.position;
				transform.parent = LayAxisLock;
				Vector3 GOInitialRotation = transform.localEulerAngles;
				
				Vector3 HandsTargetPosition = HFA.HandsTarget.localPosition;
				HandsTargetPosition.z = HFA.TargetMin;
				HFA.HandsTarget.localPosition = HandsTargetPosition;
				
				StartCoroutine(this.HFA.RetractFrame(0.2f,0));
			
				while(Interp < 1)
				{
						
						// Progress is measured over LayTime: 0.4 s in gives 0.5, so a forward lie
						// has tilted the lock halfway from its start to 90 on x.
						Interp = Mathf.Clamp((Time.time - StartTime) / LayTime, 0, 1);
						
						if(Type == 0) // Lay Forward
						{
								Vector3 LockRotation = LayAxisLock.localEulerAngles;
								LockRotation.x = Mathf.Lerp(LockInitialRotation.x, 90, Interp);
								LayAxisLock.localEulerAngles = LockRotation;
								
								Vector3 BodyRotation = this.transform.localEulerAngles;
								BodyRotation.y = Mathf.Lerp(GOInitialRotation.y, 90, Interp);
								this.transform.localEulerAngles = BodyRotation;
								this.LayDirection = 0;
						}
						else
						if(Type == 1) // Lay Right
						{
								Vector3 LockRotation = LayAxisLock.localEulerAngles;
								LockRotation.z = Mathf.Lerp(LockInitialRotation.z, 90, Interp);
								LayAxisLock.localEulerAngles = LockRotation;
								this.LayDirection = 1;
						}
						else
						if(Type == 2)
						{
							if(this.LayDirection == 0)
							{
								Vector3 LockRotation = LayAxisLock.localEulerAngles;
								LockRotation.x = Mathf.Lerp(LockInitialRotation.x, 0, Interp);
								LayAxisLock.localEulerAngles = LockRotation;
							}
							else
							{
								Vector3 LockRotation = LayAxisLock.localEulerAngles;
								LockRotation.z = Mathf.Lerp(LockInitialRotation.z, 0, Interp);
								LayAxisLock.localEulerAngles = LockRotation;
							}
						}
						
						yield return null;
				}
				
				if(Type == 0 || Type == 1)
				{
						// Lying ends in state 3 with drag 25, and getting up ends in state 0 with
						// LieCoefficient 0.2. Only after that do mouse look return and the body
						// leave the lock.
						Laying = 3;
						rigidbody.drag = 25;
				}
				else
				{
						Laying = 0;
						((PlayerTemperature)GetComponent(typeof(PlayerTemperature))).LieCoefficient = 0.2f;
				}
				
				StartCoroutine(this.HFA.RetractFrame(1.0f,1));
				((MouseLook)GetComponent(typeof(MouseLook))).enabled = true;
				transform.parent = null;
		}
		
		public IEnumerator SwitchHands(int Type) 
		{
				HandsState = -1;
				if(Type == 0) // Retract active hands
				{
						// For the physics hands, the matchstick hands are lowered while the frame
						// returns to x 0 and HFA resumes; the state becomes 0 after 0.2 s.
						StartCoroutine(RetractMatchstickHands(0.2f,0));
						Vector3 FramePosition = HandsFrame.transform.localPosition;
						FramePosition.x = 0;
						HandsFrame.transform.localPosition = FramePosition;
						this.HFA.enabled = true;
						StartCoroutine(this.HFA.RetractFrame(0.2f, 1));
						yield return new WaitForSeconds(0.2f);
						HandsState = 0;
				}
				else
				if(Type == 1) // Retract Physics frame
				{
						// For the matchstick hands, the frame is pulled back first. Then HFA stops
						// and the frame is moved 100000 along local x, and HandsState reads 1
						// while the matchstick hands are still rising.
						StartCoroutine(this.HFA.RetractFrame(0.2f, 0));
						yield return new WaitForSeconds(0.2f);
						
						this.HFA.enabled = false;
						Vector3 FramePosition = HandsFrame.transform.localPosition;
						FramePosition.x = 100000;
						HandsFrame.transform.localPosition = FramePosition;
						
						StartCoroutine(RetractMatchstickHands(0.2f,1));
						HandsState = 1;
				}
		}
		
		public IEnumerator RetractMatchstickHands(float t, int Type)
		{
				float StartTime = Time.time;
				float Interp = 0;
				// Both branches lerp z from its present value over t seconds; the object is turned
				// on before it rises and off only after it hides.
				float InitialZ = MatchstickHands.localPosition.z;
				
				if(Type == 0) // Hide Matchstick hands
				{
						while(Interp < 1)
						{
								Interp = Mathf.Clamp((Time.time - StartTime) / t, 0, 1);
				
								Vector3 HandsPosition = MatchstickHands.localPosition;
								HandsPosition.z = Mathf.Lerp(InitialZ, 0, Interp);
								MatchstickHands.localPosition = HandsPosition;
								
								yield return null;
						}
						MatchstickHands.gameObject.SetActive(false);
				}
				else
				{
						MatchstickHands.gameObject.SetActive(true);
						while(Interp < 1)
						{
								Interp = Mathf.Clamp((Time.time - StartTime) / t, 0, 1);
				
								Vector3 HandsPosition = MatchstickHands.localPosition;
								HandsPosition.z = Mathf.Lerp(InitialZ, 0.5990345f, Interp);
								MatchstickHands.localPosition = HandsPosition;
						
								yield return null;
						}
				}
				
		}
		
		public void OnCollisionStay(Collision c)
		{
				// On each physics contact with a Rope while W is held, vertical velocity is pinned
				// at 2, so the body climbs at a steady rate against gravity. The hands target is
				// also pulled in to TargetMin.
				if(c.gameObject.tag == "Rope")
				{
						if(Input.GetKey("w"))
						{
								Vector3 HandsTargetPosition = HFA.HandsTarget.localPosition;
								HandsTargetPosition.z = HFA.TargetMin;
								HFA.HandsTarget.localPosition = HandsTargetPosition;
								
								Vector3 Velocity = this.rigidbody.velocity;
								Velocity.y = 2;
								this.rigidbody.velocity = Velocity;
						}
				}
			
		}
		
		public void OnCollisionEnter(Collision c)
		{
				if(c.gameObject.tag == "Pop")
				{
						// Each hit on Pop adds 500 backward and 500 rightward to velocity,
						// relative to the body's facing, ignoring mass.
						rigidbody.AddForce(-transform.forward*500,ForceMode.VelocityChange);
						rigidbody.AddForce(transform.right*500,ForceMode.VelocityChange);
				} 
		}
}
