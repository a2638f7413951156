/*
 * Keeps one controller per scene. A second instance logs an error and destroys its own GameObject
 * in Awake. The first instance takes the ambient AudioSource and switches off the player's
 * standalone debug flag. On Start it resets the player's health, equips the configured weapon,
 * starts the ambient sound and then calls the overridable Init hook.
 */
using UnityEngine;

public class BaseGameController : MonoBehaviour {

    private static BaseGameController _instance;
    public PlayerHero Player;
    private AudioSource ambientSound;

    private void Awake()
    {
        if (_instance != null)
        {
            Debug.LogError("Can't have multiple GameControllers on the scene! Destroying self... " + gameObject.name);
            Destroy(gameObject);
            return;
        }

        ambientSound = GetComponent<AudioSource>();

        if (Player != null && Player.StandaloneDebug)
        {
            Debug.LogError("Player was set to Standalone, but GameController is active"); 
            Player.StandaloneDebug = false;
        }
        // The static reference is set only after the duplicate check, so a later controller's
        // Awake finds this one and removes itself.
        _instance = this;
    }

    void Start ()
    {
        if (Player != null)
        {
            Player.ResetHealth();
            Player.SetWeapon(GameConfig.CurrentWeapon, true);
        }
        else
        {
            Debug.LogError("NO PLAYER FOUND!");
        }
        
        if (ambientSound != null)
        {
            ambientSound.Play();
        }
        
        Init();
    }

    /// <summary>
    /// Empty hook for subclasses, run at the end of Start after the player and sound are set up.
    /// </summary>
    protected virtual void Init()
    {
        
    }

   
}
