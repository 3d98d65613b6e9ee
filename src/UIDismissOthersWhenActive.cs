/*
 * When enabled, broadcasts Dismiss to each listed active object and its children; having no
 * receiver is allowed.
 */
using UnityEngine;

public class UIDismissOthersWhenActive : MonoBehaviour
{
	public GameObject[] to_dismiss;
	
	void OnEnable()
	{
		foreach(var item in to_dismiss) 
		{
			if (item && item.activeSelf) {
				item.BroadcastMessage("Dismiss", SendMessageOptions.DontRequireReceiver);
			}
		}
	}	
}
