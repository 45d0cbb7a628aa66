using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A rate's interval type and length in nights.
    /// </summary>
    public class RateMetaData
    {
        public RateIntervalType RateIntervalType { get; set; }

        public int RateIntervalLength { get; set; }
    }
}
