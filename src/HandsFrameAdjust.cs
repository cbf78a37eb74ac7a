/*
 * Moves the player's two arms and the frame that holds them. Each Update, unless RetractFrame is
 * running, a short forward raycast from each arm lowers that arm while something is very close and
 * raises it again when clear, turning its forearm colliders off below a set height and on above
 * it. Q and E pull the hands target in or push it out within TargetMin and TargetMax. RetractFrame
 * slides the whole frame and sets MovingFrame, which pauses the arm logic.
 */
using UnityEngine;
using System.Collections;
using Boo;

[System.Serializable]
public class HandsFrameAdjust : MonoBehaviour {

	public LayerMask myLayerMask;
	public MouseLook MouseXComp;
	public MouseLook MouseYComp;
	public float MouseSensivity = 0.1f;
	public bool TooClose = false;
	public Transform HandsTarget;
	public NewCharacterController CharController;
	public PlayerTemperature PlayerTemp;
	public float TargetMin = 0.2f;
	public float TargetMax = 3f;
	public RaycastHit hit1;
	public RaycastHit hit2;
	public bool MovingFrame = false;
	
	public Transform ForeArm1;
	public Transform ForeArm2;
	
	public Collider ForeArm1Collider1;
	public Collider ForeArm1Collider2;
	public Collider ForeArm2Collider1;		
	public Collider ForeArm2Collider2;
		
	public Transform RaycastPos1;
	public Transform RaycastPos2;
	
	public Transform Arm1;
	public Transform Arm2;
	
	
	/// <summary>
	/// ForeArm1 and ForeArm2 must each carry a CapsuleCollider and a BoxCollider, and the hands
	/// target starts at full reach.
	/// </summary>
	void Start () {
		
		ForeArm1Collider1 = (CapsuleCollider)ForeArm1.GetComponent(typeof(CapsuleCollider));
		ForeArm1Collider2 = (BoxCollider)ForeArm1.GetComponent(typeof(BoxCollider));
		
		ForeArm2Collider1 = (CapsuleCollider)ForeArm2.GetComponent(typeof(CapsuleCollider));
		ForeArm2Collider2 = (BoxCollider)ForeArm2.GetComponent(typeof(BoxCollider));
		
		HandsTarget.localPosition = new Vector3 (HandsTarget.localPosition.x, HandsTarget.localPosition.y, TargetMax);
	}
	
