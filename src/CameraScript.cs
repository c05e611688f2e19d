/*
 * Keeps the camera over its target, following x and z while holding its own height.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
    }
}
