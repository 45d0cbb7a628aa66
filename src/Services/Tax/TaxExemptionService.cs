/*
 * Runs exemption checks on the existing tax sub-transactions of each folio line item. Each tax
 * line is matched to its property TaxItem and handed, together with the long-stay settings, to the
 * exemption processor. That processor changes the line in place, so the same sequence is returned.
 */
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax
{
    public class TaxExemptionService : ITaxExemptionService
    {
        private readonly ITaxExemptionProcessor _taxExemptionProcessor;

        public TaxExemptionService(ITaxExemptionProcessor taxExemptionProcessor)
        {
            _taxExemptionProcessor = taxExemptionProcessor;
        }
        public IEnumerable<FolioLineItem> ApplyTaxExemptions(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems, PropertyTaxItem propertyTaxItem)
        {
            //Separate the Tax Items Collections out of all Folio Items collections
            foreach (FolioLineItem folioLineItem in folioLineItems)
            {
                // Items without sub-transactions have no tax lines to check.
                if (!folioLineItem.SubTransactions.Any()) //continue if there is no subtransactions under the particular folio item
                    continue;

                var taxItems = folioLineItem.SubTransactions.Where(x => x.LedgerAccountType == (int)FolioLedgerType.Tax);
                foreach (FolioLineItem subTransaction in taxItems)
                {
                    // A tax line matches a TaxItem only when both the TaxItemId equals the line's
                    // ReferenceId and the parent ledger account is the same. The first match is
                    // used.
                    var taxItem = propertyTaxItem.TaxItems.FirstOrDefault(x => x.TaxItemId == subTransaction.ReferenceId && x.ParentFolioLedgerAccountId == subTransaction.ParentLedgerAccountId);
                    // Tax lines with no matching TaxItem are left unchanged.
                    if (taxItem != null)
                    {
                        _taxExemptionProcessor.Exempt(folioContext, subTransaction, taxItem, propertyTaxItem.LongStaySettings);
                    }
                }
            }
            return folioLineItems;
        }
    }
}
