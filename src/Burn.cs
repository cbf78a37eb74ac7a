/*
 * Burns down its Fuel over time, scaling its size, particle energy, color toward dark gray and
 * audio volume by the fraction of fuel left, and destroys itself once Fuel falls below zero. While
 * enabled it adds its transform to the player's PlayerTemperature.Fires list, flickers its light,
 * lights other Burn objects it touches, cooks or chars nearby Food, and drains player Energy on
 * contact. Awake must find the player before OnEnable uses PT.
 */
using UnityEngine;
using System.Collections;
using Boo;

[System.Serializable]
public class Burn : MonoBehaviour {
	
	public float Fuel = 60;
	public float InitialFuel;
	public ParticleEmitter Particles;
	public PlayerTemperature PT;
	public float A;
	public float B = 1f;
	public Color InitialColor;
	public Vector3 InitialScale;
	public float Speed = 0.1f;
		
	void Awake() { PT = (PlayerTemperature)GameObject.Find("First Person Controller").transform.GetComponent(typeof(PlayerTemperature)); }

	void OnEnable() { PT.Fires.Add(transform); StartCoroutine(Flicker()); }
	
	void FixedUpdate() {
		
		Fuel -= Time.deltaTime;
		// Fuel/InitialFuel is the fraction left: with Fuel 30 of 60 the fire is at half its
		// initial scale, particles get energy 1.5, the color is halfway to dark gray and the
		// volume is 0.5.
		transform.localScale = new Vector3 ( InitialScale.x * (Fuel/InitialFuel), InitialScale.y * (Fuel/InitialFuel), InitialScale.z * (Fuel/InitialFuel) );
		Particles.minEnergy = 3 * (Fuel/InitialFuel);
		Particles.maxEnergy = 3 * (Fuel/InitialFuel);
		
		gameObject.renderer.material.color = Color.Lerp (InitialColor, new Color (0.1f,0.1f,0.1f,1), 1-(Fuel/InitialFuel));
		
		if (audio.enabled) audio.volume = Fuel/InitialFuel;
		
		if(Fuel < 0) {

			Destroy (gameObject);	
			// Destroy takes effect after the current frame, so the transform can still be removed
			// from the Fires list here.
			PT.Fires.Remove(transform);
		}
	}
	
	IEnumerator Flicker() {
		
			while(true){
							
			float StartTime = Time.time;
			float Interp = 0f;
			
			while(Interp < 1f){
				
				Interp = Mathf.Clamp( (Time.time-StartTime) / Speed, 0, 1);
				light.intensity= Mathf.Lerp ( A, B, Interp);
				yield return 0;
			}
			
			// Endpoints for the next flicker segment, each 80 to 100 percent of the fuel fraction,
			// so the light dims as fuel runs out.
			A = (Fuel/InitialFuel) * Random.Range(0.8f,1f);
			B = (Fuel/InitialFuel) * Random.Range(0.8f,1f);
			yield return 0;
		}
	}
	
	
	/// <summary>
	/// A burning object touching another Burn enables it, which starts its own fuel countdown.
	/// </summary>
	void OnTriggerEnter (Collider c) {
		
		// sets burnable objects on fire
		if (enabled && c.gameObject.transform.GetComponent(typeof(Burn))) ( (Burn)c.GetComponent(typeof(Burn)) ).enabled = true;
	}
	
	// apporach food and it cooks. too close - burns
	void OnTriggerStay (Collider c) {
		
		if (enabled &&c.gameObject.tag == "Food") {
			
			float Distance = Vector3.Distance( c.gameObject.transform.position, transform.position);
			
			if (Distance < 2*transform.localScale.x) {
				
				// Heat weight falls linearly from 1 at the fire's center to 0 at twice its x
				// scale; with scale 1 and distance 0.5, Lambda is 0.75.
				float Lambda = 1-(Distance/(2*transform.localScale.x));				
				
				Food myFood = (Food)c.gameObject.GetComponent(typeof(Food));
				
				if(myFood.Cookable) {
					
					// Cooking adds up to 0.1 energy per second, and the color blend runs from 0 at
					// the starting energy to 1 at double it.
					myFood.EnergyValue += 0.1f * Lambda * Time.deltaTime;
					
					if(c.gameObject.name == "PizzaCrust"){
						
						c.gameObject.renderer.materials[0].color = Color.Lerp(myFood.InitialColor, myFood.CookedColor, (myFood.EnergyValue-myFood.InitialEnergyValue)/myFood.InitialEnergyValue);
						c.gameObject.renderer.materials[1].color = Color.Lerp(myFood.InitialColor1, myFood.CookedColor1, (myFood.EnergyValue-myFood.InitialEnergyValue)/myFood.InitialEnergyValue);
						c.gameObject.renderer.materials[2].color = Color.Lerp(myFood.InitialColor2, myFood.CookedColor2, (myFood.EnergyValue-myFood.InitialEnergyValue)/myFood.InitialEnergyValue);
					}
					
					else c.gameObject.renderer.material.color = Color.Lerp(myFood.InitialColor, myFood.CookedColor, (myFood.EnergyValue-myFood.InitialEnergyValue)/myFood.InitialEnergyValue);
					
					if(myFood.EnergyValue > 1.8f*myFood.InitialEnergyValue) myFood.WellCooked = true;
					// At double energy, cooking stops and InitialEnergyValue is reset to the
					// cooked value, so charring is measured from there: food starting at 1 becomes
					// well cooked past 1.8, stops cooking past 2, and counts as burned below 1.
					if(myFood.EnergyValue > 2*myFood.InitialEnergyValue) {myFood.Cookable = false; myFood.InitialEnergyValue = myFood.EnergyValue;}
					
				}
				
				else if (myFood.EnergyValue >= 0) {
					
					myFood.EnergyValue -= 0.02f * Lambda * Time.deltaTime;
					
					if(c.gameObject.name == "PizzaCrust"){
						
						c.gameObject.renderer.materials[0].color = Color.Lerp(myFood.CookedColor, new Color(0.1f,0.1f,0.1f,1), 1-(myFood.EnergyValue/myFood.InitialEnergyValue));
						c.gameObject.renderer.materials[1].color = Color.Lerp(myFood.CookedColor1, new Color(0.1f,0.1f,0.1f,1), 1-(myFood.EnergyValue/myFood.InitialEnergyValue));
						c.gameObject.renderer.materials[2].color = Color.Lerp(myFood.CookedColor2, new Color(0.1f,0.1f,0.1f,1), 1-(myFood.EnergyValue/myFood.InitialEnergyValue));
					}
					
					else c.gameObject.renderer.material.color = Color.Lerp(myFood.CookedColor, new Color(0.1f,0.1f,0.1f,1), 1-(myFood.EnergyValue/myFood.InitialEnergyValue));
					
					if(myFood.EnergyValue < 0.5f*myFood.InitialEnergyValue) {myFood.Burned = true; myFood.WellCooked = false;}
				}				
			}
		}
	}


	void OnCollisionStay (Collision c) {
		
		// handles damage from fire contact
		if (enabled) {
	        GameObject obj = c.collider.gameObject;
	        // Contact with anything on layer 10 or 12 drains 0.05 Energy per second.
	        if (obj.layer == 10 || obj.layer == 12) {
				
				PT.ShowDamage = true;
				PT.Energy -= 0.05f * Time.deltaTime;
			}
		}
	}
}
