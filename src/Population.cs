using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;



[System.Serializable]
public class SnowMan
{
	public Transform TR;
	public WayPoint myWayPoint;
	public Path myPath;
	public float t; 
	
	public SnowMan(Transform GO, WayPoint W, Path P)
	{
		TR = GO;
		myWayPoint = W;
		myPath = P; 
	}
}

[System.Serializable]
public class Path
{
	public Transform TR;
	public WayPoint[] WayPoints;
}

[System.Serializable]
public class WayPoint
{
	public Path myPath;
	public Transform TR;
	public float dist;
	public int index;
	public WayPoint nextWP;

}

[System.Serializable]
public class Population:MonoBehaviour
{
	public List<SnowMan> SnowMen = new List<SnowMan>();
	public Path[] Paths;
	public Transform FPS;
	
	public int SnowMenCount; 
	public int MaxCount = 16; 
	public int InitialMaxCount = 16;  
	
	public Transform SnowManPrefab; 

	public List<WayPoint> Spawners = new List<WayPoint>(); 

	
	public WorldControl WC; 
	public int cnt; 
	
	/// <summary>
	/// A stored Population of 0 removes this object; any other stored value replaces
	/// InitialMaxCount.
	/// </summary>
	public void Start()
	{
		//check if the game should be played or not 
		if(PlayerPrefs.HasKey("Population") && PlayerPrefs.GetInt("Population") == 0)
		{
			//do not let this thing play
			Destroy(gameObject); 
		}
		else
		{
			if(PlayerPrefs.HasKey("Population"))
				InitialMaxCount = PlayerPrefs.GetInt("Population"); 
			
			foreach(Path P in Paths)
			{
				for(int i = 0; i < P.WayPoints.Length; i++)
				{
					WayPoint W = P.WayPoints[i];
					W.index = i; 
					// The last waypoint keeps nextWP null and dist 0, so walkers must be removed
					// on reaching the "End" point before they step past it.
					if(i < P.WayPoints.Length - 1) //fill find next wy point
					{
						W.dist = Vector3.Distance(W.TR.position, P.WayPoints[i+1].TR.position);
						W.nextWP = P.WayPoints[i+1]; 
					}
					W.myPath = P;
				}
			}
			
			StartCoroutine(Spawn()); 
		}
	}

	
	public IEnumerator Spawn()
	{
		while(true)
		{
			if(SnowMenCount < MaxCount)
			{
				AddSpawners(); 
				cnt = 0;
			}
			
			
			// cnt wraps because AddSpawners can shrink the list between spawns.
			while(SnowMenCount < MaxCount && Spawners.Count > 0)
			{
				if(cnt >= Spawners.Count)
					cnt = 0;
				if(Spawners.Count > 0)
				{
					
					Transform Tr = (Transform)Instantiate(SnowManPrefab, Spawners[cnt].TR.position, Quaternion.identity);
					SnowMan newS = new SnowMan(Tr, Spawners[cnt], Spawners[cnt].myPath); //creating new character 
					SnowMenCount++;
					cnt++; 
					SnowMen.Add(newS); 
					// Integer Range excludes the max, so the wait is 1 to 4 whole seconds.
					yield return new WaitForSeconds(UnityEngine.Random.Range(1,5)); 
				}
				AddSpawners(); 
			}
			yield return null;
		}
		
		
		
	}

	public void Update ()
	{
		//based on the day check the amount of snow Men to spawn 
		
		if(WC.Hour > 5 && WC.Hour <= 12) //increase the spawn amount till 12pm
		{
			// Ramps from 0 at hour 6 to full at hour 12; with 16 and hour 9 this gives 8.
			MaxCount = (int) (InitialMaxCount * Mathf.Lerp(0, 1, (WC.Hour - 6) / 6f));
		}
		else if(WC.Hour > 12 && WC.Hour <= 18) 
		{
			// Falls from full at hour 13 to 0 at hour 18. Outside 6 to 18, MaxCount keeps its last
			// value.
			MaxCount = (int) (InitialMaxCount * Mathf.Lerp(1, 0, (WC.Hour - 13) / 5f));
		}

		
		
		
		//update all snowmen
		SnowMen.RemoveAll(delegate(SnowMan S)
		{
			float dist = Vector3.Distance(S.TR.position, FPS.position);
			// After hour 17 every walker is removed, whatever the ramp allows.
			if(dist > 200 || WC.Hour > 17)
			{
				Destroy(S.TR.gameObject);
				SnowMenCount--;
				return true;
			}
			
			float speed = 2.5f; 
			S.t += speed * Time.deltaTime ;
			// At 2.5 units per second, a 10-unit segment takes 4 seconds.
			float Frac = S.t / S.myWayPoint.dist; 
			S.TR.position = Vector3.Lerp(S.myWayPoint.TR.position, S.myWayPoint.nextWP.TR.position, Mathf.Clamp(Frac, 0, 1f));
			S.TR.LookAt(S.myWayPoint.nextWP.TR); 
			
			Vector3 temp = S.TR.eulerAngles;
			temp.y = S.TR.eulerAngles.y + 270;
			S.TR.eulerAngles = temp;
			
			if(Frac >= 1)
			{
				//reached next WayPoint , pick the next one 
				S.t = 0; 
				// Any overshoot past the waypoint is dropped when t resets.
				S.myWayPoint = S.myWayPoint.nextWP; 
				//check if this is the destination way point 
				if(S.myWayPoint.TR.gameObject.name == "End")
				{
					Destroy(S.TR.gameObject); //remove this obstacle 
					SnowMenCount--;
					return true; 
				}
			}
			return false; 
		});
	}

	public void AddSpawners ()
	{
		//based on camera position set out spawner points 
		//if in range 
		Spawners.Clear(); 
		foreach(Path P in Paths) // for each path 
		{
			//check the player distance with beginning of the Path first 
			if(Vector3.Distance(P.TR.position, FPS.position) >= 250 )
				continue; //go to the next path 
			
			foreach(WayPoint W in P.WayPoints)
			{
				Transform EachWP = W.TR; 
				float dist = Vector3.Distance(EachWP.position, FPS.position); 
				if(dist > 50 && dist < 150 && EachWP.gameObject.name != "End" )
				{
					// Only points with x scale exactly 1 qualify.
					if(EachWP.localScale.x == 1 && EachWP.gameObject.name != "0Start")
						Spawners.Add(W);
				}
				// Start points go to the front so cnt 0 uses them first, and they count from 5
				// units rather than 50.
				if( dist > 5 && dist < 150 && EachWP.gameObject.name == "0Start")
					Spawners.Insert(0, W); 
				
				
			}
		}
	}
}
