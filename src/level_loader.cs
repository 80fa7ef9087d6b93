/*
 * Loads the scene at build index 1 as soon as it starts.
 */
using UnityEngine;

public class level_loader : MonoBehaviour 
{
	void Start () 
	{
		Application.LoadLevel(1);
	}
}
