/*
 * Stretches this object's sprite at start to fill the main camera's view. The visible world height
 * is twice the orthographic size, and the visible width follows from the screen's aspect ratio.
 */
using UnityEngine;

public class sprite_rescale : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		ResizeSpriteToScreen (gameObject, Camera.main, 1,1);
	}

	private void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight)
	{
		SpriteRenderer sprite = theSprite.GetComponent<SpriteRenderer>();

		theSprite.transform.localScale = new Vector3(1f, 1f, 1f);

		float width = sprite.sprite.bounds.size.x;
		float height = sprite.sprite.bounds.size.y;

		float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
		// For example, an orthographic size of 5 on a 1080 by 1920 portrait screen gives a height
		// of 10 and a width of 10 / 1920 * 1080 = 5.625 world units.
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		if(fitToScreenWidth !=0)
		{
			// The divisor spreads the width across that many sprites, and 1 fills the whole width.
			// Assigning a Vector2 sets the z scale to zero.
			Vector2 sc= new Vector2(worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y);
			theSprite.transform.localScale =sc;
		}

		if(fitToScreenHeight !=0)
		{
			Vector2 sc = new Vector2(theSprite.transform.localScale.x, worldScreenHeight / height /fitToScreenHeight);
			theSprite.transform.localScale=sc;
		}
	}
}
