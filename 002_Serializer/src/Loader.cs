/// <summary>
/// Names the boot of the older match scene relies on.
/// </summary>
public static class Loader
{
	/// <summary>The object of the "Game" scene that carries its BaseScene.</summary>
	public const string SCENE_MANAGER_NAME = "SceneManager";
}
