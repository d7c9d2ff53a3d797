/*
 * Sets up one entry of a scrollable selection list. CreateScrollViewItem fills the label, hides
 * the info button or question mark as asked, tints locked artwork black and mirrors it for
 * non-blue entries, then shows the first sprite. Artwork goes through a UI Image when the image
 * object has one, otherwise through a SpriteRenderer. With more than one sprite, Update cycles
 * through them every half second of real time.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeDex;

public class CarSelectionScrollViewItem : ScrollViewItem
{
    public GameObject nameObj;

    public GameObject infobuttonObj;

    public GameObject imageObj;

    public GameObject questionMark;
    public GameObject trophyImage;
    public GameObject trophyLabel;

    public int objectId;

    public bool isLocked;

    [HideInInspector]
    public string name;

    [HideInInspector]
	public Sprite[] sprites;
	
	private SpriteRenderer _spriteRenderer;
    
    private Image _image;

	private bool rotate;
	
	private float _rotateInterval = 0.5f;
	
	private float _timer;
	
	private int _frame;

	private Sprite[] rotatingSprites;

	private MenuHandler _menuHandlerScript;

    public void CreateScrollViewItem(string name, Sprite[] sprite, bool hasButton, bool hasQuestionMark, bool locked, Utils.ItemType itemType, bool isBlue, int id = -1)
	{
        this.name = name;
        isLocked = locked;

		if (sprite == null)
		{
            Debug.LogError("No sprite for: " + name);
		}

        _image = imageObj.GetComponent<Image>();

        if (_image != null)
        {
            _image.rectTransform.sizeDelta = new Vector2(sprite[0].rect.width, sprite[0].rect.height);
            if (!isBlue)
            {
                // Negating the current x scale mirrors the image, so running this twice on the
                // same item with isBlue false flips it back.
                _image.rectTransform.localScale = new Vector2( - _image.rectTransform.localScale.x, _image.rectTransform.localScale.y);
            }

            if (locked)
            {
                _image.color = Color.black;
            }
        }
        else
        {
            _spriteRenderer = imageObj.GetComponent<SpriteRenderer>();
            if(!isBlue)
            {
                _spriteRenderer.transform.localScale = new Vector3(-1,1,1);
            }
        }

        // Without an info button the label stays visible and shows a localized locked text for
        // locked entries; with a button, the real name is stored but the label is hidden.
        if (!hasButton)
        {
            infobuttonObj.SetActive(false);
            if (locked)
            {
                nameObj.GetComponent<Text>().text = SingletonBase<LocalizationManager>.Instance.GetString("locked");
            }
            else
            {
                nameObj.GetComponent<Text>().text = name;
            }
        }
        else
        {
            nameObj.GetComponent<Text>().text = name;
            nameObj.SetActive(false);
        }

        if (!hasQuestionMark)
        {
            questionMark.SetActive(false);
        }

        SetImageContent(sprite[0]);

        // A single sprite stays static; with two or more, the whole array is kept and Update
        // cycles through it.
        if (sprite.Length > 1)
        {
            rotatingSprites = sprite;
            rotate = true;
        }
	}
	
	private void Update()
	{
		if(rotate)
		{
            // Unscaled delta time keeps the interval in real time, so slow motion does not slow
            // the cycling, whatever the timeScale.
            _timer += Time.unscaledDeltaTime;
			// The timer resets to 0 instead of subtracting the interval, so any time past 0.5
			// seconds is dropped at each switch.
			if(_timer >= _rotateInterval)
			{
				_timer = 0;
                if (_image != null)
                {
                    // _frame starts at 0, so the first switch shows sprite 0 again, which is
                    // already on screen. The UI Image is also resized to each sprite's pixel size.
                    _image.sprite = rotatingSprites[_frame];
                    _image.rectTransform.sizeDelta = new Vector2(rotatingSprites[_frame].rect.width, rotatingSprites[_frame].rect.height);
                }
                if (_spriteRenderer != null)
                {
                    _spriteRenderer.sprite = rotatingSprites[_frame];
                }

				_frame += 1;
				
				if(_frame >= rotatingSprites.Length)
				{
					_frame = 0;
				}
			}
		}
	}
	
	private void SetImageContent(Sprite sprite)
	{
        if (_image != null)
        {
            _image.sprite = sprite;
        }
        else
        {
            _spriteRenderer.sprite = sprite;
		}

        // A LayoutElement on the item, if present, reports the sprite's pixel size so the
        // surrounding layout reserves that space.
        LayoutElement layoutElement = GetComponent<LayoutElement>();

        if (layoutElement != null)
        {
            layoutElement.preferredWidth = sprite.rect.width;
            layoutElement.preferredHeight = sprite.rect.height;
        }
	}
}
