/*
 * Markup extension that reads a resource key from a static field or property named in XAML, then
 * looks that key up the way StaticResource does. ProvideValue first calls GetKey. GetKey splits
 * Member at its last dot, resolves the type part through the XAML type resolver and reads the
 * static member by reflection. ProvideValue then walks the target's parent chain and finally the
 * application resources.
 */
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Extensions.Xaml
{
    /// <summary>
    /// A StaticResource whose key is read from a static member, so XAML names keys through
    /// constants: {StaticResourceName s:StyleKeys.FixedButtonStyle}.
    /// </summary>
    [ContentProperty(nameof(Member))]
    public class StaticResourceNameExtension : IMarkupExtension
    {
        /// <summary>
        /// The member holding the key, as prefix:Type.Member.
        /// </summary>
        public string Member { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var key = GetKey(serviceProvider);

            // Looks in the element's own resources and its parents' first, then the application's,
            // as StaticResource does.
            var element = (serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            // Elements that are not VisualElements are skipped, but their parents are still
            // searched; the first match wins.
            for (; element != null; element = element.Parent)
            {
                if (element is VisualElement visualElement && visualElement.Resources != null
                    && visualElement.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            // A missing key fails XAML loading instead of yielding null.
            throw new XamlParseException($"StaticResource not found for key {key}");
        }

        private string GetKey(IServiceProvider serviceProvider)
        {
            // For s:StyleKeys.FixedButtonStyle, the type part is s:StyleKeys and the member is
            // FixedButtonStyle. A null Member gives -1 and fails like a Member with no dot.
            var dot = Member?.LastIndexOf('.') ?? -1;
            if (dot < 0)
            {
                throw new XamlParseException($"{nameof(Member)} must be given as Type.Member");
            }

            var typeResolver = (IXamlTypeResolver)serviceProvider.GetService(typeof(IXamlTypeResolver));
            var type = typeResolver.Resolve(Member.Substring(0, dot));
            var memberName = Member.Substring(dot + 1);

            // Fields are tried before properties of the same name; instance members are ignored.
            var field = type.GetRuntimeFields().FirstOrDefault(f => f.Name == memberName && f.IsStatic);
            if (field != null)
            {
                // The key is the value's ToString, so non-string constants also work; a null value
                // gives a null key.
                return field.GetValue(null)?.ToString();
            }

            var property = type.GetRuntimeProperties().FirstOrDefault(p => p.Name == memberName && p.GetMethod?.IsStatic == true);
            if (property != null)
            {
                return property.GetValue(null)?.ToString();
            }

            throw new XamlParseException($"No static member {memberName} found on {type.Name}");
        }
    }
}
