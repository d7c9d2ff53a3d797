/*
 * Drives a reel of UI images that steps through casinoImages cyclically and gives press feedback.
 * Start fills image4, image3, image2 and image1 in that order from casinoImages, leaving index at
 * the next sprite. Each UpdateImages call shifts every sprite one image along toward image4 and
 * loads the next sprite into image1, while upgrade wheels use UpdateUpgradeImages with only image1
 * and image2. The pointer handlers lower the grandparent of image1 by 5 units while pressed and
 * raise it back, with moved recording whether that offset is applied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Wheel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Sprite[] casinoImages;
    public Image image1;
    public Image image2;
    public Image image3;
    public Image image4;

    public bool isUpgradeWheel;
    bool spin = true;
    private bool active = true;
    private int index;
    bool heldDown;
    bool moved;

    /// <summary>
    /// If the object was disabled while pressed, the 5-unit offset is still applied; this undoes it
    /// so the wheel comes back at its rest position.
    /// </summary>
    public void OnEnable()
    {
        heldDown = false;
        if (moved)
        {
            var v = image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition;
            v.y += 5;
            image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = v;
            moved = false;
        }
    }
    public void Start()
    {
        // Upgrade wheels leave the images as they are and just start index at 1.
        if (isUpgradeWheel)
        {
            index++;
        }
        else
        {
            // With 5 sprites, image4 to image1 get sprites 0, 1, 2 and 3 and index ends at 4; the
            // wrap after each step lets a shorter array repeat sprites.
            if(image4 != null)
            {
                image4.sprite = casinoImages[index];
                image4.SetNativeSize();
                index++;
                if (index >= casinoImages.Length)
                index = 0;
            }
            
            if(image3 != null)
            {
                image3.sprite = casinoImages[index];
                image3.SetNativeSize();
                index++;
                if (index >= casinoImages.Length)
                index = 0;
            }
           
            if(image2 != null)
            {
                image2.sprite = casinoImages[index];
                image2.SetNativeSize();
                index++;
                if(index >= casinoImages.Length)
                index = 0;
            }
            
            image1.sprite = casinoImages[index];
            image1.SetNativeSize();
            index++;
        }
    }

    public void UpdateImages()
    {
            // Resets image1's parent to the origin, then shifts the sprites down the reel.
            image1.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            image4.sprite = image3.sprite;
            image4.SetNativeSize();
            image3.sprite = image2.sprite;
            image3.SetNativeSize();
            image2.sprite = image1.sprite;
            image2.SetNativeSize();

            // Wraps index, so with 5 sprites an index of 5 becomes 0.
            if (index >= casinoImages.Length)
                index -= casinoImages.Length;
            
            image1.sprite = casinoImages[index];
            image1.SetNativeSize();

            index++;
    }

    public void UpdateUpgradeImages()
    {
        image1.sprite = image2.sprite;
        image1.SetNativeSize();
        // The enabled state of the first child Image moves along with the sprite.
        image1.transform.GetChild(0).GetComponent<Image>().enabled = image2.transform.GetChild(0).GetComponent<Image>().enabled; ;
        if (index >= casinoImages.Length)
            index -= casinoImages.Length;

        image2.sprite = casinoImages[index];
        image2.SetNativeSize();

           // In upgrade mode each sprite name must be "title_upgrade_car_" followed by an integer,
           // or int.Parse throws.
           var suffix = int.Parse(casinoImages[index].name.Replace("title_upgrade_car_", string.Empty));

           index++;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press pushes the reel down by 5 units.
        var v = image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition;
        v.y -= 5;
        image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = v;
        heldDown = true;
        moved = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (moved)
        {
            var v = image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition;
            v.y += 5;
            image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = v;
            moved = false;
        }
        heldDown = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (heldDown)
        {
            // Together with OnPointerExit, dragging off and back on while held lifts and lowers
            // the reel again, keeping moved in line with the offset.
            var v = image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition;
            v.y -= 5;
            image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = v;
            moved = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (heldDown)
        {
            var v = image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition;
            v.y += 5;
            image1.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = v;
            moved = false;
        }
    }
}
