/*
 * Defines the data-contract shapes of an error reply: an errormessage with a numeric code, three
 * text fields and a collection of reject entries, each naming a field, an optional value and a
 * reject code held as a ushort. ToString flattens the whole message into one comma-separated line.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WebAppELS
{
    [DataContract]
    public class errormessage
    {
        [DataMember]
        public ushort errorcode { get; set; }
        [DataMember]
        public string friendlymessage { get; set; }
        [DataMember]
        public string developermessage { get; set; }
        [DataMember]
        public string moreinfo { get; set; }
        [DataMember]
        public ICollection<reject> reject { get; set; }

        /// <summary>
        /// Builds "errorcode=…, friendlymessage=…, developermessage=…, moreinfo=…, reject=" and
        /// then appends each reject as name:number-text with no separator between entries; a null
        /// reject collection leaves the text ending at "reject=".
        /// </summary>
        public override string ToString()
        {
            string str;
            str = "errorcode=" + this.errorcode.ToString();
            str = str + ", friendlymessage=" + this.friendlymessage;
            str = str + ", developermessage=" + this.developermessage;
            str = str + ", moreinfo=" + this.moreinfo;
            str = str + ", reject=";
            if (this.reject != null)
            {
                foreach (reject rejectObj in this.reject)
                {
                    ErrorHelper.rejectcode code;

                    // The stored ushort is converted back to ErrorHelper.rejectcode so its text
                    // form can follow the number.
                    code = (ErrorHelper.rejectcode)rejectObj.code;

                    str = str + rejectObj.name + ":" + rejectObj.code.ToString() + "-" + code.ToString();
                }
            }
            return str;
        }
    }

    [DataContract]
    public class reject
    {
        public reject() { }
        /// <summary>
        /// Keeps the code as its ushort value so it serializes as a number; value defaults to the
        /// empty string.
        /// </summary>
        public reject(string name, ErrorHelper.rejectcode code, string value = "")
        {
            this.name = name;
            this.code = (ushort)code;
            this.value = value;
        }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string value { get; set; }
        [DataMember]
        public ushort code { get; set; }
    }


}
