namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Ledger type of a folio line, compared with FolioLineItem.LedgerAccountType.
    /// </summary>
    public enum FolioLedgerType
    {
        RoomCharge = 1,
        Tax = 4
    }
}
