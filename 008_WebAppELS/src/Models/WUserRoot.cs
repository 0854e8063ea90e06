/*
 * Defines WUserRoot, a collection of WUser with a separate Count, and WMoveRoot, which pairs a
 * MoveOut user with a MoveIn user and a single WCard in CopyCards. Neither type defines a
 * constructor, so all members start null.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WUserRoot
    {
        #region Properties

        [DataMember]
        public ICollection<WUser> Users { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion

    }

    [DataContract]
    public class WMoveRoot
    {
        [DataMember]
        public WUser MoveOut { get; set; }
        [DataMember]
        public WUser MoveIn { get; set; }
        [DataMember]
        public WCard CopyCards { get; set; }
    }
}
