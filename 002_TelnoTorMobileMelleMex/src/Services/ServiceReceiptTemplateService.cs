/*
 * Maps each receipt template value to its resource text and back, using one fixed four-entry
 * dictionary for lookups in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services.Base;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class ServiceReceiptTemplateService : IServiceReceiptTemplateService
    {
        /// <summary>
        /// GetServiceReceiptTemplateEnum matches on these texts, so if two were equal the first in
        /// enumeration order would win.
        /// </summary>
        private readonly IDictionary<ServiceReceiptTemplate, string> _templateTextsDictionary =
            new Dictionary<ServiceReceiptTemplate, string>
            {
                {ServiceReceiptTemplate.Basic, Texts.ServiceReceiptBasic},
                {ServiceReceiptTemplate.BasicWithComments, Texts.ServiceReceiptBasicWithComments},
                {ServiceReceiptTemplate.BasicWithPrice, Texts.ServiceReceiptBasicWithPrice},
                {ServiceReceiptTemplate.Detailed, Texts.DetailedInfo}
            };

        #region IServiceReceiptTemplateService Implementation

        /// <summary>
        /// Keeps the order and duplicates of srKeys and drops keys with no text. For example,
        /// [Detailed, X, Basic] with X unmapped gives the Detailed text, then the Basic text. A
        /// null list throws from Where.
        /// </summary>
        public List<string> GetServiceReceiptsTemplates(List<ServiceReceiptTemplate> srKeys)
        {
            return srKeys.Where(x => _templateTextsDictionary.ContainsKey(x))
                .Select(key => _templateTextsDictionary[key]).ToList();
        }

        public ServiceReceiptTemplate GetServiceReceiptTemplateEnum(string text, ServiceReceiptTemplate defaultValue)
        {
            // Uses ordinal string equality; when no text matches, FirstOrDefault yields a default
            // pair whose Value is null, which selects defaultValue.
            var resultPair = _templateTextsDictionary.FirstOrDefault(x => x.Value == text);
            if (resultPair.Value == null)
            {
                return defaultValue;
            }

            return resultPair.Key;
        }

        public string GetServiceReceiptTemplateText(ServiceReceiptTemplate template, string defaultValue)
        {
            // A linear scan instead of the indexer, so a missing key gives a default pair with a
            // null Value and falls back to defaultValue instead of throwing.
            var resultPair = _templateTextsDictionary.FirstOrDefault(x => x.Key == template);
            return resultPair.Value ?? defaultValue;
        }

        #endregion
    }
}
