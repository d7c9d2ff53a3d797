/*
 * An asset that pairs a string id with the GameObject for one skin part, both exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SkinPart", menuName = "Skins/SkinPart")]
public class SkinPart : ScriptableObject {

    #region Serialized Fields

    [SerializeField]
    private string id;

    [SerializeField]
    private GameObject skinObject;

    #endregion

    #region Properties

    public string Id { get { return id; } }
    public GameObject SkinObject { get { return skinObject; } }

    #endregion
}
