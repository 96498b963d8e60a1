/*
 * Declares the abstract base for a SQLite data client. Subclasses supply a generic filtered query
 * and the database schema version number.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;


namespace TelnoTor.Mobile.MelleMex.Data
{
    public abstract class SQLiteClientBase
    {
        /// <summary>
        /// Returns rows of type T matching criteria; the defaults are a null criteria and recursive
        /// set to false.
        /// </summary>
        public abstract Task<List<T>> Get<T>(Expression<Func<T, bool>> criteria = null, bool recursive = false) where T : class, new();

        protected abstract int DatabaseVersion { get; }
    }
}
