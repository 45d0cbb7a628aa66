/*
 * Rounds a decimal to two places with halves away from zero, so 2.345 becomes 2.35 and -2.345
 * becomes -2.35.
 */
using System;

namespace zenraLix.Folio.Core.Extensions
{
    public static class DecimalExtensions
    {
        public static decimal GetRoundValue(this decimal amount)
        {
            return Convert.ToDecimal(Math.Round(amount,2, MidpointRounding.AwayFromZero).ToString("#0.00"));
        }
    }
}
