/*
 * Runs the single gift slot on the menu, which shows a timed crystal gift, a rewarded-video gift
 * or nothing. Set_Gift picks the face from current_gift. For the crystal gift it compares the time
 * since the last claim, kept in PlayerPrefs, with a wait that grows with the claim count, and
 * starts a countdown when it is too soon. Select_Gift handles a tap: the crystal path runs
 * Blow_Gift, which pays out, raises the count and saves the claim time, and the video path shows
 * an ad whose reward callback grants 100 crystals. The shared static MENU.active blocks menu input
 * while these run.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Gift_Manager : MonoBehaviour {

	public GameObject gift_crystall;
	public GameObject gift_skin;  
	public GameObject gift_video;
	public Animation crystall_gift_anim;
	public Animation crystall_video_anim;
	public ParticleSystem blow_particle;

	public GameObject oval_sprite;
	public Collider col;


	public Skin_Item[] skins;

	/// <summary>
	/// Chooses the gift face: 1 is the timed crystal gift and 2 the video gift. Start sets 2, and
	/// Select_Gift ignores 4 and any other value.
	/// </summary>
	public int current_gift;
	public Game_Manager g_manager;
	public TextMesh timer_text;
	public TextMesh crys_text;
	public GameObject free_text;

	private DateTime gift_last_time;
	private DateTime gift_current_time;
	private TimeSpan time_difference;

	#region Timer
	int hour;
	int minute;
	int second;
	bool break_timer;
	#endregion

	public MENU menu;
	public Transform _camera_tr;
	public GameObject character;
	public GameObject char_cube;

	//------------------------------------------------------

	void Start()
	{
		current_gift = 2;
	}

	public void Select_Gift()
	{
		switch(current_gift)
		{
			case 1:
				StartCoroutine(Blow_Gift());
				MENU.active = false;
				break;
			case 2:
				// Cleared before the check, so a failed CouldShowAd sets MENU.active back to true
				// and a shown ad keeps the menu locked until its callbacks come.
				MENU.active = false;
				Show_Advertisement();       
				break;
			case 4:
				break;			
		}
	}

	public void Set_Gift()
	{
		switch(current_gift)
		{
			case 1:
				
				gift_current_time = System.DateTime.Now;
				// Reads the binary DateTime form that Blow_Gift writes with ToBinary.
				gift_last_time = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("gift_last_time")));
				time_difference = gift_current_time.Subtract(gift_last_time);

				Debug.Log(time_difference);
				Debug.Log(time_difference.Minutes);

				int count_int = PlayerPrefs.GetInt("gift_count");
				int waiting_minutes = 0;

				// The wait before the next crystal gift grows with the number already claimed:
				// none for the first gift, then 1, 5 and 20 minutes, and 59 minutes from then on.
				switch(count_int)
				{
					case 0:waiting_minutes = 0; break;
					case 1:waiting_minutes = 1; break;
					case 2:waiting_minutes = 5; break;
					case 3:waiting_minutes = 20; break;							
					default:waiting_minutes = 59; break;						
				}

				if(time_difference.TotalMinutes < waiting_minutes)
				{
					Show_Crystall(false);
					// Remaining time in seconds. With gift_count 2 (5 minutes) and 3 min 20 s
					// elapsed, this gives 300 − 200 = 100 s, so minutes 1 and seconds 40, and the
					// timer starts at 01:40.
					int total_seconds = waiting_minutes * 60;
					int diff_seconds = (time_difference.Minutes * 60) + time_difference.Seconds;
					int crys_seconds = total_seconds - diff_seconds;
					int crys_minutes = crys_seconds / 60;
					int crys_rest_seconds = crys_seconds - (crys_minutes * 60);
					Init_Timer(0, crys_minutes, crys_rest_seconds);
				}		
				else
				{
					Show_Crystall(true);
				}
					
				break;
			case 2:
				// With no connection the slot is cleared and its collider disabled.
				if(Services.Have_Mobile_Internet())
				{
					Show_Video();
				}
				else
				{
					Empty();
				}
				break;			
		}
	}

	public void Update_Count()
	{		
	}


	public bool is_all_unlocked()
	{
		for(int i = 0; i < skins.Length; i++)
		{
			if(!skins[i].unlocked) return false;
		}

		return true;
	}

	#region Show State
	public void Show_Video()
	{		
		gift_video.SetActive(true);
		gift_skin.SetActive(false);
		gift_crystall.SetActive(false);
		oval_sprite.SetActive(true);
		col.enabled = true;
	}
	public void Show_Skin()
	{	
		gift_video.SetActive(false);
		gift_skin.SetActive(true);
		gift_crystall.SetActive(false);
		oval_sprite.SetActive(true);
		col.enabled = true;
	}
	/// <summary>
	/// Activate_Gift or Dectivate_Gift sets the collider and the free/timer labels, so a gift on
	/// cooldown is shown but cannot be tapped.
	/// </summary>
	public void Show_Crystall(bool active)
	{
		if(active)
		{
			Activate_Gift();
		}
		else
		{		
			Dectivate_Gift();
		}
		gift_video.SetActive(false);
		gift_skin.SetActive(false);
		gift_crystall.SetActive(true);
		oval_sprite.SetActive(true);
	}
	public void Empty()
	{
		gift_video.SetActive(false);
		gift_skin.SetActive(false);
		gift_crystall.SetActive(false);
		oval_sprite.SetActive(false);
		col.enabled = false;
	}
	#endregion

	void Show_Advertisement()
	{
		if(Together.TGSDK.CouldShowAd("YOUR_TGSDK_AD_SCENE_ID"))
		{
			Together.TGSDK.ShowAd("YOUR_TGSDK_AD_SCENE_ID");
		}
		else
		{
			MENU.active = true;
		}

		// Both callbacks are reassigned on every call and replace those of the previous ad.
		Together.TGSDK.AdRewardSuccessCallback = delegate(String ret) 
														{
												    		Empty();
															StartCoroutine(crystall_after_video());
															g_manager.Update_Crystall(100);
														};
		Together.TGSDK.AdRewardFailedCallback = delegate(String ret) 
														{
												    		MENU.active = true;
														};
	}

	/// <summary>
	/// Uses the same reward popup animation as Blow_Gift and keeps input blocked for about 3.2 s.
	/// </summary>
	IEnumerator crystall_after_video()
	{		
		MENU.active = false;
		crystall_video_anim.gameObject.SetActive(true);					
		crystall_video_anim.Play("video_gift_anim");

		crys_text.text = "+100";

		yield return new WaitForSeconds(0.2f);
		Audio_Manager.Multiple_Audio(1, 10, 0.08f, 0.15f, 0.4f, 1.0f);

		yield return new WaitForSeconds(3.0f);				
		crystall_video_anim.gameObject.SetActive(false);
		MENU.active = true;
	}

	void Activate_Gift()
	{
		col.enabled = true;
		crystall_gift_anim.Play("gift_crystall_anim");
		free_text.SetActive(true);
		timer_text.gameObject.SetActive(false);
	}

	void Dectivate_Gift()
	{
		col.enabled = false;
		crystall_gift_anim.Play("gift_crystall_inactive");
		free_text.SetActive(false);
		timer_text.gameObject.SetActive(true);
	}

	public IEnumerator Blow_Gift()
	{
		MENU.active = false;

		crystall_gift_anim.Play("gift_crystall_blow");

		yield return new WaitForSeconds(0.2f);
		Audio_Manager.Play(2);

		yield return new WaitForSeconds(3.3f);
		int crist = 0;
		int count = PlayerPrefs.GetInt("gift_count");
		// The payout shrinks as gift_count grows: 35, 25, 20, 15, then 10. The count read here is
		// the value before this claim.
		switch(count)
		{
			case 0: crist = 35;break;
			case 1: crist = 25;break;
			case 2: crist = 20;break;
			case 3: crist = 15;break;
			default: crist = 10;break;
		}
		crys_text.text = "+" + crist.ToString();

        g_manager.Update_Crystall(crist);
		blow_particle.Play();
		Empty();

		crystall_video_anim.gameObject.SetActive(true);					
		crystall_video_anim.Play("video_gift_anim");

		yield return new WaitForSeconds(0.2f);
		Audio_Manager.Multiple_Audio(1, 10, 0.08f, 0.15f, 0.4f, 1.0f);

		yield return new WaitForSeconds(3.0f);				
		crystall_video_anim.gameObject.SetActive(false);
		

		// The count and claim time are saved only after the animations, so the next wait is
		// measured from the end of this claim.
		count++;
		PlayerPrefs.SetInt("gift_count", count);
		PlayerPrefs.SetString("gift_last_time", System.DateTime.Now.ToBinary().ToString());
		
		

		MENU.active = true;	
	}

	#region Work with timer

	/// <summary>
	/// Stopping by name before starting means only one Count_Timer chain ticks at a time.
	/// </summary>
	public void Init_Timer(int _h, int _m, int _s)
	{
		hour = _h;
		minute = _m;
		second = _s;

		break_timer = false;

		StopCoroutine("Count_Timer");
		StartCoroutine("Count_Timer");
	}		
	public void Stop_Timer()
	{
		Debug.Log("stop_timing");
		StopCoroutine("Count_Timer");		
	}

	/// <summary>
	/// Each run ticks once and then starts a fresh copy of itself by name, so
	/// StopCoroutine("Count_Timer") can end the chain.
	/// </summary>
	IEnumerator Count_Timer()
	{
		second -= 1;	
		Update_Timer(ref hour, ref minute, ref second); 
		yield return new WaitForSeconds(1.0f);

		if(!break_timer)
		{
			StartCoroutine("Count_Timer");
		}

		Debug.Log("timing");
	}

	/// <summary>
	/// Borrows when a field goes negative: 01:00 ticks to s = −1, which becomes 00:59. If hours go
	/// negative, all fields clamp to zero. Hours are tracked but never displayed.
	/// </summary>
	void Update_Timer(ref int h, ref int m, ref int s)
	{
		if(s < 0)
		{
			 s = 59;
			 m -= 1;
		}

		if(m < 0)
		{
			 m = 59;
			 h -= 1;
		}

		if(h < 0)
		{
			 h = 0;
			 m = 0;
			 s = 0;
		}

		string hour_zero = string.Empty;
		string minute_zero = string.Empty;
		string second_zero = string.Empty;

		if(h < 10)
		{
			hour_zero = "0";
		}

		if(m < 10)
		{
			minute_zero = "0";
		}

		if(s < 10)
		{
			second_zero = "0";
		}

		timer_text.text = minute_zero + m + ":" + second_zero + s;

		// At 00:00 the crystal gift becomes claimable again, but only while current_gift is 1.
		// break_timer stops the chain from rescheduling.
		if(m <= 0 && s <= 0)
		{
			if(current_gift == 1)
			{
				Show_Crystall(true);
			}

			break_timer = true;
			Stop_Timer();
		}
	}

	#endregion
}
