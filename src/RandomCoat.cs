/*
 * Picks a random coat material for one renderer slot at start, then removes this component.
 */
using UnityEngine;

public class RandomCoat : MonoBehaviour
{
    public Material[] Coats;
    public int index;
    
    public void  Start (){
        Material[] tempMat = null;
        // An index of 0 replaces slot 0; any other value replaces slot 1.
        if (index == 0)
        {
            // renderer.materials returns a copy, so the edited array must be assigned back to take
            // effect.
            tempMat = renderer.materials;
            tempMat[0] = Coats[Random.Range(0, Coats.Length)];
            renderer.materials = tempMat;
        }
        else
        {
            tempMat = renderer.materials;
            tempMat[1] = Coats[Random.Range(0, Coats.Length)];
            renderer.materials = tempMat;
        }
        Destroy(this);
    }
}
