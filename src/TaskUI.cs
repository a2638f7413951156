/*
 * Text panel, reached through a static instance, that shows either the stored last and best
 * results or the finish results of the current run. SetFinishText scores the public kill counters,
 * saves them as the last game in PlayerPrefs and adds the score to PlayerState.Score. SetStartText
 * later promotes that last game to best. Both text setters return early while the panel is
 * visible.
 */
using UnityEngine;
using System;

public class TaskUI : MonoBehaviour {

	public static TaskUI instance;

	public GameObject restartButton;

	public TextMesh taskText;

	public Action onHideCallback;

	[HideInInspector]
	public int zombiesKilled;
	public int zombiesToKill = 10;
	public int zombiesKilledScore = 1;
	public int headShots;
	public int headShotsScore = 3;
	public int grenadeKills;
	public int grenadeKillsScore = 1;

	private float _gameTime;

	private void Awake() {
		instance = this;
		// Run time in SetFinishText is measured from this Awake, and the panel starts hidden.
		_gameTime = Time.time;
		gameObject.SetActive(false);
	}

	private void OnDestroy() {
		// Clears the static so it stops pointing at a destroyed panel.
		onHideCallback = null;
		instance = null;
	}

	public void ShowOrHide(bool show) {
		gameObject.SetActive(show);
		// The hide callback runs once and is then cleared, so later hides call nothing until a new
		// one is set.
		if(!show && onHideCallback != null) {
			onHideCallback();
			onHideCallback = null;
		}
	}

	public void SetInfo(string taskInfo) {
		if(taskText != null) {
			taskText.text = taskInfo;
		}
	}

	public void SetStartText() {
		if(gameObject.activeSelf) {
			return;
		}
		// The l_score key marks a finished game; without it, only "..." is shown.
		if(PlayerPrefs.HasKey("l_score")){
			int last_score = PlayerPrefs.GetInt("l_score");
			int last_kills = PlayerPrefs.GetInt("l_kills");
			float last_time = PlayerPrefs.GetFloat("l_time");
			// A missing best value falls back to the matching last value.
			int best_score = PlayerPrefs.HasKey("b_score") ? PlayerPrefs.GetInt("b_score") : last_score;
			int best_kills = PlayerPrefs.HasKey("b_kills") ? PlayerPrefs.GetInt("b_kills") : last_kills;
			float best_time = PlayerPrefs.HasKey("b_time")? PlayerPrefs.GetFloat("b_time") : last_time;
			// With no best stored the last game is stored as the best; after that only a strictly
			// higher score replaces it, and a tie keeps the earlier best.
			if(!PlayerPrefs.HasKey("b_score") || best_score < last_score){
				best_score = last_score;
				best_kills = last_kills;
				best_time = last_time;
				PlayerPrefs.SetInt("b_kills", best_kills);
				PlayerPrefs.SetInt("b_score", best_score);
				PlayerPrefs.SetFloat("b_time", best_time);
				PlayerPrefs.Save();
			}
			SetInfo("Last game.\nKilled: " + last_kills + "\nScore:" + last_score + "\nTime:" + last_time +
				"\n\nBest game.\nKilled: " + best_kills + "\nScore:" + best_score + "\nTime:" + best_time);
		}else {
			SetInfo("...");
		}
	}

	public void SetFinishText() {
		if(gameObject.activeSelf) {
			// Finish text is written only while the panel is still hidden.
			return;
		}
		// With the default weights, 10 kills, 2 headshots and 1 grenade kill score 10 + 6 + 1 = 17
		// and count 13 kills in total.
		int score_kills = zombiesKilled*zombiesKilledScore;
		int score_grenade = grenadeKills*grenadeKillsScore;
		int score_heads = headShots*headShotsScore;
		int score = score_kills + score_grenade + score_heads;
		int kills = zombiesKilled + headShots + grenadeKills;
		// Rounds to hundredths: 83.456 s becomes 8345.6, rounds to 8346, and shows as 83.46.
		float time = Mathf.RoundToInt((Time.time - _gameTime)*100)/100f;
		SetInfo("Results. \nKilled: " + zombiesKilled + "; Score: +" + score_kills + 
			"\nHeadshot: " + headShots + "; Score: +" + score_heads + 
			"\nGranade kills: " + grenadeKills + "; Score: +" + score_grenade + 
			"\nTotal: " + kills + "\nTime: " + time + " sec.");
		PlayerPrefs.SetInt("l_kills", kills);
		PlayerPrefs.SetInt("l_score", score);
		PlayerPrefs.SetFloat("l_time", time);
		PlayerState.Score += score;
		// Saving writes the last-game keys so SetStartText can read them later.
		PlayerPrefs.Save();
		// restartButton must be assigned, because it is shown here without a check.
		restartButton.SetActive(true);
	}
}
