/*
 * Applies the chosen sorting layer and order to the MeshRenderer on start, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Mesh_Rend_Order : MonoBehaviour 
{
	public string layer;
	public int order;

	void Start () 
	{
		
		GetComponent<MeshRenderer>().sortingLayerName = layer;
		GetComponent<MeshRenderer>().sortingOrder = order;
	}
}
