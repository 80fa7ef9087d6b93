/*
 * Loops the in-game music by passing one clip between two AudioSources. Start_Game_Ambient starts
 * the first source and fades both up. Fade_Audio starts the other source shortly before the clip
 * ends. Stop_Game_Music breaks that chain and fades both out.
 */
using UnityEngine;
using System.Collections;

public class Music_Controller : MonoBehaviour 
{
	public AudioSource a_game_source, b_game_source;
	public AudioLowPassFilter filter_a, filter_b;
	public AudioClip[] clips;

	void Start () 
	{
		
	}
	
	public IEnumerator Start_Game_Ambient( float t_fade, float t_start)
	{
		yield return new WaitForSeconds( t_start );
		Set_In_Game_Music_Filter(false);

		a_game_source.clip = clips[0];
		a_game_source.Play();
		iTween.ValueTo( this.gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", t_fade, "onupdate", "fade_on_game", "easetype", iTween.EaseType.linear ) );
		StartCoroutine( "Fade_Audio", new object[]{ a_game_source, b_game_source, 6f, 0f, 0.5f, true } );
	}
	
	public void Stop_Game_Music( float t )
	{
		StopCoroutine("Fade_Audio");
		iTween.ValueTo( this.gameObject, iTween.Hash("from", a_game_source.volume, "to", 0, "time", t, "onupdate", "fade_off_game", "easetype", iTween.EaseType.linear ) );
	}

	void fade_on_game( float var )
	{
		a_game_source.volume = var;
		b_game_source.volume = var;
	}

	void fade_off_game( float var )
	{
		a_game_source.volume = var;
		b_game_source.volume = var;
	}

	public void Set_In_Game_Music_Filter( bool b )
	{
		filter_a.enabled = b;
		filter_b.enabled = b;
	}

	/// <summary>
	/// parms holds the playing source, the other source, an overlap in seconds, a start delay and,
	/// at index 5, whether to repeat; the float slots must be boxed floats or the casts throw. With
	/// a 60 s clip and an overlap of 6, the other source starts at 54 s and the roles swap.
	/// </summary>
	public IEnumerator Fade_Audio( object[] parms )
	{
		yield return new WaitForSeconds( (float)parms[3] );
		float fade_time = ((AudioSource)parms[0]).clip.length - (float)parms[2];
		yield return new WaitForSeconds( fade_time );
		((AudioSource)parms[1]).Stop();
		((AudioSource)parms[1]).clip = ((AudioSource)parms[0]).clip;
		((AudioSource)parms[1]).Play();
		if((bool)parms[5]) StartCoroutine("Fade_Audio", new object[]{parms[1], parms[0], parms[2], parms[3], parms[4], parms[5]});
	}
}
