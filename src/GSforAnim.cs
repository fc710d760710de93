/*
 * Turns an int into a bool (nonzero is true) for ls_mapmanager.AnimIsMini.
 */
using System;
using UnityEngine;

public class GSforAnim : MonoBehaviour {
	
	public void AAAAAAAAAAAAAAAAAAAAAAA(int i) {
		GameObject.Find ("MAIN").GetComponent<ls_mapmanager> ().AnimIsMini (Convert.ToBoolean (i));
	}
}
