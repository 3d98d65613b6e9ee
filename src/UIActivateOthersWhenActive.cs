/*
 * When enabled, switches on each listed object that is still assigned.
 */
using UnityEngine;

public class UIActivateOthersWhenActive : MonoBehaviour
{
	public GameObject[] to_activate;
	
	void OnEnable()
	{
		foreach(var item in to_activate) 
		{
			if (item) item.SetActive(true);
		}
	}	
}
