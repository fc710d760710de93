/*
 * Builds the level when it loads. Awake starts a coroutine that instantiates every assigned
 * required object, then the required forest, then the decorative forest and animals depending on
 * player settings, pausing 0.1 s after each of those last three groups if it is assigned. Finally
 * it initialises the multiplayer sender on MAINMP, or destroys that object in single player.
 */
using UnityEngine;
 using System.Collections;
 using System.Collections.Generic;
 
 public class LevelGenerator : MonoBehaviour {
 
	 public GameObject ForestRequired;
	 public GameObject ForestBeauty;
	 public GameObject Animals;
	 public GameObject[] ObjectsRequired;
	 
	 void Awake () {
		StartCoroutine("Generate");
	 }
	 
	 IEnumerator Generate() {
		for (int i = 0; i < ObjectsRequired.Length; i++) {
			if (CheckGO(ObjectsRequired[i])) Instantiate(ObjectsRequired[i]);
		}

		if (CheckGO(ForestRequired)) {
			Instantiate(ForestRequired);
			yield return new WaitForSeconds(0.1f);
		}

		if (CheckGO(ForestBeauty)) {
			// The decorative forest appears only when settings_pack is above 4; the pause happens
			// even when it is skipped.
			if (PrefsJSON.GetInt("player", "settings_pack") > 4) Instantiate(ForestBeauty);
			yield return new WaitForSeconds(0.1f);
		}

		if (CheckGO(Animals)) {
			if (PrefsJSON.GetBool("player", "animals")) Instantiate(Animals);
			yield return new WaitForSeconds(0.1f);
		}

		if(MainScript.multiplayer) {
			GameObject.Find("MAINMP").GetComponent<DataSend>().Init();
		}
		else {
			Destroy(GameObject.Find("MAINMP"));
		}

		yield return true;
	 }
	 
	 bool CheckGO(GameObject _go) {
		if (_go != null) return true;
		return false;
	 }
 }
