/*
 * Holds Inspector-assigned wheel prefabs, each with a WheelType and texture, plus arrays for wheel
 * frictions and particle prefabs.
 */
using UnityEngine;

[System.Serializable]
public class WheelPrefab
{
	public GameObject prefab;
	public WheelType type;
    public Texture texture;
}

/// <summary>
/// Сохранение данных на уровне
/// </summary>
public class PrefabManager : MonoBehaviour {

    public WheelPrefab[] wheelPrefabs;

    public TwoArray[] wheelFrictions;
    public ParticleSystem[] particlePrefabs;
}
