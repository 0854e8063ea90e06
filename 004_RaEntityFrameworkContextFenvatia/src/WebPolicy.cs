/*
 * Entity Framework entity for the WebPolicy table, a set of integer settings for lease period and
 * count, automatic logout, password length and strength, failed attempts, block length and time
 * codes, optionally tied to one user.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("WebPolicy")]
    public class WebPolicy : DbBase
    {
        public WebPolicy() : base(RaTable.WebPolicy)
        {
        }

        [Key]
        [DataMember]
        [Column("PkWebPolicy")]
        public override int Id { get; set; }

        /// <summary>
        /// Nullable here, unlike WebDevice.FkUser, so a policy row can exist without any user
        /// number.
        /// </summary>
        [DataMember]
        public int? FkUser { get; set; }

        [DataMember]
        public int Status { get; set; }

        /// <summary>
        /// These settings are non-nullable ints, so any left unset on a new entity are saved as 0.
        /// </summary>
        [DataMember]
        public int LeasePeriod { get; set; }

        [DataMember]
        public int LeaseCount { get; set; }

        [DataMember]
        public int AutoLogout { get; set; }

        [DataMember]
        public int PassLength { get; set; }

        [DataMember]
        public int PassStrength { get; set; }

        [DataMember]
        public int FailAttempt { get; set; }

        [DataMember]
        public int BlockLength { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// Allow support of time codes in database
        /// </summary>
        [DataMember]
        public int MaxTimeCodes { get; set; }

        [DataMember]
        public int MaxTimeCodeLength { get; set; }

        [DataMember]
        public int MaxTimeCodeAdvance { get; set; }
    }
}
