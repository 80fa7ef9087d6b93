/*
 * INIT_SERVICES yields two 3-second waits, about 6 s in all, and then completes.
 */
using UnityEngine;
using System.Collections;

public class Uni_Service : MonoBehaviour 
{
	void Start () 
	{

	}

	
	public IEnumerator INIT_SERVICES()
	{
		yield return new WaitForSeconds( 3f );

		yield return new WaitForSeconds( 3f );
	}

	public void Report_Score( long score )
	{
	}
}
