/*
 * Drives one hand's grab-and-release on mouse button 0. The hand trigger keeps myCollider set to
 * the latest touching rigidbody; a click grabs it, poses three finger bones, and detaches the main
 * camera so MainCameraFollow takes over. Objects on layers 13 or 16 are held by a breakable
 * HingeJoint spring; any other object is parented to the camera and reported to the GrabSyncer
 * slot chosen by HandIndex. Release, joint break, or a vanished object each restore the bone pose
 * and reattach the camera to Dummy.
 */
using UnityEngine;

public class Grab : MonoBehaviour
{
    public Rigidbody myCollider;
    public HingeJoint Spring;
    public Rigidbody GO ;
    public float BreakMagnitude = 0.5f;
    private Vector3 GrabPosition;
    public Transform FPSController;
    public Transform MainCamera;
    public MainCameraFollowFPS MainCameraFollow;
    public Transform Dummy;
    public MouseLook DummyLook;
    public MouseLook MainCameraLook;
    
    public Transform[] GrabBones;
    /// <summary>
    /// Even indices hold the open pose captured in Start, odd indices the grab pose; bone 0 uses
    /// indices 0/1, bone 1 uses 2/3, bone 2 uses 4/5.
    /// </summary>
    public float[] GrabBonesRotations;
    
    public bool Grabbed;
    public GrabSyncer Syncer;
    public  int  HandIndex = 0;
    
    public LightMatchstick LightMatch;
    
    public GameJoltAPIManager GJAPM;
    
    public void  Start (){
        GrabBonesRotations[0] = GrabBones[0].localEulerAngles.y;
        GrabBonesRotations[2] = GrabBones[1].localEulerAngles.y;
        GrabBonesRotations[4] = GrabBones[2].localEulerAngles.y;
        
        GJAPM = (GameJoltAPIManager)GameObject.Find("_GameJoltAPIManager").GetComponent(typeof(GameJoltAPIManager));
    }
    
