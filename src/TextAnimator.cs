/*
 * Drives a UI Text label according to the chosen style. UpdateText stops any running animation,
 * then either sets fixed text and colour or starts a coroutine that cycles through four
 * half-second frames built on TextToShow. Each coroutine starts a new copy of itself when it ends,
 * so the animation repeats until UpdateText runs again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimator : MonoBehaviour
{
    public Text PlayText;
    public string TextToShow;
    public TextStyleAnim styleAnim;
    public enum TextStyleAnim {Arrows, Crosses, UnderScore, None, UpgradePurchased}
    void Start ()
    {
        PlayText = GetComponent<Text>();
        UpdateText();
    }


    public void UpdateText ()
    {
        // Stops the self-restarting chain of the previous style; without this, two animations
        // would write to the label at once.
        StopAllCoroutines();
        switch(styleAnim)
        {
            case(TextStyleAnim.Arrows):
                 // The coroutine sets TextToShow before its first yield, and the next line then
                 // overwrites it, so SWIPE TO BUY shows for the first half second.
                 StartCoroutine(AnimTextArrow());
                 PlayText.text = "SWIPE TO BUY";
                 PlayText.color = new Color(0, 1, 0, 1);
            break;
            case(TextStyleAnim.Crosses):
                // Text is left to the coroutine, and the colour stays whatever the previous style
                // set.
                StartCoroutine(AnimTextXXX());
            break;

            case(TextStyleAnim.UnderScore):
                StartCoroutine(AnimText_());
                PlayText.text = "PLAY";
            break;

            case(TextStyleAnim.None):
                PlayText.text = "NEED MORE COINS";
                PlayText.color = new Color(1, 0, 0, 1);
            break;
            case(TextStyleAnim.UpgradePurchased):
                PlayText.text = "UPGRADE BOUGHT";
                PlayText.color = new Color(0, 0, 0, 1);
            break;
        }   
    }

    IEnumerator AnimTextArrow()
    {
        PlayText.text = TextToShow;
        yield return new WaitForSeconds(0.5f);
        PlayText.text = TextToShow + ">";
        yield return new WaitForSeconds(0.5f);
        PlayText.text = TextToShow + ">>";
        yield return new WaitForSeconds(0.5f);
        PlayText.text = TextToShow + ">>>";
        yield return new WaitForSeconds(0.5f);
        // Starts a fresh copy instead of looping, so the frames TextToShow, then >, >> and >>>
        // appended, repeat every 2 seconds.
        StartCoroutine(AnimTextArrow());
    }

    IEnumerator AnimText_()
    {
        PlayText.text = TextToShow + string.Empty;
        yield return new WaitForSeconds(0.5f);
        PlayText.text = TextToShow + "_"; 
        yield return new WaitForSeconds(0.5f);
        PlayText.text = TextToShow + string.Empty; 
        yield return new WaitForSeconds(0.5f);
        PlayText.text = TextToShow + "_";
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(AnimText_());
    }

    IEnumerator AnimTextXXX()
    {
        PlayText.text = TextToShow;
        yield return new WaitForSeconds(0.5f);
        PlayText.text = "XXXXXXXXXXXXXXX";
        yield return new WaitForSeconds(0.5f);
        PlayText.text = TextToShow;
        yield return new WaitForSeconds(0.5f);
        PlayText.text = "XXXXXXXXXXXXXXX";
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(AnimTextXXX());
    }
}
