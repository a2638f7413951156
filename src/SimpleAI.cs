/*
 * Drives one enemy's life. Init gathers child components, subscribes to hit areas, sound hit
 * areas, the health bar, the mover and animation events, and starts self-restarting coroutines for
 * pose blending, walk sound and target thinking. An enemy is either aggressive and chasing, or
 * eating until a shot, a sound or the player's nearness rouses it. Shots lower Health: some shots,
 * counted by static state shared by all enemies, knock the body into a ragdoll with a timed
 * get-up, and the rest play a hit reaction. Reaching the target starts an attack whose hit is
 * checked 1.3 s later. Death hands the body to the ragdoll and DeadBodiesControl and removes this
 * component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleAI : MonoBehaviour 
{
    public enum ZombieType
    {
        Normal,
        Easy,
        Hard
    }
    /// <summary>
    /// Both events start with an empty delegate, so raising them with no subscribers does not
    /// throw.
    /// </summary>
    public event System.Action<SimpleAI> OnDeadEvent = delegate {};
    public event System.Action<float> OnHealthChangedEvent = delegate {};
    
    private string hitString = "Hit";
    private string deathString = "dead";
    private string attackString = "attack";
    /// <summary>
    /// Animator bool that holds the eating loop; it is cleared when the enemy is roused.
    /// </summary>
    private string eatString = "Eat";
    private CharacterController charController;
    private Collider[] colliders;
    protected HealthBar healthBars;
	
    
    /// <summary>
    /// Filled in Init; a shot on any of these areas reaches onHitAreaShot until death or
    /// destruction unsubscribes it.
    /// </summary>
    protected HitArea[] hitAreas;
    [NonSerialized]
    public Rigidbody[] allRigidbodes;
    protected ZombieControllerAnimationEvents animationEvents;
    protected Animator animator;
    protected RagdollHelper rhelper;
    protected Transform myTransform;
    protected Transform _target;
    protected SimpleMove myMovingControll;
    protected UnityEngine.AI.NavMeshObstacle obstacle;
    
    private GameObject shadow;
    
    protected bool isAgressiveToPlayer;
    public ZombieType zombieType;
    
    /// <summary>
    /// newBlendPose is the goal that changeBlendPose picks; oldBlendPose is the value Update eases
    /// toward it and sends to the animator.
    /// </summary>
    private float newBlendPose;
    private float oldBlendPose;

    /// <summary>
    /// False during a hit reaction, a knockdown and after death; waitSomeTime and goAfterWait set
    /// it back.
    /// </summary>
    protected bool canAttack = true;
    /// <summary>
    /// Seconds between passes of thinkToFindNewTarget.
    /// </summary>
    protected float timeToThink = 2.0f; 
    /// <summary>
    /// Radius within which a passive enemy is roused and an aggressive one drops another target for
    /// the player.
    /// </summary>
    private float distanceToFindPlayer = 10.0f;
    protected float _health;
    /// <summary>
    /// Non-zero while a hit reaction or knockdown runs; it blocks new reactions and retargeting
    /// until it is reset to 0.
    /// </summary>
    protected int hitCount;
    /// <summary>
    /// Seconds the body stays ragdolled before partHit tries to stand it up.
    /// </summary>
    protected float ragDollTimeHit = 1.2f;
    private bool _ragDollHit;
    /// <summary>
    /// Static, so shots on different enemies add to the same count.
    /// </summary>
    private static int countDown;
    private bool ragDollHit;
    private bool roused;
   
    public void setAgressive(bool agressive)
    {
        isAgressiveToPlayer = agressive;
    }
    
    /// <summary>
    /// The third counted shot is the first knockdown; after that the gap is drawn from 2 to 4 by
    /// the integer Random.Range(2, 5).
    /// </summary>
    private static int nextDown = 3;

    /// <summary>
    /// Chooses the stats set by zombieType; the last return covers enum values outside the three
    /// named ones.
    /// </summary>
    protected EnemyStats Stats
    {
        get
        {
            if (zombieType == ZombieType.Normal)
            {
                return GameConfig.DefaultZombieStats;
            }
            else if (zombieType == ZombieType.Easy)
            {
                return GameConfig.EasyZombieStats;
            }
            else if (zombieType == ZombieType.Hard)
            {
                return GameConfig.HardZombieStats;
            }
            return GameConfig.DefaultZombieStats;
        }
    }
    
    private void Start () 
    {
        // Init runs first because the branches below use the mover, animator and sound components
        // it finds.
        Init();
        
  
        // Random.value lies in [0, 1], so about 30% of enemies start aggressive whatever was set
        // before.
        if (UnityEngine.Random.value < 0.3f)
        {
            isAgressiveToPlayer = true;
        }
      
        if (isAgressiveToPlayer)
        {
            // iAmUp must be true before Target is assigned, since the Target setter only starts
            // movement for an enemy that is up.
            iAmUp = true;
            
            // With no target yet, the enemy heads for a random object tagged "Rat"; if none exists
            // it waits for the next think, which gives it the player. A target set before Start is
            // replaced by the player.
            if (Target == null)
            {
                GameObject[] rats = GameObject.FindGameObjectsWithTag("Rat");
                if (rats != null && rats.Length > 0)
                {
                    Target = rats[UnityEngine.Random.Range(0, rats.Length)].transform;   
                }
            }
            else
            {
                unitGoToPlayer();
            }
        }
        else
        {
            // Passive enemies stand still and play the eating loop until roused.
            unitStop();
            eat();
        }
        // The thinking loop runs for both kinds, since it is also what rouses passive enemies near
        // the player.
        StartCoroutine(thinkToFindNewTarget());

        if (LevelGameController.soundController != null)
        {
            LevelGameController.soundController.makeZombieSound(transform, SoundController.ZombieSounds.Roar, UnityEngine.Random.value * 10);
        }
        
		
	}
    
    private void eat()
    {
        if (animator != null)
        {
            animator.SetBool(eatString, true);
        }
    }
    private AudioSource myWalkSound;
    private bool deadSound;
    
    protected virtual void Init()
    {
        hitAreas = GetComponentsInChildren<HitArea>();
        allRigidbodes = GetComponentsInChildren<Rigidbody>();
        charController = GetComponentInChildren<CharacterController>();
        colliders = GetComponentsInChildren<Collider>();
        
  
        
        // The walk sound is polled by soundWhenWalk every 0.1 s.
        myWalkSound = LevelGameController.soundController.ZombieWalk(gameObject);
        StartCoroutine(soundWhenWalk());
        // The UnderHips child's GameObject; onUnitDead hides it.
        shadow = GetComponentInChildren<UnderHips>().gameObject;
        
        if (hitAreas != null)
        {
            foreach (HitArea area in hitAreas)
            {
                area.OnShotEvent += onHitAreaShot;
            }
        }
        else
        {
            Debug.LogWarning("SimpleAI with no HitAreas! Won't get any damage");
        }

        SoundHitArea[] soundHitAreas = GetComponentsInChildren<SoundHitArea>();
        
        if (soundHitAreas != null)
        {
            foreach (SoundHitArea soundHitArea in soundHitAreas)
            {
                soundHitArea.onHit += upZombie;
            }
        }
        
        healthBars = GetComponentInChildren<HealthBar>();

        if (healthBars != null)
        {
            // The bar receives health as a fraction from 0 to 1 on every Health change.
            OnHealthChangedEvent += healthBars.SetHealthCoefValue;
        }
        else
        {
            Debug.LogWarning("SimpleAI with no HealthBar!");
        }

        // Set after the bar subscribes, so the bar starts at MaxHealth / MaxHealth = 1.
        Health = Stats.MaxHealth;
        myMovingControll = GetComponentInChildren<SimpleMove>();
        
        if (myMovingControll != null)
        {
            // The mover enables itself only if it finds a NavMeshAgent and an Animator and the
            // stats are not null.
            myMovingControll.Init(Stats);
            
            // Arrival leads to an attack; a path that cannot be completed goes to
            // attackWithNoDeath, which is empty here.
            myMovingControll.OnDestinationReached += OnDestinationReached;
            myMovingControll.OnDeadLockReached += attackWithNoDeath;
        }
        else
        {
            Debug.LogWarning("SimpleAI with no MovingObject!");
        }
       
        animator = GetComponentInChildren<Animator>();
        if (animator == null)
        {
            Debug.LogWarning("SimpleAI with no Animator!");
        }
        else
        {
            animator.enabled = true;
            newBlendPose = UnityEngine.Random.value;
            // Starting both values equal keeps Update from easing on the first frames.
            oldBlendPose = newBlendPose;
            animator.SetFloat("BlendPose", newBlendPose);
        }

        rhelper = GetComponentInChildren<RagdollHelper>();
        animationEvents = GetComponentInChildren<ZombieControllerAnimationEvents>();

        if (animationEvents != null)
        {
            // When the eating outro's animation event fires, the enemy stands up 0.3 s later
            // through iAmUpWait.
            animationEvents.onEatOutro += () =>
                                               {
                                                   StartCoroutine(iAmUpWait());
                                               };
        }
        else
        {
            Debug.LogWarning("SimpleAI with no ZombieControllerAnimationEvents!");
        }

        StartCoroutine(changeBlendPose());
    }

    /// <summary>
    /// Every 2 to 6 seconds picks a new pose goal, then starts itself again as a new coroutine.
    /// </summary>
    IEnumerator changeBlendPose()
    {
        yield return new WaitForSeconds(2 + UnityEngine.Random.value * 4);
        newBlendPose = UnityEngine.Random.value;
        StartCoroutine(changeBlendPose());
    }

    /// <summary>
    /// Moves the blend value 0.3 per second toward the goal, so going from 0.2 to 0.8 takes 2 s;
    /// when the gap is smaller than one frame's step it snaps to the goal.
    /// </summary>
    private void Update()
    {
        if (newBlendPose != oldBlendPose && animator != null)
        {
            if (Mathf.Abs(newBlendPose - oldBlendPose) < Time.deltaTime * 0.3f)
            {
                oldBlendPose = newBlendPose;
            }
            else
            {
                oldBlendPose += Mathf.Sign(newBlendPose - oldBlendPose) * Time.deltaTime * 0.3f;
                animator.SetFloat("BlendPose", oldBlendPose);
            }
        }
    }
    
    /// <summary>
    /// Runs every timeToThink seconds and starts itself again. It retargets only an aggressive
    /// enemy that is not mid-attack and has no hit reaction running.
    /// </summary>
    protected virtual IEnumerator thinkToFindNewTarget()
    {
        yield return new WaitForSeconds(timeToThink);

        if (test)
        {
            Debug.Log(isAgressiveToPlayer + " " + makeAttack + " " + hitCount + " " + Target + " " + _target);
        }
        if (isAgressiveToPlayer && !makeAttack && hitCount <= 0)
        {
            Target = targetCheck(_target);
        }

        // A passive enemy within distanceToFindPlayer of the player is roused.
        if (!isAgressiveToPlayer && Vector3.Distance(this.transform.position, PlayerHero.instance.transform.position) < distanceToFindPlayer)
        {
            StartCoroutine(waitSomeTimeToUp());
        }
        StartCoroutine(thinkToFindNewTarget());
    }
    
    /// <summary>
    /// The setter clamps at 0 and reports the fraction of MaxHealth; with MaxHealth 100, a hit of
    /// 30 from 100 gives 70 and reports 0.7.
    /// </summary>
    public float Health
    {
        get { return _health; }
        protected set
        {
            _health = value < 0 ? 0 : value;
            OnHealthChangedEvent(Mathf.Max(0, _health / Stats.MaxHealth));
        }
    }
    
    /// <summary>
    /// Prefers the player once they are within distanceToFindPlayer, keeps any other target
    /// otherwise, and falls back to the player when there is no target.
    /// </summary>
    private Transform targetCheck(Transform target)
    {
        if (target != null)
        {
            if (target != PlayerHero.instance.transform && Vector3.Distance(transform.position, PlayerHero.instance.transform.position) < distanceToFindPlayer)
            {
                return PlayerHero.instance.transform;
            }
            else
            {
                return target;
            } 
        }
        if (PlayerHero.instance != null)
        {
            return PlayerHero.instance.transform;
        }
        return null;
    }
    
    /// <summary>
    /// With nextDown 3, calls one and two return false, the third returns true, resets the count
    /// and draws the next gap from 2 to 4.
    /// </summary>
    private static bool newShoot()
    {
        countDown++;
        if (countDown >= nextDown)
        {nextDown = UnityEngine.Random.Range(2, 5);
            countDown = 0;
            return true;
        }

       
        return false;
    }
    /// <summary>
    /// Any shot rouses a passive enemy. Damage is the weapon's damage times the coefficient for the
    /// area type, so 20 damage on an area with coefficient 2 removes 40.
    /// </summary>
    protected virtual void onHitAreaShot(SimpleWeapon wpn, HitArea area, RaycastHit hit)
    {
        ragDollHit = newShoot();

        if (!isAgressiveToPlayer)
        {
            StartCoroutine(waitSomeTimeToUp());
        }
        
        if (animator != null)
        {
            Health -= wpn.Stats.Damage * GameConfig.AreaDamageCoeff[area.AreaType];
            // Clears the attack flag so a later arrival can start a fresh attack.
            makeAttack = false;
            
            if (Health > 0)
            {
                // Only an enemy that is up and not already reacting gets a reaction; shots during
                // a reaction only take health.
                if (iAmUp && hitCount == 0)
                {
                    canAttack = false;
                    if (!ragDollHit)
                    {
                        hitCount++;
                            
                        animator.SetFloat("HitPose", UnityEngine.Random.value);
 
                        if (animator != null)
                        {
                            // The hit area picks the trigger name from where the ray struck.
                            animator.SetTrigger(area.getHit(hit.point));
                        }
                        StartCoroutine(afterAnimationHitDoubleCheker());
                    }
                    else
                    {
                        hitCount++;
						// Root motion is off while ragdolled and goAfterWait turns it back on.
						animator.applyRootMotion = false;
						rhelper.animationName = "GetUpFromBack";
                        rhelper.ragdolled = true;
                        // Marks the body as already ragdolled, so onUnitDead does not ragdoll it
                        // again.
                        fallDown = true;
                        StartCoroutine(partHit(wpn, area,hit));
						// Pushes the hit body part away from the player's gaze ray, along which shots
						// and punches come, at a velocity change of 6.
						Vector3 pushDirection = (hit.point - PlayerHero.instance.Raycaster.CurrentRaycast.origin).normalized * 6;
                        area.GetComponent<Rigidbody>().AddForce(pushDirection, ForceMode.VelocityChange);
					}
                    
                    
                
                    // Movement stops for both the hit reaction and the knockdown.
                    unitStop();
                }
                
                
            }
            else
            {
                onUnitDead();
            }
        }
    }

    
    private IEnumerator waitSomeTimeToUp()
    {
        yield return new WaitForSeconds(UnityEngine.Random.value);
        // Several wake-ups may be queued; only the first one rouses the enemy.
        if (!roused)
        {
            roused = true;
            isAgressiveToPlayer = true;
            // Before iAmUp is set this only stores the target; movement begins when iAmUpWait
            // assigns it again after the eating outro.
            Target = targetCheck(_target);
            if (animator != null)
            {
                animator.SetBool(eatString, false);
            }
        }
    }
    
    /// <summary>
    /// Sets iAmUp and assigns the target again, so that the Target setter now starts movement. An
    /// aim stored by upZombieAndGoToNewAim takes precedence over the usual target check.
    /// </summary>
    private IEnumerator iAmUpWait()
    {
        yield return new WaitForSeconds(0.3f);
        iAmUp = true;

        if (goToThisAimAfterUp == null)
        {
            Target = targetCheck(_target);
        }
        else
        {
            Target = goToThisAimAfterUp;
        }
    }
    
    private IEnumerator partHit(SimpleWeapon wpn, HitArea area, RaycastHit hit)
    {
         
        // Copies the flag at the start, because later shots overwrite the field during the wait.
        bool _ragDollHit = ragDollHit;
        
        yield return new WaitForSeconds(ragDollTimeHit);
        
        if (!noAttackIAmDead && _ragDollHit && Health > 0)
        {
				// A hips forward vector that points upward means the body lies on its back, so the
				// back get-up is used; otherwise the belly get-up is used.
				if (animator.GetBoneTransform(HumanBodyBones.Hips).forward.y > 0)
				{
					animator.SetBool("GetUpFromBack", true);
					rhelper.animationName = "GetUpFromBack";
				}
				else
				{
					animator.SetBool("GetUpFromBelly", true);
					rhelper.animationName = "GetUpFromBelly";
				}
            Debug.Log(name + " Ragdoll false, live");
            rhelper.ragdolled = false;
            fallDown = false;
            
            // goAfterWait later clears hitCount, restores root motion and sends the enemy back
            // toward the player.
            StartCoroutine(goAfterWait());
        }
        
    }
    
    private IEnumerator afterAnimationHitDoubleCheker()
    {
        // Gives the hit reaction 0.4 s before the exit parameter is set.
        yield return new WaitForSeconds(0.4f);
        unitGoToTargetAfterHit();
    }

    private bool iUpALongTimeAgo;
    protected bool iAmUp;
    private bool fallDown;
    
    /// <summary>
    /// Sets the animator's exit flag and, through waitSomeTime, returns the enemy to the chase 0.3
    /// s later.
    /// </summary>
    protected virtual void unitGoToTargetAfterHit()
    {
        StartCoroutine(waitSomeTime());
        animator.SetBool("ExitMainHit", true);
    }

    private bool makeAttack;
    public bool noAttackIAmDead;

    private IEnumerator waitSomeTime()
    {
        yield return new WaitForSeconds(0.3f);
        // Acts only if a reaction is still counted, so a count already cleared elsewhere is not
        // handled twice.
        if (hitCount > 0)
        {
            makeAttack = false;
            unitGoToPlayer();
            canAttack = true;
            hitCount =0;
        }
    }
    
    private IEnumerator goAfterWait()
    {
        yield return new WaitForSeconds(0.5f);
        hitCount = 0;
        animator.applyRootMotion = true;
        unitGoToPlayer();
        makeAttack = false;
        canAttack = true;
    }
    
    private bool AtackWithOutDeath;
    private Vector3 attackForward;

    /// <summary>
    /// Runs 1.3 s after the attack animation starts.
    /// </summary>
    public virtual void NextAttack()
    {
        makeAttack = false;
        // The target may have been taken away during the swing (a wave timer clears it); the next
        // think gives the enemy one again.
        if (_target == null)
        {
            return;
        }
        IHitable hitable = _target.GetComponent(typeof(IHitable)) as IHitable;
        // The swing direction lies halfway between the current facing and the facing stored when
        // the attack began.
        Vector3 swingDirection = Vector3.Slerp(myMovingControll.agent.transform.forward, attackForward, 0.5f);
        
        float angle = Vector3.Angle(swingDirection, _target.transform.position-myMovingControll.agent.transform.position);
        // A dead enemy's pending swing can no longer land.
        if (noAttackIAmDead)
        {
            canAttack = false;
        }
        // The hit lands only within AttackDistance, less than 90 degrees off the swing and while
        // attacks are allowed; it then calls OnDestinationReached to chain the next attack.
        if (Stats.AttackDistance > Vector3.Distance(myMovingControll.agent.transform.position,
                                     _target.position) && angle < 90 && canAttack)
        {
            if (hitable != null)
            {
                if (LevelGameController.soundController != null)
                {
                    LevelGameController.soundController.makeZombieSound(transform, SoundController.ZombieSounds.Hit, 0);
                }
                hitable.OnHit(); 
            }
            
            OnDestinationReached();
        }
        else if (canAttack)
        {
            // Out of reach or behind: the target is checked again so the enemy resumes the chase.
            Target = targetCheck(_target);
        }
    }
    
    /// <summary>
    /// Empty hook for the mover's deadlock event.
    /// </summary>
    protected virtual void attackWithNoDeath()
    {
    }

    private bool iAmDead;
    
    /// <summary>
    /// Acts only when the enemy is up. A StaticTarget redirects the enemy through Riched; any other
    /// target with IHitable is attacked if no attack is running and attacks are allowed.
    /// </summary>
    public virtual void OnDestinationReached()
    {
        if (iAmUp)
        {
            if (_target == null)
            {
                return;
            }

            if (_target.GetComponent<StaticTarget>() != null)
            {
                _target.GetComponent<StaticTarget>().Riched(this);
            }
        
            else if (!makeAttack && canAttack)
            {
                IHitable hitable = _target.GetComponent(typeof (IHitable)) as IHitable;
            
                if (hitable != null)
                {
                    unitStop();
                    makeAttack = true;
                    if (animator != null)
                    {
                        
                        // Stored for NextAttack, which compares it with the facing at the end of
                        // the swing.
                        attackForward = myMovingControll.agent.transform.forward;
                        animator.SetTrigger(attackString);
                        // Forces the attack state on layer 0 from its start, with a 0.2 s blend.
                        animator.CrossFade(attackString, 0.2f, 0,0);
                        StartCoroutine(AfterAttack());
                    }
                }
            }
        }
    }

private IEnumerator AfterAttack()
    {
        yield return new WaitForSeconds(1.3f);
        NextAttack();
    }
    
     private IEnumerator noAttack()
    {
        yield return new WaitForSeconds(2f);
    }
    
    public virtual void unitStop()
    {
        myMovingControll.StopMove();
    }
    
    /// <summary>
    /// Only an enemy whose current target is fromTarget is redirected, so a waypoint affects just
    /// the enemies heading to it.
    /// </summary>
    public virtual void ChangeTarget(Transform fromTarget, Transform newTarget)
    {
        if (fromTarget == _target)
        {
            Target = targetCheck(newTarget);
        }
    }
    
    /// <summary>
    /// The setter calls MoveTo only for a target different from lastTarget; for the same target it
    /// resumes movement. An enemy that is not up only stores the value.
    /// </summary>
    public Transform Target
    {
        private get { return _target; }
        set 
        { 
            _target = value;
            if (iAmUp)
            {
                if (myMovingControll != null && lastTarget != _target)
                {
                    myMovingControll.MoveTo(_target); 
                    lastTarget = _target;
                }
                else if (myMovingControll != null && _target != null)
                {
                    myMovingControll.ResumeMove();
                    
                }
            }
        }
    }
    private Transform lastTarget;

    protected virtual void unitGoToPlayer()
    {
        Target = PlayerHero.instance.transform;
    }
    
    /// <summary>
    /// Called by sound hit areas; the passed Transform is not used. An enemy that is up chases the
    /// player, and a passive enemy that is not up is roused.
    /// </summary>
    public virtual void upZombie(Transform from)
    {
        if (!iAmUp)
        {
            if (!isAgressiveToPlayer)
            {
                StartCoroutine(waitSomeTimeToUp());    
            }
        }
        else
        {
            unitGoToPlayer();
        }
    }
    
    public virtual void upZombieAndGoToNewAim(Transform aim)
    {
        // Read by iAmUpWait once the enemy stands up.
        goToThisAimAfterUp = aim;
        if (!isAgressiveToPlayer)
        {
            StartCoroutine(waitSomeTimeToUp());
        }
    }
    private Transform goToThisAimAfterUp;

    protected bool test;
    private bool soundMoveOn;
    
    /// <summary>
    /// Every 0.1 s the walk sound's pitch follows the mover's speed divided by 4, scaled by the
    /// time scale; the sound plays while the mover can move and stops otherwise.
    /// </summary>
    private IEnumerator soundWhenWalk()
    {
        yield return new WaitForSeconds(0.1f);
        
        if (myMovingControll.CanMove)
        {
            myWalkSound.pitch = myMovingControll.Speed/4;
            myWalkSound.pitch *= Time.timeScale;
            
            if (myWalkSound != null && !myWalkSound.isPlaying)
            {
                myWalkSound.Play();
            }
        }
        else
        {
            if (myWalkSound != null && myWalkSound.isPlaying)
            {
                myWalkSound.Stop();
            }
        }
        StartCoroutine(soundWhenWalk());
    }
    
    /// <summary>
    /// The steps run in this order: stop the walk sound and raise the death event, stop and disarm,
    /// hide the shadow and drop the hit subscriptions. The agent and mover are then switched off,
    /// and the body is ragdolled unless a knockdown already did it. Last come the fall sound, the
    /// dead-body components, and the destruction of the mover and of this component, which ends its
    /// coroutines.
    /// </summary>
    protected virtual void onUnitDead()
    {
        if (myWalkSound != null && myWalkSound.isPlaying)
        {
            myWalkSound.Stop();
        }

        myWalkSound = null;
        OnDeadEvent(this);
        PlayerHero.instance.AddSlowTime();
        unitStop();
        makeAttack = false;
        canAttack = false;
        noAttackIAmDead = true;
        
        shadow.SetActive(false);
        
        
        if (hitAreas != null)
        {
            foreach (HitArea area in hitAreas)
            {
                area.OnShotEvent -= onHitAreaShot;
            }
        }

		myMovingControll.agent.enabled = false;

		myMovingControll.enabled = false;

        if (!fallDown)
        {
            rhelper.animationName = "dead";
            rhelper.ragdolled = true;
            fallDown = true;
        }
        
        
        if (LevelGameController.soundController != null)
        {
            LevelGameController.soundController.makeZombieSound(transform, SoundController.ZombieSounds.FallDown, 0.4f);
        }
        // The ZombieNormalDeath components found in the children are enabled after this, so they
        // start working on the corpse.
        gameObject.AddComponent<DeadBodiesControl>();
        
        ZombieNormalDeath[] normals = GetComponentsInChildren<ZombieNormalDeath>();
        
        foreach (ZombieNormalDeath normal in normals)
        {
            normal.enabled = true;
        }
        
        Destroy(myMovingControll);
        
        Destroy(this);
       
    }
    
    /// <summary>
    /// Unsubscribes from components that can outlive this one, such as the hit areas, the health
    /// bar, the mover and the sound hit areas.
    /// </summary>
    private void OnDestroy()
    {
        if (hitAreas != null)
        {
            foreach (HitArea area in hitAreas)
            {
                area.OnShotEvent -= onHitAreaShot;
            }
        }
        
        if (healthBars != null)
        {
            OnHealthChangedEvent -= healthBars.SetHealthCoefValue;
        }
        
        if (myMovingControll != null)
        {
            myMovingControll.OnDestinationReached -= OnDestinationReached;
        }
        
        SoundHitArea[] soundHitAreas = GetComponentsInChildren<SoundHitArea>();
        
        if (soundHitAreas != null)
        {
            foreach (SoundHitArea soundHitArea in soundHitAreas)
            {
                soundHitArea.onHit -= upZombie;
            }
        }
    }
}
