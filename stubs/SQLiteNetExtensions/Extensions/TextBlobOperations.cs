// Stand-in for SQLiteNetExtensions (package SQLiteNetExtensions): moves each [TextBlob] property to and from its
// text property as JSON. Used by the async operations (SQLiteNetExtensionsAsync) around sqlite-net's reads and writes.
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;

[assembly: InternalsVisibleTo("SQLiteNetExtensionsAsync")]

namespace SQLiteNetExtensions.Extensions
{
    static class TextBlobOperations
    {
        /// <summary>
        /// Before a write: each text property gets its blob property as JSON (null stays null).
        /// </summary>
        internal static void WriteTextBlobs(object element)
        {
            foreach (var (blob, text) in TextBlobProperties(element))
            {
                var value = blob.GetValue(element);
                text.SetValue(element, value == null ? null : JsonConvert.SerializeObject(value));
            }
        }

        /// <summary>
        /// After a read: each blob property is read back from its JSON text (null stays null).
        /// </summary>
        internal static void ReadTextBlobs(object element)
        {
            foreach (var (blob, text) in TextBlobProperties(element))
            {
                var json = (string)text.GetValue(element);
                blob.SetValue(element, json == null ? null : JsonConvert.DeserializeObject(json, blob.PropertyType));
            }
        }

        static (PropertyInfo Blob, PropertyInfo Text)[] TextBlobProperties(object element)
        {
            var type = element.GetType();
            return type.GetRuntimeProperties()
                .Select(p => (Property: p, Attribute: p.GetCustomAttribute<TextBlobAttribute>()))
                .Where(p => p.Attribute != null)
                .Select(p => (p.Property, type.GetRuntimeProperty(p.Attribute.TextProperty)))
                .ToArray();
        }
    }
}
