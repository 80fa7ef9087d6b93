/*
 * Animates the material's _Color with iTween value tweens and can also shake the mesh. Set_Color
 * and Shake start each tween from the current color. iTween then calls color_update or ColorTo by
 * name on every step, so renaming either method breaks the tween.
 */
using UnityEngine;

public class platform : MonoBehaviour
{
	[SerializeField]
	private Renderer mesh_rend;

	// Use this for initialization
	void Start()
	{
	
	}

	public void Set_Color(Color c, float t)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", mesh_rend.material.GetColor ("_Color"), 
		                                       "to", c,"time", t, "onupdate", "color_update"));
	}

	void color_update(Color color)
	{
		mesh_rend.material.SetColor ("_Color", color);
	}
	
	public Color Get_Color()
	{
		return mesh_rend.material.GetColor ("_Color");
	}

	public void Shake(bool anim_color,bool shake, Color c, float f =0) 
	{
		if (shake) 
		{
			// The shake moves along x and z only. With the default f of 0 the mesh does not move.
			iTween.ShakePosition(mesh_rend.gameObject, iTween.Hash("amount", new Vector3(f,0,f), "time", 1f));
		}
		if (anim_color) {

			iTween.ValueTo(gameObject, iTween.Hash("from", Get_Color(), "to", c, "time", 1f, "onupdate", "ColorTo"));
		}

	}

	void ColorTo(Color color)
	{
		mesh_rend.material.SetColor ("_Color", color);
	}
}
