/*
 * Copies the clips and audio sources assigned in the inspector into static arrays during Start, so
 * other code can trigger a sound by clip index without holding a reference. Play swaps the clip on
 * this object's own source. _Play and Multiple_Audio draw on the pool of extra sources.
 */
using UnityEngine;

public class Audio_Manager : MonoBehaviour 
{

	
	public static AudioSource a_source;
	public AudioClip [] clips;
	public static AudioClip [] clips_static;
	
	public AudioSource [] _a_sources;
	public static AudioSource[] a_sources_static;

	void Start () 
	{
		a_source = gameObject.GetComponent<AudioSource>();
		
		clips_static = new AudioClip[clips.Length];
		a_sources_static = new AudioSource[_a_sources.Length];
		
		
		
		//Put all clips into a more accessible static array
		for (int i = 0; i < clips.Length; i++) {
			clips_static [i] = clips [i];
		}
		
		for (int i = 0; i < _a_sources.Length; i++) {
			a_sources_static [i] = _a_sources [i];
		}
		
	}
	
	public static void Play(int i)
	{
		a_source.clip = clips_static[i];
		a_source.Play ();	
	}
	
	public static void _Play(int i) //Plays a audio clip from one of the other audio players 
	{
		for(int q = 0; q < a_sources_static.Length; q++)
		{
			// This takes the first idle source, so if every source is busy the loop ends without
			// playing anything.
			if(a_sources_static[q].isPlaying == false)
			{
				a_sources_static[q].clip = clips_static[i];
				a_sources_static[q].Play();
				break;
			}
		}
	}
	
	
	public static void Multiple_Audio(int index, int count, float min_delay = 0.1f, float max_delay = 1, float vol_min = 0.1f, float vol_max = 1)
	{
		// count must not exceed the pool size, because sources are taken from index 0 upward.
		for(int i = 0; i < count; i++)
		{
			a_sources_static[i].volume = Random.Range(vol_min, vol_max);
			a_sources_static[i].clip = clips_static[index];
			// The delay scales with i, so source 0 starts at once; a roll of 0.5 on i = 2 gives a
			// 1 second delay.
			a_sources_static[i].PlayDelayed(Random.Range(min_delay,max_delay)*i);
		}
	}

}
