/*
 * Plays the bomb's animation and sound, keeps the blast trigger on for 0.45 s, and destroys the
 * bomb after 0.6 s.
 */
using UnityEngine;
using System.Collections;

public class bomb_effect : MonoBehaviour 
{
	void Start () 
	{
		transform.parent.GetComponent<Animation>().Play();
		GetComponent<AudioSource>().Play();
		StartCoroutine( Disable() );
		Destroy( transform.parent.gameObject, 0.6f );
	}

	void OnTriggerEnter( Collider col )
	{
		col.enabled = false;
		Transform pr = col.transform.parent;
		// Each hit collider must sit under a Rigidbody object whose parent holds an Obstacle.
		Obstacle ob = pr.parent.GetComponent<Obstacle>();
		Rigidbody rig = pr.GetComponent<Rigidbody>();
		rig.useGravity = true;
		rig.isKinematic = false;
		ob.Desaturate();
		ob._Destroy( 5f );
	}

	IEnumerator Disable()
	{
		yield return new WaitForSeconds(0.45f);
		GetComponent<Collider>().enabled = false;
	}


}
