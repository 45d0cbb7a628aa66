using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// What a folio build works on: a reservation or an account, and the kind of lines to build.
    /// </summary>
    public class FolioContext
    {
        public int PropertyId { get; set; }

        public FolioEntityType FolioEntityType { get; set; }

        public LedgerAccountType LedgerAccountType { get; set; }

        public FolioItemBuildType FolioItemBuildType { get; set; }

        public string ActionDescriptor { get; set; }

        public ReservationContext Reservation { get; set; }

        public AccountContext Account { get; set; }
    }
}
