/*
 * Sets the tax amount to a percentage of the line amount. VAT items use the line amount alone,
 * while non-VAT items apply to the line amount plus totalVatAmount.
 */
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxCalculations
{
    public class PercentageTax : ITaxCalculation
    {
        public void Calculate(FolioContext folioContext, TaxItem taxItem, FolioLineItem folioLineItem, FolioLineItem responseFolioLineItem, decimal totalVatAmount)
        {
            if (taxItem.IsVat)
            {
                responseFolioLineItem.Amount = CalculatePercentage(folioLineItem.Amount, taxItem.TaxItemValue).GetRoundValue();
            }
            else
            {
                // Example: amount 100, totalVatAmount 20, value 5 gives 120 × 5 / 100 = 6.
                responseFolioLineItem.Amount = CalculatePercentage(folioLineItem.Amount + totalVatAmount, taxItem.TaxItemValue).GetRoundValue();
            }
        }

        private decimal CalculatePercentage(decimal value, decimal percent)
        {
            // The percent is in whole units: 10 means ten percent.
            return value * percent / 100;
        }
    }
}
