/*
 * Shows a character's custom outfit in a UI RawImage through an off-screen camera. Initialise
 * fetches the outfit, builds a slot object that holds a camera and the model, and hands the
 * camera's render texture to the image. UpdatePreviewGameObject changes one outfit part and
 * rebuilds the model, and Release destroys the slot, so Initialise must run before either of them.
 */
using UnityEngine;

public partial class CustomSkinPreviewWindow : MonoBehaviour
{
    private Vector3 _previewGOPosition;


    private CarID _character;

    private bool _isPlayer1;

    private SportsCustomOutfit _outfit;

    public SportsCustomOutfit OutFit { get => _outfit;}

    private GameObject _previewGO;

    private GameObject _skinGO;


    [SerializeField]
    [Header("components")]
    private SkinpartSlotCamera _skinPartSlotCameraPrefab;

    [SerializeField]
    private UnityEngine.UI.RawImage _previewImage;

    public void Initialise(CarID character, bool isPlayer1)
    {
        _character = character;
        _isPlayer1 = isPlayer1;

        _outfit = SkinManager.Instance.GetCustomOufit(character, isPlayer1);

        _previewGOPosition = new Vector3(-1000, 0, 0);

        _previewGO = new GameObject("Preview Slot");
        _previewGO.transform.position = _previewGOPosition;


        // The camera keeps the slot's x and y but sits at z -10 with no rotation, so it looks
        // along +z toward the slot.
        var cameraGO = Instantiate(_skinPartSlotCameraPrefab.gameObject, new Vector3(_previewGOPosition.x, _previewGOPosition.y, -10), Quaternion.identity, _previewGO.transform);
        var slotCamera = cameraGO.GetComponent<SkinpartSlotCamera>();

        // This must run before RenderTexture is read further down, because this is where the
        // texture is created.
        slotCamera.Initialise();

        _skinGO = GetPreviewGameObject();
        _skinGO.transform.position = _previewGOPosition;
        _skinGO.transform.SetParent(_previewGO.transform, true);
        _skinGO.transform.Translate(0,-10,0);


        _previewImage.texture = slotCamera.RenderTexture;
    }

    public void Release()
    {
        // Destroying the slot also destroys its child camera and model, and the camera's OnDestroy
        // then frees the render texture it created.
        Destroy(_previewGO.gameObject);
    }

    public void UpdatePreviewGameObject(SkinGroups skinGroups, string skinID)
    {
        SkinManager.Instance.UpdateOutfit(_outfit, skinGroups, skinID, _isPlayer1);

        Destroy(_skinGO);

        _skinGO = GetPreviewGameObject();
        _skinGO.transform.Translate(0, -10, 0);

    }

    private GameObject  GetPreviewGameObject()
    {
        var go = GameManager.Instance.GetThumbnail((int)_character, true, -1, null, false, _outfit, string.Empty, false, "UI", 101);
        go.transform.position = _previewGOPosition;
        go.transform.SetParent(_previewGO.transform, true);

        return go;
    }
}
