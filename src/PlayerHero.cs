/*
 * Runs the player as a single static instance. It keeps health with timed regeneration, a blood
 * overlay and HUD updates, and handles weapon switching and a footstep sound tied to movement
 * speed. It also sends periodic sound pings to nearby SoundHitArea components and raises an event
 * on checkpoint arrival. Awake gathers components and stats, Start begins the ping loop, and
 * Update handles regeneration, speed measurement and arrival. Damage goes through the Health
 * setter, which calls Died at zero to report a failed level and raise onPlayerDeath.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.AI;
using Assets.SyranexAPI.Scripts;
using Assets.SyranexAPI.Scripts.HelpScript;

public class PlayerHero : MonoBehaviour, IHitable {

	/// <summary>
	/// Set in Awake; if several players exist, the last one to wake wins.
	/// </summary>
	public static PlayerHero instance;

	public TimeTriggerUI trigger;

	public bool StandaloneDebug;

	private PlayerStats Stats;
	private HUDManager HUDManager;

	public WeaponHolder weaponHolder;
	private SimpleWeapon currentWeapon;
	public Image bloodImage;

	protected List<Modificator> _modificators;

	private Vector3 lastPos;
	private Color bloodDefaultColor = Color.white;
	private float _recoveryTimer;

	public float startLevelTime;

	public IconState HealthState;

	public event System.Action onPlayerDeath = delegate { };
	public event System.Action toCheckPointArrived = delegate { };

	public FireColliderSystem Raycaster { get; private set; }
	public NavMeshAgent NavAgent { get; private set; }

	/// <summary>
	/// Starts at 0, so outside StandaloneDebug the player counts as dead until ResetHealth or
	/// another set raises it.
	/// </summary>
	private int _health;

	public bool IsDead {
		get { return Health < 1; }
	}

	public int Health {
		get {
			return _health;
		}
		set {
			// A dead player takes no more damage.
			if (value <= _health && IsDead) {
				return;
			}
			// Damage taken at full health starts the regen countdown. Further damage while below
			// full leaves a running countdown alone.
			if (value < _health && _health == Stats.MaxHealth) {
				_recoveryTimer = Stats.FullHealthRegenTime;
			}
			// A raise still gets past the guard above, so ResetHealth brings a dead player back.
			_health = value;
			// Died runs once, on the set that takes health to zero or below.
			if (_health <= 0) {
				Died ();
			} else if (bloodImage != null) {
				// Overlay alpha grows as health drops: with max 5, health 2 gives 0.6, and full
				// health gives 0.
				bloodDefaultColor.a = 1f - _health / (float)Stats.MaxHealth;
				bloodImage.color = bloodDefaultColor;
			}
			if (HUDManager != null) {
				HUDManager.SetHealth (_health, Stats.MaxHealth);
			}
		}
	}

	private float slowTime;

	private bool walk;

	private float TimeCoff = 10f;

	private void Awake() {
		instance = this;
		// The agent, HUD and raycaster are each searched for on this object and on its children.
		NavAgent = GetComponent<NavMeshAgent> ();
		if(NavAgent == null) {
			NavAgent = GetComponentInChildren <NavMeshAgent>();
		}
		if (bloodImage != null) {
			bloodDefaultColor = bloodImage.color;
		} else {
			Debug.LogWarning ("BloodImage not found!");
		}
		if (HUDManager == null) {
			HUDManager = GetComponent <HUDManager>();
		}
		if(HUDManager == null) {
			HUDManager = GetComponentInChildren <HUDManager>();
		}

		Raycaster = GetComponentInChildren <FireColliderSystem> ();
		if(Raycaster == null) {
			Raycaster = GetComponent <FireColliderSystem>();
		}
		Stats = GameConfig.PlayerStats;
		// Seeding lastPos keeps the first frame's speed from being measured against the origin.
		lastPos = transform.position;
	}

	private void Start() {
		if (StandaloneDebug) {
			Debug.LogError ("PlayerHero running standalone!");
			// StandaloneDebug sets full health and the configured weapon here.
			Health = GameConfig.PlayerStats.MaxHealth;
			SetWeapon (GameConfig.CurrentWeapon);
		}
		// Start time for the elapsed seconds reported by Died.
		startLevelTime = Time.time;  
		StartCoroutine(SoundPing());
	}
	public UnityEngine.AudioSource moveSound;
	public float soundPingRadius  = 3f;
	public float soundPingTime = 3f;

	private IEnumerator SoundPing()
	{
		// WaitForSeconds uses scaled time, so pings pause while timeScale is 0.
		yield return new WaitForSeconds(soundPingTime);

		// Every collider within soundPingRadius is checked, and each one with a SoundHitArea gets
		// Hit with this transform.
		var colliders = Physics.OverlapSphere(transform.position, soundPingRadius );
		foreach (var c in colliders)
		{
			var ticker = c.GetComponent<SoundHitArea>();
			if (ticker)
				ticker.Hit(transform);
		}

		//repeat ticking again after X seconds
		StartCoroutine(SoundPing());
	}

	public void Died() {
		Debug.LogError ("Player Died!");
		// Reports a LevelFinish event carrying the level name, "Fail", an empty field and the
		// seconds since startLevelTime, then raises onPlayerDeath.
		string[] customParametersArray = new string[4];

		customParametersArray[0] = Application.loadedLevelName;
		customParametersArray[1] = "Fail";
		customParametersArray[2] = string.Empty;
		customParametersArray[3] = (Time.time - startLevelTime).ToString();
		SyranexAPIEvents.Instance.SendCustomEvent (SyranexAPIEvents.EventType.LevelFinish, customParametersArray, string.Empty);
		onPlayerDeath ();
	}
		
	public void SetDestination(Vector3 pos) {
		NavAgent.SetDestination (pos);
	}

	public void SetSpeed(float speed) {
		// Negative speeds are ignored and the agent keeps its old speed.
		if (speed >= 0) {
			NavAgent.speed = speed;
		}
	}

	/// <summary>
	/// Called when hit by enemy.
	/// </summary>
	public void OnHit() {
		// Each hit costs one point of health through the Health setter.
		Health--;
	}

	public void Hit(GameObject obj) {
		Health--;
	}

	public void AddSlowTime() {
		trigger.AddSlowTime();
	}

	public void TimeTrigger() {
		if(trigger != null) {
			// Only an exact timeScale of 1 counts as normal time and starts the slow effect; any
			// other scale stops it.
			if(Time.timeScale == 1) {
				trigger.StartEffect(slowTime);
			}else {
				trigger.StopEffect();
			}
		}

	}

	private void Update() {
		if (Input.GetKeyDown (KeyCode.Space)) {
			TimeTrigger ();
		}

		// Restores one point every FullHealthRegenTime seconds, so 3 of 5 health returns to full
		// after two countdowns.
		if (Health > 0 && Health < Stats.MaxHealth) {
			_recoveryTimer -= Time.deltaTime;
			if (_recoveryTimer <= 0) {
				Health++;
				_recoveryTimer = Stats.FullHealthRegenTime;
			}
		}

		Vector3 currentPos = transform.position;
		// A frame with no time passing (time scale 0) counts as standing still.
		float currentSpeed = Time.deltaTime > 0 ? Vector3.Distance (lastPos, currentPos) / Time.deltaTime : 0;
		lastPos = currentPos;
		// The measured speed drives both the weapon holder and the footstep sound.
		weaponHolder.OnSpeedChange (currentSpeed);
		checkPlayerMove (currentSpeed);

		// Skips an infinite destination x, a stopped agent and a path still computing. The event
		// fires on every frame the agent stays within its radius.
		if (!float.IsInfinity (NavAgent.destination.x) && NavAgent.remainingDistance < NavAgent.radius && NavAgent.speed > 0 && !NavAgent.pathPending) {
			Debug.LogWarning ("toCheckPointArrived NavAgent.remainingDistance " + NavAgent.remainingDistance + " NavAgent.radius " + NavAgent.radius);
			toCheckPointArrived ();
		}
	}

	private void checkPlayerMove(float speed) {
		if(moveSound != null) {
			if (speed < 0.1) {
				if (moveSound.isPlaying) {
					moveSound.Stop();
				}
			}else {
				// Pitch is 0.5 + speed/4, scaled by time: speed 2 gives 1.0, or 0.5 at a timeScale
				// of 0.5.
				moveSound.pitch = 1.0f + speed / 4f - 0.5f;
				moveSound.pitch *= Time.timeScale;
				if (!moveSound.isPlaying) {
					moveSound.Play();
				}
			}
		}
	}

	public void ResetHealth() {
		Health = Stats.MaxHealth;
	}

	public void SetHUDVisibility(bool value) {
		if (HUDManager != null) {
			HUDManager.gameObject.SetActive (value);
		}
	}

	#region Guns Logick

	public void SetWeapon(WeaponType gun) {
		SetWeapon (gun, false);
	}

	public void SetWeapon(WeaponType gun, bool forceAmmoReset) {
		if (weaponHolder != null) {
			var resetAmmo = false;
			var newWeapon = weaponHolder.PickWeapon (gun);
			// Only an actual change of weapon swaps the event hookups and calls
			// offWeapon/onWeapon, so the HUD listens to one weapon at a time.
			if (currentWeapon != newWeapon) {
				if (currentWeapon != null) {
					currentWeapon.OnAmmoChangedEvent -= HUDManager.SetAmmo;
					currentWeapon.OnReloadStartedEvent -= processReloadStart;
					currentWeapon.offWeapon ();
				}
				currentWeapon = newWeapon;

				if (newWeapon != null) {
					resetAmmo = true;
					currentWeapon.onWeapon ();
					currentWeapon.OnAmmoChangedEvent += HUDManager.SetAmmo;
					currentWeapon.OnReloadStartedEvent += processReloadStart;
				}
			}

			// Ammo resets on a real switch or when forced; reselecting the same weapon keeps its
			// ammo.
			if (resetAmmo || forceAmmoReset) {
				currentWeapon.ResetAmmo ();
			}
		} else {
			Debug.LogError ("Can't set weapon to " + gun + ". No WeaponHolder found!");
		}
	}

	public void Reload() {
		if (currentWeapon != null) {
			currentWeapon.Reload ();
		}
	}

	private void processReloadStart(float duration) {
		// The HUD and the weapon animation show the reload for the same duration.
		HUDManager.DisplayReload (duration);
		weaponHolder.AnimateReload (duration);
	}

	public void Fire() {
		// Fire and Reload do nothing while no weapon is set.
		if (currentWeapon != null) {
			currentWeapon.TryFire();
		}
	}

	private void OnDestroy() {
		// Unhooks the HUD and reload handlers so the weapon keeps no handlers pointing at this
		// destroyed player.
		if (currentWeapon != null) {
			currentWeapon.OnAmmoChangedEvent -= HUDManager.SetAmmo;
			currentWeapon.OnReloadStartedEvent -= processReloadStart;
		}
	}

	public void SetAmmoHealthPanelActive(bool isSctive) {
		HUDManager.SetAmmoHealthPanelActive (isSctive);
	}

	#endregion

}
