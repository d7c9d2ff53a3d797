/*
 * Sets this Image to the current theme's sprite for the chosen slot, and hides the Image when the
 * theme has no sprite for it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ThemedSpriteChanger : ThemeUIChanger {
	[SerializeField] private ThemeDataScriptableObject.ThemedSprites _spriteType =
		ThemeDataScriptableObject.ThemedSprites.BgImageSprite1;

	protected override void LoadUI() {
		Sprite actualSprite = ThemeManager.Instance.GetSprite(this._spriteType);

		Image currentImage = GetComponent<Image>();

		// Re-enabling is needed because an earlier theme may have left the image hidden.
		if (actualSprite != null) {
			currentImage.sprite = actualSprite;
			currentImage.enabled = true;
		} else {
			currentImage.enabled = false;
		}
	}
}
