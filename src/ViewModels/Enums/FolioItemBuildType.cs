namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Which lines a build produces: master lines, sub lines, or both.
    /// </summary>
    public enum FolioItemBuildType
    {
        Master = 0,
        Sub = 1,
        Both = 2
    }
}
