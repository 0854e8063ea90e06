namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System;
    using System.Runtime.Serialization;

    [Flags]
    [DataContract]
    public enum WebbAccess
    {
        [EnumMember]
        None = 0x01,
        [EnumMember]
        AllowBooking = 0x00,
        [EnumMember]
        AllowEditUser = 0x02,
        [EnumMember]
        ShowMachineStatus = 0x04,
        [EnumMember]
        AllowLoadMoney = 0x08,
        // What User.WebAccess reads back when nothing is stored: the None bit (booking not allowed).
        NoAccess = None,
    }
}
