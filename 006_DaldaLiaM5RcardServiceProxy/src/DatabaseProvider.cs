/*
 * Turns typed data-access calls into requests to a remote service reached through an IProxy. Each
 * method follows the same order. It gets a request from PrepareRequest, adds named parameters such
 * as "expression", "includes", "objects" or "signaldb", and calls the matching operation on
 * _serviceProxy.Instance. Queries identify the entity type by the string typeof(T).FullName. Each
 * method then passes the response and request to VerifyResponse before it reads any result. The
 * injected proxy is the only state the class holds, so every call depends on how that proxy is set
 * up.
 */
using System.Collections.Generic;
using System.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService.Proxy
{
    public class DatabaseProvider : IDatabaseProvider
    {
        /// <summary>
        /// This is the only state the class holds; all requests are prepared, sent and checked
        /// through it.
        /// </summary>
        private readonly IProxy _serviceProxy;

        public DatabaseProvider(IProxy client)
        {
            _serviceProxy = client;
        }

        /// <summary>
        /// The entity type travels only as its full type name, so the server must recognise that
        /// name. The result is the first entry of EntityObjects, cast through object to T.
        /// </summary>
        public T Read<T>(string expr, List<string> includes = null) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            request.Parameters.Add("expression", new DataClass { Data = expr });
            // "includes" is always added, even when null; Count instead leaves out a null
            // "expression".
            request.Parameters.Add("includes", new DataClass { Data = includes });
            var response = _serviceProxy.Instance.Read(request, typeof(T).FullName);
            // The check comes before the response is read, so results are only taken from a
            // response that has passed through VerifyResponse.
            _serviceProxy.VerifyResponse(response, request);
            return (T)(object)response.EntityObjects[0];
        }

        /// <summary>
        /// startRow and pageSize are passed on unchanged, including their -1 defaults. orderBy and
        /// orderByDesc set the request's ordering fields.
        /// </summary>
        public IEnumerable<T> ReadMany<T>(string expr = null, List<string> includes = null, int startRow = -1, int pageSize = -1, string orderBy = null, bool orderByDesc = false) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            request.Parameters.Add("expression", new DataClass { Data = expr });
            request.Parameters.Add("includes", new DataClass { Data = includes });
            request.StartRow = startRow;
            request.PageSize = pageSize;
            request.OrderBy = orderBy;
            request.OrderByDescending = orderByDesc;
            var response = _serviceProxy.Instance.ReadMany(request, typeof(T).FullName);
            _serviceProxy.VerifyResponse(response, request);
            // ToList runs the Cast at once, so an entry that is not a T throws
            // InvalidCastException here rather than later in the caller.
            return response.EntityObjects.Cast<T>().ToList();
        }

        /// <summary>
        /// This works like ReadMany but calls the Select operation. Ordering comes from the single
        /// orderBys string, and there is no descending flag.
        /// </summary>
        public IEnumerable<T> Select<T>(string expr = null, List<string> includes = null, int startRow = -1, int pageSize = -1, string orderBys = null) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            request.Parameters.Add("expression", new DataClass { Data = expr });
            request.Parameters.Add("includes", new DataClass { Data = includes });
            request.StartRow = startRow;
            request.PageSize = pageSize;
            request.OrderBy = orderBys;
            var response = _serviceProxy.Instance.Select(request, typeof(T).FullName);
            _serviceProxy.VerifyResponse(response, request);
            return response.EntityObjects.Cast<T>().ToList();
        }

        public T SelectOne<T>(string expr, List<string> includes = null) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            request.Parameters.Add("expression", new DataClass { Data = expr });
            request.Parameters.Add("includes", new DataClass { Data = includes });
            var response = _serviceProxy.Instance.SelectOne(request, typeof(T).FullName);
            _serviceProxy.VerifyResponse(response, request);
            return (T)(object)response.EntityObjects[0];
        }

        /// <summary>
        /// The one entity is wrapped in a one-element object array, so the server gets the same
        /// "objects" shape as the collection overload.
        /// </summary>
        public DbResult Save<T>(T entity, bool signalDb = true) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            request.Parameters.Add("objects", new DataClass { DataArray = new object[] { entity } });
            request.Parameters.Add("signaldb", new DataClass { Data = signalDb });
            var response = _serviceProxy.Instance.Save(request);
            _serviceProxy.VerifyResponse(response, request);
            // The result comes from response.Data rather than EntityObjects and is cast straight
            // to DbResult.
            return (DbResult)response.Data;
        }

        public DbResult Save<T>(IEnumerable<T> entities, bool signalDb = true) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            // A null collection leaves out "objects", but the request is still sent with only
            // "signaldb".
            if (entities != null)
            {
                request.Parameters.Add("objects", new DataClass { DataArray = entities.ToArray() });
            }
            request.Parameters.Add("signaldb", new DataClass { Data = signalDb });
            var response = _serviceProxy.Instance.Save(request);
            _serviceProxy.VerifyResponse(response, request);
            return (DbResult)response.Data;
        }

        /// <summary>
        /// Delete works like Save in request shape and result handling; only the service operation
        /// is different.
        /// </summary>
        public DbResult Delete<T>(T entity, bool signalDb = true) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            request.Parameters.Add("objects", new DataClass { DataArray = new object[] { entity } });
            request.Parameters.Add("signaldb", new DataClass { Data = signalDb });
            var response = _serviceProxy.Instance.Delete(request);
            _serviceProxy.VerifyResponse(response, request);
            return (DbResult)response.Data;
        }

        public DbResult Delete<T>(IEnumerable<T> entities, bool signalDb = true) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            if (entities != null)
            {
                request.Parameters.Add("objects", new DataClass { DataArray = entities.ToArray() });
            }
            request.Parameters.Add("signaldb", new DataClass { Data = signalDb });
            var response = _serviceProxy.Instance.Delete(request);
            _serviceProxy.VerifyResponse(response, request);
            return (DbResult)response.Data;
        }

        /// <summary>
        /// The "expression" parameter is added only when expr is not null, but "security" is always
        /// sent.
        /// </summary>
        public long Count<T>(string expr = null, bool withSecurity = true) where T : DbBase
        {
            var request = _serviceProxy.PrepareRequest(new DefaultRequest());
            if (expr != null)
            {
                request.Parameters.Add("expression", new DataClass { Data = expr });
            }
            request.Parameters.Add("security", new DataClass { Data = withSecurity });
            var response = _serviceProxy.Instance.Count(request, typeof(T).FullName);
            _serviceProxy.VerifyResponse(response, request);
            // This is an unboxing cast, so response.Data must hold a boxed long; a boxed int, such
            // as 5, would throw InvalidCastException.
            return (long)response.Data;
        }
    }
}
