// Stand-in for SQLiteNetExtensions.Async (assembly SQLiteNetExtensionsAsync): writes over sqlite-net that also
// store each object's related members: [TextBlob] ones go into their text column as JSON.
using System.Collections;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class WriteOperations
    {
        /// <summary>
        /// Only [TextBlob] members are written and recursive is ignored. SQLiteNetExtensions also
        /// stores and links the objects of relationship attributes.
        /// </summary>
        public static Task InsertWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            TextBlobOperations.WriteTextBlobs(element);
            return conn.InsertAsync(element);
        }

        public static Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            TextBlobOperations.WriteTextBlobs(element);
            return conn.InsertOrReplaceAsync(element);
        }

        public static Task InsertAllWithChildrenAsync(this SQLiteAsyncConnection conn, IEnumerable elements, bool recursive = false)
        {
            foreach (var element in elements)
                TextBlobOperations.WriteTextBlobs(element);
            return conn.InsertAllAsync(elements);
        }

        public static Task UpdateWithChildrenAsync(this SQLiteAsyncConnection conn, object element)
        {
            TextBlobOperations.WriteTextBlobs(element);
            return conn.UpdateAsync(element);
        }
    }
}
