/*
 * Request to set one named property on an entity picked by id and type.
 */
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class UpdatePropertyRequest
    {
        [JsonProperty("Entity_Id")]
        public int EntityId { get; set; }

        [JsonProperty("Entity_Type")]
        public string EntityType { get; set; }

        [JsonProperty("Property_Name")]
        public string PropertyName { get; set; }

        /// <summary>
        /// Typed as object, so Json.NET reads JSON numbers, strings and bools as long, double,
        /// string or bool, and JSON objects as JObject.
        /// </summary>
        [JsonProperty("Property_Value")]
        public object PropertyValue { get; set; }
    }
}
