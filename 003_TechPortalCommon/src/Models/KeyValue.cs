/*
 * Plain string key-value pair, used for API errors and client options.
 */
namespace TechPortal.Common.Models
{
    public class KeyValue
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
