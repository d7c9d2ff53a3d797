/*
 * Shows or hides this image from the most recent match record: it is fully opaque when the chosen
 * player's goals reach _neededScore and transparent otherwise, keeping its RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarImage : MonoBehaviour {
    [SerializeField] private PlayerType _playerType;
    [SerializeField] private int _neededScore;

    [SerializeField] private Image _image;
	
	void Start () {
		MatchRecord[] matchRecords = SingletonBase<MatchSettingsManager>.Instance.MatchRecords;

        // With no records, the image keeps its editor color.
        if(matchRecords == null || matchRecords.Length == 0)
            return;

        MatchRecord lastRecord = matchRecords[matchRecords.Length - 1];
        Color imageColor = _image.color;

        if(_playerType == PlayerType.Player1)
        {
            // Example: with _neededScore 2, two goals give alpha 1 and one goal gives alpha 0.
            _image.color = lastRecord.GoalsP1 >= _neededScore ? new Color(imageColor.r, imageColor.g, imageColor.b, 1) : new Color(imageColor.r, imageColor.g, imageColor.b, 0);
        }
        else if(_playerType == PlayerType.Player2)
        {
            _image.color = lastRecord.GoalsP2 >= _neededScore ? new Color(imageColor.r, imageColor.g, imageColor.b, 1) : new Color(imageColor.r, imageColor.g, imageColor.b, 0);
        }
	}
}
