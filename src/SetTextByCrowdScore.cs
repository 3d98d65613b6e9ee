using UnityEngine;

public class SetTextByCrowdScore : MonoBehaviour {
	private tk2dTextMesh textmesh;
	// Use this for initialization
	void Start () 
	{
		textmesh = gameObject.GetComponent<tk2dTextMesh>();	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Rewritten every frame so the shown score follows the live value.
		textmesh.text = SpaceOperaManager.Singleton.CurrentCrowdScore.ToString();	
	}
}
