/*
 * Creates one instance of each value converter and registers it in a new ResourceDictionary under
 * a string key for use in bindings. Keys are chosen apart from the class names, mostly with a cnv
 * prefix, so XAML must use the key, not the type name. Each call builds fresh converter instances.
 * Within one returned dictionary, every binding that resolves a key shares that single instance.
 */
using TelnoTor.Mobile.MelleMex.Converters;
using TelnoTor.Mobile.MelleMex.Styles.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.Themes
{
    internal class ConverterResourceRegistrator : IConverterResourceRegistrator
    {
        /// <summary>
        /// Works in two phases: all converters are constructed first, then added in the same order.
        /// Add throws if a key repeats.
        /// </summary>
        public ResourceDictionary GetConvertorResources()
        {
            var dateTimeConvertor = new DateTimeConverter();
            var trunkItemConvertor = new InventoryItemToColor();
            var dateConvertor = new DateConverter();
            var timeConvertor = new TimeConverter();
            var timeSpanConvertor = new TimeSpanConverter();
            // This variable holds a NullableBoolToYesNoConverter, which matches its key
            // cnvNullableBoolToYesNo.
            var nullableBoolToBoolConvertor = new NullableBoolToYesNoConverter();
            var boolToYesNoConverter = new BoolToYesNoConverter();
            var invBoolConvertor = new InvertedBoolConverter();
            var boolToHidden = new BoolToHiddenState();
            var decimalPriceConvertor = new DecimalPriceConverter();
            var generateApNoColorConverter = new GenerateApNoColorConverter();
            var boolToOpacity = new BoolToOpacityConverter();
            // Same converter type as the line above, built with explicit arguments. This instance
            // and the next are registered under the separate keys cnvDisabledControl and
            // cnvInactiveJob.
            var boolInvertedToOpacity = new BoolToOpacityConverter(1, 0.4);
            var invBoolToOpacity = new BoolToOpacityConverter(0.4, 1);
            var emptyStringToBool = new StringNotNullAndNotEmptyBoolConverter();
            var jobStatusTranslationConverter = new JobStatusTranslationConverter();
            var timeCardConvertor = new TimeCardSystemConverter();
            var fileFormatConverter = new FileFormatToImage();
            var listEmptyToStateVisible = new ListToEmptyStateVisibleConverter();
            var boolToStatusMarker = new BoolToStatusMarkerConverter();
            var nullToBoolConvertor = new NullToBoolConverter();
            var pastDateConverter = new IsPastDateConverter();
            var documentViewConverter = new PreviewPagePresentedViewConverter();
            
            var convertorResource = new ResourceDictionary();
                        
            convertorResource.Add("cnvDateTime", dateTimeConvertor);
            convertorResource.Add("trunkItemToColor", trunkItemConvertor);
            convertorResource.Add("cnvDate", dateConvertor);
            convertorResource.Add("cnvTime", timeConvertor);
            convertorResource.Add("cnvTimeSpan", timeSpanConvertor);
            convertorResource.Add("cnvNullableBoolToYesNo", nullableBoolToBoolConvertor);
            convertorResource.Add("cnvBoolToYesNo", boolToYesNoConverter);
            convertorResource.Add("cnvInvBool", invBoolConvertor);
            convertorResource.Add("cnvBoolToHidden", boolToHidden);
            convertorResource.Add("cnvDecimalPrice", decimalPriceConvertor);
            // The key cnvZoneTestColor holds a GenerateApNoColorConverter. The key does not follow
            // the class name, so search for usages by key.
            convertorResource.Add("cnvZoneTestColor", generateApNoColorConverter);
            convertorResource.Add("cnvBoolToOpacity", boolToOpacity);
            convertorResource.Add("cnvDisabledControl", boolInvertedToOpacity);
            convertorResource.Add("cnvInactiveJob", invBoolToOpacity);
            convertorResource.Add("cnvEmptyStringToBool", emptyStringToBool);                        
            convertorResource.Add("cnvJobStatusTranslation", jobStatusTranslationConverter);
            convertorResource.Add("cnvTimeCardSystem", timeCardConvertor);
            convertorResource.Add("cnvFileFormatToImage", fileFormatConverter);
            convertorResource.Add("cnvListToEmptyStateVisible", listEmptyToStateVisible);
            // A few keys break the cnv prefix pattern: trunkItemToColor,
            // boolToStatusMarkerConverter and isPastDate. They must be referenced exactly as
            // written, including case.
            convertorResource.Add("boolToStatusMarkerConverter", boolToStatusMarker);
            convertorResource.Add("cnvNullToBool", nullToBoolConvertor);
            convertorResource.Add("isPastDate", pastDateConverter);
            convertorResource.Add("cnvDocumentView", documentViewConverter);

            return convertorResource;
        }
    }
}
