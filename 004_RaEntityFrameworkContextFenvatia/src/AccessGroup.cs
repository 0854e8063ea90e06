/*
 * Maps one row of the AccessGroups table to an Entity Framework entity. The row holds nullable
 * scalar columns, an image column of packed unit numbers, and collections of related offline unit
 * groups, units, cards, pin codes, functions and ZBookCardGroups. The constructor passes a table
 * identifier to DbBase and gives each new instance a fresh RefGuid. UnitIds is computed rather
 * than stored: it decodes UnitsByteFormat on every read, so changing the byte array is the only
 * way to change the list it returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AccessGroups")]
    public class AccessGroup : DbBase
    {
        /// <summary>
        /// Passes the AccessGroup table identifier to DbBase. RefGuid is set here so an instance
        /// created in code has a Guid before it is saved. For an entity read from the database,
        /// Entity Framework sets the stored value after construction and replaces this one.
        /// </summary>
        public AccessGroup() : base(SystemResources.RaTable.AccessGroup) {
            RefGuid = Guid.NewGuid();
        }

        #region Primitive properties

        /// <summary>
        /// Overrides the base Id and maps it to the Number column. As a single int key, Entity
        /// Framework treats it as the primary key and, by convention, as database-generated.
        /// </summary>
        [Key]
        [DataMember]
        [Column("Number")]
        public override int Id
        {
            get;
            set;
        }

        [DataMember]
        public int? NumberType
        {
            get;
            set;
        }

        [DataMember]
        public int? Parent
        {
            get;
            set;
        }

        [DataMember]
        public int? Reference
        {
            get;
            set;
        }

        /// <summary>
        /// Limited to 15 characters, as are StartDate and EndDate. Those two are stored as text
        /// rather than as date columns, so any date parsing happens outside this class.
        /// </summary>
        [StringLength(15)]
        [DataMember]
        public string Activedays
        {
            get;
            set;
        }

        [StringLength(64)]
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public int? Blocked
        {
            get;
            set;
        }

        [StringLength(15)]
        [DataMember]
        public string StartDate
        {
            get;
            set;
        }

        [StringLength(15)]
        [DataMember]
        public string EndDate
        {
            get;
            set;
        }

        /// <summary>
        /// Raw packed unit list in the Units column, stored as the legacy image type; read it
        /// through UnitIds. The data is a series of blocks, each laid out as follows: two
        /// little-endian bytes giving a high part, one byte that decoding skips, a count byte, then
        /// that many one-byte low parts. Two zero bytes where the next block would start end the
        /// data.
        /// </summary>
        [Column("Units", TypeName = "image")]
        [DataMember]
        public byte[] UnitsByteFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Not mapped to a column. Each get decodes UnitsByteFormat into a new list, so adding to
        /// the returned collection does not change the entity.
        /// </summary>
        [NotMapped]
        public ICollection<int> UnitIds
        {
            get
            {
                int idx = 0;
                bool foundTerminator = false;
                List<int> unitNrs = new List<int>();
                // Null or empty bytes give an empty list instead of reading index 0.
                if (UnitsByteFormat == null || UnitsByteFormat.Length == 0)
                {
                    return unitNrs;
        }
                do
                {
                    // Two zero bytes at a block start end the loop; any other pair starts a block.
                    // Indexes are not bounds-checked, so data without that terminator, or a count
                    // running past the end, throws IndexOutOfRangeException.
                    if (UnitsByteFormat[idx] != 0 || UnitsByteFormat[idx + 1] != 0)
                    {
                        // Little-endian 16-bit high part: bytes 2 and 0 give 2, and bytes 0 and 1
                        // give 256.
                        int highPart = UnitsByteFormat[idx] + 256 * UnitsByteFormat[idx + 1];
                        // Skips the two high-part bytes and the one following byte, leaving idx on
                        // the count byte.
                        idx += 3;

                        int uCount, step;
                        for (uCount = 1, step = idx; uCount <= UnitsByteFormat[idx]; uCount++)
                        {
                            // Multiplying by 4096 shifts the high part left 12 bits, so the low
                            // byte never overlaps it and the OR equals a sum. Example: bytes
                            // 2,0,x,3,10,11,12,0,0 give high part 2 and units 8202, 8203 and 8204.
                            unitNrs.Add(UnitsByteFormat[step + uCount] | (highPart * 4096));
                        }
                        // After the loop uCount is count plus one, which moves idx past the count
                        // byte and the unit bytes to the next block start. In the example, idx
                        // goes from 3 to 7, where the bytes 0,0 end the loop.
                        idx += uCount; // size field + unit addresses (one byte + size field)
                    }
                    else
                    {
                        foundTerminator = true;
                    }
                } while (!foundTerminator);
                return unitNrs;
            }
        }

        [StringLength(2000)]
        [DataMember]
        public string Times
        {
            get;
            set;
        }

        [StringLength(300)]
        [DataMember]
        public string TimePeriods
        {
            get;
            set;
        }

        [DataMember]
        public int? Antipassback
        {
            get;
            set;
        }

        [DataMember]
        public int? CardOnly
        {
            get;
            set;
        }

        [DataMember]
        public int? PinCodeOnly
        {
            get;
            set;
        }

        [DataMember]
        public int? AlarmOff
        {
            get;
            set;
        }

        [DataMember]
        public int? AlarmOn
        {
            get;
            set;
        }

        [DataMember]
        public int? Vacation
        {
            get;
            set;
        }

        [DataMember]
        public int? TimeCodeType
        {
            get;
            set;
        }

        [DataMember]
        public int? TimeCode
        {
            get;
            set;
        }

        [DataMember]
        public int? TwoCardAccess1
        {
            get;
            set;
        }

        [DataMember]
        public int? TwoCardAccess2
        {
            get;
            set;
        }

        [DataMember]
        public int? UserAssigned
        {
            get;
            set;
        }

        [DataMember]
        public int? FunctionAssigned
        {
            get;
            set;
        }

        [DataMember]
        public int? PinCodeAssigned
        {
            get;
            set;
        }

        [DataMember]
        public int? AccessZone
        {
            get;
            set;
        }

        [DataMember]
        public int? TimeZone
        {
            get;
            set;
        }

        [StringLength(100)]
        [DataMember]
        public string RaStamp
        {
            get;
            set;
        }

        [StringLength(100)]
        [DataMember]
        public string RaSecurityField
        {
            get;
            set;
        }

        [DataMember]
        public int? RaSystem
        {
            get;
            set;
        }

        [DataMember]
        public int? AllocStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Zones, BookObjects and AttendanceAreas use the legacy ntext type, so the mapping sets no
        /// length limit on them.
        /// </summary>
        [Column(TypeName = "ntext")]
        [DataMember]
        public string Zones
        {
            get;
            set;
        }

        [DataMember]
        public int? DefaultZone
        {
            get;
            set;
        }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string BookObjects
        {
            get;
            set;
        }

        [DataMember]
        public int? ELSAssigned
        {
            get;
            set;
        }

        [StringLength(50)]
        [DataMember]
        public string AccessMonth
        {
            get;
            set;
        }

        [StringLength(50)]
        [DataMember]
        public string AccessMax
        {
            get;
            set;
        }

        [DataMember]
        public int? CardType
        {
            get;
            set;
        }

        [DataMember]
        public int? AlarmAccessLevel
        {
            get;
            set;
        }

        [DataMember]
        public int? FlagEx
        {
            get;
            set;
        }

        /// <summary>
        /// At most 32 bytes, mapped as a bounded binary column.
        /// </summary>
        [MaxLength(32)]
        [DataMember]
        public byte[] RaSecurityGroups
        {
            get;
            set;
        }

        [DataMember]
        public int? RegisterInfo
        {
            get;
            set;
        }

        [DataMember]
        public int? UserByMaxDelayTime
        {
            get;
            set;
        }

        [DataMember]
        public int? IgnoreCounters
        {
            get;
            set;
        }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string AttendanceAreas
        {
            get;
            set;
        }

        [DataMember]
        public int? OfflineTimeLimit
        {
            get;
            set;
        }

        [DataMember]
        public int? OfflineNoRtc
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so every row carries a Guid; new instances get one in the constructor.
        /// </summary>
        [DataMember]
        public Guid RefGuid
        {
            get;
            set;
        }

        /// <summary>
        /// SelectPinCode and NoStdDoorManover are non-nullable ints, so an unset value is saved as
        /// 0 rather than NULL.
        /// </summary>
        [DataMember]
        public int SelectPinCode
        {
            get;
            set;
        }

        [DataMember]
        public int NoStdDoorManover
        {
            get;
            set;
        }

        [DataMember]
        public int? ApiDoorAccess
        {
            get;
            set;
        }

        #endregion


        #region Navigation properties

        /// <summary>
        /// These navigation collections are not virtual, so Entity Framework does not lazy-load
        /// them. The constructor does not create them, so they stay null until they are loaded with
        /// Include or explicit loading, or assigned.
        /// </summary>
        [DataMember]
        public ICollection<OfflineUnitGroup> OfflineUnitGroups
        {
            get;
            set;
        }

        /// <summary>
        /// This relation is separate from UnitIds, and nothing in this class keeps the two in step.
        /// </summary>
        [DataMember]
        public ICollection<Unit> Units
        {
            get;
            set;
        }

        [DataMember]
        public ICollection<Card> Cards
        {
            get;
            set;
        }

        [DataMember]
        public ICollection<PinCode> PinCodes
        {
            get;
            set;
        }

        [DataMember]
        public ICollection<Function> Functions
        {
            get;
            set;
        }

        [DataMember]
        public ICollection<ZBookCardGroup> ZBookCardGroups
        {
            get;
            set;
        }

        #endregion
    }
}
