/*
 * Serializable inspector record for one car: object, level, type and flags.
 */
using UnityEngine;
using System;

[Serializable]
public class lsCar
{
	public string name;
	public GameObject carobj;
	public int LevelCar;
	public TypeCar tc;
	public bool NoTuning;
	public bool OnlyDonate;
	public int Distance=40;



}
