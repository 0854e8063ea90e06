using System.Runtime.Serialization;

namespace WebAppELS.Models
{
    /// <summary>
    /// The access token's content: server id from the server list, session guid and system name.
    /// Sent to the client as base64 of its JSON.
    /// </summary>
    [DataContract]
    public class Token
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string guid { get; set; }
        [DataMember]
        public string system { get; set; }
    }

    /// <summary>
    /// Body of POST api/login.
    /// </summary>
    public class Login
    {
        public string user { get; set; }
        public string password { get; set; }
        public int id { get; set; }
        public string system { get; set; }
        public string lang { get; set; }
    }

    /// <summary>
    /// A single value as a JSON object.
    /// </summary>
    public class Info<T>
    {
        public Info(T info)
        {
            this.info = info;
        }

        public T info { get; set; }
    }

    public class ResultPair<T1, T2>
    {
        public ResultPair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
    }

    public class ResultTriple<T1, T2, T3>
    {
        public ResultTriple(T1 first, T2 second, T3 third)
        {
            First = first;
            Second = second;
            Third = third;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
    }

    /// <summary>
    /// User.Status of a resident; the numbers are those of UserStatus.
    /// </summary>
    public enum ElsUserStatus
    {
        Active = 0,
        MovedOutSoon = 1,
        MovedOut = 2,
        MovedInSoon = 3,
        MovedIn = 4
    }

    /// <summary>
    /// Card.Type values whose validation rules the card endpoints force: Generic is the phone card
    /// (PhoneShort rules), ForeignersRestricted the normal key card (CardIdentity rules).
    /// </summary>
    public enum cardtype
    {
        ForeignersRestricted = (int)CardType.NormalKeyCard,
        Generic = (int)CardType.PhoneCard
    }
}

namespace WebAppELS
{
    /// <summary>
    /// Template.Type values; the numbers are those of TemplateType (2 card, 3 user, 7 apartment,
    /// 8 card group with its card templates).
    /// </summary>
    public enum CardTemplateType
    {
        ctField = 2,
        ctUser = 3,
        ctUserClone = 7,
        ctFields = 8
    }
}
