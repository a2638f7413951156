/*
 * Static score, written to the PlayerPrefs key Score on each assignment; Load and Save do nothing.
 */
using UnityEngine;

public class PlayerState 
{
	private static int _score = 0;
	public static int Score { get{ return _score; } set{ _score = value; PlayerPrefs.SetInt("Score", _score); } }

	public static void Load(){
	}

	public static void Save(){
	}

}
