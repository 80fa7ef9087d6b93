/*
 * Runs an endless obstacle-dodging round. It keeps progress in PlayerPrefs, counts score and
 * crystals, and each frame slides two mover transforms along x, spawning obstacles onto them from
 * weighted tables whenever a mover passes its next spawn mark. A row of platforms along z sets the
 * playable width; over time they sink in pairs to narrow the field, and RESET raises them again.
 * Every 17 to 20 seconds play pauses, TURN rotates and recolours the scene, and RESET restarts
 * spawning in either normal or half mode. Start_Game or Restart_Game must run before play, and
 * Game_Over returns the scene to its menu layout with only the centre platform marked up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Game_Manager : MonoBehaviour
{
    [Space(20f)]
    public Player          player;
    public Color_Manager   color_manager;
    public Music_Controller mus_control;
    public Uni_Service       _service;
    public Transform       cam_parent;      
    public MENU menu;
    public Gift_Manager gift;
    public Transform   score_ui;
    public SpriteRenderer fade;
    public Animation fog, gradient;
    public GameObject        tutor;
    /// <summary>
    /// Counts Game_Over calls; on the fifth it asks for an interstitial ad and goes back to zero.
    /// </summary>
    private int interstital_count;
    /// <summary>
    /// Mover speed in world units per second along x.
    /// </summary>
    public int speed;
    /// <summary>
    /// Master gate for input, scoring, spawning, turning and sinking in Update; cleared while a
    /// turn plays or after Game_Over.
    /// </summary>
    public static bool     ready;
    public static int      best_score;
    public static int      score;
    /// <summary>
    /// Running crystal total, loaded from PlayerPrefs in Start and saved on every change.
    /// </summary>
    public static int crystall;
    [Space(25f)]
    public TextMesh score_text;
    public TextMesh score_text_gameover; 
    public TextMesh best_text;
    public TextMesh[] crystall_texts;
    private float     score_timer;     
    public Animation  in_game_crystall_anim;
    [Space(25f)]                       
    public List<platform> platform_cubes;
    /// <summary>
    /// Runs parallel to platform_cubes: true while that cube counts as raised and part of the
    /// field.
    /// </summary>
    public bool[]     platform_status;
    private float     go_down_timer;         
    /// <summary>
    /// Target y for sinking platforms. Each sink step adds 2.5, so successive pairs stop higher:
    /// -5, then -2.5.
    /// </summary>
    private float     current_down_height = -15f/2f;
    /// <summary>
    /// Seconds between sink steps: 7 to 15 right after RESET, then 17 to 20.
    /// </summary>
    private float     go_down_timer_range;
    /// <summary>
    /// Only normal mode can sink platforms, and it stops once eight platforms remain.
    /// </summary>
    private bool      can_go_down;
    [Space(25f)]
    public int        min_z_offset = 1;
    public int        max_z_offset;
    private int       min_x_offset = 3;
    private int       max_x_offset = 6;
    /// <summary>
    /// Highest allowed obstacle z. Together with field_width_end it matches the centre platform
    /// alone, and Enable_Platform and Disable_Platform widen or narrow the range by one per side
    /// platform.
    /// </summary>
    private int       field_width_start = -4;
    private int       field_width_end = -5;
    /// <summary>
    /// Set each frame once 7 seconds have passed without a crystal; the next right-side spawn is
    /// then a crystal.
    /// </summary>
    private bool      give_crystall;
    [Space(25f)]
    public Transform  Mover_left;
    public Transform  Mover_right;
    /// <summary>
    /// Spawn marks: a new obstacle spawns once Mover_left's x falls to L_mover_next_x, or
    /// Mover_right's x rises to R_mover_next_x.
    /// </summary>
    private float     L_mover_next_x;
    private float     R_mover_next_x;
    public Transform  gener_right_point;
    public Transform  gener_left_point;
    [Space(25f)]
    public GameObject    parent;             
    public Destroyer     destroyer;
    private float        turn_timer,turn_time_range;   
    /// <summary>
    /// Indexed by current_angle_index, which TURN only sets to 0 or 1.
    /// </summary>
    public  Vector3[]    turn_angles;
    private int          current_angle_index;     
    private int          current_color_index;
    /// <summary>
    /// In half mode both movers spawn, each into its own half of the field split at z = -5.
    /// </summary>
    public static bool half_mode;
    [Space(25f)]
    public GameObject[]  obstacle_prefs;
    /// <summary>
    /// Active weighted tables, filled by Set_Obstacle_Group. Repeating an index raises its weight;
    /// in priority_a index 0 fills 3 of 24 slots, a 1 in 8 chance. No table holds 19, which is used
    /// only for crystals.
    /// </summary>
    private int[]        priority;
    private int[]        priority_half;
    private int[]        priority_a = {0,0,0,1,1,1,1,2,2,2,2,3,3,3,3,4,4,4,4,5,5,6,6,6};
    private int[]        priority_half_a = {0,0,0,0,0,0,1,1,1,1,1,1,1,3,4,2,2,2,2,2};
    private int[]        priority_b = {7,7,7,8,8,8,8,9,9,9,9,10,10,11,11,11,11,12,12,12};
    private int[]        priority_half_b = {7,7,7,7,7,7,8,8,8,8,8,8,8,9,9,9,12,12};
    private int[]        priority_c = {13,13,13,17,17,17,17,14,14,14,14,15,15,15,15,16,16,16,16,18,18};
    private int[]        priority_half_c = {15,15,15,15,15,16,16,16,16,16,16,17,17,17,17};
    /// <summary>
    /// obs_width and obs_lenght are indexed like obstacle_prefs and give each obstacle's size in z
    /// and x.
    /// </summary>
    public  int[]        obs_width;
    public  int[]        obs_lenght;
    [Space(25f)]
    public GameObject[]  boosters;
    /// <summary>
    /// crystall_moving_time paces crystals placed among obstacles (7 s); crystall_static_time paces
    /// road crystals (13 s).
    /// </summary>
    private float        crystall_moving_time,crystall_static_time;
    
    

    /// <summary>
    /// Seeds default save values once per install. The "first_play" key marks that seeding is done,
    /// and skin sk2 starts owned and selected.
    /// </summary>
    private void Awake() {
        if (!PlayerPrefs.HasKey("first_play")) {
            PlayerPrefs.SetInt("first_play",1);
            PlayerPrefs.SetInt("noads",0);
            PlayerPrefs.SetInt("best",0);
            PlayerPrefs.SetInt("gift_count",0);
            PlayerPrefs.SetInt("gift_delta_time",0);
            // The last gift time is stored as a DateTime binary value turned into a string,
            // because PlayerPrefs has no date type.
            PlayerPrefs.SetString("gift_last_time",System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("crystall",0);
            PlayerPrefs.SetInt("tutorial_count",0);
            PlayerPrefs.SetString("current_skin","sk2");
            PlayerPrefs.SetInt("ska",0);
            PlayerPrefs.SetInt("skb",0);
            PlayerPrefs.SetInt("sk1",0);
            PlayerPrefs.SetInt("sk2",1);
            PlayerPrefs.SetInt("sk3",0);
            PlayerPrefs.SetInt("sk4",0);
            PlayerPrefs.SetInt("sk5",0);
            PlayerPrefs.SetInt("sk6",0);
            PlayerPrefs.SetInt("sk7",0);
            PlayerPrefs.SetInt("sk8",0);
            PlayerPrefs.SetInt("sk9",0);
            PlayerPrefs.SetInt("sk10",0);
            PlayerPrefs.SetInt("sk11",0);
            PlayerPrefs.SetInt("sk12",0);
            PlayerPrefs.SetInt("sk13",0);
            PlayerPrefs.SetInt("sk14",0);
            PlayerPrefs.SetInt("sk15",0);
            PlayerPrefs.SetInt("sk16",0);
            PlayerPrefs.SetInt("sk17",0);
            PlayerPrefs.SetInt("sk18",0);
            PlayerPrefs.SetInt("sk19",0);
            PlayerPrefs.SetInt("sk20",0);
            PlayerPrefs.SetInt("sk21",0);
            PlayerPrefs.SetInt("sk22",0);
            PlayerPrefs.SetInt("sk23",0);
            PlayerPrefs.SetInt("sk24",0);
            PlayerPrefs.SetInt("sk25",0);
            PlayerPrefs.SetInt("sk26",0);
            PlayerPrefs.SetInt("sk27",0);
            PlayerPrefs.SetInt("sk28",0);
            PlayerPrefs.SetInt("sk29",0);
            PlayerPrefs.SetInt("sk30",0);
        }
    }

    /// <summary>
    /// Caps the frame rate at 60, shows the saved best score without reporting it, and adds the
    /// saved crystal count to the static total, which starts at zero.
    /// </summary>
    private void Start() {
        Application.targetFrameRate = 60;
        best_score = PlayerPrefs.GetInt("best");
        Check_Best(true);
        Update_Crystall(PlayerPrefs.GetInt("crystall"));
        color_manager.Set_Combination(0,0);
    }

    /// <summary>
    /// Runs a scene turn after a delay of f seconds. It picks a colour combination other than the
    /// current one and, since only two angles exist, always the other angle unless first_time
    /// forces 0. It then rotates parent and zooms the camera to size 10 over 1.5 s, and hands over
    /// to RESET.
    /// </summary>
    IEnumerator TURN (float f,bool first_time = false) {
        yield return new WaitForSeconds(f);
        // The player may have died during the delay, so the turn is dropped.
        if(!player.Is_Ready()){
            yield break;
        }
        List<int> angle_indexes = new List<int> {
            0,1
        };
        // Removes by value, leaving only the other angle index.
        angle_indexes.Remove(current_angle_index); //with out current in new list
        List<int> color_indexes = new List<int> {
            0,1,2,3,4
        };
        color_indexes.Remove(current_color_index);
        int rnd_color_index = Random.Range(0,color_indexes.Count);
        color_manager.Set_Combination(color_indexes[rnd_color_index],2f);
        current_color_index = color_indexes[rnd_color_index];
        GetComponent<AudioSource>().Play();
        int rnd_angle_index = angle_indexes[Random.Range(0,angle_indexes.Count)];
        if(first_time){
            rnd_angle_index = 0;
        }
        current_angle_index = rnd_angle_index;
        switch (rnd_angle_index) {
            case 0:
            iTween.RotateTo(score_ui.gameObject,iTween.Hash("rotation",new Vector3(0f,0f,0f),"islocal",true,"time",1.5f,"easetype",iTween.EaseType.easeInOutCubic));
            iTween.ValueTo(this.gameObject,iTween.Hash("from",Camera.main.orthographicSize,"to",10f,"time",1.5f,"onupdate","orthosize_update_2","easetype",iTween.EaseType.easeInOutCubic));
            break;
            case 1:
            iTween.RotateTo(score_ui.gameObject,iTween.Hash("rotation",new Vector3(0f,0f,0f),"islocal",true,"time",1.5f,"easetype",iTween.EaseType.easeInOutCubic));
            iTween.ValueTo(this.gameObject,iTween.Hash("from",Camera.main.orthographicSize,"to",10f,"time",1.5f,"onupdate","orthosize_update_2","easetype",iTween.EaseType.easeInOutCubic));
            break;
        }
        iTween.RotateTo(parent,iTween.Hash("rotation",turn_angles[rnd_angle_index],"time",1.5f,"easetype",iTween.EaseType.easeInOutCubic));
        // RESET waits 0.5 s, raises the platforms, then after another 0.5 s re-enables play while
        // the 1.5 s rotation may still be running.
        StartCoroutine(RESET(.5f,.5f));
    }
    void orthosize_update_2(float var) {
		Camera.main.orthographicSize = var;
    }
    /// <summary>
    /// Chooses one of three obstacle groups at random and copies its normal and half-mode weight
    /// tables into priority and priority_half.
    /// </summary>
    private void Set_Obstacle_Group () {
        int i = Random.Range(0,3);
        switch (i) {
            case 0:
            priority = new int[priority_a.Length];
            priority_half = new int[priority_half_a.Length];
            for(int j=0; j < priority_a.Length; j++){
                priority[j] = priority_a[j];
            }
            for(int j=0; j < priority_half_a.Length; j++){
                priority_half[j] = priority_half_a[j];
            }
            break;
            case 1:
            priority = new int[priority_b.Length];
            priority_half = new int[priority_half_b.Length];
            for(int j=0; j < priority_b.Length; j++){
                priority[j] = priority_b[j];
            }
            for(int j=0; j < priority_half_b.Length; j++){
                priority_half[j] = priority_half_b[j];
            }
            break;
            case 2:
            priority = new int[priority_c.Length];
            priority_half = new int[priority_half_c.Length];
            for(int j=0; j < priority_c.Length; j++){
                priority[j] = priority_c[j];
            }
            for(int j=0; j < priority_half_c.Length; j++){
                priority_half[j] = priority_half_c[j];
            }
            break;
        }
    }
    /// <summary>
    /// Half mode uses wider gaps (5 to 7) because obstacles come from both sides.
    /// </summary>
    private void Set_Half_Mode(bool b) {
        half_mode = b;
        if(b ){
            min_x_offset = 5;
            max_x_offset = 8;
            speed = 5;
        }else{
            min_x_offset = 3;
            max_x_offset = 6;
            speed = 5;
        }
    }

    /// <summary>
    /// Restarts play after a pause. After t1 it raises every lowered platform. After t2 it resets
    /// timers, picks an obstacle group and a mode, and sets the first spawn marks. Then it keeps
    /// player_wall on for 2 more seconds.
    /// </summary>
    public IEnumerator RESET(float t1,float t2,bool first_time = false) {
        yield return new WaitForSeconds(t1);
        for(int i = 0;i < platform_status.Length; i++){
            if(!platform_status[i]){
                StartCoroutine(Enable_Platform(i));
            }
        }
        yield return new WaitForSeconds(t2);
        ready = true;
        player.Set_Speed(5f);
        player.Set_Ready(true);
        player.player_wall = true;
        go_down_timer = 0;
        go_down_timer_range = Random.Range(7f,15f);
        current_down_height = -15f/2f;
        turn_time_range = Random.Range(17f,20f);
        crystall_static_time = 0f;
        // Set_Half_Mode below overrides this offset with its own range.
        min_x_offset = 3;
        Set_Obstacle_Group();
        int rnd = 0;
        // The first round always uses normal mode; later rounds pick normal or half mode with
        // equal odds.
        if(!first_time){
            rnd = Random.Range(0,2);
        }
        if (rnd == 0) {
            can_go_down = true;
            Set_Half_Mode(false);
        } else if(rnd == 1) {
            can_go_down = false;
            Set_Half_Mode(true);
        }
        if (first_time) {
            current_angle_index = 0;
            min_x_offset = 4;
        }
        // Spawn marks are measured from the movers' current positions, so the first obstacle
        // arrives after a gap of min to max-1 units.
        L_mover_next_x = (Mover_left.position.x - Random.Range(min_x_offset,max_x_offset));
        R_mover_next_x = (Mover_right.position.x + Random.Range(min_x_offset,max_x_offset));
        first_time = false;
        yield return new WaitForSeconds(2f);
        player.player_wall = false;
    }

    /// <summary>
    /// Each frame while ready it handles input, the per-second score, mover motion and spawning,
    /// the turn timer, and platform sinking.
    /// </summary>
    private void Update() {
        if(ready){
            // Releasing the button or touch flips the player's direction and undoes the tutorial's
            // half-speed time scale.
            if (Input.GetMouseButtonUp(0)) {
                player.Inverse_Direction(true);
                if (Time.timeScale != 1) {
                    Time.timeScale = 1;
                }
            }
        }
        if (ready) {
            score_timer += Time.deltaTime;
            if (score_timer >= 1f) {
                Update_Score(1);
                score_timer = 0;
            }
        }

        if (ready) {
            // Mover_left always moves toward -x; Mover_right moves toward +x only in half mode,
            // the only mode in which it spawns.
            Mover_left.Translate(-1 * speed * Time.deltaTime, 0, 0, Space.World);
            if(half_mode) {
                Mover_right.Translate(speed * Time.deltaTime, 0, 0, Space.World);
            }
            give_crystall = false;
            crystall_moving_time += Time.deltaTime;
            if(crystall_moving_time >= 7f) {
                give_crystall = true;
            }
            crystall_static_time += Time.deltaTime;
            if(crystall_static_time >= 13f) {
                crystall_static_time = 0f;
                StartCoroutine(Spawn_Road_Crystall(0f));
            }
            // Example: with the mover at x = -10 and a mark at -10.1, the next frame moves it past
            // the mark and an obstacle spawns; Generate_From_Right then sets a new mark further
            // along -x.
            if (L_mover_next_x >= Mover_left.position.x) {
                Generate_From_Right(give_crystall);
                if (give_crystall) {
                    crystall_moving_time = 0f;
                }
            }
            if ( half_mode) {
                if (R_mover_next_x <= Mover_right.position.x) {
                    Generate_From_Left(); 
                }
            }
        }

        if (ready) {
            turn_timer += Time.deltaTime;
            // Stops play and the player, starts the destroyer, begins the turn after 0.25 s, and
            // schedules a booster 5 s later.
            if (turn_timer >= turn_time_range) {
                turn_time_range = Random.Range(17f,20f);
                turn_timer = 0f;
                ready = false;
                player.Set_Speed(0);
                destroyer.Start_Destroy();
                StartCoroutine(TURN(.25f));
                StartCoroutine(Spawn_Booster(5f));
            }
        }

        if (ready && can_go_down) {
            go_down_timer += Time.deltaTime;
            if (go_down_timer >= go_down_timer_range) {
                go_down_timer = 0;
                go_down_timer_range = Random.Range(17f,20f);
                // Raises the sink target before the Disable_Platform calls, which read it after
                // their 1 s wait.
                current_down_height = current_down_height + 15f/6f;
                // Lowers the lowest-index raised platform, then the highest-index one, narrowing
                // the field from both ends.
                for(int i = 0;i < platform_status.Length;i++){
                    if(platform_status[i]){
                        StartCoroutine(Disable_Platform(i));
                        break;
                    }
                }
                for(int i = platform_status.Length - 1;i > 0;i--){
                    if(platform_status[i]){ 
                        StartCoroutine(Disable_Platform(i));
                        break;
                    }
                }
                // Disable_Platform clears its status before its first yield, and StartCoroutine
                // runs up to that yield, so this count already leaves out the two platforms just
                // lowered. With twelve raised, two steps bring it to eight and sinking stops.
                int k = 0;
                for(int i = 0;i < platform_status.Length;i++){
                    if(platform_status[i]){
                        k++;
                    }
                }
                if(k == 8){ can_go_down = false; }
            }
        }
    }

    /// <summary>
    /// After t seconds, if the player is still alive, spawns one of the first three booster prefabs
    /// at x = -1 with a random integer z, under the "_Boosters" object so Destroy_Obstacles can
    /// clear it.
    /// </summary>
    IEnumerator Spawn_Booster(float t) {
        yield return new WaitForSeconds(t);
        if(!player.Is_Ready()){
            yield break;
        }
        GameObject go_b = Instantiate(boosters[Random.Range(0,3)],new Vector3(-1f,0f,Random.Range(0,-11)),Quaternion.identity) as GameObject;
        go_b.transform.SetParent(GameObject.Find("_Boosters").transform);
    }
    /// <summary>
    /// Spawns the crystal prefab (index 19) as a road item under "_Boosters"; Update calls it every
    /// 13 s of play.
    /// </summary>
    IEnumerator Spawn_Road_Crystall(float t) {
        yield return new WaitForSeconds(t);
        GameObject go_c = Instantiate(obstacle_prefs[19],new Vector3(-1f,0f,Random.Range(0,-11)),Quaternion.identity) as GameObject;
        go_c.transform.SetParent(GameObject.Find("_Boosters").transform);
    }

    /// <summary>
    /// Marks the platform down at once so spawning and counting leave it out. After a 1 s shake it
    /// narrows the z range on that side and sinks the cube to current_down_height.
    /// </summary>
    public IEnumerator Disable_Platform(int index) {
        platform_cubes[index].Shake(true,true,Color_Manager.down_platform_color,.1f);
		platform_status[index] = false;
        yield return new WaitForSeconds(1f);
        // Index 6 is the centre, so it changes neither bound.
        if(index > 6){ field_width_start -= 1;}
        if(index < 6){ field_width_end += 1;}
		iTween.MoveTo(platform_cubes[index].gameObject,iTween.Hash("y",current_down_height,"time",1.5f,"easetype",iTween.EaseType.easeOutExpo));
    }

    /// <summary>
    /// Raises the cube and shakes it at once, but counts it as part of the field only after 1 s.
    /// The field's z range on its side then grows by one.
    /// </summary>
    public IEnumerator Enable_Platform(int index) {
		iTween.MoveTo(platform_cubes[index].gameObject,iTween.Hash("y",0,"time",1.5f,"easetype",iTween.EaseType.easeOutExpo));
		platform_cubes[index].Shake(true,false,Color_Manager.up_platform_color,0);
        yield return new WaitForSeconds(1f);
		platform_status[index] = true;
        if (index < 6) { field_width_end -= 1; }
        if (index > 6) { field_width_start += 1; }
    }

    /// <summary>
    /// Spawns an obstacle on Mover_left at the right spawn point, picks a z that fits the current
    /// field, and sets the next spawn mark. Its length is added to the gap so obstacles never
    /// overlap in x.
    /// </summary>
    public void Generate_From_Right(bool _crystall = false) {
        // Random.Range with ints excludes field_width_start, so z runs from field_width_end to
        // field_width_start - 1.
        int z = Random.Range(field_width_end,field_width_start);
        int obs_index = 0;
        
        if(!half_mode) {
            obs_index = priority[Random.Range(0,priority.Length)];
        }else {
            obs_index = priority_half[Random.Range(0,priority_half.Length)];
        }
        // A due crystal replaces the chosen obstacle, using its width and length for placement.
        if(_crystall) { obs_index = 19; }
        if(!half_mode) {
            // Keeps drawing z until the obstacle fits; see is_Limit_by_Z.
            while(is_Limit_by_Z(z,obs_width[obs_index])) {
                z = Random.Range(field_width_end,field_width_start);
            }
        }else {
            // In half mode this side keeps to the upper half, with z above -5.
            while(is_Limit_by_Half_Z(z,obs_width[obs_index],-1)) {
                z = Random.Range(-5,field_width_start);
            }
        }
        GameObject go = Instantiate(obstacle_prefs[obs_index],new Vector3(gener_right_point.position.x,0,z),Quaternion.identity) as GameObject;
        go.transform.SetParent(Mover_left);
        // Example: mover at x = -20, gap 4, length 2 gives a mark at -26, reached after 1.2 s at
        // speed 5.
        L_mover_next_x = Mover_left.position.x - Random.Range(min_x_offset,max_x_offset) - obs_lenght[obs_index];
    }

    /// <summary>
    /// Mirrors Generate_From_Right for Mover_right in half mode, without crystals and keeping to
    /// the lower half of z up to -5. The length is subtracted from the spawn x so the obstacle ends
    /// at the spawn point.
    /// </summary>
    public void Generate_From_Left() {
        int z = Random.Range(field_width_end,field_width_start);
        int obs_index = 0;
        if(!half_mode) {
            obs_index = priority[Random.Range(0,priority.Length)];
        }else {
            obs_index = priority_half[Random.Range(0,priority_half.Length)];
        }
        if(!half_mode) {
            while(is_Limit_by_Z(z,obs_width[obs_index])) {
                z = Random.Range(field_width_end,field_width_start);
            }
        }else {
            while(is_Limit_by_Half_Z(z,obs_width[obs_index],1)) {
                z = Random.Range(field_width_end,-5);
            }
        }
        GameObject go = Instantiate(obstacle_prefs[obs_index],new Vector3(gener_left_point.position.x - obs_lenght[obs_index],0,z) ,Quaternion.identity) as GameObject;
        go.transform.SetParent(Mover_right);
        R_mover_next_x = Mover_right.position.x + Random.Range(min_x_offset,max_x_offset) + obs_lenght[obs_index];
    }

    /// <summary>
    /// Returns false when an obstacle whose top edge is at z and which extends obs_width down in z
    /// stays inside the field. Example: end -11, start 0, width 3: z = -7 fits (-10 &gt; -11), but
    /// z = -9 gives -12 and is rejected.
    /// </summary>
    public bool is_Limit_by_Z(int z,int obs_width) {
        if (z-obs_width > field_width_end && z <= field_width_start) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Half-mode version of is_Limit_by_Z: half 1 fits between field_width_end and -5, and half -1
    /// fits between -5 and field_width_start. Any other value of half always returns true.
    /// </summary>
    public bool is_Limit_by_Half_Z(int z,int obs_width,int half) {
        if (half == 1 && z-obs_width > field_width_end && z <= -5) {
            return false;
        }
        if (half == -1 && z-obs_width > -5 && z <= field_width_start) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Destroys every child of both movers and of "_Boosters", clearing all spawned obstacles,
    /// crystals and boosters.
    /// </summary>
    public void Destroy_Obstacles() {
        foreach(Transform child in Mover_left) {
            Destroy(child.gameObject);
        }
        foreach(Transform child in Mover_right) {
            Destroy(child.gameObject);
        }
        Transform b_t = GameObject.Find("_Boosters").transform;
        foreach(Transform child in b_t) {
            Destroy(child.gameObject);
        }
    }

    public void Update_Score(int s) {
        score += s;
        score_text.text = score.ToString();
    }

    /// <summary>
    /// Adds c, which may be any integer, to the total, saves it, and refreshes every crystal label.
    /// </summary>
    public void Update_Crystall(int c) {
        crystall += c;
        PlayerPrefs.SetInt("crystall",crystall);
        for(int i = 0; i < crystall_texts.Length; i++) {
            crystall_texts[i].text = crystall.ToString();
        }
    }

    public void Update_In_Game_Crystall() {
        Update_Crystall(1);
    }

    /// <summary>
    /// Saves a new best score. Every call except the startup one reports the round score to
    /// _service, and the best label is always refreshed.
    /// </summary>
    public void Check_Best(bool first_time = false) {
        if (score > best_score) {
            best_score = score;
            PlayerPrefs.SetInt("best",best_score);
        }
        if(!first_time){
            _service.Report_Score(score);
        }
        best_text.text = best_score.ToString();
    }

    /// <summary>
    /// Ends a round. It stops play at once, waits t_start, records the score, fades, then stops
    /// every iTween tween so none fight the reset that follows, and puts the camera, UI, colours
    /// and platforms back in menu state.
    /// </summary>
    public IEnumerator Game_Over(float t_start) {
        ready = false;
        gift.Set_Gift();
        yield return new WaitForSeconds(t_start);
        Check_Best();
        score_text_gameover.text = score.ToString();
        yield return new WaitForSeconds(.75f);
        fade.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(.27f);
        iTween.Stop();
        Camera.main.orthographicSize = 5f;
        cam_parent.eulerAngles = new Vector3(32f,45f,0f);
        StartCoroutine(menu.Show_Game_Over(0f,0f));
        Destroy_Obstacles();
        score_ui.parent.gameObject.SetActive(false);
        player.Reset();
        fog.Play("fog_menu");
        gradient.Play("gradient_menu");
        color_manager.Set_Combination(0,0);
        current_color_index = 0;
        // All platforms except the centre one go to y = -12, which is why only index 6 stays
        // marked up below; RESET raises the rest once the next game starts.
        platform_cubes[0].transform.localPosition = new Vector3(0,-12f,0f);
        platform_cubes[1].transform.localPosition = new Vector3(0,-12f,-1f);
        platform_cubes[2].transform.localPosition = new Vector3(0,-12f,-2f);
        platform_cubes[3].transform.localPosition = new Vector3(0,-12f,-3f);
        platform_cubes[4].transform.localPosition = new Vector3(0,-12f,-4f);
        platform_cubes[5].transform.localPosition = new Vector3(0,-12f,-5f);
        platform_cubes[7].transform.localPosition = new Vector3(0,-12f,-7f);
        platform_cubes[8].transform.localPosition = new Vector3(0,-12f,-8f);
        platform_cubes[9].transform.localPosition = new Vector3(0,-12f,-9f);
        platform_cubes[10].transform.localPosition = new Vector3(0,-12f,-10f);
        platform_cubes[11].transform.localPosition = new Vector3(0,-12f,-11f);
        for(int i=0;i<platform_status.Length;i++){
            if(platform_status[i]){
                platform_status[i] = false;
            }
        }
        platform_status[6] = true;
        mus_control.Set_In_Game_Music_Filter(true);

        interstital_count++;
        if (interstital_count == 5) {
            if (Together.TGSDK.CouldShowAd("YOUR_AD_SCENE_ID")) {
                Together.TGSDK.ShowAd("YOUR_AD_SCENE_ID");
            }
            interstital_count = 0;
        }
    }

    /// <summary>
    /// Starts the first round after t_start. It clears the score and timers, resets the z range to
    /// the centre platform alone, and sweeps the rotation and camera zoom from 5 to 10 over 3 s.
    /// RESET(0, 1f, true) then raises the platforms and enables play after 1 s.
    /// </summary>
    public IEnumerator Start_Game(float t_start) {
        yield return new WaitForSeconds(t_start);
        score = 0;
        Update_Score(0);
        score_timer         = 0;
        turn_timer          = 0;
        go_down_timer       = 0;
        crystall_moving_time = 0f;
        field_width_start = -4;
        field_width_end   = -5;
        gradient.Play("gradient_game");
        fog.Play("fog_game");
        score_ui.localEulerAngles = new Vector3(0f,0f,0f);
        score_ui.parent.gameObject.SetActive(true);
        iTween.RotateTo(parent,iTween.Hash("rotation",turn_angles[0],"time",3f,"easetype",iTween.EaseType.easeOutExpo));
        iTween.ValueTo(this.gameObject,iTween.Hash("from",5f,"to",10f,"time",3f,"onupdate","orthosize_update_1","easetype",iTween.EaseType.easeOutExpo));
        StartCoroutine(RESET(0,1f,true));
        gift.Update_Count();
        StartCoroutine(mus_control.Start_Game_Ambient(3f,0f));
        mus_control.Set_In_Game_Music_Filter(false);
        Check_Tutor();
    }

    public void Home() {
        mus_control.Stop_Game_Music(3f);
    }

    /// <summary>
    /// Like Start_Game but for a replay: it fades, stops the gift timer, and sets the rotation and
    /// zoom with zero-time tweens instead of a 3 s sweep. Play resumes 1.2 s after the delay.
    /// </summary>
    public IEnumerator Restart_Game(float t_start) {
        gradient.Play("gradient_game");
        fog.Play("fog_game");
        fade.GetComponent<Animation>().Play();
        gift.Stop_Timer();
        yield return new WaitForSeconds(t_start);

        score = 0;
        Update_Score(0);
        score_timer         = 0;
        turn_timer          = 0;
        go_down_timer       = 0;
        crystall_moving_time = 0f;
        field_width_start = -4;
        field_width_end   = -5;
        score_ui.localEulerAngles = new Vector3(0f,0f,0f);
        score_ui.parent.gameObject.SetActive(true);
        iTween.RotateTo(parent,iTween.Hash("rotation",turn_angles[0],"time",0f,"easetype",iTween.EaseType.easeOutExpo));
        iTween.ValueTo(this.gameObject,iTween.Hash("from",5f,"to",10f,"time",0f,"onupdate","orthosize_update_1","easetype",iTween.EaseType.easeOutExpo));
        StartCoroutine(RESET(0,1.2f,true));
        gift.Update_Count();
        mus_control.Set_In_Game_Music_Filter(false);
        Check_Tutor();
    }

    /// <summary>
    /// Zoom callback that also lifts the camera rig by size/10, so size 5 gives y 0.5 and size 10
    /// gives y 1.
    /// </summary>
    void orthosize_update_1(float var) {
		Camera.main.orthographicSize = var;
        cam_parent.position = new Vector3(0f,var/10f,-5f);
    }

    /// <summary>
    /// Shows the tutorial on the first three game starts, counting them in PlayerPrefs.
    /// </summary>
    void Check_Tutor() {
        int i = PlayerPrefs.GetInt("tutorial_count");
        if (i < 3) {
            i += 1;
            PlayerPrefs.SetInt("tutorial_count",i);
            StartCoroutine(Tutorial());
        }
    }
    /// <summary>
    /// After 1 s it halves the time scale and attaches the tutor object to the player for 4.5 s.
    /// Update sets the time scale back to 1 on the next tap.
    /// </summary>
    IEnumerator Tutorial() {
        yield return new WaitForSeconds(1f);
        Time.timeScale = .5f;
        GameObject go = Instantiate<GameObject>(tutor);
        go.transform.SetParent(player.transform);
        Destroy(go,4.5f);
    }
}
