/*
 * A list entry that shows a name label and a sprite on imageObj, using a UI Image if one is
 * present and otherwise a SpriteRenderer. Init and SetContent store the sprite and size both the
 * Image rect and any LayoutElement to the sprite's pixel rect. Init also sets the label and hides
 * the info button. InitWithRotationArray calls Init with the first sprite, then lets Update cycle
 * through the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollListItem : MonoBehaviour {
    public GameObject nameObj;
    public GameObject infobuttonObj;
    public GameObject imageObj;

    [HideInInspector]
    public string name;
	[HideInInspector]
	public Sprite sprite;
	[HideInInspector]
	public Sprite[] rotatingSprites;
	[HideInInspector]
	public bool rotate;

	Image _image;
	SpriteRenderer _spriteRenderer;

	float _timer = 0f;
	int _frame = 0;
	float _rotateInterval = 0.5f;


	void Update () {
		if (rotate) {
			// Unscaled delta time keeps the 0.5 s frame interval in real time, whatever the
			// timeScale.
			_timer += Time.unscaledDeltaTime;
			if (_timer >= _rotateInterval) {
				// The timer resets to zero instead of subtracting the interval, so leftover time
				// is dropped. The first tick shows sprites[0], which Init already displayed, so
				// that image stays up for about two intervals.
				_timer = 0f;

				if (_image != null) {
					_image.rectTransform.sizeDelta = new Vector2(rotatingSprites[_frame].rect.width, rotatingSprites[_frame].rect.height);
					_image.sprite = rotatingSprites[_frame];
				} else {
					_spriteRenderer.sprite = rotatingSprites[_frame];
				}

				_frame++;
				// Wraps to the start: with 3 sprites the frames run 0, 1, 2, 0.
				if (_frame >= rotatingSprites.Length) {
					_frame = 0;
				}
			}
		}
	}

    public void	InitWithItem(ScrollListItem item) {

    }

	public void	InitWithRotationArray(string name, Sprite[] sprites) {
		rotatingSprites = sprites;
		this.name = name;

		Init(name, sprites[0]);

		rotate = true;
	}

	public void SetContent(string name, Sprite sprite) {

		if (sprite == null) {
			Debug.LogError("sprite null");
			// Debug.Break only pauses play mode in the Editor; the method still carries on.
			Debug.Break();
		}

		this.sprite = sprite;
		this.name = name;

		_image = imageObj.GetComponent<Image>();
		if (_image != null) {
			_image.rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
			_image.sprite = sprite;
		} else {
			_spriteRenderer = imageObj.GetComponent<SpriteRenderer>();
			_spriteRenderer.sprite = sprite;
		}
			
		// A preferred size equal to the sprite's rect, for example 128 by 64, lets a parent layout
		// group size the entry to its sprite.
		LayoutElement l = GetComponent<LayoutElement>();

		if (l != null) {
			l.preferredWidth = sprite.rect.width;
			l.preferredHeight = sprite.rect.height;
		}
	}

    public void Init(string name, Sprite sprite) {
        this.sprite = sprite;
        this.name = name;

        // nameObj must carry both a Canvas and a Text component.
        nameObj.GetComponent<UnityEngine.Canvas>().sortingOrder = 2;
        nameObj.GetComponent<Text>().text = name;

        _image = imageObj.GetComponent<Image>();
		if (_image != null) {
			_image.rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            _image.sprite = sprite;
        } else {
            _spriteRenderer = imageObj.GetComponent<SpriteRenderer>();
            _spriteRenderer.sprite = sprite;
        }
        infobuttonObj.SetActive(false);

        LayoutElement l = GetComponent<LayoutElement>();

        if (l != null) {
            l.preferredWidth = sprite.rect.width;
            l.preferredHeight = sprite.rect.height;
        }
    }
}
