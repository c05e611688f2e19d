/*
 * Acts as a slide-to-buy control: releasing the slider near the end (value 0.9 or more) triggers
 * the parent MarketItem, any release resets it to zero, and two seconds later BuyTimer restores
 * the colours and sets isDone back to true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class SliderScript : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public Image fill, VisionImage;
    public Text text;
    public bool isDone = true;
    private Color def;

    private void Start()
    {
        // Remembers the starting colour so BuyTimer can put it back after a release.
        def = VisionImage.color;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
        if (GetComponent<Slider>().value < 0.9f)
        {
            GetComponent<Slider>().value = 0;
            text.text = string.Empty;
            StartCoroutine(BuyTimer());
            

        }
        else
        {
            
            GetComponentInParent<MarketItem>().wasClicked();
            GetComponent<Slider>().value = 0;
            text.text = string.Empty;
            isDone = false;
            StartCoroutine(BuyTimer());
        }

    }

    IEnumerator BuyTimer()
    {

        yield return new WaitForSeconds(2);
        VisionImage.color = def;
        isDone = true;
        fill.color = new Color(68f / 255f, 221f / 255f, 221f / 255f, 1f);

    }

}
