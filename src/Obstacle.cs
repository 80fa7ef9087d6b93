using UnityEngine;

public class Obstacle : MonoBehaviour 
{
	public Color _color;
	public int width, lenght;
	public bool half_mode;
	private System.Collections.Generic.List<Material> mat;

	void Start () 
	{
		mat = new System.Collections.Generic.List<Material>();
		foreach( Transform tr in  this.transform )
		{
			// Each direct child must have a first child with a Renderer; .material gives each its
			// own instance.
			mat.Add( tr.GetChild(0).GetComponent<Renderer>().material );
		}
	}

	public void _Destroy( float t )
	{
		Destroy( this.gameObject, t );
	}

	public void Desaturate()
	{
		// Tweens every collected material from the first one's colour to mid-grey over 0.7 s.
		iTween.ValueTo( this.gameObject, iTween.Hash("from", mat[0].GetColor("_Color"), "to", new Color( 0.5f, 0.5f, 0.5f, 1f ), "time", 0.7f, "onupdate", "desatur" ) );
	}

	void desatur( Color c )
	{
		foreach( Material m in mat ) m.SetColor("_Color", c);

	}
}