    public void  Update (){
        if (Input.GetMouseButtonDown(0))
        {
            // Grabbed blocks a new grab until the current one is released.
            if (myCollider != null && Grabbed == false)
            {
                print("Grab " + myCollider.gameObject.name);
                if (myCollider.gameObject.name == "Matchbox")
                {
                    // Int Random.Range excludes 4, so a matchbox yields 1–3 matchsticks and is
                    // consumed instead of held.
                    LightMatch.Matchsticks += Random.Range(1, 4);
                    Destroy(myCollider.gameObject);
                }
                else
                {
                    GO = myCollider;
                    if (myCollider.gameObject.layer == 13 || myCollider.gameObject.layer == 16)
                    {
                        // A breakForce and breakTorque of 40 lets a strong pull snap the joint,
                        // which calls OnJointBreak.
                        Spring = (HingeJoint)gameObject.AddComponent(typeof(HingeJoint));
                        Spring.connectedBody = myCollider;
                        Spring.useSpring = true;
                        JointSpring jointSpring = Spring.spring;jointSpring.spring = 10;Spring.spring = jointSpring;
                        Spring.breakForce = 40f;
                        Spring.breakTorque = 40f;
                    }
                    else
                    {
                        // Parenting to the camera keeps the object in front of the view; no
                        // gravity and high drag stop it drifting.
                        myCollider.transform.parent = MainCamera;
                        myCollider.useGravity = false;
                        myCollider.drag = 25f;
                        myCollider.angularDrag = 25f;
                        // The local position at grab time is the reference for the BreakMagnitude
                        // check below.
                        GrabPosition = myCollider.gameObject.transform.localPosition;
                        if (HandIndex == 0)
                        {
                            Syncer.LHand = GO.gameObject;
                            Syncer.LHandFood = (Food)GO.GetComponent(typeof(Food));
                        }
                        else
                        {
                            Syncer.RHand = GO.gameObject;
                            Syncer.RHandFood = (Food)GO.GetComponent(typeof(Food));
                        }
                    }
                    Vector3 angles = GrabBones[0].localEulerAngles;
                    angles.y = GrabBonesRotations[1];
                    GrabBones[0].localEulerAngles = angles;
                    angles = GrabBones[1].localEulerAngles;
                    angles.y = GrabBonesRotations[3];
                    GrabBones[1].localEulerAngles = angles;
                    angles = GrabBones[2].localEulerAngles;
                    angles.y = GrabBonesRotations[5];
                    GrabBones[2].localEulerAngles = angles;
                    Grabbed = true;
                    // The camera leaves Dummy only once, so a second hand grabbing does not detach
                    // it again.
                    if (MainCamera.parent)
                    {
                        MainCamera.parent = null;
                        MainCameraFollow.enabled = true;
                    }
                }
            }
        }
        if (GO)
        {
            // && binds tighter than ||: release on mouse up, on Q held, or when a camera-parented
            // object has moved more than BreakMagnitude from GrabPosition while nothing is in the
            // hand trigger. Example: with 0.5, pushed 0.6 away and out of reach, it drops.
            if (Input.GetMouseButtonUp(0) || (GO.gameObject.transform.localPosition - GrabPosition).magnitude > BreakMagnitude && !(myCollider) && GO.gameObject.layer != 13 && GO.gameObject.layer != 16 || Input.GetKey("q"))
            {
                print("Release");
                Vector3 angles = GrabBones[0].localEulerAngles;
                angles.y = GrabBonesRotations[0];
                GrabBones[0].localEulerAngles = angles;
                angles = GrabBones[1].localEulerAngles;
                angles.y = GrabBonesRotations[2];
                GrabBones[1].localEulerAngles = angles;
                angles = GrabBones[2].localEulerAngles;
                angles.y = GrabBonesRotations[4];
                GrabBones[2].localEulerAngles = angles;
                // Spring grabs only need their joint removed; parented grabs get gravity and
                // default drag back.
                if (GO.gameObject.layer == 13 || GO.gameObject.layer == 16)
                    Destroy(Spring);
                else
                {
                    GO.transform.parent = null;
                    GO.useGravity = true;
                    GO.drag = 0;
                    GO.angularDrag = 0.05f;
                }
                GO = null;
                // Reattaching resets the camera's local pose so it sits exactly on Dummy again.
                if (!MainCamera.parent)
                {
                    MainCamera.parent = Dummy;
                    MainCameraFollow.enabled = false;
                    MainCamera.localPosition = Vector3.zero;
                    MainCamera.localRotation = Quaternion.identity;
                }
                if (HandIndex == 0)
                {
                    Syncer.LHand = null;
                    Syncer.LHandFood = null;
                }
                else
                {
                    Syncer.RHand = null;
                    Syncer.RHandFood = null;
                }
                Grabbed = false;
            }
        }
        // Unity reports a destroyed object as null, so this catches a held object destroyed
        // elsewhere while Grabbed is still true.
        if (!GO && Grabbed == true)
        {
            print("Release. No GO Found");
            Vector3 angles = GrabBones[0].localEulerAngles;
            angles.y = GrabBonesRotations[0];
            GrabBones[0].localEulerAngles = angles;
            angles = GrabBones[1].localEulerAngles;
            angles.y = GrabBonesRotations[2];
            GrabBones[1].localEulerAngles = angles;
            angles = GrabBones[2].localEulerAngles;
            angles.y = GrabBonesRotations[4];
            GrabBones[2].localEulerAngles = angles;
            Destroy(Spring);
            if (!MainCamera.parent)
            {
                MainCamera.parent = Dummy;
                MainCameraFollow.enabled = false;
            }
            if (HandIndex == 0)
            {
                Syncer.LHand = null;
                Syncer.LHandFood = null;
            }
            else
            {
                Syncer.RHand = null;
                Syncer.RHandFood = null;
            }
            Grabbed = false;
        }
    }
    
    public  void  OnTriggerStay ( Collider collisionInfo   ){
        if (!(collisionInfo.isTrigger) && collisionInfo.rigidbody)
            myCollider = collisionInfo.rigidbody;
        if (collisionInfo.rigidbody && collisionInfo.rigidbody.gameObject.name == "sleigh handle")
            StartCoroutine(GJAPM.GetSleighAchievement());
    }
    
    public  void  OnTriggerExit (){
        // Any collider leaving clears the candidate, even if another is still inside.
        myCollider = null;
    }
    
    /// <summary>
    /// Only spring grabs create joints, and those never set Syncer slots, so Syncer needs no reset
    /// here.
    /// </summary>
    public  void  OnJointBreak (){
        print("Break");
        GO = null;
        Vector3 angles = GrabBones[0].localEulerAngles;
        angles.y = GrabBonesRotations[0];
        GrabBones[0].localEulerAngles = angles;
        angles = GrabBones[1].localEulerAngles;
        angles.y = GrabBonesRotations[2];
        GrabBones[1].localEulerAngles = angles;
        angles = GrabBones[2].localEulerAngles;
        angles.y = GrabBonesRotations[4];
        GrabBones[2].localEulerAngles = angles;
        if (!MainCamera.parent)
        {
            MainCamera.parent = Dummy;
            MainCameraFollow.enabled = false;
        }
        Grabbed = false;
    }
}
