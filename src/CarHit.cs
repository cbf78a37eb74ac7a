/*
 * Trigger on a car that destroys objects on layer 11 and starts the player's death coroutine when
 * the player enters.
 */
using UnityEngine;

public class CarHit : MonoBehaviour
{
    public PlayerTemperature PT;
    public void  Start (){
        PT = (PlayerTemperature)GameObject.Find("First Person Controller").GetComponent(typeof(PlayerTemperature));
    }
    
    public  void  OnTriggerEnter ( Collider c   ){
        if (c.gameObject.layer == 11)
            Destroy(c.gameObject);
        if (c.gameObject.name == "First Person Controller")
            StartCoroutine(PT.Die());
    }
}
