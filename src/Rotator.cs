/*
 * Keeps this object at its starting world rotation by restoring it after every frame's updates.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    private Quaternion fixedRotation;

    void Awake()
    {
        fixedRotation = transform.rotation;
    }

    private void LateUpdate()
    {
        transform.rotation = fixedRotation;
    }
}
