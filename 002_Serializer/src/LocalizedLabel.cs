/*
 * Fills the Text component on the same GameObject with a localized string and font from
 * LocalizationManager, and redraws it when the static LanguageChanged event fires while the
 * component is enabled. Start caches the manager and the Text, so SetText calls made before Start
 * return early, including the one from the first OnEnable. SetKey changes the key and optional
 * replacement strings and redraws at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedLabel : MonoBehaviour
{
    public string localizationKey;
    public bool UseFreshmanFont;
    public bool UseAlternativeFont;
    public bool ForceNormalFont;
    private LocalizationManager _lman;
    public string[] localizationReplaceStrings;
    private Text _text;
    public string[] tagsFront;
    public string[] tagsEnd;

    private void Start()
    {
        _lman = LocalizationManager.Instance;
        _text = GetComponent<Text>();

        SetText();
    }
	private void OnEnable()
	{
		LocalizationManager.LanguageChanged += SetText;
		SetText();
	}
	private void OnDisable()
	{
		LocalizationManager.LanguageChanged -= SetText;
	}

    public void SetKey(string key)
    {
        localizationKey = key;
        localizationReplaceStrings = null;
        SetText();
    }

    public void SetKey(string key, string[] localizationReplaceStrings)
    {
        localizationKey = key;
        this.localizationReplaceStrings = localizationReplaceStrings;
        SetText();
    }

    private void SetText()
    {
        if (_lman == null)
            return;

        // Fonts are chosen by priority: freshman, then alternative, then forced normal; with none
        // set, the manager's current font family is used.
        if (UseFreshmanFont)
        {
            _text.font = _lman.GetFreshmanFont();
        }
        else if (UseAlternativeFont)
        {
            _text.font = _lman.GetFallBackFont();
        }
        else if (ForceNormalFont)
        {
            _text.font = _lman.GetNormalFont();
        }
        else
        {
            _text.font = _lman.GetCurrentFontFamily();
        }

        if (localizationReplaceStrings != null && localizationReplaceStrings.Length > 0)
        {
            _text.text = _lman.GetFormattedString(localizationKey, localizationReplaceStrings);
        }
        else
        {
            _text.text = _lman.GetString(localizationKey);
        }
        // Each front tag is prepended in turn, so the last one ends up outermost: tags
        // {"<b>","<i>"} on "Hi" give "<i><b>Hi".
        if (tagsFront != null && tagsFront.Length > 0)
        {
            foreach (string tag in tagsFront)
            {
                _text.text = tag + _text.text;
            }
        }
        // End tags are appended in array order, so {"</b>","</i>"} on "Hi" give "Hi</b></i>".
        if (tagsEnd != null && tagsEnd.Length > 0)
        {
            foreach (string tag in tagsEnd)
            {
                _text.text = _text.text + tag;
            }
        }
    }
}
