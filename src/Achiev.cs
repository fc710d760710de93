/*
 * Serializable achievement with two icons, a type and data entries; it starts enabled with one
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class Achiev{
	public Sprite ico;
	public Sprite ico_2;
	public AchievType type;
	public List<AData> data;

	public bool isEnable = true;

	public Achiev(){

		isEnable = true;
		data = new List<AData> ();
		data.Add (new AData ());
	}

	public bool isMulti(){
		return (data.Count > 1);
	}
}
