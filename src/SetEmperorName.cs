/*
 * At start, writes the emperor's name from the manager into this object's text mesh, with a space
 * and the surname added when use_fullname is set.
 */
using UnityEngine;

public class SetEmperorName : MonoBehaviour {

	public bool use_fullname = true;
	
	void Start () 
	{
		tk2dTextMesh tm = gameObject.GetComponent<tk2dTextMesh>();
		if(use_fullname)
		{
			tm.text = SpaceOperaManager.Singleton.EmperorName + " " + SpaceOperaManager.Singleton.EmperorSurname;
		}
		else
		{
			tm.text = SpaceOperaManager.Singleton.EmperorName;
		}
	}
}
