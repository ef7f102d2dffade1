/// <summary>
/// State shared by the dress and shoe designers across scene loads.
/// </summary>
public static class GlobalVariablesMain
{
    // The next scene start rebuilds the design kept in memory instead of starting fresh.
    public static bool useLastSave;
}
