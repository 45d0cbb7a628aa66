/*
 * Names three fixed integer source identifiers as compile-time constants, visible within this
 * assembly.
 */
namespace zenraLix.Folio.Core.Data.Constant
{
    internal static class Source
    {
        public const int InnCenter = 1;
        public const int AirBnb = 4023;
        public const int HomeAway = 4130;
    }
}
