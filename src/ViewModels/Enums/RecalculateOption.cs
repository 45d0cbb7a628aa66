namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// How a reservation's charges are recalculated.
    /// </summary>
    public enum RecalculateOption
    {
        Undefined = 0,
        Nothing = 1,
        Nights = 2,
        ApplyChanges = 3
    }
}
