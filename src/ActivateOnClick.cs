/*
 * Switches on the assigned object when a click handler calls TriggerActivateOnClick, and does
 * nothing when none is assigned.
 */
using UnityEngine;

public class ActivateOnClick : MonoBehaviour {	
	
	public GameObject to_activate;

	public void TriggerActivateOnClick() 
	{
		if(to_activate)
		{
			to_activate.SetActive(true);
		}
	}
}
