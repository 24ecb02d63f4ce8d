/// <summary>
/// Flags of one-time setup that must survive scene loads.
/// </summary>
public static class InitManager
{
    // Set by MenuManager once it has set the target frame rate.
    public static bool targetFrameRateIsInit = false;
}
