namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// Selects fee templates; a null value filters nothing.
    /// </summary>
    public class FeeItemCriteria
    {
        public int? PropertyId { get; set; }

        public int? RatePlanId { get; set; }

        public int? RoomClassId { get; set; }

        public int? SourceId { get; set; }
    }
}
