/// <summary>
/// Holds the version string that VersionChecker shows in its text mesh.
/// </summary>
public class CurrentBundleVersion {

    public static string version = "1.1.6";
}
