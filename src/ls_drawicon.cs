/*
 * Registers itself with ls_mapmanager while enabled and gives map coordinates: x and y shift world
 * X and Z, then scale them by 1.233.
 */
using UnityEngine;
using System;

public class ls_drawicon : MonoBehaviour
{
	public float x { get { return 1.233f * (transform.position.x + 24.9f); } }
	public float y { get { return 1.233f * (transform.position.z + 1025); } }
	public float rot { get { return transform.rotation.eulerAngles.y; } }
	[HideInInspector]
	public GameObject prefab;
	[HideInInspector]
	public int index;
	private bool isFirstStart;

	public TypeIcon Type;



	void Start()
	{
		ls_mapmanager.AddObject(this);
		isFirstStart = true;
	}

	void OnEnable()
	{
		// The first OnEnable comes before Start, so it is skipped and Start registers instead.
		if (isFirstStart) {
			ls_mapmanager.AddObject(this);
		}
	}

	void OnDisable()
	{
		ls_mapmanager.DeleteObject(this);
	}

	void OnDestroy()
	{
		ls_mapmanager.DeleteObject(this);
	}


}
