/*
 * Returns a metadata service for a ledger type, each one created fresh with the stored service
 * setting. Tax and Fee are supported, and any other type throws InvalidOperationException.
 */
using System;
using zenraLix.Folio.Core.Services.Fee;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Services.Tax;
using zenraLix.Folio.Core.Services.Tax.TaxFilter;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Factory
{
	internal class FolioMetadataServiceFactory : IFolioMetadataServiceFactory
	{
		private readonly IServiceSetting _serviceSetting;

		public FolioMetadataServiceFactory(IServiceSetting serviceSetting)
		{
			_serviceSetting = serviceSetting;
		}

		public IFolioMetadataService GetFolioMetadataService(LedgerAccountType ledgerAccountType)
		{
			switch (ledgerAccountType)
			{
				case LedgerAccountType.Tax:
					return new TaxItemMetadataService(_serviceSetting);

				case LedgerAccountType.Fee:
					// FeeItemMetaDataService builds its own FeeRepository from this setting.
					return new FeeItemMetaDataService(_serviceSetting);

				default:
					throw new InvalidOperationException($@"ITemplateItemService not found for type {ledgerAccountType}");
			}
		}
	}
}
