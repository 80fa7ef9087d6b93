/*
 * A shop entry for one player skin. Start restores its saved unlock flag, equips it when it
 * matches the saved current skin, and wires its button to Select. Select equips an unlocked skin,
 * buys a locked one when the crystal count covers the price, or else flashes the price text red.
 * UNLOCK records the purchase in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Skin_Item : MonoBehaviour
{
	public bool unlocked;
	public GameObject skin_rend, box_container;
	public GameObject prefab;
	public string _name;
	public int price;
	public GameObject[] additional_things;

	AudioSource a_source;

	MENU _menu;
	TextMesh tm;

	void Start () 
 	{
		if( PlayerPrefs.GetInt(_name) == 1 ) UNLOCK();
		else skin_rend.SetActive(false);

		if( Player.current_skin == _name ) select_inital_skin();

		// Entries named ska and skb get no click handler and no AudioSource, and UNLOCK always
		// hides their extra objects.
		if( _name != "ska" && _name != "skb" )
		{
			a_source = GetComponent<AudioSource>();
			Button b = gameObject.GetComponent<Button>();
			b.onClick.AddListener( delegate { Select( ); } );
		}
		_menu = GameObject.Find("__MENU").GetComponent<MENU>();
	}

	void select_inital_skin()
	{
		GameObject go = Instantiate( prefab );
		Player p = GameObject.Find("_PLAYER").GetComponent<Player>();
		p.Set_Char( go );
	}

	public void UNLOCK( bool hide_additional = false )   
	{
		unlocked = true;
		box_container.SetActive(false);
		skin_rend.SetActive(true);
		PlayerPrefs.SetInt( _name, 1 );

		if( _name == "ska" || _name == "skb" ) hide_additional = true;

		if(hide_additional) 
		{
			for( int i = 0; i < additional_things.Length; i++ ) additional_things[i].SetActive(false);
		}
	}

	public void Select( bool hide_skins = true )
	{
		if( unlocked ) 
		{
			if( Player.current_skin != _name)
			{
				GameObject go = Instantiate( prefab );
				Player p = GameObject.Find("_PLAYER").GetComponent<Player>();
				p.Set_Char( go );
				Player.current_skin = _name;
				PlayerPrefs.SetString( "current_skin", _name);
				// The incoming hide_skins value is overwritten: the skin panel closes only when
				// MENU.menu_state is 0.
				if(MENU.menu_state == 0) hide_skins = true; else hide_skins = false;
				if(hide_skins) _menu._Hide_Skins();
			}
		}
		else if( price <= Game_Manager.crystall ) 
		{
			UNLOCK();
			// Unlocking first lets this call take the equip branch; the price is charged after the
			// swap.
			Select(false);
			_menu.g_manager.Update_Crystall(-1 * price);
		}
		else if( price > Game_Manager.crystall ) StartCoroutine( No_Money() );

		if(a_source != null) a_source.Play();
	}

	public IEnumerator No_Money()
	{
		// color_update writes to tm, which is assigned here before the first tween starts.
		tm = _menu.skins_items[2].GetChild(0).GetComponent<TextMesh>();
		Color init_color = Color.white;
		// Four 0.3 s tweens flash white to red to white, twice, about 1.2 s in all.
		iTween.ValueTo( this.gameObject, iTween.Hash("from", init_color, "to", Color.red, "time", 0.3f, "onupdate", "color_update") );
		yield return new WaitForSeconds(0.3f);
		iTween.ValueTo( this.gameObject, iTween.Hash("from", Color.red, "to", init_color, "time", 0.3f, "onupdate", "color_update") );
		yield return new WaitForSeconds(0.3f);
		iTween.ValueTo( this.gameObject, iTween.Hash("from", init_color, "to", Color.red, "time", 0.3f, "onupdate", "color_update") );
		yield return new WaitForSeconds(0.3f);
		iTween.ValueTo( this.gameObject, iTween.Hash("from", Color.red, "to", init_color, "time", 0.3f, "onupdate", "color_update") );
	}


	void color_update( Color col )
	{
		tm.color = col;
	}
}
