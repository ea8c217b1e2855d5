/*
 * Drives the player bird's 2D physics: a constant forward push, a downward pull while falling, and
 * a timed upward thrust ("fart") that starts on a finger press and ends on release or when its set
 * length runs out. FixedUpdate reads the isFarting, fartTime, coolDown and grounded state that the
 * finger handlers and collision callbacks set. From that state it picks drag and animation, clamps
 * speed and keeps height within 0 to 60. Touching a Ground or Obstacle collider marks the bird
 * grounded and refills its power, and PlayShocked is called from other scripts to stun it.
 */
using UnityEngine;

public class BirdContol : MonoBehaviour 
{
	public Vector3 forwardVec;
	public Vector3 fartVec;
	public Vector3 maxSpeed;
	public float strength;
	public float m_FallStrength;
	public float m_FartLength;
	public float m_MaxPower;
	public float m_CurrentPower;
	public float JumpCost;
	public float PowerRegenSpeed;

	public AnimationCurve fartFalloff;

	public bool m_IsGrounded;
	public float airTime;

	/// <summary>
	/// True from a finger press until fartTime reaches m_FartLength.
	/// </summary>
	bool isFarting;
	float fartTime;
	/// <summary>
	/// Seconds spent falling since the last thrust ended; an air thrust needs it to exceed
	/// regenLength.
	/// </summary>
	float coolDown;

	public float regenLength;

	public float fallDrag;
	public float fartDrag;
	public float runDrag;

	public ParticleSystem[] fartEffects;

	public ParticleSystem m_ShockEffect;
	public ParticleSystem m_ShockFlash;

	public ParticleSystem Dust;

	public float m_LastShocked;

	public float m_ForwardForce;

	public GameObject m_BirdObj;

	//Animations
	public AnimationClip FlyAnim;
	public AnimationClip FartAnim;
	public AnimationClip RunAnim;
	public AnimationClip ShockAnim;

	public float m_ShockAnimSpeed;
	// Use this for initialization
	void Awake () 
	{
		m_LastShocked = 0;
		m_IsGrounded = false;
		rigidbody2D.velocity = forwardVec * 25;

		// Shock plays on layer 3, above the layer 1 flight clips, so it overrides them while it
		// runs.
		m_BirdObj.animation[FlyAnim.name].layer = 1;
		m_BirdObj.animation[FartAnim.name].layer = 1;
		m_BirdObj.animation[RunAnim.name].layer = 1;
		m_BirdObj.animation[RunAnim.name].wrapMode = WrapMode.Loop;
		m_BirdObj.animation[ShockAnim.name].layer = 3;
		m_BirdObj.animation[ShockAnim.name].speed = m_ShockAnimSpeed;
	}

	void Start()
	{
		// Starting at regenLength makes the first air thrust available after a single falling
		// step.
		coolDown = regenLength;
		for(int i = 0; i < fartEffects.Length; i ++)
			fartEffects[i].enableEmission = false;
		m_CurrentPower = m_MaxPower;
	}
	
