namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Ledger account of a context or a line; RoomCharge and Tax share their numbers with
    /// FolioLedgerType.
    /// </summary>
    public enum LedgerAccountType
    {
        Undefined = 0,
        RoomCharge = 1,
        Fee = 2,
        Guest = 3,
        Tax = 4
    }
}
