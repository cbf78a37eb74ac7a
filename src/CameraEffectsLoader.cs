/*
 * Removes camera effect components whose PlayerPrefs toggle is stored as 0; a missing key leaves
 * the effect enabled.
 */
using UnityEngine;

public class CameraEffectsLoader : MonoBehaviour
{
    public void  Start (){
        if (PlayerPrefs.HasKey("Bloom") && PlayerPrefs.GetInt("Bloom") == 0)
            Destroy((Bloom)transform.GetComponent(typeof(Bloom)));
        // The single "DOF" setting removes both depth-of-field components together.
        if (PlayerPrefs.HasKey("DOF") && PlayerPrefs.GetInt("DOF") == 0)
        {
            Destroy((DepthOfField34)transform.GetComponent(typeof(DepthOfField34)));
            Destroy((DOF)transform.GetComponent(typeof(DOF)));
        }
        if (PlayerPrefs.HasKey("CMB") && PlayerPrefs.GetInt("CMB") == 0)
            Destroy((CameraMotionBlur)transform.GetComponent(typeof(CameraMotionBlur)));
    }
}
