/*
 * Keeps the controller's IsGrounded flag in step with this trigger.
 */
using UnityEngine;

public class FeetCollider : MonoBehaviour
{
    public NewCharacterController CharController;
    
    public  void  OnTriggerStay ( Collider HV   ){
        CharController.IsGrounded = true;
    }
    
    /// <summary>
    /// Any collider leaving clears the flag, even if another is still inside; the next stay call
    /// sets it back.
    /// </summary>
    public  void  OnTriggerExit (){
        CharController.IsGrounded = false;
    }
}
