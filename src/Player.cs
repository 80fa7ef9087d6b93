/*
 * Runs the player. While ready it moves along z in direction, speeding up by 1.8 per second to a
 * cap of 10, and casts a short ray down each frame. Losing the ground, or hitting an obstacle
 * trigger on layer 0, calls Fall, which frees the rigidbody, pushes it and starts game over. A
 * layer 4 trigger, or losing the ground with player_wall set, reverses direction instead. Set_Char
 * swaps the model and Reset returns to the start state.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour 
{
	private float init_speed = 7.5f;
	[SerializeField]
	private bool ready, is_rotate;

	[SerializeField]
	private int direction;
	[SerializeField]
	private float speed;
	private float max_speed = 10f;

	[SerializeField]
	private Color color;
	public Rigidbody char_rigid;
	public GameObject shadow;
	public ParticleSystem psys, psys_god;
	public Material mat;
	private Animation char_anim;
	private string clip_in, clip_out;
	[SerializeField]
	private Transform ray_down_point;
	private RaycastHit hit;
	private LayerMask lm_platform;
	public bool player_wall;

	public Game_Manager g_manager;
	public static string current_skin;

	public AudioClip[] clips;
	AudioSource a_source;

	void Awake()
	{
		// Runs in Awake so the saved skin name is set before the Skin_Item components compare
		// against it in their Start.
		current_skin = PlayerPrefs.GetString("current_skin");
	}

	void Start () 
	{
		// 256 is 1 << 8, so the ground ray only hits colliders on layer 8.
		lm_platform = 256;
		a_source = GetComponent<AudioSource>();
	}

	void Update () 
	{
		if( ready ) 
		{
			transform.Translate( 0, 0, direction * speed * Time.deltaTime, Space.World );
			speed += Time.deltaTime * 1.8f;
			if(speed >= max_speed) speed = max_speed;
		}

		if( ready && !Physics.Raycast( ray_down_point.position, Vector3.down, out hit, 0.8f, lm_platform ) ) 
		{
			if(player_wall)
				Inverse_Direction(false);
			else
				Fall();
		}
	}

	void OnTriggerEnter( Collider col )
	{
		if( ready && col.gameObject.layer == 0 )
		{
			// The push goes away from the obstacle: one at greater x sends the player toward -x,
			// and an equal x also goes toward -x.
			if( col.transform.position.x > transform.position.x )
				Fall(-1, true);
			else if( col.transform.position.x < transform.position.x )
				Fall(1, true); 
			else Fall(-1, true);

			a_source.clip = clips[0];
			a_source.Play();

			// Greys and shakes the first child of the obstacle's parent; .material gives this
			// renderer its own material copy, so other obstacles keep their colour.
			Transform tr = col.transform.parent.GetChild(0);
			tr.GetComponent<Renderer>().material.SetColor("_Color", Color.grey);
			iTween.ShakePosition( tr.gameObject, iTween.Hash("amount", new Vector3( 0.15f, 0, 0.15f), "time", 0.7f, "islocal", false ) );
		}

		if(col.gameObject.layer == 4)
		{
			a_source.clip = clips[1];
			a_source.Play();
			Inverse_Direction(true);
		}
	}

	public void Fall( int dir_x = 0, bool by_obs = false )
	{
		Set_Ready(false);
		shadow.SetActive (false);
		char_rigid.isKinematic = false;
		if( by_obs ) direction = 0;
		// With by_obs the z force is zero and only the sideways push remains, e.g. dir_x -1 gives
		// x -45000; otherwise dir_x is 0 and the push runs forward, e.g. direction -1 at speed 10
		// gives z -40000.
		char_rigid.AddForce( 4500 * dir_x * 10, 0, 4000 * direction * speed );
		if(!by_obs) Audio_Manager.Play(8);
		StartCoroutine( g_manager.Game_Over(0.5f) );
		psys_god.Stop(); psys_god.gameObject.SetActive(false);
	}

	public void _Set_Gode_Mode( float t ) 
	{
		StartCoroutine( Set_God_Mode( t ) );
	}

	IEnumerator Set_God_Mode( float t)
	{
		GetComponent<Collider>().enabled = false;
		transform.GetComponentInChildren<Collider>().enabled = false;
		psys_god.gameObject.SetActive(true);
		psys_god.playbackSpeed = 3f;
		psys_god.emissionRate = 1.5f;
		psys_god.Play();
		// For t of 10 the full effect lasts 7 s, then emission fades from 1.5 to 0 over the last 3
		// s; a t below 3 leaves little more than that fade.
		yield return new WaitForSeconds( t - 3f );
		psys_god.playbackSpeed = 1f;
		iTween.ValueTo( this.gameObject, iTween.Hash("from", 1.5f, "to", 0f, "time", 3f, "onupdate", "particle_emmision") );
		yield return new WaitForSeconds (3f);
		GetComponent<Collider>().enabled = true;
		transform.GetComponentInChildren<Collider>().enabled = true;
		psys_god.Stop();
		psys_god.gameObject.SetActive(false);
	}

	void particle_emmision( float var )
	{
		psys_god.emissionRate = var;
	}

	public void Set_Char( GameObject go )
	{
		// The new object must carry a Rigidbody on its root, since it becomes char_rigid.
		Destroy( char_rigid.gameObject );
		psys.Play();
		char_rigid = go.GetComponent<Rigidbody>();
		if( char_rigid.GetComponent<Animation>() != null )
		{
			char_anim = char_rigid.GetComponent<Animation>();
			// Clip names are built from the prefab's name, without the suffix Instantiate adds.
			clip_in = char_rigid.name.Replace("(Clone)", "") + "-1";
			clip_out = char_rigid.name.Replace("(Clone)", "") + "-2";
		}
		go.transform.SetParent(transform);
		Reset();
	}

	public void Reset()
	{
		shadow.SetActive (true);
		char_rigid.isKinematic = true;
		char_rigid.transform.localPosition = new Vector3( 0, 0, 0 );
		char_rigid.transform.localEulerAngles = new Vector3( 0, 180, 0 );
		transform.position = new Vector3( -0.5f, 0, -5.5f );
		Set_Ready(false);
		direction = -1;
		GetComponent<Collider>().enabled = true;
		transform.GetComponentInChildren<Collider>().enabled = true;
	}

	public void Set_Speed( float s )
	{
		speed = s;
	}

	public void Set_Color( Color c, float t )
	{
		iTween.ValueTo( this.gameObject, iTween.Hash("from", mat.GetColor("_Color"), "to", c, "time", t, "onupdate", "color_update") );
	}

	void color_update( Color color )
	{
		mat.SetColor("_Color", color);
	}

	public void Set_Ready( bool b )
	{
		ready = b;
	}

	public bool Is_Ready()
	{
		return ready;
	}

	public void Inverse_Direction( bool reset_speed = true ) {
		direction = -1 * direction;
		if(reset_speed) speed = init_speed;

		// After an obstacle fall direction is 0, so neither branch runs and only the sound plays.
		if( direction == 1 )
		{
			if( char_anim ) char_anim.Play( clip_in );
			iTween.RotateTo( char_rigid.gameObject, iTween.Hash("y", 0,  "islocal", true, "time", 0.6f) );
		}

		if( direction == -1 )  
		{
			if( char_anim ) char_anim.Play( clip_out );
			iTween.RotateTo( char_rigid.gameObject, iTween.Hash("y", 180,  "islocal", true, "time", 0.6f) );
		}
		Audio_Manager.Play(4);
	}

}
