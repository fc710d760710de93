using UnityEngine;

/// <summary>
/// A string kept on a list button, e.g. the friend's room name or player id its click uses.
/// </summary>
public class Values : MonoBehaviour {
	public string str;
}
