/*
 * Holds one static lock flag shared across the game. Start resets it to false and changeLock flips
 * it.
 */
using UnityEngine;

public class LockMoveDirectionButton : MonoBehaviour {

	public static bool state = false;
	// Use this for initialization
	void Start () {
		state = false;
	}

	public static void changeLock() {
		state = !state;
	}

	void Update () {
	}
}
