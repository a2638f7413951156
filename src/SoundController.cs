/*
 * Plays zombie sounds by cloning template AudioSources. Awake publishes the instance through
 * LevelGameController.soundController. makeZombieSound waits for the given delay and, if the
 * target is still active, clones a random source of the requested type at the target's position
 * under this object, plays it and destroys the clone after the clip length. ZombieWalk clones the
 * walk source under a given parent and returns it to the caller.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour {

	public enum ZombieSounds {Roar,Hit,FallDown};
	public AudioSource[] RoarsSound;
	public AudioSource[] ZombieHit;
	public AudioSource[] ZombieFallDown;
	public AudioSource zombieWalk;
	
	public AudioSource ZombieWalk(GameObject parent){
		// Returns null when no walk template is set, so callers must handle a missing source.
		if(zombieWalk ==null) return null;
		GameObject walkSoundObject = (GameObject)GameObject.Instantiate(zombieWalk.gameObject);
		walkSoundObject.transform.parent = parent.transform;
		
		return walkSoundObject.GetComponent<AudioSource>();
	}

	private void Awake() {
		Init();
	}
	
	protected void Init(){
		LevelGameController.soundController = this;
	}

	public void makeZombieSound(Transform transform, ZombieSounds soundType){
		makeZombieSound(transform, soundType, 0);
	}

	public void makeZombieSound(Transform transform, ZombieSounds soundType, float delay) {
		StartCoroutine(zombieSound(transform,soundType,delay));
	}

	protected IEnumerator zombieSound(Transform transform, ZombieSounds soundType, float delay){
		yield return new WaitForSeconds(delay);
		// The sound is dropped if the target was destroyed or deactivated during the delay.
		if(transform != null && transform.gameObject.activeSelf){
		AudioSource[] sounds = null;
		switch(soundType){
		case ZombieSounds.Roar: if(RoarsSound != null){
				sounds = RoarsSound;
			}else{
				Debug.LogWarning("No Zombies Roar Sounds");
			}
			break;
		case ZombieSounds.Hit: if(ZombieHit != null){
				sounds = ZombieHit;
			}else{
				Debug.LogWarning("No Zombies Hit Sounds");
			}
			break;
		case ZombieSounds.FallDown: if(ZombieFallDown != null){
				sounds = ZombieFallDown;
			}else{
				Debug.LogWarning("No Zombies FallDown Sounds");
			}
			break;
		}
		if(sounds != null && sounds.Length > 0){
		// The upper bound of the integer Random.Range is exclusive, so three sounds give an index
		// of 0, 1 or 2.
		int selectSound = Random.Range(0, sounds.Length);
			makeSound(transform, sounds[selectSound]);
		}
		}
	}

	protected void makeSound(Transform transform, AudioSource sound){
		GameObject go = (GameObject) Instantiate(sound.gameObject);
		go.transform.position = transform.position;
		go.name = transform.name +"_"+ sound.name;
		go.transform.parent = this.transform;
		go.GetComponent<AudioSource>().Play();
		// The clone lives for the template clip's length and is then destroyed.
		StartCoroutine(destroyAfterTime(sound.clip.length,go));
	}

	private IEnumerator destroyAfterTime(float time, GameObject toDestroy){
		yield return new WaitForSeconds(time);
		Destroy(toDestroy);
	}
}
