/*
 * Serves fee item lookups. The criteria are checked for null, then validated, and only then passed
 * to the fee repository. The public constructor builds that repository from the service setting,
 * while the internal one accepts any IFeeRepository.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentValidation;
using zenraLix.Folio.Core.Data;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Validations;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Fee
{
    internal class FeeItemMetaDataService : IFolioMetadataService
    {
        private readonly IFeeRepository _feeRepository;

        public FeeItemMetaDataService(IServiceSetting serviceSetting)
            : this(new FeeRepository(serviceSetting))
        {
        }

        internal FeeItemMetaDataService(IFeeRepository feeRepository)
        {
            _feeRepository = feeRepository;
        }

        public async Task<IEnumerable<FeeItem>> GetFeeItemsAsync(FeeItemCriteria feeItemCriteria)
        {
            if (feeItemCriteria == null)
            {
                throw new ArgumentNullException(nameof(feeItemCriteria));
            }

            // Invalid criteria throw ValidationException here, so the repository is never queried
            // with them.
            await new FeeItemCriteriaValidator().ValidateAndThrowAsync(feeItemCriteria);

            return await _feeRepository.GetFeesAsync(feeItemCriteria);
        }
    }
}
