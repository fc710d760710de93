/*
 * Turns this object to face MainScript.Camera every frame, rereading that camera on enable and
 * start.
 */
using UnityEngine;

public class RotateForCamera : MonoBehaviour
{
    GameObject Camera3D;

    void OnEnable()
    {
        Camera3D = MainScript.Camera;
    }

    void Start()
    {
        Camera3D = MainScript.Camera;
    }
    void Update()
    {
        gameObject.transform.LookAt(Camera3D.transform);
    } 
}
