/*
 * ScriptableObject assets, created from the Variables menu, that each hold one shared Transform or
 * string value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variables/transform")]
public class TransformVariable : ScriptableObject
{
    public Transform thisTransform;
}
[CreateAssetMenu(menuName = "Variables/string")]
public class StringVariable : ScriptableObject
{
    public string Value;
}
