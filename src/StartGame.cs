/*
 * Runs the opening cut scene and then hands control to the player. Start builds a table that maps
 * times in seconds to actions. CutSceneUpdate checks that table every 0.1 s against mainTimer,
 * which Update advances, and it runs and removes each action that is due. The actions fade a black
 * eyes overlay, swap humans for zombies, play sounds and hide the wagon, while Update rocks the
 * wagon. startplay, the last action, puts the hero at newPoint and restores control; with
 * noCutScene set, Start does this placement at once.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StartGame : MonoBehaviour
{
    public PlayerHero hero;
    public GameObject crossHair;
    public Image eyes;
    public GameObject zombie;
    public GameObject wagon;
    public AudioSource train;
    public AudioSource Explosion;
    public AudioSource ZombieRoar;
    public AudioSource ambient;

    enum WhatToDoWithEyes 
    {
        opening,
        closing,
        none
    };

    /// <summary>
    /// Starts as opening, the enum's first member, until firstClosedEyes sets none.
    /// </summary>
    WhatToDoWithEyes eyesActions;
    float mainTimer = 0f;
    /// <summary>
    /// Keys are trigger times in seconds; each action runs once, at the first check where mainTimer
    /// has reached its key.
    /// </summary>
    Dictionary<float, System.Action> chainOfEvents;

	public List<GameObject> Humans;
	public List<GameObject> Zombies;
	public Transform newPoint;
    public bool noCutScene;

	// Use this for initialization
	void Start ()
    {
        if(!noCutScene)
        {
            // At mainTimer 2.55 only the 2.5 action is due; the 6.5 action waits. Actions that
            // fall due in the same check run in dictionary order, not in time order.
            chainOfEvents = new Dictionary<float, System.Action>
                                                    {
                                                        { 2.5f, ()=> 
                                                            {
                                                                startOpenEyesFirsTime();
                                                            }
                                                        },
                                                        {6.5f, ()=>
                                                            {
                                                                startClosingEyesFirsTime();
                                                            }
                                                        },
                                                        {9f, ()=>
                                                            {
                                                                startOpenEyesSecondTime();
                                                            }
                                                        },
                                                        {10.5f, ()=>
                                                            {
                                                                roar();
                                                            }
                                                        },
                                                        {12.7f, ()=>
                                                            {
                                                                zombieStop();
                                                            }
                                                        },
                                                        {13f, ()=>
                                                            {
                
                                                                startClosingEyesSecondTime();
                                                            }
                                                        },
                                                        {14f, ()=>
                                                            {
                                                                trainCrush();
                                                            }
                                                        },
                                                        {17f, ()=>
                                                            {
                                                                startplay();
                                                            }
                                                        },

                                                    };

		    
            zombie.SetActive(false);
            StartCoroutine(noWeaponAtStart());
            firstClosedEyes();

            StartCoroutine(CutSceneUpdate());

            train.Play();

            // Movement, navigation and the hero component stay off for the cut scene; startplay
            // turns them back on.
            hero.GetComponent<MoveController>().enabled = false;
            hero.GetComponent<NavMeshAgent>().enabled = false;
            // Subtracting a negative y raises the hero by 0.4 units.
            hero.transform.position -= new Vector3(0, -0.4f, 0);
            hero.enabled = false;
			foreach (var z in Zombies) {
				z.SetActive (false);
			}
        }
        else {
            // The agent is switched off around the teleport so that an active NavMeshAgent does
            // not hold its old position, then switched back on.
            hero.GetComponent<NavMeshAgent>().enabled = false;
            hero.transform.position = newPoint.position;
            hero.transform.rotation = newPoint.rotation;
            hero.GetComponent<NavMeshAgent>().enabled = true;
            this.enabled = false;
            eyes.enabled = false;
        }
	}

    /// <summary>
    /// Runs once, 0.1 s after Start, and takes away the hero's weapon, the crosshair and the
    /// ambient sound for the cut scene.
    /// </summary>
    IEnumerator noWeaponAtStart() 
    {
        yield return new WaitForSeconds(0.1f);
        hero.SetWeapon(WeaponType.None, false);
        crossHair.SetActive(false);
        ambient.Stop();
    }

    void firstClosedEyes()
    {
        eyes.color = new Color(0, 0, 0, 1);
        eyesActions = WhatToDoWithEyes.none;
    }

    /// <summary>
    /// At speed 0.5 the overlay goes from alpha 1 to 0 in 2 s, so the eyes are open by about 4.5 s.
    /// </summary>
    void startOpenEyesFirsTime() 
    {
        eyesSpeed = 0.5f;
        eyesActions = WhatToDoWithEyes.opening;
    }

    /// <summary>
    /// At speed 1 the closing fade takes 1 s and ends near 7.5 s.
    /// </summary>
    void startClosingEyesFirsTime() 
    {
        eyesSpeed = 1f;
        eyesActions = WhatToDoWithEyes.closing;
    }

    /// <summary>
    /// The swap happens while the overlay is fully black; the opening fade at 0.8 takes 1.25 s.
    /// </summary>
    void startOpenEyesSecondTime()
    {
		foreach (var z in Zombies) {
			z.SetActive (true);
		}
		foreach (var h in Humans) {
			h.SetActive (false);
		}
        eyesSpeed = 0.8f;
        zombie.SetActive(true);
        eyesActions = WhatToDoWithEyes.opening;
    }

    void roar() 
    {
        ZombieRoar.Play();
    }

    void zombieStop() 
    {
        zombie.GetComponent<Animator>().SetTrigger("bite");
    }

    /// <summary>
    /// At speed 4 the eyes close in 0.25 s and are black before trainCrush at 14 s.
    /// </summary>
    void startClosingEyesSecondTime() 
    {
        eyesSpeed = 4f;
        eyesActions = WhatToDoWithEyes.closing;
    }

    void trainCrush() 
    {
        train.Stop();
        Explosion.Play();
        zombie.SetActive(false);
        wagon.SetActive(false);
    }

    /// <summary>
    /// Reverses Start's setup, equips GameConfig.CurrentWeapon, and ends the cut scene by disabling
    /// this component, which stops Update and with it the fades and the wagon rocking.
    /// </summary>
    void startplay() 
    {
        Explosion.Stop();
        ambient.Play();
        hero.GetComponent<NavMeshAgent>().enabled = false;
        hero.transform.position = newPoint.position;
        hero.transform.rotation = newPoint.rotation;
        hero.GetComponent<NavMeshAgent>().enabled = true;
        hero.GetComponent<MoveController>().enabled = true;
        hero.SetWeapon(GameConfig.CurrentWeapon, true);
        crossHair.SetActive(true);
        eyesSpeed = 1f; 
        eyesActions = WhatToDoWithEyes.opening;
        hero.enabled = true;
        this.enabled = false;
        eyes.enabled = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
	    // Each fade stops itself by setting none once it reaches its end value.
	    if(eyesActions == WhatToDoWithEyes.opening)
        {
            openingEyes();
        }
        if(eyesActions == WhatToDoWithEyes.closing)
        {
            closingEyes();
        }
        mainTimer += Time.deltaTime;
        RotateTrain();
	}

    /// <summary>
    /// Wagon rocking state: rotatecoef is the tilt built up about x in degrees, and rotateSpeed is
    /// its current rate in degrees per second.
    /// </summary>
    float rotatecoef = 0;
    float rotateSpeedMiddle = 2f;
    float rotateSpeedOffset = 0.2f;
    float rotateSpeed = 2f;
    float rotateOffsetMiddle = 1f;
    float rotateOffsetOffset = 0.3f;

    /// <summary>
    /// The speed changes sign when the tilt passes a random bound. With these values the upper
    /// bound lies between 1 and 1.3 degrees, and the new speed lies between -2 and -2.4 degrees per
    /// second; the lower side is the mirror image.
    /// </summary>
    void RotateTrain()
    {
        // The bound is drawn again each frame, so the turning point moves within that range.
        if (rotatecoef > rotateOffsetMiddle + (Random.value * rotateOffsetOffset * rotateOffsetMiddle))
        {
			rotateSpeed = -rotateSpeedMiddle;
			rotateSpeed -= Random.value * rotateSpeedMiddle * rotateSpeedOffset;
        }

        if (rotatecoef < -rotateOffsetMiddle -(Random.value * rotateOffsetOffset * rotateOffsetMiddle))
        {
            rotateSpeed = rotateSpeedMiddle;
            rotateSpeed += Random.value * rotateSpeedMiddle * rotateSpeedOffset;
        }

        wagon.transform.Rotate(rotateSpeed * Time.deltaTime, 0, 0);

        rotatecoef += rotateSpeed * Time.deltaTime;

    }

    /// <summary>
    /// Checks the event table every 0.1 s by starting a fresh copy of itself after each pass, so
    /// checking goes on after the table is empty.
    /// </summary>
    IEnumerator CutSceneUpdate() 
    {
        yield return new WaitForSeconds(0.1f);
        List<float> rem = new List<float>();
        foreach (var key in chainOfEvents.Keys)
        {
            if(key <= mainTimer)
            {
                chainOfEvents[key]();
                rem.Add(key);
            } 
        }


        // Removal happens after the loop, because changing a Dictionary while enumerating its keys
        // throws. Every event that fired goes, so none fires twice.
        foreach (var key in rem)
            chainOfEvents.Remove(key);


        StartCoroutine(CutSceneUpdate());

    }

    /// <summary>
    /// eyesCoef is the overlay alpha, where 1 is black (eyes closed) and 0 is clear; eyesSpeed is
    /// the change in alpha per second.
    /// </summary>
    float eyesCoef = 1f; 
    float eyesSpeed = 1.5f; 
    void openingEyes() 
    {
        // Clamping at 0 lets the exact equality check below succeed and end the fade; closingEyes
        // clamps at 1 for the same reason.
        eyesCoef = Mathf.Max(0f, eyesCoef - (Time.deltaTime * eyesSpeed));
        eyes.color = new Color(0, 0, 0, eyesCoef);

        if (eyesCoef == 0)
        {
            eyesActions = WhatToDoWithEyes.none;
        }
    }

    void closingEyes()
    {
        eyesCoef = Mathf.Min(1f, eyesCoef + (Time.deltaTime * eyesSpeed));
        eyes.color = new Color(0, 0, 0, eyesCoef);

        if (eyesCoef == 1)
        {
            eyesActions = WhatToDoWithEyes.none;
        }
    }

}
