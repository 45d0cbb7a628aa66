namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// What a folio belongs to. ReservationCurrent names the same value as Reservation, and Block
    /// the same value as Account.
    /// </summary>
    public enum FolioEntityType
    {
        Unknown = 0,
        Reservation = 1,
        ReservationCurrent = Reservation,
        Account = 2,
        Block = Account,
        None = 3
    }
}