	void Update () {
		
		Vector3 ForwardVector = transform.parent.TransformDirection(Vector3.forward);
		
		
		if (!MovingFrame) {
			
			bool hitSomething1 = Physics.Raycast (RaycastPos1.position, ForwardVector, out hit1, 0.5f, myLayerMask);
			bool hitSomething2 = Physics.Raycast (RaycastPos2.position, ForwardVector, out hit2, 0.5f, myLayerMask);
			
			// A hit on layer 11, or any hit while Laying is 1 or 2, leaves the arm where it is; so
			// does a hit between 0.2 and 0.21, which neither branch accepts.
			if ( hitSomething1 && hit1.distance <= 0.2f && hit1.collider.gameObject.layer != 11 && CharController.Laying != 1 && CharController.Laying != 2) {
								
				// While crouched, terrain does not push the arm down.
				if(!CharController.Crouched || (CharController.Crouched && hit1.collider.tag != "Terrain")){
					
					// The arm drops 0.01 per frame, and at or below -0.7885207 its forearm
					// colliders turn off.
					Arm1.localPosition = new Vector3(Arm1.localPosition.x, Arm1.localPosition.y-0.01f, Arm1.localPosition.z);
					if (Arm1.localPosition.y <= -0.7885207f) SwitchColliders1(0);
				}				
			}
			
			else if( (hitSomething1 && hit1.distance > 0.21f) || !hitSomething1) if (Arm1.localPosition.y <= 0.3785207f && CharController.Laying != 1 && CharController.Laying != 2) {
				
				// The arm rises while at or below 0.3785207, so it can stop up to 0.01 above that
				// limit; its colliders come back on above the lowering threshold.
				Arm1.localPosition = new Vector3(Arm1.localPosition.x, Arm1.localPosition.y+0.01f, Arm1.localPosition.z);
				if (Arm1.localPosition.y > -0.7885207f) SwitchColliders1(1);
			}
				
			
			if ( hitSomething2 && hit2.distance <= 0.2f && hit2.collider.gameObject.layer != 11 && CharController.Laying != 1 && CharController.Laying != 2) {
								
				if(!CharController.Crouched || (CharController.Crouched && hit2.collider.tag != "Terrain")){
					
					Arm2.localPosition = new Vector3(Arm2.localPosition.x, Arm2.localPosition.y-0.01f, Arm2.localPosition.z);
					// Arm2 follows the same rules with its own limits of -0.6628546 and 0.2528546.
					if (Arm2.localPosition.y <= -0.6628546f) SwitchColliders2(0);
				}
				
			}
			
			else if((hitSomething2 && hit2.distance > 0.21f) || !hitSomething2) if (Arm2.localPosition.y <= 0.2528546f && CharController.Laying != 1 && CharController.Laying != 2) {
				
					Arm2.localPosition = new Vector3(Arm2.localPosition.x, Arm2.localPosition.y+0.01f, Arm2.localPosition.z);
					if (Arm2.localPosition.y > -0.6628546f) SwitchColliders2(1);
			}
				
			
			// input from Q and E keys
		
			if (Input.GetKey("q")){
				
				// The target moves 3 units per second and is clamped to TargetMin and TargetMax
				// (0.2 to 3 by default).
				HandsTarget.localPosition = new Vector3 (HandsTarget.localPosition.x, HandsTarget.localPosition.y, HandsTarget.localPosition.z - 3*Time.deltaTime);
				if (HandsTarget.localPosition.z < TargetMin) HandsTarget.localPosition = new Vector3 ( HandsTarget.localPosition.x, HandsTarget.localPosition.y, TargetMin);
				// Keeping the hands within 0.3 of TargetMin warms the body by 0.01 per second.
				if (HandsTarget.localPosition.z < TargetMin + 0.3f) PlayerTemp.BodyTemperature += 0.01f * Time.deltaTime;
			}
		
			if (Input.GetKey("e")){
			
				HandsTarget.localPosition = new Vector3 (HandsTarget.localPosition.x, HandsTarget.localPosition.y, HandsTarget.localPosition.z + 3*Time.deltaTime);
				if (HandsTarget.localPosition.z > TargetMax) HandsTarget.localPosition = new Vector3 ( HandsTarget.localPosition.x, HandsTarget.localPosition.y, TargetMax);
			}
		}	
	}
	
	
	
	/// <summary>
	/// Runs as a coroutine, and a call made while the frame is already moving returns at once. Type
	/// 0 turns off all forearm colliders first, then slides the frame's z to -1.5 over t seconds;
	/// any other Type slides it back to 0 and turns the colliders on after it arrives.
	/// </summary>
	public IEnumerator RetractFrame(float t, int Type) {
		
		if(!MovingFrame) {
			
			float StartTime = Time.time;
			float Interp = 0f;
			float InitialZ = transform.localPosition.z;
			MovingFrame = true;
			
			
			if (Type == 0){
				
				SwitchColliders1(0);
				SwitchColliders2(0);
				
				while(Interp < 1f){
					
					// Interp is elapsed time over t, clamped to 0..1; with t 0.5, after a quarter
					// second it is 0.5, halfway along.
					Interp = Mathf.Clamp( (Time.time-StartTime) / t, 0, 1);
					transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, Mathf.Lerp (InitialZ, -1.5f, Interp) );
					yield return 0;
				}
				
			}
			
			else {
				while(Interp < 1f){
					
					Interp = Mathf.Clamp( (Time.time-StartTime) / t, 0, 1);
					transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, Mathf.Lerp (InitialZ, 0, Interp) );
					yield return 0;
				}
				
				SwitchColliders1(1);
				SwitchColliders2(1);		
			}
			
			MovingFrame = false;
		}
	}
	
	/// <summary>
	/// Type 0 turns off both ForeArm1 colliders and any other value turns them on; SwitchColliders2
	/// does the same for ForeArm2.
	/// </summary>
	public void SwitchColliders1(int Type){
		
		if (Type == 0) {
			
			ForeArm1Collider1.enabled = false;
			ForeArm1Collider2.enabled = false;
		}
		
		else {
			
			ForeArm1Collider1.enabled = true;
			ForeArm1Collider2.enabled = true;
		}		
	}
	
	public void SwitchColliders2(int Type){
		
		if (Type == 0) {
			
			ForeArm2Collider1.enabled = false;
			ForeArm2Collider2.enabled = false;
		}
		
		else {
			
			ForeArm2Collider1.enabled = true;
			ForeArm2Collider2.enabled = true;
		}
	}
}
