/*
 * At random intervals, 5 to 7 seconds by default, plays an emperor reaction chosen from the crowd
 * score and from how much it changed since the last check.
 */
using UnityEngine;

public class Emperor : MonoBehaviour 
{
	public AudioSource sound_laugh_A = null;
	public AudioSource sound_laugh_B = null;
	public AudioSource sound_laugh_C = null;
	public AudioSource sound_amused_A = null;
	public AudioSource sound_amused_B = null;
	public AudioSource sound_amused_C = null;
	public AudioSource sound_dislike = null;

	private int LastCheckedScore = 0;
	private float SoundUpdateTimer = 0;
	public float SoundUpdateTimeMin = 5.0f;
	public float SoundUpdateTimeMax = 7.0f;
	
	// Use this for initialization
	void Start () 
	{
		// The first wait is also random, and the score at start becomes the baseline for the first
		// change.
		SoundUpdateTimer = Random.Range(SoundUpdateTimeMin, SoundUpdateTimeMax);
		LastCheckedScore = SpaceOperaManager.Singleton.CurrentCrowdScore;
	}
	
	// Update is called once per frame
	void Update () 
	{
		SoundUpdateTimer -= Time.deltaTime;
		
		if(SoundUpdateTimer > 0.0)
			return;
			
		// The interval is added rather than set, so this frame's overshoot shortens the next wait.
		SoundUpdateTimer += Random.Range(SoundUpdateTimeMin, SoundUpdateTimeMax);
		
		int deltaScore = SpaceOperaManager.Singleton.CurrentCrowdScore - LastCheckedScore;
		LastCheckedScore = SpaceOperaManager.Singleton.CurrentCrowdScore;
		
		// Below 10 the dislike sound plays whatever the change. At 10 or more, a rise of 10 or
		// more plays an amused sound, any drop plays a laugh, and a rise of 0 to 9 plays nothing.
		// For example, 30 to 45 is a rise of 15, which plays an amused sound.
		if(SpaceOperaManager.Singleton.CurrentCrowdScore < 10)
 		{
			sound_dislike.Play();
		}
		else
		{
			if(deltaScore >= 10)
			{
				// The integer Random.Range(0, 3) yields 0, 1 or 2, so each of the three sounds is
				// equally likely.
				int rnd = Random.Range(0, 3);
				if(rnd == 0)
					sound_amused_A.Play();
				else if(rnd == 1)
					sound_amused_B.Play();
				else if(rnd == 2)
					sound_amused_C.Play();
			}
			else if (deltaScore < 0)
			{
				int rnd = Random.Range(0, 3);
				if(rnd == 0)
					sound_laugh_A.Play();
				else if(rnd == 1)
					sound_laugh_B.Play();
				else if(rnd == 2)
					sound_laugh_C.Play();
			}
		}
	}
}
