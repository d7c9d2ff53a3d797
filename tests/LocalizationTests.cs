/*
 * Checks the language chosen at start. With UNITY_SYSTEM_LANGUAGE set to Finnish, which has no
 * table, the first scene loads English. Lookups then return plain strings, formatted strings with
 * their placeholders filled in order, and the key itself for an unknown key. After LoadLanguage of
 * an unshipped language, English stays in place.
 */
using System;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void TheStartLoadsTheDeviceLanguageOrEnglishAndLooksKeysUpInIt()
    {
        World.NewRun();
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "Finnish");
        try
        {
            Program.OpenFirstScene();
            World.Frames(3);
        }
        finally
        {
            // Cleared in finally, so later tests see no system language even if the scene fails to
            // open.
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
        }
        LocalizationManager texts = LocalizationManager.Instance;

        // No Finnish table: the player gets English.
        Assert.Equal(LocalizationManager.Languages.English, texts.GetCurrentLanguage());
        Assert.Equal("Paused", texts.GetString("paused"));
        Assert.Equal("Use 100 coins to buy Rocket?", texts.GetFormattedString("use_x_coins_to_buy_y", "100", "Rocket"));
        Assert.Equal("Energy refills twice as fast for 30 minutes", texts.GetFormattedString("booster_energy_x_minutes", "30"));
        Assert.Equal("no_such_key", texts.GetString("no_such_key"));

        // A language whose table is not shipped leaves English in place.
        texts.LoadLanguage("German");
        Assert.Equal(LocalizationManager.Languages.English, texts.GetCurrentLanguage());
        Assert.Equal("Paused", texts.GetString("paused"));
    }
}
