/*
 * Makes the scene lightmaps flicker by swapping LightmapSettings.lightmaps between two one-entry
 * arrays built in Start from textures loaded from Resources. A coroutine that restarts itself
 * waits, briefly flashes the alternate set one or more times, then starts again.
 */
using UnityEngine;
using System.Collections;

public class LightMapManager : MonoBehaviour {

	void Start(){
		path = "Lightmaps/set1/Lightmap";
		lightmapBlack[0] = new LightmapData();
		lightmapWhite[0] = new LightmapData();
		lightmapBlack[0].lightmapColor = Resources.Load(path + "Far-st", typeof(Texture2D)) as Texture2D;
		lightmapWhite[0].lightmapColor = Resources.Load(path + "Far-lh", typeof(Texture2D)) as Texture2D;
		lightmapBlack[0].lightmapDir = Resources.Load(path + "Near-st", typeof(Texture2D)) as Texture2D;
		lightmapWhite[0].lightmapDir = Resources.Load(path + "Near-lh", typeof(Texture2D)) as Texture2D;
		SetMaps(false);
		StartCoroutine(TimeTicking());
	}

	IEnumerator TimeTicking(){
		// Waits 2 to 4 seconds. The integer Random.Range then gives 1 or 2 flashes, each showing
		// the alternate set for 0.05 to 0.1 s followed by 0.1 to 0.2 s of the starting set.
		yield return new WaitForSeconds(Random.Range(1f, 2f) * 2);
		int count = Random.Range(1,3);
		while(count > 0)
		{
			SetMaps(true);
			yield return new WaitForSeconds(Random.Range(0.05f,0.1f));
			SetMaps(false);
			yield return new WaitForSeconds(Random.Range(0.1f,0.2f));
			count --;
		}
		StartCoroutine(TimeTicking());
	}

	void SetMaps(bool white){
		if(white)
			LightmapSettings.lightmaps = lightmapWhite;
		else
			LightmapSettings.lightmaps = lightmapBlack;
	}
	private string path;
	private LightmapData[] lightmapBlack = new LightmapData[1];
	private LightmapData[] lightmapWhite = new LightmapData[1];

	// Update is called once per frame
	void Update () {
		
	}
}
