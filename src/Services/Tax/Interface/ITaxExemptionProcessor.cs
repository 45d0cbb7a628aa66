/*
 * Takes the same inputs as the exemption check but returns nothing; long-stay settings default to
 * null.
 */
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    public interface ITaxExemptionProcessor
    {
        void Exempt(FolioContext folioContext, FolioLineItem folioLineItem, TaxItem taxItem, LongStaySettings longStaySettings = null);
    }
}
