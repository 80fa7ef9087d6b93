/*
 * A component whose Start and Update bodies are empty, adding no behaviour.
 */
using UnityEngine;

public class crystall : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
