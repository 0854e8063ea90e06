/*
 * Holds one card and its holder's settings as stored. These include the card identity as text and
 * as raw bytes, PIN, validity dates, access groups, counters and time limits, remote clean reader
 * data, phone settings, and photo and layout file paths. There is no logic or rule here, so values
 * are only as checked as the code that loads them.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class Cards : BusinessObject
    {
        public int PkCardCounter { get; set; }
        public int FkUserNumber { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public int ParentCard { get; set; }
        public string CardIdentity { get; set; }
        /// <summary>
        /// Blocked and the other on/off settings below, such as CardOnly, PinCodeOnly and Vacation,
        /// are ints rather than bools, so their allowed values are set by the code that reads them.
        /// </summary>
        public int Blocked { get; set; }
        public string PinCode { get; set; }
        public int PinCodeType { get; set; }
        /// <summary>
        /// StartDate and EndDate are strings, not DateTime, so no format or range is enforced here
        /// and callers must parse them.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string FkAccessGroups { get; set; }
        public string AlarmOff { get; set; } //No longer in use.
        public string AlarmOn { get; set; } //No longer in use.
        public int CardOnly { get; set; }
        public int PinCodeOnly { get; set; }
        public int TwoCardAccess1 { get; set; }
        public int TwoCardAccess2 { get; set; }
        public int Vacation { get; set; }
        public int PassCount { get; set; }
        public int PassAccessGroup { get; set; }
        public int TimeCode { get; set; }
        public int TimeCodeType { get; set; }
        public int TimeLimit { get; set; }
        public string UserText { get; set; }
        public int PassCountUpdate { get; set; }
        public int TimeLimitUpdate { get; set; }
        public string TimeBookings { get; set; }
        public string DatePeriods { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public int AllocStatus { get; set; }
        public string RCleanID { get; set; }     // Reader identification for remote clean
        public string RCleanORG { get; set; }    // Org no. for remote clean
        public string RCleanAccessgroups { get; set; }    // Accessgroups for remote clean (HID Prox)
        public int FkBookCardGroup { get; set; }
        public string RaPkExternal { get; set; }//service unit or library card connects to user
        public string PathPhotoFile { get; set; }
        public string PathLayoutFile { get; set; }
        public string PhoneShort { get; set; }
        public int PhoneDomain { get; set; }
        public string PhoneTele { get; set; }
        public string PhoneTeleAll { get; set; }
        public int PhoneUseExternal { get; set; }
        public int Disability { get; set; }
        public int BlockRegInfo { get; set; }
        public string FieldEx1 { get; set; }
        public string FieldEx2 { get; set; }
        public int FkVisitor { get; set; }
        public string FkAccessGroupsVisitor { get; set; }
        /// <summary>
        /// Raw bytes of the card identity, kept beside the CardIdentity string; nothing here keeps
        /// the two in step.
        /// </summary>
        public byte[] CardIdentityRaw { get; set; }
    }
}
