/*
 * Renders a character preview into a RawImage. CreateIcon builds a slot object at a chosen world x
 * position, puts a render camera and the character's thumbnail model inside it, and shows the
 * camera's render texture. Each call destroys the previous slot and model first, so one component
 * shows one preview at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinPreview : MonoBehaviour {
    private string _outfitIdHelmet;
    private string _outfitIdBody;
    private string _outfitIdTyres;
    private Vector3 _previewGOPosition;
    private GameObject _previewGO;
    [SerializeField]
    private GameObject _skinPartSlotCameraPrefab;
    [SerializeField]
    private RawImage _previewImage;
    private GameObject _skinGO;
    private bool _isPlayer1;
    private CarID _character;
    private SportsCustomOutfit _loadedOutfit;

    /// <summary>
    /// These fields must be set before GetPreviewGameObject runs, because it reads the character,
    /// side, outfit and slot position from them.
    /// </summary>
    public void CreateIcon(CarID character, bool isPlayer1, string outfitIdHelmet, string outfitIdBody, string outfitIdTyres, int xPos = -1000) {
        if (_previewGO != null) {
            Destroy(_previewGO);
        }

        if (_skinGO != null) {
            Destroy(_skinGO);
        }

        _outfitIdHelmet = outfitIdHelmet;
        _outfitIdBody = outfitIdBody;
        _outfitIdTyres = outfitIdTyres;
        _character = character;
        _isPlayer1 = isPlayer1;

        _loadedOutfit = SingletonBase<SkinManager>.Instance.GetCustomOufit(character, _outfitIdHelmet, _outfitIdBody, _outfitIdTyres);
        _previewGOPosition = new Vector3(xPos, 0f, 0f);

        _previewGO = new GameObject("Preview Slot");
        _previewGO.transform.position = _previewGOPosition;

        // The camera sits at z -10, in front of the slot; Initialise must run before RenderTexture
        // is read below.
        GameObject previewCameraGo = Instantiate(_skinPartSlotCameraPrefab.gameObject, new Vector3(_previewGOPosition.x, _previewGOPosition.y, -10f), Quaternion.identity, _previewGO.transform);
        SkinpartSlotCamera cam = previewCameraGo.GetComponent<SkinpartSlotCamera>();
        cam.Initialise();

        _skinGO = GetPreviewGameObject();
        _skinGO.transform.position = _previewGOPosition;
        _skinGO.transform.SetParent(_previewGO.transform, true);
        // After parenting, moves the model 10 units down along its own up axis.
        _skinGO.transform.Translate(0f, -10f, 0f);

        _previewImage.texture = cam.RenderTexture;
    }

    private GameObject GetPreviewGameObject() {
        // Passes the loaded outfit and the UI layer name to GameManager's thumbnail builder, then
        // places the result at the slot position and parents it to the slot.
        GameObject playerGO = SingletonBase<GameManager>.Instance.GetThumbnail(
            (int)_character,
            _isPlayer1,
            -1,
            null,
            false,
            _loadedOutfit,
            "",
            false,
            "UI",
            101
        );
        playerGO.transform.position = _previewGOPosition;
        playerGO.transform.SetParent(_previewGO.transform, true);

        return playerGO;
    }
}
