namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources;

    /// <summary>
    /// Class DrawingUnitRelation.
    /// </summary>
    public class DrawingUnitRelation : BusinessObject
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the drawing identifier.
        /// </summary>
        /// <value>The drawing identifier.</value>
        public int DrawingId { get; set; }

        /// <summary>
        /// Gets or sets the unit identifier.
        /// </summary>
        /// <value>The unit identifier.</value>
        public int UnitId { get; set; }

        /// <summary>
        /// Gets or sets the type identifier.
        /// </summary>
        /// <value>The type identifier.</value>
        public DrawingUnitRelationType DrawingUnitRelationType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default drawing.
        /// </summary>
        /// <value><c>true</c> if this instance is default drawing; otherwise, <c>false</c>.</value>
        public bool IsDefaultDrawing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is evacuation plan.
        /// </summary>
        /// <value><c>true</c> if this instance is evacuation plan; otherwise, <c>false</c>.</value>
        public bool IsEvacuationPlan { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [bring to front on alarm].
        /// </summary>
        /// <value><c>true</c> if [bring to front on alarm]; otherwise, <c>false</c>.</value>
        public bool BringToFrontOnAlarm { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is logon required.
        /// </summary>
        /// <value><c>true</c> if this instance is logon required; otherwise, <c>false</c>.</value>
        public bool IsLogonRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is public door state plan.
        /// </summary>
        /// <value><c>true</c> if this instance is public door state plan; otherwise, <c>false</c>.</value>
        public bool IsPublicDoorStatePlan { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is public alarm zone plan.
        /// </summary>
        /// <value><c>true</c> if this instance is public alarm zone plan; otherwise, <c>false</c>.</value>
        public bool IsPublicAlarmZonePlan { get; set; }
    }
}
