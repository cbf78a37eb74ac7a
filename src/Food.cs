/*
 * Gives each food item a jittered energy value and records its original material colours.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    public  float  InitialEnergyValue = 1f;
    public  float  EnergyValue = 1f;
    public  bool  Cookable = true;
    
    public  Color CookedColor ;
    public  Color CookedColor1 ;
    public  Color CookedColor2 ;
    
    public  Color InitialColor ;
    public  Color InitialColor1 ;
    public  Color InitialColor2 ;
    
    public bool Burned;
    public bool WellCooked;
    
    public void  Start (){
        // Jitter is up to ±10%: an EnergyValue of 1 becomes something between 0.9 and 1.1.
        EnergyValue += Random.Range(-EnergyValue * 0.1f, EnergyValue * 0.1f);
        InitialEnergyValue = EnergyValue;
        InitialColor = renderer.materials[0].color;
        // An object named "PizzaCrust" must have at least three materials.
        if (gameObject.name == "PizzaCrust")
        {
            InitialColor1 = renderer.materials[1].color;
            InitialColor2 = renderer.materials[2].color;
        }
    }
}
