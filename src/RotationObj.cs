using UnityEngine;

public class RotationObj : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins 200 degrees per second about Vector3.back, independent of frame rate.
        transform.Rotate(Vector3.back, Time.deltaTime * 200);
    }
}
