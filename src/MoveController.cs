/*
 * Drives the player from joystick events and keyboard axes. The left stick moves a NavMeshAgent
 * along the ground plane, and the right stick turns the weapon within limits, passing extra yaw to
 * the body. Handlers are subscribed to the level's JoysticController in plusAllActions on Start
 * and OnEnable, and removed in MinusAllActions on OnDisable and OnDestroy. Entries in lockers
 * switch off the movement or the rotation handlers.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using Fibrum.Input;

public class MoveController : MonoBehaviour
{
    /// <summary>
    /// LockLeftAxis blocks both move methods, including the keyboard calls from Update;
    /// LockRightAxis blocks both rotate methods.
    /// </summary>
    public enum Loker {LockLeftAxis, LockRightAxis}

    public NavMeshAgent navAgent;
    public Transform rotatorPlayer;
    public Transform rotatorWeapon;
    public Transform weaponContainer;
    public Transform dirrectionObject;
    
    public float speed;
    public float rotationSpeed;
    /// <summary>
    /// Weapon yaw and pitch offsets accumulated from input, kept within plus or minus weaponXAngle
    /// and weaponYAngle.
    /// </summary>
    private float weaponYParametrRotation;
    private float weaponXParametrRotation;
    private float weaponXAngle = 20;
    private float weaponYAngle = 25;

    private Vector3 forward;
    private Vector3 right;
    public bool goToWeaponDirrection;

    public SlowAimModeController slowAimMide;
    public TextMesh testText;

    private MoveController moveController;

    private bool enabledActions;

    public List<Loker> lockers;

    private int inp;

    void Start()
    {
        // Every handler calls lockers.Contains, so the list has to exist before the first input
        // arrives.
        if (lockers == null)
        {
            lockers = new List<Loker>();
        }
        // OnEnable runs before Start; if the joystick controller was not available then, this call
        // subscribes now.
        plusAllActions();

        forward = Vector3.forward;
        right = Vector3.right;

        moveController = this;
        
        Input_2();
    }

    private void plusAllActions()
    {
        // The flag keeps OnEnable and Start from both subscribing, which would make each event run
        // its handler twice.
        if (!enabledActions)
        {
            JoysticController joystic = LevelGameController.JousticController;
            if (joystic == null)
            {
                return;
            }
            joystic.onAxisLX += NavMeshMoveX;
            joystic.onAxisLY += NavMeshMoveY;
            joystic.onAxisX += NavMeshRotate;
            joystic.onAxisY += WeaponRotate;
            joystic.ChangeDirrection += ChangeDirrection;
        }

        enabledActions = true;
    }

    public void AddLocker(Loker locker)
    {
        if (lockers == null)
        {
            lockers = new List<Loker>();
        }

        // Duplicates are ignored, so a single RemoveLocker call lifts a lock however many times it
        // was added.
        if (!lockers.Contains(locker))
        {
            lockers.Add(locker);
        }
    }

    public void RemoveLocker(Loker locker)
    {
        if (lockers.Contains(locker))
        {
            lockers.Remove(locker);
        }
    }

    void OnDisable()
    {
        MinusAllActions();
    }

    void OnEnable()
    {
        plusAllActions();
    }

    // Update is called once per frame
    void Update()
    {
        // The "Horizontal" axis feeds X movement and "Vertical" feeds Y movement.
        float horizontal = UnityEngine.Input.GetAxis("Horizontal");
        if (horizontal != 0)
        {
            NavMeshMoveX(horizontal);
        }

        float vertical = UnityEngine.Input.GetAxis("Vertical");
        if (vertical != 0)
        {
            NavMeshMoveY(vertical);
        }

        if (UnityEngine.Input.GetButtonDown("Jump")){
            Debug.Log("Jump");
        }

        if (UnityEngine.Input.GetButtonDown("Fire1")){
            Debug.Log("fire");
        }
        
        
        
    }    

    public void newForvard()
    {
        // Flattening onto the ground plane and renormalizing removes any pitch of
        // dirrectionObject, so these directions stay horizontal.
        forward = Vector3.ProjectOnPlane(dirrectionObject.forward, Vector3.up).normalized;
        right = Vector3.ProjectOnPlane(dirrectionObject.right, Vector3.up).normalized;
    }

    public void NavMeshMoveX(float x)
    {
        // Displacement per call is speed times input times deltaTime along the flattened right
        // vector; for example, speed 3, x 1 and a 0.02 s frame move 0.06 units. With
        // goToWeaponDirrection set, the weapon container's axes are used instead of
        // dirrectionObject's.
        if (!lockers.Contains(Loker.LockLeftAxis))
        {
            if (!goToWeaponDirrection)
            {
                navAgent.Move(speed * x * Vector3.ProjectOnPlane(dirrectionObject.right, Vector3.up).normalized * Time.deltaTime);
            }
            else
            {
                navAgent.Move(speed * x * Vector3.ProjectOnPlane(weaponContainer.right, Vector3.up).normalized * Time.deltaTime);
            }
        }
    }

    public void NavMeshMoveY(float y)
    {
        if (!lockers.Contains(Loker.LockLeftAxis))
        {
            if (!goToWeaponDirrection)
            {
                // The forward direction is negated, so a positive y moves away from where the
                // reference object faces.
                navAgent.Move(speed * y * -Vector3.ProjectOnPlane(dirrectionObject.forward, Vector3.up).normalized * Time.deltaTime);
            }
            else
            {
                navAgent.Move(speed * y * -Vector3.ProjectOnPlane(weaponContainer.forward, Vector3.up).normalized * Time.deltaTime);
            }
        }
    }

    public void NavMeshRotate(float r)
    {
        if (!lockers.Contains(Loker.LockRightAxis))
        {
            // Only the part of the step that fits within plus or minus 20 degrees turns the
            // weapon; the rest turns the body. Example: an offset of 18 and a step of 5 give 23,
            // clamped to 20, so the weapon turns 2 and rotatorPlayer turns 3.
            float pastPar = weaponXParametrRotation;
            weaponXParametrRotation += r * Time.deltaTime * rotationSpeed;
            if (weaponXParametrRotation > 0)
            {
                weaponXParametrRotation = Mathf.Min(weaponXAngle, weaponXParametrRotation);
            }
            else
            {
                weaponXParametrRotation = Mathf.Max(-weaponXAngle, weaponXParametrRotation);
            }
            float res = weaponXParametrRotation - pastPar;
            float reserv = r * Time.deltaTime * rotationSpeed - res;
            Quaternion rotation = rotatorWeapon.localRotation;
            rotation *= Quaternion.Euler(new Vector3(0, res, 0));
            rotatorWeapon.localRotation = rotation;

            // Composing yaw and pitch rotations can build up roll; rebuilding from Euler angles
            // with z at 0 drops it.
            rotatorWeapon.localRotation = Quaternion.Euler(new Vector3(rotatorWeapon.localRotation.eulerAngles.x, rotatorWeapon.localRotation.eulerAngles.y, 0));
            rotatorPlayer.Rotate(rotatorPlayer.up, reserv);
        }
    }

    public void WeaponRotate(float r)
    {
        if (!lockers.Contains(Loker.LockRightAxis))
        {
            // Pitch is clamped to plus or minus 25 degrees, and anything beyond the limit is
            // dropped rather than passed on.
            float pastPar = weaponYParametrRotation;
            weaponYParametrRotation += r * Time.deltaTime * rotationSpeed;
            if (weaponYParametrRotation > 0)
            {
                weaponYParametrRotation = Mathf.Min(weaponYAngle, weaponYParametrRotation);
            }
            else
            {
                weaponYParametrRotation = Mathf.Max(-weaponYAngle, weaponYParametrRotation);
            }
            float res = weaponYParametrRotation - pastPar;
            Quaternion rotation = rotatorWeapon.localRotation;
            rotation *= Quaternion.Euler(new Vector3(res, 0, 0));
            rotatorWeapon.localRotation = rotation;

            rotatorWeapon.localRotation = Quaternion.Euler(new Vector3(rotatorWeapon.localRotation.eulerAngles.x, rotatorWeapon.localRotation.eulerAngles.y, 0));
        }
    }

    void OnDestroy()
    {
        MinusAllActions();
    }

    private void MinusAllActions()
    {
        JoysticController joystic = LevelGameController.JousticController;
        if (enabledActions && joystic != null)
        {
            joystic.onAxisLX -= NavMeshMoveX;
            joystic.onAxisLY -= NavMeshMoveY;
            joystic.onAxisX -= NavMeshRotate;
            joystic.onAxisY -= WeaponRotate;
            joystic.ChangeDirrection -= ChangeDirrection;
        }

        // The flag is cleared even when nothing was removed, so the next enable subscribes again.
        enabledActions = false;
    }

    private void ChangeDirrection()
    {
        slowAimMide.FastRotate();
    }

    private void Input_2()
    {
        slowAimMide.enabled = true;
        if (moveController != null)
        {
            moveController.goToWeaponDirrection = false;
        }
        inp = 2;
    }
}
