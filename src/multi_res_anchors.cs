/*
 * Moves four scene transforms once at start to fixed local positions chosen by the screen's
 * height-to-width ratio. Start computes and logs the ratio, then takes the one range that holds
 * it, and that range writes hard-coded positions. All bounds except 1.59 are strict, so a ratio of
 * exactly 1.4, 1.65 or 1.7, one between 1.55 and 1.59, or one outside 1.25 to 1.8 matches no
 * branch and leaves every transform as placed in the scene.
 */
using UnityEngine;

public class multi_res_anchors : MonoBehaviour
{

	public Transform left_p_1;
	public Transform right_p_1;
	public Transform right_p_2;
	public Transform in_game_crystall;

	// Use this for initialization
	void Start()
	{
		// Portrait devices give values above one, for example 1920 / 1080 = 1.777, which lands in
		// the 1.7 to 1.8 branch.
		float screen_ratio = (float)Screen.height / Screen.width;
		Debug.Log (screen_ratio);

		if(screen_ratio > 1.25f && screen_ratio < 1.4f)
		{
			left_p_1.localPosition =  new Vector3 (-4.24f, 3.85f, -2.8f);
			right_p_1.localPosition = new Vector3 (-0.41f, 5.2f,  -10.11f);
			right_p_2.localPosition = new Vector3 (-1.94f, 9.73f, -8.58f);
			in_game_crystall.localPosition = new Vector3 (-10.14f, 9.4f, 15.61f);
		}
		else if(screen_ratio > 1.4f && screen_ratio < 1.55f)
		{
			left_p_1.localPosition =  new Vector3 (-3.96f,	3.85f, -3.08f);
			right_p_1.localPosition = new Vector3 (-0.7f, 	5.2f,  -9.82f);
			right_p_2.localPosition = new Vector3 (-1.989f, 9.73f, -8.531f);
			in_game_crystall.localPosition = new Vector3 (-9.29f, 9.4f, 15.61f);
		}
		else if(screen_ratio > 1.65f && screen_ratio < 1.7f)
		{
			// This range sets only three transforms and leaves in_game_crystall untouched.
			left_p_1.localPosition =  new Vector3 (-3.59f,	3.85f, -3.45f);
			right_p_1.localPosition = new Vector3 (-1.07f, 	5.2f,  -9.45f);
			right_p_2.localPosition = new Vector3 (-2.45f, 9.73f, -8.07f);
		}
		else if(screen_ratio > 1.7f && screen_ratio < 1.8f)
		{
			left_p_1.localPosition =  new Vector3 (-3.59f,	3.85f, -3.45f);
			right_p_1.localPosition = new Vector3 (-1.07f, 	5.2f,  -9.45f);
			right_p_2.localPosition = new Vector3 (-2.2f, 9.73f, -8.32f);
			in_game_crystall.localPosition = new Vector3 (-8.24f, 9.4f, 15.61f);
		}
		else if(screen_ratio >= 1.59f && screen_ratio < 1.65f)
		{
			// This branch is tested last, but its range overlaps none of the others, so the test
			// order does not change which branch runs. For example, 1600 / 1000 = 1.6 reaches it.
			left_p_1.localPosition =  new Vector3 (-3.80f,	3.85f, -3.24f);
			right_p_1.localPosition = new Vector3 (-0.84f, 	5.2f
			                                       ,  -9.68f);
			right_p_2.localPosition = new Vector3 (-2.083f, 9.73f, -8.437f);
			in_game_crystall.localPosition = new Vector3 (-8.95f, 9.4f, 15.61f);
		}
	}
}
