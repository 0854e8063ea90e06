/*
 * Holds one department as a data contract. FkParentDepartment is nullable, so a department without
 * a parent carries null, while other departments point at their parent by id.
 */
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WDepartment: IWDepartment
    {
        [DataMember]
        public string DepartmentData { get; set; }
        [DataMember]
        public string DepartmentName { get; set; }
        [DataMember]
        public int? FkParentDepartment { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
    }
}
