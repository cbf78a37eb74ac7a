/*
 * Lets the player eat held food and examine held objects. Holding right mouse or F while
 * PlayerTemperature.Energy is under 20 feeds from each hand's Food, moving energy from the food to
 * the player and shrinking it. Sound and particles stop on release, when both hands are empty, or
 * when energy reaches 20. Depleted food is destroyed and its Grab released with its bones reset.
 * OnGUI shows what Examine returns while E is held and something is grabbed.
 */
using UnityEngine;
using Boo;
using System;

[System.Serializable]
public class GrabSyncer : MonoBehaviour {
	
	public GameObject LHand;
	public GameObject RHand;
	public Food	LHandFood;
	public Food RHandFood;
	public Grab LGrab;
	public Grab RGrab;
	public PlayerTemperature PlayerTemp;
	public AudioSource EatingSound;
	public ParticleSystem EatParticles;
	public GUIStyle ExamineGUI;
	public bool PressedE = false;
	
	void Update () {		
		
		if( (Input.GetMouseButton(1) || Input.GetKey("f"))){
			
			if(LHandFood && PlayerTemp.Energy < 20) Eat(LHand, LHandFood, LGrab);
			// The right hand is skipped when both hands hold the same food, so one item is not
			// eaten twice in a frame.
			if(RHandFood && RHandFood != LHandFood && PlayerTemp.Energy < 20) Eat(RHand, RHandFood, RGrab);
			
		}
		
		else if (EatingSound.isPlaying) {
			EatingSound.Stop();
			EatParticles.enableEmission = false;
		}
		
		// Stops the eating sound once both hands are empty or energy reaches 20, even while the
		// eat key is still held.
		if ((!LHandFood && !RHandFood || PlayerTemp.Energy >= 20) && EatingSound.isPlaying){
			EatingSound.Stop();
			EatParticles.enableEmission = false;
		}
	}
	
	
	
	void Eat(GameObject FoodGO, Food myFood, Grab Grabber){
	
		if(!EatingSound.isPlaying) { 
			
			EatingSound.Play(); 
			EatParticles.enableEmission = true;
			// Particles take the food's material, so they match what is being eaten.
			EatParticles.renderer.material = FoodGO.renderer.material;
			}
		
		// Energy moves one-for-one at 0.1 per second, while the scale shrinks by a fiftieth of
		// itself per second of eating.
		myFood.EnergyValue -= 0.1f * Time.deltaTime;
		PlayerTemp.Energy += 0.1f * Time.deltaTime;		
		FoodGO.transform.localScale -= FoodGO.transform.localScale * Time.deltaTime/50;
		
		print ("Eating " +FoodGO.name);
		
		if (myFood.EnergyValue <= 0) {
			
			print ("Food Depleeted");
			
			Destroy (FoodGO);
			
			// Only the Y angles are restored, taken from entries 0, 2 and 4 of GrabBonesRotations
			// for bones 0, 1 and 2.
			float OriginalRotation = Grabber.GrabBonesRotations[0];
			Grabber.GrabBones[0].localEulerAngles = new Vector3 (Grabber.GrabBones[0].localEulerAngles.x, OriginalRotation, Grabber.GrabBones[0].localEulerAngles.z);
			OriginalRotation = Grabber.GrabBonesRotations[2];
			Grabber.GrabBones[1].localEulerAngles = new Vector3 (Grabber.GrabBones[1].localEulerAngles.x, OriginalRotation, Grabber.GrabBones[1].localEulerAngles.z);
			OriginalRotation = Grabber.GrabBonesRotations[4];
			Grabber.GrabBones[2].localEulerAngles = new Vector3 (Grabber.GrabBones[2].localEulerAngles.x, OriginalRotation, Grabber.GrabBones[2].localEulerAngles.z);
			
			Grabber.Grabbed = false;
			
			// If the camera has no parent, it goes back under Dummy and its follow script is
			// disabled.
			if(!Grabber.MainCamera.parent){
				Grabber.MainCamera.parent = Grabber.Dummy;
				Grabber.MainCameraFollow.enabled = false;
			}
			
		}
	}
	
	
	void OnGUI(){
		
		// HandsFrameAdjust also reads the E key to push the hands target out.
		if (Input.GetKey("e")) {
			
			if(LGrab.GO || RGrab.GO){
				
				if(LGrab.GO && RGrab.GO && LGrab.GO != RGrab.GO) GUI.Label(new Rect( (Screen.width*0.3f), Screen.height*0.7f, Screen.width*0.5f, Screen.height*0.5f), "It's " + Examine(LGrab.GO.gameObject) + " and " + Examine(RGrab.GO.gameObject), ExamineGUI);
				else if(LGrab.GO) GUI.Label(new Rect( (Screen.width*0.3f), Screen.height*0.7f, Screen.width*0.5f, Screen.height*0.5f), "It's " + Examine(LGrab.GO.gameObject), ExamineGUI);
				else if(RGrab.GO) GUI.Label(new Rect( (Screen.width*0.3f), Screen.height*0.7f, Screen.width*0.5f, Screen.height*0.5f), "It's " + Examine(RGrab.GO.gameObject), ExamineGUI);
				
				// Once set, this stays true, so after the first examine the "Press E" hint below
				// no longer shows.
				PressedE = true;
			}	
			
		}
		
		if(!PressedE) if(LGrab.GO || RGrab.GO) GUI.Label(new Rect( (Screen.width*0.3f), Screen.height*0.7f, Screen.width*0.5f, Screen.height*0.5f), "Press \"E\"", ExamineGUI);
	}
	
