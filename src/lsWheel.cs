/*
 * Serializable wheel record with one model plus optional separate front and rear models.
 */
using UnityEngine;
using System;

[Serializable]
public class lsWheel
{
	public string name;
	public GameObject FirstType;
	public bool Twotype;
	public GameObject SecondType_Forward;
	public GameObject SecondType_Rear;
	public TypeWheel tw;
	public float Radius = 0.4f;

}
