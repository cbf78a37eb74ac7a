/*
 * Parks a car out of sight at night and plays its animation by day, hiding its two lights when the
 * player is over 150 units away. It reads the hour from the WorldControl on "First Person
 * Controller" and polls once per second.
 */
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour
{
    public WorldControl WC;
    public  bool  Night;
    
    public GameObject L1;
    public GameObject L2;
    public bool LightsOff;
    public Transform FPS;
    
    public void  Start (){
        // Destroy takes effect at the end of the frame, so the rest of Start still runs for a car
        // being removed.
        if (PlayerPrefs.HasKey("Population") && PlayerPrefs.GetInt("Population") == 0)
            Destroy(gameObject);
        FPS = GameObject.Find("First Person Controller").transform;
        WC = (WorldControl)FPS.GetComponent(typeof(WorldControl));
        StartCoroutine(Animate());
        // Check runs immediately and then every second.
        InvokeRepeating("Check", 0f, 1f);
    }
    public void  Check (){
        // Night is hours 0–5 and 18–23; the car is stopped and dropped to y = -100 so it cannot be
        // seen.
        if (Night == false)
            if (WC.Hour <= 5 || WC.Hour >= 18)
            {
                Night = true;
                animation.Stop();
                Vector3 position = transform.position;position.y = -100;transform.position = position;
            }
        // On returning to day the animation restarts after a fresh random delay.
        if (Night == true && WC.Hour > 5 && WC.Hour < 18)
        {
            StartCoroutine(Animate());
            Night = false;
        }
        // LightsOff makes the lights toggle only when the 150-unit boundary is crossed, not on
        // every check.
        if (Vector3.Distance(transform.position, FPS.position) > 150 && !(LightsOff))
        {
            L1.SetActive(false);
            L2.SetActive(false);
            LightsOff = true;
        }
        if (Vector3.Distance(transform.position, FPS.position) <= 150 && LightsOff)
        {
            L1.SetActive(true);
            L2.SetActive(true);
            LightsOff = false;
        }
    }
    public IEnumerator  Animate (){
        // Random.Range with ints excludes 10, so the delay is 0, 10, …, 90 seconds.
        int t = Random.Range(0, 10) * 10;
        yield return new WaitForSeconds(t);
        animation.Play();
    }
}
