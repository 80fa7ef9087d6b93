/*
 * Start_Destroy plays the animation. A collider entering the trigger is disabled, its parent body
 * falls under gravity, and its grandparent Obstacle is desaturated and given _Destroy(5f).
 */
using UnityEngine;
using System.Collections;

public class Destroyer : MonoBehaviour 
{

	public void Start_Destroy()
	{
		GetComponent<Animation>().Play();
	}
	
	void OnTriggerEnter(Collider col)
	{
		col.enabled = false;
		
		Transform g = col.transform.parent;
		Obstacle o = g.parent.GetComponent<Obstacle>();
		
		Rigidbody rb = g.GetComponent<Rigidbody>();
		
		rb.useGravity = true;
		rb.isKinematic = false;
		
		o.Desaturate();
		o._Destroy(5f);
		
	}
	
	IEnumerator reset(float t)
	{
		yield return new WaitForSeconds(t);
	}
	
}
