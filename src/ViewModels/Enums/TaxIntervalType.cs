namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// The interval type id of a tax template; id 2 is a per-stay tax.
    /// </summary>
    public enum TaxIntervalType
    {
        Night = 1
    }
}
