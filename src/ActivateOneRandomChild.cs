/*
 * At start, activates one child picked at random; the integer Random.Range excludes its upper
 * bound, so the index stays below childCount, and at least one child is needed.
 */
using UnityEngine;

public class ActivateOneRandomChild : MonoBehaviour {
    void Start () {
        int num = transform.childCount;
        int selection = Random.Range(0, num);
        Transform t = transform.GetChild(selection);
        t.gameObject.SetActive(true);
	}	
}
