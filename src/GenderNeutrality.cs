using UnityEngine;

/// <summary>
/// Rewrites male pronouns in the text once at start to match the ruler's gender.
/// </summary>
public class GenderNeutrality : MonoBehaviour {
	void Start () 
	{
		tk2dTextMesh tm = gameObject.GetComponent<tk2dTextMesh>();
		string text = tm.text;
		if(SpaceOperaManager.Singleton.EmperorGender == Gender.FEMALE)
		{
			// Plain substring replacement, so it also changes these letters inside longer words.
			text = text.Replace("his", "her");
			text = text.Replace("him", "her");
			text = text.Replace("HIS", "HER");
			text = text.Replace("HIM", "HER");
		}
		if(SpaceOperaManager.Singleton.EmperorGender == Gender.UNKNOWN)
		{
			text = text.Replace("his", "its");
			text = text.Replace("him", "it");
			text = text.Replace("HIS", "ITS");
			text = text.Replace("HIM", "IT");
		}
		tm.text = text;
	}
}
