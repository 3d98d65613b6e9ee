/*
 * At start, activates only the object paired with the first threshold above the current crowd
 * score; with thresholds {10, 20} and score 15 it activates Activations[1], and a score of 20 or
 * more activates nothing.
 */
using UnityEngine;

public class ActivateOnScore : MonoBehaviour 
{
	public int[] Threshes;
	public GameObject[] Activations;

	private void Start() 
	{
		int score = SpaceOperaManager.Singleton.CurrentCrowdScore;
		for(int i = 0; i < Threshes.Length; ++i)
		{
			if(score < Threshes[i])
			{
				Activations[i].SetActive(true);
				return;
			}
		}
	}
}
