namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// The metric type id of a tax template.
    /// </summary>
    public enum TaxMetricType
    {
        PerPerson = 1
    }
}
