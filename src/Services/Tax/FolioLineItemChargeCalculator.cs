/*
 * Adds tax line items to folio line items. ApplyAsync splits the input into master room charges
 * and all other charges. It looks up rate interval lengths for the room charges by ReferenceId and
 * puts both groups, the context and the property's taxes into one TaxCalculationMetaData that
 * every later step reads. For each item, and for each new non-tax sub-transaction under it,
 * eligible taxes are filtered and given a calculation strategy, one tax line is built per tax, and
 * the lines are placed in SubTransactions. Items are changed in place and the same instances are
 * returned, room charges first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.Core.Services.Tax.TaxHelpers;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax
{
    public class FolioLineItemChargeCalculator : IFolioLineItemChargeCalculator
    {
        private readonly ITaxCalculationResolver _taxCalculationResolver;
        private readonly IRateRepository _rateRepository;

        public FolioLineItemChargeCalculator(ITaxCalculationResolver taxCalculationResolver, IRateRepository rateRepository)
        {
            _taxCalculationResolver = taxCalculationResolver;
            _rateRepository = rateRepository;
        }

        /// <summary>
        /// Apply the taxes to the FolioItems passed
        /// </summary>
        /// <param name="propertyTaxItem"></param>
        /// <param name="folioLineItems"></param>
        /// <param name="folioContext"></param>
        /// <returns></returns>
        public async Task<IEnumerable<FolioLineItem>> ApplyAsync(PropertyTaxItem propertyTaxItem, IEnumerable<FolioLineItem> folioLineItems, FolioContext folioContext)
        {
            // The metadata must be built first, because both groups below read its RatesDictionary
            // and its two charge lists.
            TaxCalculationMetaData taxCalculationMetaData = await GetRoomChargeRateIntervalAsync(propertyTaxItem, folioLineItems, folioContext);
            var taxedItems = new List<FolioLineItem>();

            // Both calls share one metadata object. Each group's items get their taxes against the
            // combined set of room and other charges.
            var getRoomChargeTaxes = AddTaxItemsAsync(taxCalculationMetaData.RoomCharges, taxCalculationMetaData);
            var getRemainingChargeTaxes = AddTaxItemsAsync(taxCalculationMetaData.AllOtherCharges, taxCalculationMetaData);

            await Task.WhenAll(getRoomChargeTaxes, getRemainingChargeTaxes);

            // The result lists room charges in effective-date order, followed by the other charges
            // in input order.
            taxedItems.AddRange(getRoomChargeTaxes.Result);
            taxedItems.AddRange(getRemainingChargeTaxes.Result);

            return taxedItems;
        }

        /// <summary>
        /// Get the RateIntervalType and rateIntervalLength only for the RoomCharge
        /// </summary>
        /// <param name="propertyTaxItem"></param>
        /// <param name="folioLineItems"></param>
        /// <param name="folioContext"></param>
        /// <returns></returns>
        private async Task<TaxCalculationMetaData> GetRoomChargeRateIntervalAsync(PropertyTaxItem propertyTaxItem, IEnumerable<FolioLineItem> folioLineItems, FolioContext folioContext)
        {
            // Only master room charges go in this group, and they are sorted by EffectiveDate.
            // Non-master room charges fall into the other group.
            var roomCharges = folioLineItems.Where(x => x.LedgerAccountType == (int) FolioLedgerType.RoomCharge && x.IsMaster).OrderBy(x => x.EffectiveDate).ToList();
            // The lookup is keyed by each room charge's ReferenceId. TaxCalculationResolver reads
            // it later to choose the per-person-per-night rate interval.
            var ratesDictionary = await _rateRepository.GetRateIntervalLengthsAsync(roomCharges.Select(x => x.ReferenceId));
            // This uses Contains on the room charge list, so every input item lands in exactly one
            // of the two groups.
            var allOtherCharges = folioLineItems.Where(x => !roomCharges.Contains(x));

            return new TaxCalculationMetaData
            {
                FolioContext = folioContext,
                PropertyTaxItem = propertyTaxItem,
                RatesDictionary = ratesDictionary,
                RoomCharges = roomCharges,
                AllOtherCharges = allOtherCharges.ToList()
            };
        }

        /// <summary>
        /// Add Tax FolioItems into the folio item being taxed 
        /// </summary>
        /// <param name="folioLineItems"></param>
        /// <param name="taxCalculationMetaData"></param>
        /// <returns></returns>
        private async Task<IEnumerable<FolioLineItem>> AddTaxItemsAsync(IEnumerable<FolioLineItem> folioLineItems, TaxCalculationMetaData taxCalculationMetaData)
        {
            var taxedItems = new List<FolioLineItem>();
            var propertyTaxItem = taxCalculationMetaData.PropertyTaxItem;
            // Both groups are combined so that an item's adjustment check can see every item that
            // shares its ItemId, whichever group that item is in.
            var allTaxableItems = taxCalculationMetaData.RoomCharges.Concat(taxCalculationMetaData.AllOtherCharges);

            foreach (FolioLineItem folioItem in folioLineItems)
            {
                // Taxes are first narrowed to those eligible for the item's ledger account.
                // ExcludeFlatTaxForAdjustments then also receives the item's master flag and every
                // taxable item with the same ItemId.
                var eligibleTaxItems = propertyTaxItem.TaxItems.GetEligibleTaxItemsByLedgerAccountId(folioItem.LedgerAccountId)
                                                                    .ExcludeFlatTaxForAdjustments(folioItem.IsMaster, folioItem, allTaxableItems.Where(x=> x.ItemId == folioItem.ItemId))
                                                                    .ToList();

                // The returned object is folioItem itself, with its tax lines already in
                // SubTransactions.
                FolioLineItem taxedFolioLineItem = CalculateAndAddTaxes(eligibleTaxItems, folioItem, taxCalculationMetaData);

                // The filter runs after the item's own taxes are placed and is copied with ToList,
                // so inserting into SubTransactions inside the loop does not disturb the
                // iteration. Only sub-transactions whose ledger type is not Tax and whose flag is
                // New are taxed here. Unlike the parent, they skip the flat-tax adjustment filter.
                foreach (FolioLineItem eachSubTrasanction in folioItem.SubTransactions.Where(x => x.LedgerAccountType != (int)FolioLedgerType.Tax && x.DirtyFlag == DirtyFlag.New).ToList())
                {
                    var eligibleSubTaxItems = propertyTaxItem.TaxItems.GetEligibleTaxItemsByLedgerAccountId(eachSubTrasanction.LedgerAccountId).ToList();

                    // The position is read before the insert so the sub-transaction's taxes land
                    // directly after it.
                    var indexOfSubTrasanction = taxedFolioLineItem.SubTransactions.IndexOf(eachSubTrasanction);

                    var subTransactionResult = CalculateAndAddTaxes(eligibleSubTaxItems, eachSubTrasanction, taxCalculationMetaData);

                    var taxedSubTransactionItems = subTransactionResult.SubTransactions;

                    // This inserts the sub-transaction's own SubTransactions list, which now holds
                    // its new tax lines, into the parent right after it. For example, with [A, S,
                    // B], S's taxes T1 and T2 give [A, S, T1, T2, B].
                    taxedFolioLineItem.SubTransactions.InsertRange(indexOfSubTrasanction + 1, taxedSubTransactionItems);
                }
                taxedItems.Add(taxedFolioLineItem);
            }
            
            return taxedItems;
        }

        /// <summary>
        /// Calculate and add the taxItems to the folio Item
        /// </summary>
        /// <param name="taxItems"></param>
        /// <param name="folioLineItem"></param>
        /// <param name="taxCalculationMetaData"></param>
        /// <returns></returns>
        private FolioLineItem CalculateAndAddTaxes(IEnumerable<TaxItem> taxItems, FolioLineItem folioLineItem, TaxCalculationMetaData taxCalculationMetaData)
        {
            FolioContext folioContext = taxCalculationMetaData.FolioContext;
            var taxFolioLineItems = new List<FolioLineItem>();
            // A null list is replaced so that the AddRange and InsertRange below always have a
            // list to work on.
            folioLineItem.SubTransactions = folioLineItem.SubTransactions ?? new List<FolioLineItem>();

            //Apply all taxes
            IDictionary<TaxItem, ITaxCalculation> applicableTaxes = GetApplicableTaxes(taxItems, folioLineItem, taxCalculationMetaData, folioContext);

            if (applicableTaxes.Any())
            {
                // This runs before any tax line is created. The helper can change
                // folioLineItem.Amount, and CreateTaxFolioItem reads Amount afterwards.
                VatData vatCalculationData = CalculateTotalVatAmount(applicableTaxes.Keys, folioLineItem);

                foreach (KeyValuePair<TaxItem, ITaxCalculation> eachApplicableTax in applicableTaxes)
                {
                    ITaxCalculation taxCalculation = eachApplicableTax.Value;
                    // One new tax line is made per applicable tax and filled in by that tax's
                    // strategy.
                    FolioLineItem taxFolioLineItem = CreateTaxFolioItem(folioLineItem, eachApplicableTax.Key);
                    // Each strategy gets the same VAT total, which is computed once for all of the
                    // item's taxes.
                    taxCalculation.Calculate(folioContext, eachApplicableTax.Key, folioLineItem, taxFolioLineItem, vatCalculationData.TotalVatAmount);
                    taxFolioLineItem.Inflate(eachApplicableTax.Key);
                    taxFolioLineItems.Add(taxFolioLineItem);
                }
            }
            
            // Non-master items get their tax lines appended after any existing sub-transactions.
            // Master items get them inserted at index 0, in the same order.
            if (!folioLineItem.IsMaster)
            {
                folioLineItem.SubTransactions.AddRange(taxFolioLineItems);
            }
            else
            {
                folioLineItem.SubTransactions.InsertRange(0, taxFolioLineItems);
            }

            // The amount is rounded last, after the VAT step and every strategy has run.
            folioLineItem.Amount = folioLineItem.Amount.GetRoundValue();
            return folioLineItem;
        }

        /// <summary>
        /// Filter the list of taxes to be applied 
        /// </summary>
        /// <param name="taxItems"></param>
        /// <param name="folioLineItem"></param>
        /// <param name="taxCalculationMetaData"></param>
        /// <param name="folioContext"></param>
        /// <returns></returns>
        private IDictionary<TaxItem, ITaxCalculation> GetApplicableTaxes(IEnumerable<TaxItem> taxItems, FolioLineItem folioLineItem, TaxCalculationMetaData taxCalculationMetaData, FolioContext folioContext)
        {
            var applicableTaxes = new Dictionary<TaxItem, ITaxCalculation>();
            
            foreach (TaxItem eachTaxItem in taxItems)
            {
                //Resolve the Strategy by specifying the taxCalculationMetaData, folioLineItem and taxItem;
                var taxCalculationStrategy  = _taxCalculationResolver.Resolve(taxCalculationMetaData, folioLineItem, eachTaxItem);

                // The strategy is resolved before these checks because two of them inspect it. A
                // tax is dropped if it is per-stay, fails the flat per-person-per-night or tiered
                // checks, or applies to a package component.
                if (TaxValidationHelper.IsPerStayTax(eachTaxItem, folioContext, folioLineItem) ||
                    !TaxValidationHelper.IsValidFlatPerPersonPerNightTax(taxCalculationStrategy, taxCalculationMetaData, eachTaxItem, folioLineItem) ||
                    !TaxValidationHelper.IsValidTieredTax(folioLineItem, eachTaxItem) ||
                    TaxValidationHelper.IsPackageComponent(taxCalculationStrategy, folioLineItem)
                    )
                    continue;
                
                // Dictionary.Add throws if the same TaxItem appears twice in taxItems.
                applicableTaxes.Add(eachTaxItem, taxCalculationStrategy);
            }

            return applicableTaxes;
        }

        /// <summary>
        /// Calculate the total Vat Amount
        /// It is the difference between the folioLineItem.Amount before and after applying the Vat percetange Taxes
        /// </summary>
        /// <param name="taxItems"></param>
        /// <param name="folioLineItem"></param>
        /// <returns></returns>
        private VatData CalculateTotalVatAmount(IEnumerable<TaxItem> taxItems, FolioLineItem folioLineItem)
        {
            var folioLineItemAmount = folioLineItem.Amount;
            TaxCalculationHelper.CalculateTotalPercentageVat(taxItems, folioLineItem, folioLineItemAmount);
            // Suppose Amount is 110 and the helper lowers it to 100. The VAT total is then 110 −
            // 100 = 10.
            var totalVatAmount = folioLineItemAmount - folioLineItem.Amount;
            return new VatData{ TotalVatAmount = totalVatAmount };
        }
        
        /// <summary>
        /// Creates new line item for tax
        /// </summary>
        /// <param name="folioLineItem"></param>
        /// <param name="taxItem"></param>
        /// <returns></returns>
        private FolioLineItem CreateTaxFolioItem(FolioLineItem folioLineItem, TaxItem taxItem)
        {
            // The tax line copies the item's date (time dropped), ItemId and SubItemId, and takes
            // its ledger accounts and value from the tax. AmountBeforeVat is set only for
            // percentage VAT.
            return new FolioLineItem
            {
                AmountBeforeVat = taxItem.IsVat && taxItem.IsPercent ? folioLineItem.Amount.GetRoundValue() : decimal.Zero,
                DirtyFlag = DirtyFlag.New,
                EffectiveDate = folioLineItem.EffectiveDate.Date,
                ItemId = folioLineItem.ItemId,
                SubItemId = folioLineItem.SubItemId,
                LedgerAccountId = taxItem.LedgerAccountId,
                ParentLedgerAccountId = taxItem.ParentFolioLedgerAccountId,
                ItemValue = taxItem.TaxItemValue
            };
        }
    }
}
