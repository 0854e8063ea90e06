/*
 * Maps each row of the Languages table for Entity Framework, keyed on PkLanguage. A row holds a
 * language name, a flag image and a language file as binary columns, each next to its file name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("Languages")]
	public class Language : DbBase
	{
		public Language() : base(RaTable.Language)
		{
		}

		[DataMember]
		[Key]
		[Column("PkLanguage")]
		public override int Id { get; set; }

		[DataMember]
		[StringLength(30)]
		public string LanguageName { get; set; }

		/// <summary>
		/// Uses the SQL Server image column type. The matching name is a separate column, and
		/// nothing in this class keeps the two in step.
		/// </summary>
		[DataMember]
		[Column(TypeName="image")]
		public byte[] LanguageFlag { get; set; }

		[DataMember]
		[StringLength(30)]
		public string LanguageFlagName { get; set; }

		[DataMember]
		[Column(TypeName="image")]
		public byte[] LanguageFile { get; set; }

		[DataMember]
		[StringLength(30)]
		public string LanguageFileName { get; set; }

		[DataMember]
		public int? LanguageLocalId { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaSecurityField { get; set; }

		[DataMember]
		public int? AllocStatus { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		public int? LanguageIndex { get; set; }
	}
}
