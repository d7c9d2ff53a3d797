/*
 * Gives a camera its own render texture so its view can be shown in UI. Initialise must run first,
 * and the texture is destroyed with the component only if Initialise created it.
 */
using UnityEngine;

public class SkinpartSlotCamera : MonoBehaviour
{

    public RenderTexture RenderTexture { get => _renderTexture; }

    [Header("variables")]
    [SerializeField]
    private Vector2Int _renderTextureSize;

    [SerializeField]
    [Header("components")]
    private RenderTexture _renderTexture;

    private bool _ownsRenderTexture;

    public void Initialise()
    {
        _renderTexture = new RenderTexture(_renderTextureSize.x, _renderTextureSize.y, 16, RenderTextureFormat.ARGB32);
        // Point filtering keeps the pixels sharp when the image is scaled.
        _renderTexture.filterMode = FilterMode.Point;
        _renderTexture.Create();
        _ownsRenderTexture = true;

        var camera = GetComponent<Camera>();
        camera.targetTexture = _renderTexture;

    }

    private void OnDestroy()
    {
        if (_ownsRenderTexture && _renderTexture != null)
        {
            Destroy(_renderTexture);
        }
    }
}
