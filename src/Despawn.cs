/*
 * Destroys its object once more than 60 seconds have passed since Start.
 */
using UnityEngine;

public class Despawn : MonoBehaviour
{
    public float StartTime;
    public void  Start (){
        StartTime = Time.time;
    }
    public void  FixedUpdate (){
        if (Time.time - StartTime > 60.0f)
            Destroy(gameObject);
    }
}
