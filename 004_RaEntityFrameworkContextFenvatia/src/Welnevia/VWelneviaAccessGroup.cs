/*
 * Maps one access group row of the VSABOAccessGroups table for Entity Framework and data-contract
 * serialization, keyed by the Number column. Most members are plain column properties. The one
 * piece of logic is UnitIds, which decodes the binary Units column into a list of integer unit ids
 * each time it is read. The VWelneviaCardsAccessGroup collection links the group to its card
 * assignment rows through their AccessGroupId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;


namespace RaEntityFrameworkContext.Fenvatia.Models.Welnevia
{
    [Table("VSABOAccessGroups")]
    public class VWelneviaAccessGroup : DbBase
    {
        /// <summary>
        /// Passes RaTable.Card to DbBase and gives each new instance a fresh RefGuid. When Entity
        /// Framework loads a row, it sets RefGuid from the stored column after construction, so the
        /// generated value only survives for newly created groups.
        /// </summary>
        public VWelneviaAccessGroup() : base(RaTable.Card)
        {
            RefGuid = Guid.NewGuid();
        }

        [Key]
        [DataMember]
        [Column("Number")]
        public override int Id { get; set; }

        [DataMember]
        public int? NumberType { get; set; }

        [DataMember]
        public int? Parent { get; set; }

        [DataMember]
        public int? Reference { get; set; }

        [StringLength(15)]
        [DataMember]
        public string Activedays { get; set; }

        [StringLength(64)]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? Blocked { get; set; }

        [StringLength(15)]
        [DataMember]
        public string StartDate { get; set; }

        [StringLength(15)]
        [DataMember]
        public string EndDate { get; set; }

        [DataMember]
        public Guid RefGuid { get; set; }

        /// <summary>
        /// Raw Units blob stored as a SQL Server image column. UnitIds is a decoded view of it,
        /// rebuilt on every get and not tracked, so changes to unit membership must be written
        /// here.
        /// </summary>
        [Column("Units", TypeName = "image")]
        [DataMember]
        public byte[] UnitsByteFormat { get; set; }

        [NotMapped]
        public ICollection<int> UnitIds
        {
            // Reads blocks made of a two-byte little-endian type, one skipped byte, a count byte,
            // then count one-byte values. Each value becomes (type << 12) | value, and a block
            // that starts with two zero bytes ends the scan. Example: bytes 2,0,9,2,5,7,0,0 give
            // type 2 and count 2, so the ids are 8197 and 8199, and the scan stops at index 6. A
            // null or empty blob returns an empty list.
            get
            {
                var i = 0;
                var stop = false;
                var unitIds = new List<int>();

                if (UnitsByteFormat == null || UnitsByteFormat.Length == 0)
                {
                    return unitIds;
                }

                do
                {
                    // The blob must end with a zero pair after its last block. If that pair is
                    // absent, or a count runs past the end of the array, indexing throws
                    // IndexOutOfRangeException.
                    if (!(UnitsByteFormat[i] == 0 && UnitsByteFormat[i + 1] == 0))
                    {
                        var form_type = UnitsByteFormat[i] + 256 * UnitsByteFormat[i + 1];
                        // Steps over the two type bytes and the byte after them, leaving i on the
                        // count byte.
                        i = i + 3;
                        var j = 1;

                        while (j <= UnitsByteFormat[i])
                        {
                            // Each value is a single byte, so bits 8 to 11 of every id stay zero
                            // and the type occupies bit 12 and up.
                            unitIds.Add((form_type << 12) | UnitsByteFormat[i + j]);
                            j = j + 1;
                        }

                        // j ends at count + 1, so this moves i past the count byte and all its
                        // values, onto the next block's type bytes.
                        i = i + j;
                    }
                    else
                    {
                        stop = true;
                    }

                } while (!stop);

                return unitIds;
            }
        }

        [StringLength(2000)]
        [DataMember]
        public string Times { get; set; }

        [StringLength(300)]
        [DataMember]
        public string TimePeriods { get; set; }

        [DataMember]
        public int? Antipassback { get; set; }

        [DataMember]
        public int? CardOnly { get; set; }

        [DataMember]
        public int? PinCodeOnly { get; set; }

        [DataMember]
        public int? AlarmOff { get; set; }

        [DataMember]
        public int? AlarmOn { get; set; }

        [DataMember]
        public int? Vacation { get; set; }

        [DataMember]
        public int? TimeCodeType { get; set; }

        [DataMember]
        public int? TimeCode { get; set; }

        [DataMember]
        public int? TwoCardAccess1 { get; set; }

        [DataMember]
        public int? TwoCardAccess2 { get; set; }

        [DataMember]
        public int? UserAssigned { get; set; }

        [DataMember]
        public int? FunctionAssigned { get; set; }

        [DataMember]
        public int? PinCodeAssigned { get; set; }

        [DataMember]
        public int? AccessZone { get; set; }

        [DataMember]
        public int? TimeZone { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember]
        public int? AllocStatus { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string Zones { get; set; }

        [DataMember]
        public int? DefaultZone { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string BookObjects { get; set; }

        [StringLength(50)]
        [DataMember]
        public string AccessMonth { get; set; }

        [StringLength(50)]
        [DataMember]
        public string AccessMax { get; set; }

        [DataMember]
        public int? CardType { get; set; }

        [DataMember]
        public int? AlarmAccessLevel { get; set; }

        [DataMember]
        public int? FlagEx { get; set; }

        [DataMember]
        [MaxLength(32)]
        public byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? RegisterInfo { get; set; }

        [DataMember]
        public int? UserByMaxDelayTime { get; set; }

        [DataMember]
        public int? IgnoreCounters { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string AttendanceAreas { get; set; }

        [DataMember]
        public int? OfflineTimeLimit { get; set; }

        [DataMember]
        public int? OfflineNoRtc { get; set; }

        [DataMember]
        public DateTime? ChangedDate { get; set; }

        [DataMember]
        public string ChangedBy { get; set; }

        [DataMember]
        public DateTime? CreatedDate { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        /// <summary>
        /// ForeignKey here names the AccessGroupId property on the join rows, which ties each row
        /// to this group's Id, the Number column.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ForeignKey("AccessGroupId")]
        public ICollection<VWelneviaCardsAccessGroup> VWelneviaCardsAccessGroup { get; set; }
    }
}
