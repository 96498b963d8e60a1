/*
 * Reads an assembly's embedded manifest resources as bytes or as text. Each resource is found by a
 * case-insensitive match on the end of its full name, so callers can pass a short name instead of
 * the full namespaced one.
 */
using System.IO;
using System.Linq;
using System.Reflection;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class EmbeddedResourceHelper
    {
        public static byte[] GetBinaryResource(this Assembly assembly, string resourceName)
        {
            using (var stream = GetResourceStream(assembly, resourceName))
            using (var streamReader = new BinaryReader(stream))
            {
                // Reads the whole stream in one call, using its length cast to int.
                return streamReader.ReadBytes((int)stream.Length);
            }
        }

        public static string GetTextResource(Assembly assembly, string resourceName)
        {
            using (var stream = GetResourceStream(assembly, resourceName))
            using (var streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }

        private static Stream GetResourceStream(Assembly assembly, string resourceName)
        {
            // The first listed name ending with resourceName wins, so a short suffix shared by
            // several resources picks whichever the assembly lists first.
            var fullResourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(r => r.EndsWith(resourceName, System.StringComparison.CurrentCultureIgnoreCase));     
            // No matching resource gives a null stream.
            if (fullResourceName == null)
                return null;
            return assembly.GetManifestResourceStream(fullResourceName);
        }
    }
}
