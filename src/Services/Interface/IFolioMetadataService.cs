namespace zenraLix.Folio.Core.Services.Interface
{
    /// <summary>
    /// A template look-up service for one ledger account type; FolioMetadata casts it to the
    /// concrete service it asked for.
    /// </summary>
    internal interface IFolioMetadataService
    {
    }
}
