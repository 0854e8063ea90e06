using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// User group record, referenced from users.
    /// </summary>
    [DataContract]
    public class WUserGroup: IWUserGroup
    {
        public string GroupName { get; set; }
        public int Id { get; set; }
        public string RaStamp { get; set; }
    }
}
