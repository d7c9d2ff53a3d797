/*
 * Grows a UI element by a scale factor on each IncreaseSize call. The factor decays every frame,
 * is clamped to [minSize, maxSize], and multiplies the size read in Start.
 */
using UnityEngine;

public partial class CoinSize : MonoBehaviour
{
    private Vector2 _origSize;
    private RectTransform _transform;
    public float minSize = 1f;
    public float maxSize = 2f;
    public float sizeIncreasePerCoin = 0.1f;
    public float sizeDecreasePerSecond = 1f;
    private float _size = 1f;

    private void Start()
    {
        _transform = GetComponent<RectTransform>();
        _size = minSize;
        _origSize = _transform.rect.size;
    }

    private void Update()
    {
        // Unscaled time keeps shrinking while paused. For example, 1.5 drops to 1.25 after 0.25s
        // at rate 1.
        _size -= sizeDecreasePerSecond * Time.unscaledDeltaTime;
        _size = Mathf.Clamp(_size, minSize, maxSize);
        _transform.sizeDelta = _origSize * _size;
    }

    public void IncreaseSize()
    {
        _size += sizeIncreasePerCoin;
    }
}
