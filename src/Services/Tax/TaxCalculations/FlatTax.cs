/*
 * Charges the tax item's flat value, rounded, on any line item whose amount is non-zero, including
 * negative amounts; a zero-amount line gets zero tax.
 */
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxCalculations
{
    public class FlatTax : ITaxCalculation
    {
        public void Calculate(FolioContext folioContext, TaxItem taxItem, FolioLineItem folioLineItem, FolioLineItem responseFolioLineItem, decimal totalVatAmount)
        {
            var flatRate = folioLineItem.Amount == decimal.Zero ? decimal.Zero : taxItem.TaxItemValue;

            responseFolioLineItem.Amount = flatRate.GetRoundValue();
        }
    }
}
