/*
 * Base component for themed visuals. On enable it caches the current theme, calls LoadUI and
 * registers for theme-change events; each such event refreshes the cache and calls LoadUI again.
 * Disabling unregisters, and subclasses override LoadUI.
 */
using UnityEngine;

public class ThemeUIChanger : MonoBehaviour, ILorvaRelObserver
{
    protected ThemeDataScriptableObject loadedTheme;

    /// <summary>
    /// The lazy fallback lets subclasses read the theme even while the field is still null.
    /// </summary>
    protected ThemeDataScriptableObject LoadedTheme
    {
        get
        {
            if (loadedTheme == null)
            {
                loadedTheme = SingletonBase<ThemeManager>.Instance.LoadedTheme;
            }

            return loadedTheme;
        }
    }

    private void OnEnable()
    {
        loadedTheme = SingletonBase<ThemeManager>.Instance.LoadedTheme;
        LoadUI();
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, DDUIEvents.ThemeChanged);
    }

    protected virtual void LoadUI()
    {
    }

    private void OnDisable()
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, DDUIEvents.ThemeChanged);
    }

    public void EventHappened(LorvaRel se)
    {
        if (se.EventName.Equals(DDUIEvents.ThemeChanged.ToString()))
        {
            loadedTheme = SingletonBase<ThemeManager>.Instance.LoadedTheme;
            LoadUI();
        }
    }

    public string ObserverId()
    {
        // The id is built from the object name, so objects with the same name share an id.
        return "ThemedUI_" + gameObject.name;
    }
}