	void FixedUpdate () 
	{
		rigidbody2D.AddForce(forwardVec * (m_ForwardForce * Time.fixedDeltaTime));

		if(isFarting) //the bird is jumping/farting
		{
			m_CurrentPower = 0;
			m_IsGrounded = false;
			m_BirdObj.animation.CrossFade(FartAnim.name, 0.1f);
			rigidbody2D.drag = fartDrag;
			fartTime += Time.fixedDeltaTime;

			// The curve is sampled at the thrust's progress from 0 to 1; with m_FartLength 0.5,
			// after 0.1 s it reads the curve at 0.2.
			rigidbody2D.AddForce(fartVec * fartFalloff.Evaluate(fartTime/m_FartLength));
			transform.LookAt(transform.position + (Vector3)rigidbody2D.velocity);
			if(fartTime >= m_FartLength)
			{
				// Restarts the air cooldown, so the next air thrust waits regenLength seconds of
				// falling.
				coolDown = 0;
				isFarting = false;
				fartTime = 0;
				for(int i = 0; i < fartEffects.Length; i ++)
					fartEffects[i].enableEmission = false;
			}
		}

		else //the bird is falling
		{
			rigidbody2D.drag = fallDrag;
			coolDown += Time.fixedDeltaTime;
			transform.LookAt(transform.position + forwardVec);
			rigidbody2D.AddForce(Vector3.down * m_FallStrength);
			m_BirdObj.animation.CrossFade(FlyAnim.name, 0.5f);
		}

		// Runs after the thrust branch, so while grounded its drag and run animation win; during a
		// thrust, grounded was just cleared above.
		if(m_IsGrounded)
		{
			m_BirdObj.animation.CrossFade(RunAnim.name, 0.15f);
			rigidbody2D.drag = runDrag;
			Dust.enableEmission = true;
		}
		else
		{
			if(!isFarting)
				m_BirdObj.animation.CrossFade(FlyAnim.name, 0.5f);
			Dust.enableEmission = false;
		}

		airTime += Time.fixedDeltaTime;
		// The collision callbacks reset airTime, so the bird counts as airborne after more than
		// 0.4 s without contact.
		if(airTime > 0.4f)
			m_IsGrounded = false;

		//Clamp the velocity.
		Vector3 vel = rigidbody2D.velocity;
		// Each axis is clamped to plus or minus maxSpeed; with maxSpeed.x 20, a vel.x of -25
		// becomes -20.
		if (vel.x > maxSpeed.x) vel.x = maxSpeed.x;
		else if (vel.x < -maxSpeed.x) vel.x = -maxSpeed.x;

		if (vel.y > maxSpeed.y) vel.y = maxSpeed.y;
		else if (vel.y < -maxSpeed.y) vel.y = -maxSpeed.y;

		if (vel.z > maxSpeed.z) vel.z = maxSpeed.z;
		else if (vel.z < -maxSpeed.z) vel.z = -maxSpeed.z;
		rigidbody2D.velocity = vel;

		//safety check, fix position and velocity
		Vector3 pos = transform.position;
		if (pos.y > 60) pos.y = 60;
		if (pos.y < 0) pos.y = 0;
		transform.position = pos;
	}
	
	void LateUpdate () 
	{
		
	}

	void OnFingerDown(FingerDownEvent e)
	{
		if(m_IsGrounded)
		{
			//jump from a grounded state
			m_CurrentPower -= JumpCost;
			isFarting = true;
			fartTime = 0;
			for(int i = 0; i < fartEffects.Length; i ++)
			{
				fartEffects[i].transform.LookAt(fartEffects[i].transform.position + -fartVec * 10);
				fartEffects[i].enableEmission = true;
			}
		}
		else if(coolDown > regenLength) //if an air jump isnt on cooldown
		{
			//fart while in the air
			coolDown = 0;
			isFarting = true;
			// An air thrust starts 35% into the curve, so with m_FartLength 1 it lasts 0.65 s;
			// unlike the ground thrust it leaves the particle effects off.
			fartTime = m_FartLength * 0.35f;
		}
	}

	void OnFingerUp(FingerUpEvent e)
	{
		if(isFarting)
		{
			// The next FixedUpdate samples the curve at 1 and ends the thrust.
			fartTime = m_FartLength; //stop the fart ASAP
		}
	}

	public void PlayShocked()
	{
		// Real time ignores the timeScale ramp, which limits shocks to one per real second.
		if(Time.realtimeSinceStartup - m_LastShocked > 1)
		{
			m_ShockEffect.transform.position = transform.position;
			m_ShockEffect.Emit(5);
			m_ShockFlash.transform.position = transform.position;
			m_ShockFlash.Emit(2);
			rigidbody2D.velocity = Vector3.zero;
			m_LastShocked = Time.realtimeSinceStartup;
			m_BirdObj.animation.Play(ShockAnim.name);
		}
	}

	void OnCollisionStay2D(Collision2D collision)
	{
		// Stay refreshes airTime on every physics step while touching, so the 0.4 s timeout in
		// FixedUpdate never fires during contact.
		if(collision.collider.tag == "Ground" || collision.collider.tag == "Obstacle")
		{
			airTime = 0;
			m_IsGrounded = true;
			m_CurrentPower = m_MaxPower;
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.tag == "Ground" || collision.collider.tag == "Obstacle")
		{
			airTime = 0;
			m_IsGrounded = true;
			m_CurrentPower = m_MaxPower;
		}
	}
}
