/*
 * Builds the full object graph of a folio item service for a ledger type. Each call creates new
 * repositories, calculators and helpers, and only the stored service setting is shared between
 * them. Tax and Fee are the supported types, and nothing is cached between calls.
 */
using System;
using zenraLix.Folio.Core.Data;
using zenraLix.Folio.Core.Services.Fee;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Services.Tax;
using zenraLix.Folio.Core.Services.Tax.TaxFilter;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Factory
{
	internal class FolioItemServiceFactory : IFolioItemServiceFactory
	{
		private readonly IServiceSetting _serviceSetting;

        public FolioItemServiceFactory(IServiceSetting serviceSetting)
		{
			_serviceSetting = serviceSetting;
        }

		public IFolioItemService GetFolioItemService(LedgerAccountType ledgerAccountType)
		{
			switch (ledgerAccountType)
			{
				case LedgerAccountType.Tax:
					// The tax graph hands three exemption rules to one processor and gets its own
					// RateRepository, separate from any fee graph.
					return new TaxItemService(
						 new TaxService(
							 new TaxRepository(_serviceSetting),
							 new FolioLineItemChargeCalculator(new TaxCalculationResolver(), new RateRepository(_serviceSetting)),
							 new TaxExemptionService(
								 new TaxExemptionProcessor(
									  new GeneralTaxExempt(),
									  new LongStayTaxExempt(),
									  new CorporateAccountTaxExempt()
									 )
							  ),
							  new TaxFilterStrategyResolver()
						 ));

				case LedgerAccountType.Fee:
					// The four fee dependencies go to FeeService, which builds its fee applier
					// resolver from them.
					return new FeeItemService(
						new FeeService(
							new FeeCalculationStrategyResolver(),
							new FeeHelper(),
							new FeeRepository(_serviceSetting),
							new RateRepository(_serviceSetting)));

				default:
					// Other ledger types, such as RoomCharge, have no item service and throw.
					throw new InvalidOperationException($@"IFolioItemService not found for type {ledgerAccountType}");
			}
		}
	}
}
