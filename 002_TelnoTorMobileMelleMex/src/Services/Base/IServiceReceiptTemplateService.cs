/*
 * Declares synchronous lookups between ServiceReceiptTemplate enum values, text keys and template
 * strings; both single-value lookups also take a caller-supplied defaultValue.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.BusinessObjects.Enums;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface IServiceReceiptTemplateService
    {
        List<string> GetServiceReceiptsTemplates(List<ServiceReceiptTemplate> srKeys);

        ServiceReceiptTemplate GetServiceReceiptTemplateEnum(string textKey, ServiceReceiptTemplate defaultValue);

        string GetServiceReceiptTemplateText(ServiceReceiptTemplate template, string defaultValue);
    }
}