	/// <summary>
	/// Builds the phrase that follows "It's". Food is described by name and state, with Burned
	/// checked before WellCooked so burnt food reads as burnt, and unknown food names give
	/// "something".
	/// </summary>
	public string Examine(GameObject GO){
		
		string Statement;
		string Name = GO.name;
		
		if (GO.tag == "Food"){
			
			Food GOFood = (Food)GO.GetComponent(typeof(Food));
			
			if (GOFood.Burned) {
				if (Name == "PizzaCrust") Statement = "an overcooked pizza";
				else if (Name == "Bread") Statement = "fried toast";
				else if (Name == "Turd") Statement = "... a fried turd...";
				else if (Name == "Peas") Statement = "scorched peas";
				else if (Name == "Beans") Statement = "burnt beans";
				else if (Name == "Lollipop") Statement = "fried half licked lollipop";
				else if (Name == "Cinamon") Statement = "burnt cinamon";
				else if (Name == "Rat") Statement = "overcooked meat";
				else Statement = "something";
			}
			
			else if(GOFood.WellCooked){
				if (Name == "PizzaCrust") Statement = "well cooked half eaten pizza";
				else if (Name == "Bread") Statement = "toast";
				else if (Name == "Peas") Statement = "cooked spoiled peas"; 
				else if (Name == "Beans") Statement = "well-cooked expired beans";
				else if (Name == "Rat") Statement = "crispy rat";
				else Statement = "something";
			}
			
			else {
				if (Name == "PizzaCrust") Statement = "pizza. Mold spiced.";
				else if (Name == "Bread") Statement = "sweet bread. A little smelly";
				else if (Name == "Turd") Statement = "... a turd...";
				else if (Name == "Peas") Statement = "something expired 60 years ago...";
				else if (Name == "Beans") Statement = "beans";
				else if (Name == "Lollipop") Statement = "a half licked lollipop";
				else if (Name == "Cinamon") Statement = "cinamon by the looks";
				else if (Name == "Rat") Statement = "meat. Possibly rat.";
				else Statement = "something";
			}
		}
		
		else {
			// Named prefab clones get fixed phrases, three names are returned unchanged, and any
			// other object gets "a " before its name.
			if (Name == "big box(Clone)") Statement = "a big box";
			else if (Name == "cardboard cover(Clone)") Statement = "a cardboard cover";
			else if (Name == "small box(Clone)") Statement = "a little box";
			else if (Name == "tall box(Clone)") Statement = "a tall box";
			else if (Name == "full of hopes" || Name == "full of presents" || Name == "burning") Statement = Name;
			else Statement = "a " + Name;
		}
		
		return Statement;
	}
}
