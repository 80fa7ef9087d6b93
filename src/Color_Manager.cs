/*
 * Recolors the scene to one of five fixed palettes, each a Color array indexed by the slot list
 * below. Set_Combination picks the palette, stores its platform colors in static fields, and
 * recolors the player, every platform and the obstacle material. It also tweens the five back
 * sprites and the middle camera's background over t seconds. The camera color is animated through
 * iTween.ValueTo, which feeds each interpolated value back into color_update.
 */
using UnityEngine;

public class Color_Manager : MonoBehaviour 
{
	//0 - Background
	//1 - Element / Middle background
	//2 - Bottom/Back
	//3 - Player_particles
	//4 - Platforms
	//5 - Pltafrom Particles
	//6 - Obstacles
	
	public Color[] combination_0_menu;
	
	public Color[] combination_1;
	public Color[] combination_2;
	public Color[] combination_3;
	public Color[] combination_4;
	public Color[] combination_5;
	public Color[] combination_6;
	
	/// <summary>
	/// These are filled from slot 5 (down) and slot 4 (up) of the chosen palette. This file only
	/// stores them and never reads them back.
	/// </summary>
	public static Color down_platform_color;
	public static Color up_platform_color;
	
	public Player player;
	public platform[] platforms;
	public SpriteRenderer[] backs;
	public Camera middle;
	public Material obstacle_mat;

	void Start ()
	{

	}

	/// <summary>
	/// index 0 to 4 selects the palette, and any other value leaves everything unchanged. t is the
	/// transition time passed to every tween and to Player/platform Set_Color. Each palette needs
	/// at least seven entries, and backs needs at least five.
	/// </summary>
	public void Set_Combination(int index, float t)
	{
		switch (index)
		{
			case 0: //Menu + first setting
				// The down color takes slot 5 while the platforms themselves are recolored with
				// slot 4, the same color stored as up.
				down_platform_color = combination_0_menu[5];
				up_platform_color = combination_0_menu[4];
				
				player.Set_Color(combination_0_menu[3], t);
				
				for(int i = 0; i < platforms.Length; i++)
				{
					platforms[i].Set_Color(combination_0_menu[4], t);
				}

				// The material color is set instantly, not tweened, so every renderer sharing
				// obstacle_mat jumps to the new color at once.
				obstacle_mat.SetColor("_Color", combination_0_menu[6]);
				
				// A camera background is not a GameObject color that ColorTo can animate. Instead,
				// ValueTo interpolates from the camera's current color to slot 1, and iTween calls
				// color_update by name on each update.
				iTween.ValueTo(gameObject, iTween.Hash("from", middle.backgroundColor, "to", combination_0_menu[1], "time", t, "onupdate", "color_update"));
				// backs 0 and 1 take slot 0, and backs 2 to 4 take slot 2.
				iTween.ColorTo(backs[0].gameObject, combination_0_menu[0], t);
				iTween.ColorTo(backs[1].gameObject, combination_0_menu[0], t);
				
				iTween.ColorTo(backs[2].gameObject, combination_0_menu[2], t);
				iTween.ColorTo(backs[3].gameObject, combination_0_menu[2], t);
				iTween.ColorTo(backs[4].gameObject, combination_0_menu[2], t);
				
				break;
			case 1: 
				// Cases 1 to 4 repeat case 0 step by step with their own arrays, so a change to
				// one branch must be copied to the others.
				down_platform_color = combination_1[5];
				up_platform_color = combination_1[4];
				
				player.Set_Color(combination_1[3], t);
			
				for(int i = 0; i < platforms.Length; i++)
				{
					platforms[i].Set_Color(combination_1[4], t);
				}

				obstacle_mat.SetColor("_Color", combination_1[6]);
				
				iTween.ValueTo(gameObject, iTween.Hash("from", middle.backgroundColor, "to", combination_1[1], "time", t, "onupdate", "color_update"));
				iTween.ColorTo(backs[0].gameObject, combination_1[0], t);
				iTween.ColorTo(backs[1].gameObject, combination_1[0], t);

				iTween.ColorTo(backs[2].gameObject, combination_1[2], t);
				iTween.ColorTo(backs[3].gameObject, combination_1[2], t);
				iTween.ColorTo(backs[4].gameObject, combination_1[2], t);
				
				break;
			case 2: 
				down_platform_color = combination_2[5];
				up_platform_color = combination_2[4];
				
				player.Set_Color(combination_2[3], t);
				
				for(int i = 0; i < platforms.Length; i++)
				{
					platforms[i].Set_Color(combination_2[4], t);
				}

				obstacle_mat.SetColor("_Color", combination_2[6]);
				
				iTween.ValueTo(gameObject, iTween.Hash("from", middle.backgroundColor, "to", combination_2[1], "time", t, "onupdate", "color_update"));
				iTween.ColorTo(backs[0].gameObject, combination_2[0], t);
				iTween.ColorTo(backs[1].gameObject, combination_2[0], t);
				
				iTween.ColorTo(backs[2].gameObject, combination_2[2], t);
				iTween.ColorTo(backs[3].gameObject, combination_2[2], t);
				iTween.ColorTo(backs[4].gameObject, combination_2[2], t);
				
				break;
			case 3: 
				down_platform_color = combination_3[5];
				up_platform_color = combination_3[4];
				
				player.Set_Color(combination_3[3], t);
				
				for(int i = 0; i < platforms.Length; i++)
				{
					platforms[i].Set_Color(combination_3[4], t);
				}

				obstacle_mat.SetColor("_Color", combination_3[6]);
				
				iTween.ValueTo(gameObject, iTween.Hash("from", middle.backgroundColor, "to", combination_3[1], "time", t, "onupdate", "color_update"));
				iTween.ColorTo(backs[0].gameObject, combination_3[0], t);
				iTween.ColorTo(backs[1].gameObject, combination_3[0], t);
				
				iTween.ColorTo(backs[2].gameObject, combination_3[2], t);
				iTween.ColorTo(backs[3].gameObject, combination_3[2], t);
				iTween.ColorTo(backs[4].gameObject, combination_3[2], t);
				
				break;	
			case 4: 
				down_platform_color = combination_4[5];
				up_platform_color = combination_4[4];
				
				player.Set_Color(combination_4[3], t);
				
				for(int i = 0; i < platforms.Length; i++)
				{
					platforms[i].Set_Color(combination_4[4], t);
				}
				
				obstacle_mat.SetColor("_Color", combination_4[6]);
				
				iTween.ValueTo(gameObject, iTween.Hash("from", middle.backgroundColor, "to", combination_4[1], "time", t, "onupdate", "color_update"));
				iTween.ColorTo(backs[0].gameObject, combination_4[0], t);
				iTween.ColorTo(backs[1].gameObject, combination_4[0], t);
				
				iTween.ColorTo(backs[2].gameObject, combination_4[2], t);
				iTween.ColorTo(backs[3].gameObject, combination_4[2], t);
				iTween.ColorTo(backs[4].gameObject, combination_4[2], t);
				
				break;
		}
		
	}

	/// <summary>
	/// This is found by its name string from the ValueTo "onupdate" entry, so renaming it stops the
	/// camera color from updating.
	/// </summary>
	void color_update(Color c)
	{
		middle.backgroundColor = c;
	}

}
