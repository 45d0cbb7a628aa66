namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// The change state of a folio line.
    /// </summary>
    public enum DirtyFlag
    {
        Clean = 0,
        Dirty = 1,
        New = 2,
        Add = 3,
        Update = 4
    }
}
