/*
 * Keeps two fixed note strings as public static read-only fields in a nested Note class.
 */
namespace zenraLix.Folio.Core
{
    public static class TaxConstants
    {
        public static class Note
        {
            public static readonly string TaxNotCollectedAtHotel = "Tax not collected at hotel";
            public static readonly string LongStay               = "Long stay";
        }
    }
}
