namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// How a fee is charged, as stored in the fee templates. A dynamic fee is the per-stay fee,
    /// recomputed over the whole stay.
    /// </summary>
    public enum CalculationMethod
    {
        None = 0,
        PerNight = 1,
        PerStay = 2,
        Dynamic = PerStay
    }
}
