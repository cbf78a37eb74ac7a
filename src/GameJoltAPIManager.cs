using UnityEngine;
using System.Collections;

/// <summary>
/// Lives on "_GameJoltAPIManager"; each coroutine achieves its trophy through the Game Jolt API,
/// which remembers it, so asking again changes nothing.
/// </summary>
[System.Serializable] public class GameJoltAPIManager : MonoBehaviour
{
	public virtual IEnumerator GetSleighAchievement (){ return Achieve("Sleigh"); }
	public virtual IEnumerator GetDayOneAchievement (){ return Achieve("Day One"); }
	public virtual IEnumerator GetDayTwoAchievement (){ return Achieve("Day Two"); }
	public virtual IEnumerator GetWinAchievement (){ return Achieve("Win"); }
	public virtual IEnumerator GetReaperTrophy (){ return Achieve("Reaper"); }
	public virtual IEnumerator GetDayWinAchievement (){ return Achieve("Day Win"); }

	IEnumerator Achieve (string Trophy){
		GJAPI.Trophies.Add(Trophy);
		yield break;
	}
}
