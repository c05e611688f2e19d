/*
 * Destroys whichever GameObject is assigned in the inspector when KillMyself is called.
 */
using UnityEngine;

public class Suicide : MonoBehaviour
{
    public GameObject  @object;
    public void KillMyself ()
    {
        Destroy(@object);
    }
}
