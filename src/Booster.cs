/*
 * A pickup that either expires or is taken. Start launches the Destroy coroutine, which after time
 * seconds hides the pickup and removes it. Touching a collider on layer 9 calls Take instead,
 * which plays the pickup effects, applies the effect chosen by b_type and cancels that coroutine,
 * so the two removal paths don't both run.
 */
using UnityEngine;
using System.Collections;

public class Booster : MonoBehaviour 
{
	public ParticleSystem psys;
	public Boost_Type b_type;
	public GameObject spawn;
	public Animation anim_container, anim_aura;
	public float time;
	public AudioSource a_source;

	void Start () 
	{
		StartCoroutine("Destroy");
	}

	void OnTriggerEnter( Collider col )
	{
		if( col.gameObject.layer == 9 ) Take();
	}

	public void Take()
	{
		psys.Play();
		a_source.Play();
		// Crystal pickups hide children 0 and 1 in their own case below; every other type hides
		// children 0 and 2 here.
		if( b_type != Boost_Type.crystall ) 
		{
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(false);
		}
		switch( b_type )
		{
			case Boost_Type.bomb: 
				GameObject bomb = Instantiate( spawn, transform.position, Quaternion.identity ) as GameObject;
				bomb.transform.SetParent( GameObject.Find("_Boosters").transform );
				break;
			case Boost_Type.god: 
				Player p = GameObject.Find("_PLAYER").GetComponent<Player>();
				p._Set_Gode_Mode( time );
				break;
			case Boost_Type.wall: 
				GameObject wall = Instantiate( spawn );
				wall.transform.SetParent( GameObject.Find("_Boosters").transform );
				Destroy( wall, time + 1 );
				break;
			case Boost_Type.crystall: 
				Player p2 = GameObject.Find("_PLAYER").GetComponent<Player>();
				p2.g_manager.Update_In_Game_Crystall();
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).gameObject.SetActive(false);
				break;
		}
		GetComponent<Collider>().enabled = false;
		// Stopping by name works only because Start launched the coroutine by the same string.
		StopCoroutine("Destroy");
		Destroy( this.gameObject, 0.5f );
	}

	IEnumerator Destroy()
	{
		yield return new WaitForSeconds(time);
		if(b_type != Boost_Type.crystall) 
		{
			anim_aura.Play("booster_aura_anim");
			anim_container.Play("booster_hide");
		}
		GetComponent<Collider>().enabled = false;
		Destroy( this.gameObject, 1 );
	}
}
