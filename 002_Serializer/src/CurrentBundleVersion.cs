/// <summary>
/// The version and build number of this bundle, as the build writes them.
/// </summary>
public static class CurrentBundleVersion
{
	public static readonly string version = "2.18.0";
	public static readonly string build = "";
}
