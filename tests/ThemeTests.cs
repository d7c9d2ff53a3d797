using UnityEngine;
using Xunit;

public class ThemeTests
{
    [Fact]
    public void WithoutARemoteThemeOrItsBundleTheDefaultThemeIsLoaded()
    {
        World.NewRun();
        // What the scene holds: the theme manager with its default theme asset.
        var defaultTheme = ScriptableObject.CreateInstance<ThemeDataScriptableObject>();
        World.Set(defaultTheme, "_id", "default");
        var managerObject = new GameObject("ThemeManager");
        // Kept inactive so the component's Awake runs only after the default theme is assigned.
        managerObject.SetActive(false);
        World.Set(managerObject.AddComponent<ThemeManager>(), "_defaultThemeData", defaultTheme);
        managerObject.SetActive(true);

        var init = ThemeManager.Instance.Init();
        // Runs the coroutine to completion synchronously.
        while (init.MoveNext()) { }
        Assert.Equal("default", ThemeManager.Instance.LoadedTheme.Id);

        ThemeManager.Instance.LoadTheme("winter");
        Assert.Equal("default", ThemeManager.Instance.LoadedTheme.Id);
        // The fallback is a separate instance with the default's id, not the asset itself.
        Assert.NotSame(defaultTheme, ThemeManager.Instance.LoadedTheme);
    }
}
