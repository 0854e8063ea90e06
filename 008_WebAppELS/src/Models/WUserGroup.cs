/*
 * Holds one user group's Id, GroupName and RaStamp; WUser refers to it through FkUserGroup and its
 * UserGroup property.
 */
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WUserGroup: IWUserGroup
    {
        [DataMember]
        public string GroupName { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
    }
}
