/*
 * Runs the menu layer: a splash, ad SDK startup, tap and Escape handling, and the animated moves
 * between the main menu, the skins screen and the game-over screen. Update raycasts each mouse
 * press and release against the UI layer. When both hit the same collider, it dispatches on that
 * object's name to start game actions, open pages, unlock skins or call Gift_Manager. Screen
 * changes are coroutines that move objects with iTween. Each one clears the static active flag at
 * its start and sets it again when done, so taps and Escape are ignored mid-transition.
 * menu_state, is_skins_active and skin_mode record which screen is showing, so Escape and closing
 * the skins screen return to the right place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Together;

public class MENU : MonoBehaviour 
{
	public Game_Manager g_manager;
	public Gift_Manager gift;
	public Uni_Service _service;

	public Transform _camera_tr;
	public GameObject player;

	public Animation fade;
	public Animation splash;    

	#region Main menu
    [Space(20)]
	public GameObject main_menu;
	/// <summary>
	/// The show and hide coroutines index entries 0 to 5, so the array must hold at least six
	/// items.
	/// </summary>
	public Transform[] main_menu_items;
	#endregion

	#region SKINS
	public GameObject skins;
	/// <summary>
	/// Entries 0 to 2 are moved by Show_SKINS and Hide_SKINS.
	/// </summary>
	public Transform[] skins_items;
	#endregion

	#region Game_over
	public GameObject game_over;
	/// <summary>
	/// Entries 0 to 5 are used by the game-over coroutines.
	/// </summary>
	public Transform[] game_over_items;
	#endregion

	#region COMMON
    [Space(20)] 
	public Transform header;
	/// <summary>
	/// 0 while the main menu is shown and 1 on game over. Read by the Escape handling.
	/// </summary>
	public static int menu_state;
	public Transform skins_left_point;
	public Transform skins_right_point;
	public GameObject noads_popup;
	public Transform crystall_point;
	#endregion

    RaycastHit hit;
    LayerMask lm_ui;
    /// <summary>
    /// Static so Gift_Manager can also block menu input during its gift animations.
    /// </summary>
    public static bool active = false;

	public static bool is_skins_active = false;

    Collider current_btn_col;
    /// <summary>
    /// 1 when the skins screen was opened from the main menu and 2 when opened from game over.
    /// While it is still 0, closing the skins screen shows neither screen.
    /// </summary>
    int skin_mode;
    /// <summary>
    /// Starts false, and Start calls Sound once, so audio begins unpaused.
    /// </summary>
    bool sound;
    public SpriteRenderer sound_rend;
	public Sprite sound_on;
	public Sprite sound_off;

	public SpriteRenderer twit_share_rend;
	public Sprite twit_icon;
	public Sprite share_icon;
	
	public Skin_Item sk_arm;
	public Skin_Item sk_ketch;

	void Start()
	{
	 	// Mask for layer 5, the built-in UI layer, so button raycasts ignore every other layer.
	 	lm_ui = 1 << 5; 
	 	active = false;
	 	StartCoroutine(Splash()); 
		Sound();
	}

 	IEnumerator Splash()
 	{
 		// Input stays disabled until the splash has played, and the skins root is hidden only
 		// after that.
 		yield return new WaitForSeconds(4);
 		splash.Play();
 		yield return new WaitForSeconds(0.5f);
 		active = true;
 		skins.SetActive(false);
 		StartCoroutine(INIT_SERVICES());
 	}

 	/// <summary>
 	/// The SDK is initialized one second after the splash, and the first ad is preloaded three
 	/// seconds later. The close callback requests a new ad each time one closes.
 	/// </summary>
 	public IEnumerator INIT_SERVICES()
 	{	
 		yield return new WaitForSeconds(1);

 		Together.TGSDK.Initialize("YOUR_TGSDK_APP_ID");

 		yield return new WaitForSeconds(3);

 		TGSDK.PreloadAd();
 		TGSDK.AdCloseCallback = delegate(string ret)
 											{
 												TGSDK.PreloadAd();
 											};
 	}

    void Update() 
    {    	   	
       	// The mouse position in world space is the ray origin, and the ray runs along the camera's
       	// forward direction for up to 100 units.
       	Vector3 click_vec = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if(active && Input.GetMouseButtonDown(0))
        {
            if(Physics.Raycast(click_vec, _camera_tr.forward, out hit, 100, lm_ui))
          	{			     		
                // Remembered so the release acts only if it lands on the same collider. Moving off
                // the button before releasing cancels the tap.
                current_btn_col = hit.collider;
               
                if(current_btn_col.CompareTag("oval_button"))
                {
                    // Press feedback enlarges the child named "circle" by 0.06 and lowers its
                    // alpha by 0.2. The release block undoes exactly these amounts.
                    current_btn_col.transform.FindChild("circle").localScale += new Vector3(0.06f, 0.06f, 0);
                    SpriteRenderer click_sprite = current_btn_col.transform.FindChild("circle").GetComponent<SpriteRenderer>();
                    click_sprite.color -= new Color(0, 0, 0, 0.2f);
                }
                else if(current_btn_col.CompareTag("rect_button"))
                {
                }                

                Audio_Manager.Play(0);           
            }      
        }

        if(active && Input.GetMouseButtonUp(0))
        {   
            if(Physics.Raycast(click_vec, _camera_tr.forward, out hit, 100, lm_ui) && current_btn_col == hit.collider)
            {                	
                // Actions are chosen by GameObject name. Show_Main_Menu and Show_Game_Over rename
                // main_menu_items[2] between "twitter" and "share", so the same button acts
                // differently on each screen.
                switch(current_btn_col.name)                                                    	   
                {  
                    #region Main Buttons
                    case "play":
						// Speed 4 with offset 10 pushes the items far off screen. Hide_Main_Menu
						// re-enables input after half of speed, so taps work again about 2.1 s
						// after this press.
						StartCoroutine(Hide_Main_Menu(0.1f, 4, true, 10));	
                        StartCoroutine(g_manager.Start_Game(0.1f));
                        break;
                    case "replay":
						// Speed 0 gives the hide tweens of both panels zero duration, and the
						// restart begins 0.5 s later.
						StartCoroutine(Hide_Game_Over(0.18f, 0, true, 10, true));
						StartCoroutine(Hide_Main_Menu(0.18f, 0, true, 10));
                        StartCoroutine(g_manager.Restart_Game(0.5f));
                        break;
                    case "rate us":
						Application.OpenURL("https://www.taptap.com/app/41113");						
                        break;
                    case "skins_a":
                        // Recorded so closing the skins screen returns to the main menu. skins_b
                        // records 2 to return to game over.
                        skin_mode = 1;
						StartCoroutine(Hide_Main_Menu(0.08f, 1, false));
                        StartCoroutine(Show_SKINS(0.08f, 1));
                        break;
                    case "skins_b":
                        skin_mode = 2;
						StartCoroutine(Hide_Game_Over(0.08f, 1, false));
                        StartCoroutine(Show_SKINS(0.08f, 1));
                        break;
                    case "achiv":
                        break;
                    case "leader":
                        break;
                    case "sound":
                        Sound();
                        break;
                    case "twitter":
                        Application.OpenURL("twitter://user?user_id=1000000001");
                        break;                    
                    case "share":
                        break;
                    case "fblike":
                        Application.OpenURL("fb://page/1000000002");      
                        break;
                    case "fb":
                        Application.OpenURL("twitter://user?user_id=1000000001");      
                        break;
					#endregion
					#region Skins
						case "skin_arm":
						{
							// A zero "ska" preference means the skin is still locked: an external
							// page opens and Unlock_A unlocks and selects the skin after a delay.
							// Otherwise the skin is selected at once. skin_appsolute does the same
							// with "skb" and Unlock_K.
							if(PlayerPrefs.GetInt("ska") == 0)
							{
                                Application.OpenURL("https://www.taptap.com/app/40441");
                                StartCoroutine(Unlock_A());
							}
							else
							{
								sk_arm.Select(true);
							}	

						}
						break;						
						case "skin_appsolute":
						{
							if(PlayerPrefs.GetInt("skb") == 0)
							{                              
                                Application.OpenURL("https://www.taptap.com/app/30099");
                                StartCoroutine(Unlock_K());

							}
							else
							{
								sk_ketch.Select(true);
							}			
						}					
						break;
					#endregion

					#region Gift
						case "gift":
						{
							gift.Select_Gift();
						}
						break;
						case "no ads":
						{
							noads_popup.SetActive(true);
						}						
						break;
						case "close_noads":
						{
							noads_popup.SetActive(false);
						}						
						break;
						case "buy":
						{							
						}
						break;
						case "restore":
						{
						}
						break;
					#endregion
                    case "home":
						StartCoroutine(Hide_Game_Over(0.08f, 1, false));
						StartCoroutine(Show_Main_Menu(0.08f, 0.8f));	
						
                        g_manager.Home();
                        break;
                    case "close_skins":
                        _Hide_Skins();
                        break;
                }
            }

            // Runs even when the release missed or hit another collider, so a pressed oval button
            // always gets its scale and alpha back.
            if(current_btn_col != null)
            {
                if(current_btn_col.CompareTag("oval_button"))
                {
                    current_btn_col.transform.FindChild("circle").localScale -= new Vector3(0.06f, 0.06f, 0);
                    SpriteRenderer click_sprite = current_btn_col.transform.FindChild("circle").GetComponent<SpriteRenderer>();
                    click_sprite.color += new Color(0, 0, 0, 0.2f);
                }
                else if(current_btn_col.CompareTag("rect_button"))
                {
                }                
            }

           // Cleared so a later release without a matching press does nothing.
           current_btn_col = null;
        }   

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while Game_Manager.ready is set or a transition is running.
            if(Game_Manager.ready || !active) return;

            // From the main menu Escape quits, and from game over it goes home like the "home"
            // button. With skins open it only closes them.
            if(!is_skins_active)
            {
                if(menu_state == 0)
                {
                    Application.Quit();
                }
                else if(menu_state == 1)
                {
                    StartCoroutine(Hide_Game_Over(0.08f, 1, false));
					StartCoroutine(Show_Main_Menu(0.08f, 0.8f));
					
					g_manager.Home();	
                }					
            }
            else
            {
                _Hide_Skins();
            }
        }        
    }

	IEnumerator Unlock_A()
	{
		// The skin unlocks one second after the page opens and is selected 0.3 s later.
		yield return new WaitForSeconds(1);
		sk_arm.UNLOCK(true);
		yield return new WaitForSeconds(0.3f);
		sk_arm.Select(true);
	}

	IEnumerator Unlock_K()
	{
		yield return new WaitForSeconds(1);
		sk_ketch.UNLOCK(true);
		yield return new WaitForSeconds(0.3f);
		sk_ketch.Select(true);
	}

    void Sound()
    {
        // Each call flips the flag, and AudioListener.pause silences all audio while sound is off.
        sound = !sound;
        if(sound)
        {
            sound_rend.sprite = sound_on;
            AudioListener.pause = false;   
        }
        else
        {
            sound_rend.sprite = sound_off;
            AudioListener.pause = true;        
        }
    }

	// it's function because clicking logic
	public void _Hide_Skins()
	{
		// Closes the skins screen and brings back the screen recorded in skin_mode.
		StartCoroutine(Hide_SKINS(0.08f, 0.8f));
		
		if(skin_mode == 1)
		{
			StartCoroutine(Show_Main_Menu(0.08f, 0.8f));	
		}
	
		if(skin_mode == 2)
		{
			StartCoroutine(Show_Game_Over(0.08f, 0.8f));	
		}		
	}

	/// <summary>
	/// The camera returns to y −1.7 and the header to 6.43, the same targets Show_Main_Menu and
	/// Hide_Game_Over use. The skins root is deactivated only after the tweens finish.
	/// </summary>
	public IEnumerator Hide_SKINS(float t_start, float speed)
	{
		active = false;
        yield return new WaitForSeconds(t_start);
        iTween.MoveTo(_camera_tr.gameObject, iTween.Hash("y", -1.7f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(header.gameObject, iTween.Hash("y", 6.43f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(skins_items[0].gameObject, iTween.Hash("position", new Vector3(0.3f, 5.2f, -10.828f), "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(skins_items[1].gameObject, iTween.Hash("y", -8f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(skins_items[2].gameObject, iTween.Hash("position", new Vector3(-5.82f, 3.85f, -1.22f), "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(speed);
        skins.SetActive(false);

		is_skins_active = false;
		active = true;
    }

    public IEnumerator Show_SKINS(float t_start, float speed)
    {   
        active = false;
        yield return new WaitForSeconds(t_start);
        skins.SetActive(true);
        // The camera drops to y −3.6, and the two outer items fly to skins_right_point and
        // skins_left_point. is_skins_active is set only once they arrive, so Escape can close the
        // skins only after opening completes.
        iTween.MoveTo(_camera_tr.gameObject, iTween.Hash("y", -3.6f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));        
        iTween.MoveTo(header.gameObject, iTween.Hash("y", 4.34f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(skins_items[0].gameObject, iTween.Hash("position", skins_right_point.position, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(skins_items[1].gameObject, iTween.Hash("y", 0, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(skins_items[2].gameObject, iTween.Hash("position", skins_left_point.position, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(speed);

        is_skins_active = true;
        active = true;
    }

	/// <summary>
	/// Moves the items off screen with an extra offset. For example, offset 10 sends item 0 to y
	/// 22, items 1 and 3 to x −19, items 2 and 4 to x 14.48, and item 5 to y −19. Input returns
	/// after half of speed, and the menu root (and the header if header_hide) is deactivated at
	/// that moment, before the tweens end.
	/// </summary>
	public IEnumerator Hide_Main_Menu(float t_start, float speed, bool header_hide, float offset = 0)
    {   
        active = false;
        yield return new WaitForSeconds(t_start);
	
		if(header_hide)
		{
        	iTween.MoveTo(header.gameObject, iTween.Hash("y", 12f + offset, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
		}
		iTween.MoveTo(main_menu_items[0].gameObject, iTween.Hash("y", 12f + offset, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(main_menu_items[1].gameObject, iTween.Hash("x", -9f  - offset, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(main_menu_items[2].gameObject, iTween.Hash("x", 4.48f + offset, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		
		iTween.MoveTo(main_menu_items[3].gameObject, iTween.Hash("x", -9f  - offset, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(main_menu_items[4].gameObject, iTween.Hash("x", 4.48f + offset, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		
		iTween.MoveTo(main_menu_items[5].gameObject, iTween.Hash("y", -9f  - offset, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		yield return new WaitForSeconds(speed / 2.0f);


		active = true;
		main_menu.SetActive(false);

		if(header_hide)
		{
			header.gameObject.SetActive(false);
		}
	}

    public IEnumerator Show_Main_Menu(float t_start, float speed)
    {
        active = false;
        yield return new WaitForSeconds(t_start);



		// The header is reactivated because Hide_Main_Menu or Hide_Game_Over may have switched it
		// off.
		main_menu.SetActive(true);
        header.gameObject.SetActive(true);
		
		// Turns the shared button back into the link button. Show_Game_Over turns it into share.
		twit_share_rend.sprite = twit_icon;
		main_menu_items[2].name = "twitter";

        iTween.MoveTo(header.gameObject, iTween.Hash("y", 6.43f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(main_menu_items[0].gameObject, iTween.Hash("y", 4.59f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(main_menu_items[1].gameObject, iTween.Hash("x", -4.1f, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(main_menu_items[2].gameObject, iTween.Hash("x", -1.48f, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(main_menu_items[3].gameObject, iTween.Hash("x", -4.1f, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(main_menu_items[4].gameObject, iTween.Hash("x", -1.48f, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(main_menu_items[5].gameObject, iTween.Hash("y", 0, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        
		// Set before the final wait, so menu_state already reads 0 while input is still blocked.
		menu_state = 0;

        yield return new WaitForSeconds(speed);
		active = true;
    }
    
    #region GAME_OVER

    /// <summary>
    /// Also hides main_menu_items 0 to 2, which Show_Game_Over brings onto the game-over screen.
    /// show_char decides whether the player object comes back.
    /// </summary>
    public IEnumerator Hide_Game_Over(float t_start, float speed, bool header_hide, float offset = 0, bool show_char = true)
    {   
        active = false;
        yield return new WaitForSeconds(t_start);

        player.SetActive(show_char);
        // This item is switched off at once instead of moved, and Show_Game_Over turns it back on.
        game_over_items[3].gameObject.SetActive(false);

        iTween.MoveTo(_camera_tr.gameObject, iTween.Hash("y", -1.7f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));

		if(header_hide)
		{
        	iTween.MoveTo(header.gameObject, iTween.Hash("y", 12f + offset, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
		}

		iTween.MoveTo(main_menu_items[0].gameObject, iTween.Hash("y", 12f + offset, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(main_menu_items[1].gameObject, iTween.Hash("x", -9f - offset, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(main_menu_items[2].gameObject, iTween.Hash("x", 4.48f + offset, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(game_over_items[0].gameObject, iTween.Hash("position", new Vector3(-6.11f - offset, 2.76f + offset, -4.49f  - offset), "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(game_over_items[1].gameObject, iTween.Hash("position", new Vector3(0.46f + offset, 2.76f + offset, -11.06f - offset), "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(game_over_items[2].gameObject, iTween.Hash("y", -8f - offset, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
        
		iTween.MoveTo(game_over_items[4].gameObject, iTween.Hash("y", 12f + offset, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(game_over_items[5].gameObject, iTween.Hash("position", new Vector3(-0.65f, 9.73f, -9.87f), "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        
        yield return new WaitForSeconds(speed);
        
		active = true;
		game_over.SetActive(false);

		if(header_hide)
		{
			header.gameObject.SetActive(false);
		}
    }

    public IEnumerator Show_Game_Over(float t_start, float speed)
    {   
        active = false;
        yield return new WaitForSeconds(t_start);

        // The main menu root is activated too, because three of its items appear on this screen.
        // The player is hidden.
        game_over.SetActive(true);
        main_menu.SetActive(true);
        header.gameObject.SetActive(true);
        player.SetActive(false);

        game_over_items[3].gameObject.SetActive(true);

		twit_share_rend.sprite = share_icon;
		main_menu_items[2].name = "share";

        iTween.MoveTo(_camera_tr.gameObject, iTween.Hash("y", 0.8f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(header.gameObject, iTween.Hash("y", 8.53f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(main_menu_items[0].gameObject, iTween.Hash("y", 4.37f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(main_menu_items[1].gameObject, iTween.Hash("x", -4.1f, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(main_menu_items[2].gameObject, iTween.Hash("x", -1.48f, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

        iTween.MoveTo(game_over_items[0].gameObject, iTween.Hash("position", new Vector3(-3.98f, 2.76f, -6.62f), "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(game_over_items[1].gameObject, iTween.Hash("position", new Vector3(-1.62f, 2.76f, -8.98f), "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(game_over_items[2].gameObject, iTween.Hash("y", 0.5f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
        
		iTween.MoveTo(game_over_items[4].gameObject, iTween.Hash("y", 6.45f, "time", speed, "islocal", false, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(game_over_items[5].gameObject, iTween.Hash("position", crystall_point.position, "time", speed, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

		menu_state = 1;

        // Input returns half a second after the tweens finish.
        yield return new WaitForSeconds(speed + 0.5f);
		active = true;
    }
    #endregion
}
