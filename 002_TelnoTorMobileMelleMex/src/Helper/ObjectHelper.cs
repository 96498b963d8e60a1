/*
 * Json.NET round-trip helpers for copying and converting objects, plus a type-compatibility check.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class ObjectHelper
    {
        /// <summary>
        /// Serializes and then deserializes, giving an independent copy of whatever Json.NET
        /// serializes; CloneTo does the same into another type, matching members by JSON name.
        /// </summary>
        public static T Clone<T>(T source) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        public static TResult CloneTo<TSource, TResult>(this TSource source) => JsonConvert.DeserializeObject<TResult>(JsonConvert.SerializeObject(source));
        public static T DeserializeObject<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        /// <summary>
        /// True when impl is the interface type itself or is assignable to it.
        /// </summary>
        public static bool IsImplementationOf(this Type impl, Type @interface) => @interface.GetTypeInfo().IsAssignableFrom(impl.GetTypeInfo());
    }
}
