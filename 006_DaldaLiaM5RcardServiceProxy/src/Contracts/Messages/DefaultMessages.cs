using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// One named argument of a <see cref="DefaultRequest"/>: a single value in Data or a list of
    /// values in DataArray.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class DataClass
    {
        [DataMember]
        public object Data { get; set; }

        private object[] _dataArray;

        /// <summary>
        /// A covariant array (the User[] of a Save of users) is copied into a plain object[], so
        /// it travels as an array of its elements: Mono's serializer cannot write a covariant
        /// array held in an object[] member.
        /// </summary>
        [DataMember]
        public object[] DataArray
        {
            get { return _dataArray; }
            set
            {
                _dataArray = value;
                if (value != null && value.GetType() != typeof(object[]))
                {
                    _dataArray = new object[value.Length];
                    Array.Copy(value, _dataArray, value.Length);
                }
            }
        }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// The general request: named arguments in Parameters, plus paging and ordering for reads.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class DefaultRequest : RequestBase
    {
        public DefaultRequest()
        {
            Parameters = new Dictionary<string, DataClass>();
            StartRow = -1;
            PageSize = -1;
        }

        [DataMember]
        public Dictionary<string, DataClass> Parameters { get; set; }

        [DataMember]
        public int StartRow { get; set; }

        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public string OrderBy { get; set; }

        [DataMember]
        public bool OrderByDescending { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// The general response: the result, if any, in Data.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class DefaultResponse : ResponseBase
    {
        [DataMember]
        public object Data { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// Answer of the entity reads (Read, ReadMany, Select, SelectOne): the entities found.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class EntityResponse : DefaultResponse
    {
        [DataMember]
        public List<object> EntityObjects { get; set; }

        public new static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// Answer carrying one item (single requests) or many (list requests) of one transfer object
    /// type, with the number of rows a write changed.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class ItemResponse<T> : ResponseBase
    {
        [DataMember]
        public T Item { get; set; }

        [DataMember]
        public T[] Items { get; set; }

        [DataMember]
        public int RowsAffected { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// What a drawing or relation request asks the service to do.
    /// </summary>
    [DataContract]
    public enum RequestAction
    {
        [EnumMember] Get,
        [EnumMember] Add,
        [EnumMember] Update,
        [EnumMember] Delete
    }
}
