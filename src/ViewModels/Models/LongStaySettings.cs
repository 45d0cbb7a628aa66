namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A property's long-stay rule: stays longer than LongStayNights are exempted, after the limit
    /// or on all nights.
    /// </summary>
    public class LongStaySettings
    {
        public int LongStayNights { get; set; }

        public bool IsApplicableAfterLimit { get; set; }

        public bool IsApplicableToAllNights { get; set; }
    }
}
