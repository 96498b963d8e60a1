using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    /// <summary>
    /// Reads a property of a named element where a plain value is wanted (for example a binding's
    /// TargetNullValue): {ExtendedReference Name=page, Path=ItemNoAndDescrPlaceholder}.
    /// </summary>
    [ContentProperty(nameof(Name))]
    public class ExtendedReferenceExtension : IMarkupExtension
    {
        public string Name { get; set; }

        /// <summary>
        /// Property path on the named element; dots go through nested properties. Without a path
        /// the element itself is given.
        /// </summary>
        public string Path { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var referenceProvider = (IReferenceProvider)serviceProvider.GetService(typeof(IReferenceProvider));
            var value = referenceProvider?.FindByName(Name);
            if (value == null)
            {
                throw new XamlParseException($"Can not find the object referenced by `{Name}`");
            }

            if (string.IsNullOrEmpty(Path))
            {
                return value;
            }

            foreach (var part in Path.Split('.'))
            {
                value = value?.GetType().GetRuntimeProperty(part)?.GetValue(value);
            }

            return value;
        }
    }
}
