/*
 * Sizes this RectTransform's height to 296 units per child at start.
 */
using UnityEngine;

public class ContentSizer : MonoBehaviour
{

    private void Start()
    {
        this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 296 * transform.childCount);
    }
}
