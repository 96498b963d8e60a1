/*
 * Checks that switching the language changes the texts, and that every enum member marked with
 * ResourceTextAttribute has a resource text.
 */
using System;
using System.Linq;
using System.Reflection;
using TelnoTor.Mobile.MelleMex.Attributes;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Resources;
using Xunit;

namespace TechPortal.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChangeLanguage_SwitchesTheTextsBetweenEnglishAndFrench()
        {
            try
            {
                LanguageService.ChangeLanguage("Français");
                Assert.Equal("Chèque", Texts.PaymentTypeCheck);
                Assert.Equal("Français", LanguageService.CurrentLanguage);

                LanguageService.ChangeLanguage("English");
                Assert.Equal("Check", Texts.PaymentTypeCheck);
            }
            finally
            {
                // Language is static state shared by other tests, so it is reset even when an
                // assertion fails.
                LanguageService.ChangeLanguage(LanguageService.DefaultLanguage);
            }
        }

        [Fact]
        public void EveryResourceTextKeyOnAnEnumResolves()
        {
            // Only public static fields of enum types are enum members; GetValue(null) reads each
            // one's boxed value.
            var enumMembers = typeof(ResourceTextAttribute).Assembly.GetTypes()
                .Where(t => t.IsEnum)
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .Where(f => f.GetCustomAttribute<ResourceTextAttribute>() != null)
                .Select(f => (Enum)f.GetValue(null))
                .ToList();

            // Stops Assert.All from passing on an empty list when the scan matches nothing.
            Assert.NotEmpty(enumMembers);
            // The member's name is the failure message, which shows which key failed.
            Assert.All(enumMembers, member => Assert.False(string.IsNullOrEmpty(member.GetResourceText()), member.ToString()));
        }
    }
}
