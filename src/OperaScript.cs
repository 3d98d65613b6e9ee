using UnityEngine;

/// <summary>
/// Empty component, no behaviour of its own.
/// </summary>
public class OperaScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
