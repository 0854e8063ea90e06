/*
 * Maps one row of the AccessZones table: a name, a packed unit list in the Units image column,
 * security fields and a related Units collection. UnitIds decodes the packed bytes with the same
 * block layout as AccessGroup.UnitIds. The constructor starts Units as an empty set so code can
 * add to it before any load.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AccessZones")]
    public class AccessZone : DbBase
    {
        public AccessZone() : base(SystemResources.RaTable.AccessZone)
        {
            // Unlike in AccessGroup, this collection starts empty rather than null, so Units.Add
            // works on a new instance.
            Units = new HashSet<Unit>();
        }


        #region Primitive properties

        [Key]
        [DataMember]
        [Column("Number")]
        public override int Id
        {
            get;
            set;
        }

        [StringLength(30)]
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [Column("Units", TypeName = "image")]
        [DataMember]
        public byte[] UnitsByteFormat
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
        public int? AllocStatus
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

        [MaxLength(32)]
        [DataMember]
        public byte[] RaSecurityGroups
        {
            get;
            set;
        }

        /// <summary>
        /// A plain nullable column with no navigation property, so no relation is declared for it
        /// here.
        /// </summary>
        [DataMember]
        public int? fkUnitNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt from UnitsByteFormat on every read; null or empty bytes give an empty list.
        /// </summary>
        [NotMapped]
        public ICollection<int> UnitIds
        {
            get
            {
                int idx = 0;
                bool foundTerminator = false;
                List<int> unitNrs = new List<int>();
                if (UnitsByteFormat == null || UnitsByteFormat.Length == 0)
                {
                    return unitNrs;
                }
                do
                {
                    // Two zero bytes at a block start end the loop. Without that pair, the reads
                    // run past the array and throw.
                    if (UnitsByteFormat[idx] != 0 || UnitsByteFormat[idx + 1] != 0)
                    {
                        int highPart = UnitsByteFormat[idx] + 256 * UnitsByteFormat[idx + 1];
                        idx += 3;

                        int uCount, step;
                        for (uCount = 1, step = idx; uCount <= UnitsByteFormat[idx]; uCount++)
                        {
                            // The high part times 4096 plus the low byte: a high part of 1 with
                            // byte 5 gives 4101.
                            unitNrs.Add(UnitsByteFormat[step + uCount] | (highPart * 4096));
                        }
                        // Moves past the count byte and its unit bytes to the next block start.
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

        #endregion

        #region Navigation properties

        [DataMember]
        public ICollection<Unit> Units
        {
            get;
            set;
        }

        #endregion
    }
}
