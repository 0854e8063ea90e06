/*
 * Holds one department row: number, name, stamp and security fields, security groups as raw bytes,
 * and a free data string.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class Department : BusinessObject
    {
        public int PkDepartmentNumber { get; set; }
        public string DepartmentName { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string DepartmentData { get; set; }
    }
}
