namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources;

    /// <summary>
    /// Class DrawingConvertedUnitRelation.
    /// </summary>
    public class DrawingConvertedUnitRelation : BusinessObject
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the unit identifier.
        /// </summary>
        /// <value>The unit identifier.</value>
        public int UnitId { get; set; }
        /// <summary>
        /// Gets or sets the drawing converted identifier.
        /// </summary>
        /// <value>The drawing converted identifier.</value>
        public int DrawingConvertedId { get; set; }
        /// <summary>
        /// Gets or sets the drawing unit relation identifier.
        /// </summary>
        /// <value>The drawing unit relation identifier.</value>
        public int DrawingUnitRelationId { get; set; }

        /// <summary>
        /// Gets or sets the is default drawing.
        /// </summary>
        /// <value>The is default drawing.</value>
        public int IsDefaultDrawing { get; set; }

        /// <summary>
        /// Gets or sets the is evacuation plan.
        /// </summary>
        /// <value>The is evacuation plan.</value>
        public int IsEvacuationPlan { get; set; }

        /// <summary>
        /// Gets or sets the bring to front on alarm.
        /// </summary>
        /// <value>The bring to front on alarm.</value>
        public int BringToFrontOnAlarm { get; set; }

        /// <summary>
        /// Gets or sets the is logon required.
        /// </summary>
        /// <value>The is logon required.</value>
        public int IsLogonRequired { get; set; }

        /// <summary>
        /// Gets or sets the is public door state plan.
        /// </summary>
        /// <value>The is public door state plan.</value>
        public int IsPublicDoorStatePlan { get; set; }

        /// <summary>
        /// Gets or sets the is public alarm zone plan.
        /// </summary>
        /// <value>The is public alarm zone plan.</value>
        public int IsPublicAlarmZonePlan { get; set; }
    }
}
