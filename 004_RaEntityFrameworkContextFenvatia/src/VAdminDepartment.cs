/*
 * Maps each row of VAdminDepartments for Entity Framework, keyed on PkDepartmentNumber. A
 * department has a name, ntext data and a Users collection, and a self-reference lets it nest
 * under a parent department.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("VAdminDepartments")]
	public class VAdminDepartment : DbBase
	{
		public VAdminDepartment() : base(RaTable.Departments)
		{
		}

		[Key]
		[DataMember]
		[Column("PkDepartmentNumber")]
		public override int Id { get; set; }

		[StringLength(100)]
		[DataMember]
		public string DepartmentName { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RaStamp { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RaSecurityField { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		/// <summary>
		/// ntext has no length limit, unlike the 100-character name.
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string DepartmentData { get; set; }

		[DataMember]
		public int? FkParentDepartment { get; set; }

		[DataMember(IsRequired = false)]
		public ICollection<VAdminUser> Users { get; set; }

		/// <summary>
		/// This navigation points back to the same table through FkParentDepartment. Because that
		/// key is nullable, a department with no parent holds null here.
		/// </summary>
		[ForeignKey("FkParentDepartment")]
		[DataMember]
		public VAdminDepartment ParentDepartment { get; set; }
	}
}
