/*
 * Declares generic data access over DbBase entities: queries written as string expressions with
 * optional includes, paging and ordering, plus save, delete and count. Save and delete hand back a
 * DbResult, while count returns a long total.
 */
using System;
using System.Collections.Generic;
using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5.DataAccessContract;

namespace DaldaLia.M5.RcardService.Proxy
{
    public interface IDatabaseProvider
    {
        /// <summary>
        /// Both Read methods carry Obsolete, so callers get a compiler warning naming SelectOne or
        /// Select instead, and ReadMany is the only query with a separate descending flag.
        /// </summary>
        [Obsolete("Use SelectOne-method instead")]
        T Read<T>(string expr, List<string> includes = null) where T : DbBase;

        [Obsolete("Use Select-method instead")]
        IEnumerable<T> ReadMany<T>(string expr = null, List<string> includes = null, int startRow = -1,
            int pageSize = -1, string orderBy = null, bool orderByDesc = false) where T : DbBase;

        IEnumerable<T> Select<T>(string expr = null, List<string> includes = null, int startRow = -1,
            int pageSize = -1, string orderBys = null) where T : DbBase;

        T SelectOne<T>(string expr, List<string> includes = null) where T : DbBase;

        /// <summary>
        /// Save and Delete each take either one entity or a sequence of entities, and signalDb is
        /// true unless a caller passes false.
        /// </summary>
        DbResult Save<T>(T entity, bool signalDb = true) where T : DbBase;
        DbResult Save<T>(IEnumerable<T> entities, bool signalDb = true) where T : DbBase;
        DbResult Delete<T>(T entity, bool signalDb = true) where T : DbBase;
        DbResult Delete<T>(IEnumerable<T> entities, bool signalDb = true) where T : DbBase;

        long Count<T>(string expr = null, bool withSecurity = true) where T : DbBase;
    }
}
