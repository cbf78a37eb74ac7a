/*
 * Switches one region of the level on and off. Disable deactivates the Search objects that lie
 * inside the bounds, switches off the listed objects and renderers, and hides the Construction
 * children that lie inside the bounds; Enable reverses each of these steps. The Enabled flag turns
 * repeated Disable calls into no-ops, but Enable runs in full every time. The Neighbours calls let
 * a caller wake or sleep the adjacent chunks in one call.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Chunk : MonoBehaviour
{
		
		public List<Transform> Search = new List<Transform>();
			
		public Transform[] DisableSpecific;
	
		public Transform[] EnableSpecific;
	
		public MeshRenderer[] DisableRend;
	
		public MeshRenderer[] EnableRend;
	
		public bool Enabled;
		
		public Bounds myBounds;
		
		public Chunk[] Neighbours;
	
		public Transform Me;
	
		public BoxCollider myCollider;
	
		public Transform Construction;
       
		public void Awake()
		{
			
				// The bounds are read once from the world-space collider, so moving the chunk
				// later does not move the containment test.
				myBounds = collider.bounds;
				Enabled = true;
				Me = transform;
				myCollider = (BoxCollider)transform.collider;
				// After these assignments each pair refers to the same arrays, so Enable restores
				// exactly what Disable switched off.
				EnableSpecific = DisableSpecific;
				EnableRend = DisableRend;
		}
				
		public void Update()
		{

		}
				
		public void Disable()
		{
				if(Enabled)
				{
						foreach(Transform Searched in Search)
						{
								// Objects named "burning" stay active when the chunk sleeps, while
								// Enable reactivates objects without that name check.
								if((Searched) && (myBounds.Contains(Searched.position))&&(Searched.gameObject.name != "burning"))
								{
										Searched.gameObject.SetActive(false);
								}
						}
			
						foreach(Transform Specific in DisableSpecific)
						{
								if((Specific))
								{
										Specific.gameObject.SetActive(false);
								}
						}
						foreach(MeshRenderer Rend in DisableRend) {
						
								if((Rend)) {
										Rend.enabled = false;
								}
						} 
			
						if((Construction))
						{
								// Only direct children of Construction are tested, and only each
								// child's own renderer is switched, not renderers deeper in the
								// hierarchy.
								foreach(Transform Part in Construction)
								{
										if((myBounds.Contains(Part.position)) && (Part.renderer))
										{
												Part.renderer.enabled = false;
										}
								}
						}
						
						Enabled = false;
				}
		}
		
		public void DisableNeighbours()
		{
				foreach(Chunk Neighbour in Neighbours) {
						Neighbour.Disable();
				} 
        }
		
		public void Enable()
		{
				foreach(Transform Searched in Search)
				{
						if((Searched) && (myBounds.Contains(Searched.position))) 
						{
								Searched.gameObject.SetActive(true);
						}
				}
			
				foreach(Transform Specific in DisableSpecific)
				{
						if((Specific))
						{
								Specific.gameObject.SetActive(true);
						}
				}
				foreach(MeshRenderer Rend in EnableRend) {
				
						if((Rend)) {
								Rend.enabled = true;
						}
				} 
			
				if((Construction))
				{
						foreach(Transform Part in Construction)
						{
								if((myBounds.Contains(Part.position)) && (Part.renderer))
								{
										Part.renderer.enabled = true;
								}
						}
				}
		
				Enabled = true;
		}
		
		public void EnableNeighbours()
		{
				foreach(Chunk Neighbour in Neighbours) {
						Neighbour.Enable();
				} 
        }
}
