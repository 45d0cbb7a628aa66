namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Interval type of a rate; 0 to 2 are the database values. Booking and nightly rates are
    /// Nightly, and an average rate over a longer interval is Weekly.
    /// </summary>
    public enum RateIntervalType
    {
        Nightly = 0,
        NoSpecialRates = 1,
        SpecialRate = 2,
        Weekly = 3,
        BookingRates = Nightly,
        NightlyRate = Nightly,
        AverageRate = Weekly
    }
}
