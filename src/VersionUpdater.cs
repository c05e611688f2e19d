/*
 * On Awake, copies the shared Version string asset into the Text on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionUpdater : MonoBehaviour
{
    Text VersionText;
    public StringVariable Version;
    void Awake ()
    { 
        VersionText = GetComponent<Text>();
        VersionText.text = Version.Value;
    }
}
