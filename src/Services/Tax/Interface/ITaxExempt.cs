/*
 * Declares a yes-or-no exemption check for one line item and tax item; long-stay settings are
 * optional.
 */
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    public interface ITaxExempt
    {
        bool Exempt(FolioContext folioContext, FolioLineItem folioLineItem, TaxItem taxItem, LongStaySettings longStaySettings = null);
    }
}
