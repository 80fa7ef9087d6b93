/*
 * Sets the particle renderer's sorting layer and order once, and restarts the particles on start
 * and on each enable.
 */
using UnityEngine;

public class Particle_order : MonoBehaviour 
{
	public string _name;
	public int order;

	void Start () 
	{
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = _name;
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = order;
		GetComponent<ParticleSystem>().Play();
	}

	void OnEnable()
	{
		GetComponent<ParticleSystem>().Play();
	}
}
