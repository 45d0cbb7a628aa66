namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// What a line's ReferenceId points at.
    /// </summary>
    public enum FolioItemReferenceType
    {
        Fee = 1,
        TaxesSetup = 2
    }
}
