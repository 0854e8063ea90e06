/*
 * Holds one user group row: number, name, stamp and security fields, security groups as raw bytes,
 * and a free data string.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class UserGroup : BusinessObject
    {
        /// <summary>
        /// {PK_GROUP_NUMBER}
        /// </summary>
        public int PkGroupNumber { get; set; }
        public string GroupName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string GroupData { get; set; }
    }
}
