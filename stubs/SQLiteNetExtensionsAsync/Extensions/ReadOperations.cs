// Stand-in for SQLiteNetExtensions.Async (assembly SQLiteNetExtensionsAsync): reads over sqlite-net that also
// fill each object's related members. The related members the app has are [TextBlob] ones, read back from
// their JSON text; they hold no further relations, so a recursive read reaches no deeper.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class ReadOperations
    {
        public static async Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn,
            Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            var query = conn.Table<T>();
            if (filter != null)
                query = query.Where(filter);

            var elements = await query.ToListAsync().ConfigureAwait(false);
            foreach (var element in elements)
                TextBlobOperations.ReadTextBlobs(element);

            return elements;
        }
    }
}
