/*
 * Maps VMessagesInfo rows, keyed by PkMessage, to per-message figures: data size, user totals for
 * all, read and signed, panel total, and active, image and pdf indicators, with an optional
 * InfoMessage attached.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("VMessagesInfo")]
    public class VMessageInfo : DbBase
    {
        /// <summary>
        /// No specific RaTable value exists for this view, so RaTable.None is passed.
        /// </summary>
        public VMessageInfo() : base(RaTable.None) { }

        [Key]
        [DataMember]
        [Column("PkMessage")]
        public override int Id { get; set; }

        /// <summary>
        /// All counters and indicators are non-nullable ints, so a null in the source column makes
        /// EF fail when it materializes the row.
        /// </summary>
        [DataMember]
        public int DataSize { get; set; }

        [DataMember]
        public int UserTotal { get; set; }

        [DataMember]
        public int UserRead { get; set; }

        [DataMember]
        public int UserSigned { get; set; }

        [DataMember]
        public int PanelTotal { get; set; }

        [DataMember]
        public int Active { get; set; }

        [DataMember]
        public int HasImage { get; set; }

        [DataMember]
        public int HasPdf { get; set; }

        /// <summary>
        /// IsRequired = false lets serialized data leave this member out.
        /// </summary>
        [DataMember(IsRequired = false)]
        public InfoMessage InfoMessage { get; set; }
    }
}
