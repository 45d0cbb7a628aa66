/*
 * Declares a void calculation over a context, a tax item, a source line item, a response line item
 * and a VAT total.
 */
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    public interface ITaxCalculation
    {
        void Calculate(FolioContext folioContext, TaxItem taxItem, FolioLineItem folioLineItem, FolioLineItem responseFolioLineItem, decimal totalVatAmount);
    }
}
