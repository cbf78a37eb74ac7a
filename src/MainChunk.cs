/*
 * Tracks which chunk holds the FPS transform. Ten times a second it checks whether that transform
 * has left the current chunk; if so, it puts every chunk to sleep and then wakes the new chunk and
 * its neighbours.
 */
using UnityEngine;

[System.Serializable]
public class MainChunk : MonoBehaviour
{
		
		public Chunk[] Optimizers;
		
		public Transform FPS;
		
		public int myChunk;
		
		public MainChunk()
		{
				myChunk = - 1;
		}
        
		public void Awake()
		{
		
				Optimizers = new Chunk[transform.childCount];
				int ChildIndex = 0;
				foreach(Transform Child in transform)
				{
						Optimizers[ChildIndex] = (Chunk)Child.GetComponent(typeof(Chunk));
						ChildIndex += 1;
				}
		}
        
		public void Start()
		{
				InvokeRepeating("Check",0,0.1f);
		}
				
		public void Check()
		{
				Chunk Candidate = null;
				int Index;
				// A value of -1 means no chunk has been chosen yet. Otherwise the scan runs only
				// after FPS leaves the current chunk, and the first chunk in child order that
				// contains it wins.
				if((myChunk == -1) || !Optimizers[myChunk].myBounds.Contains(FPS.position))
				{
						Index = 0;
						while(Index < Optimizers.Length)
						{
								Candidate = Optimizers[Index];
								if(Candidate.myBounds.Contains(FPS.position))
								{
										myChunk = Index;
										print("Changing to " + myChunk);
										foreach(Chunk Optimizer in Optimizers) {
												Optimizer.Disable();
										} 
										Candidate.Enable();
										Candidate.EnableNeighbours();  
										Index = 10000;
								}
								Index++;
				
						}

				}

		}
}
