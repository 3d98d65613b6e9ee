/*
 * At start, rewrites the text mesh so its pronouns match the emperor's gender held by the manager:
 * his and him become her for FEMALE, and its and it for UNKNOWN, in lower and upper case. Any
 * other gender leaves the text unchanged.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class GenderNeutrality : MonoBehaviour {
	void Start () 
	{
		tk2dTextMesh tm = gameObject.GetComponent<tk2dTextMesh>();
		string text = tm.text;
		if(SpaceOperaManager.Singleton.EmperorGender == Gender.FEMALE)
		{
			// Whole words only, so longer words holding these letters are left alone.
			text = Regex.Replace(text, @"\bhis\b", "her");
			text = Regex.Replace(text, @"\bhim\b", "her");
			text = Regex.Replace(text, @"\bHIS\b", "HER");
			text = Regex.Replace(text, @"\bHIM\b", "HER");
		}
		if(SpaceOperaManager.Singleton.EmperorGender == Gender.UNKNOWN)
		{
			// The patterns match case exactly, so title-case forms such as His are left as they
			// are.
			text = Regex.Replace(text, @"\bhis\b", "its");
			text = Regex.Replace(text, @"\bhim\b", "it");
			text = Regex.Replace(text, @"\bHIS\b", "ITS");
			text = Regex.Replace(text, @"\bHIM\b", "IT");
		}
		tm.text = text;
	}
}
