/*
 * At start, sets this object's text mesh to the emperor's title held by the manager.
 */
using UnityEngine;

public class SetHonoraryTitleName : MonoBehaviour {

	void Start () 
	{
		tk2dTextMesh tm = gameObject.GetComponent<tk2dTextMesh>();
		tm.text = SpaceOperaManager.Singleton.EmperorTitle;
	}
}
