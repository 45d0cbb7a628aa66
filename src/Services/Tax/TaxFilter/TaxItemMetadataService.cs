/*
 * Fetches tax items after validating the criteria.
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

namespace zenraLix.Folio.Core.Services.Tax.TaxFilter
{
    class TaxItemMetadataService : IFolioMetadataService
    {
        private readonly ITaxRepository _taxRepository;
        /// <summary>
        /// This constructor builds its own TaxRepository from the service setting. The internal one
        /// lets a repository be passed in directly.
        /// </summary>
        public TaxItemMetadataService(IServiceSetting serviceSetting) : this(new TaxRepository(serviceSetting))
        { }

        internal TaxItemMetadataService(ITaxRepository taxRepository)
        {
            _taxRepository = taxRepository;
        }
        
        public async Task<IEnumerable<TaxItem>> GetTaxItemsAsync(TaxItemCriteria taxItemCriteria)
        {
            // A null criteria throws ArgumentNullException, and invalid criteria make the
            // validator throw before the repository is ever queried.
            if (taxItemCriteria == null) 
                throw new ArgumentNullException(nameof(taxItemCriteria));
            
            await new TaxItemCriteriaValidator().ValidateAndThrowAsync(taxItemCriteria);
            
            var taxItems = await _taxRepository.GetTaxItemsAsync(taxItemCriteria);
            // Only the TaxItems collection of the repository result is returned.
            return taxItems.TaxItems;
        }
    }
}
