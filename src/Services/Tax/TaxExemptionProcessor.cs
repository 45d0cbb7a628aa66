using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax
{
    public class TaxExemptionProcessor : ITaxExemptionProcessor
    {
        private readonly ITaxExempt _accountTaxExempt;
        private readonly ITaxExempt _generalTaxExempt;
        private readonly ITaxExempt _longStayTaxExempt;

        public TaxExemptionProcessor(ITaxExempt generalTaxExempt, ITaxExempt longStayTaxExempt, ITaxExempt corporateAccountTaxExempt)
        {
            _accountTaxExempt = corporateAccountTaxExempt;
            _generalTaxExempt = generalTaxExempt;
            _longStayTaxExempt = longStayTaxExempt;
        }

        public void Exempt(FolioContext folioContext, FolioLineItem folioLineItem, TaxItem taxItem, LongStaySettings longStaySettings)
        {
            //funnel the process of applying exemption on line items that are of type tax
            if (folioLineItem.LedgerAccountType != (int)FolioLedgerType.Tax)
            {
                return;
            }

            var currentTaxability = folioLineItem.IsTaxable;

            //If no exemption rule applies, the line item becomes taxable again; when its taxability changes it is flagged as newly exempted and marked for update
            if (!(_accountTaxExempt.Exempt(folioContext, folioLineItem, taxItem) || _longStayTaxExempt.Exempt(folioContext, folioLineItem, taxItem, longStaySettings) || _generalTaxExempt.Exempt(folioContext, folioLineItem, taxItem)))
            {
                folioLineItem.IsTaxable = true;
                folioLineItem.Note = string.Empty;
            }

            // No flags are set unless taxability actually changed, so rerunning the processor on
            // the same data is a no-op.
            if (currentTaxability == folioLineItem.IsTaxable)
            {
                return;
            }

            folioLineItem.IsNewlyExempted = true;

            // A new line keeps its New flag, so it will still be inserted rather than updated.
            if (folioLineItem.DirtyFlag == DirtyFlag.New)
            {
                return;
            }

            folioLineItem.DirtyFlag = DirtyFlag.Update;
        }
    }
}
