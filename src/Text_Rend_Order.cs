/*
 * Applies the chosen sorting layer and order to the TextMesh's renderer on start, in the editor as
 * well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Text_Rend_Order : MonoBehaviour 
{
	public string layer;
	public int order;

	// Use this for initialization
	void Start () 
	{
		GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerName = layer;
		GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = order;
	}
}
