/*
 * Endpoint address and identity for a service, fixed at construction. The one-argument constructor
 * sets Identity to an empty string, not null.
 */
namespace DaldaLia.M5.RcardModel
{
    public class RcardServiceModel : BaseModel
    {
        public RcardServiceModel(string endPointaddress)
        {
            EndPointAddress = endPointaddress;
            Identity = "";
        }

        public RcardServiceModel(string endPointaddress, string identity)
        {
            EndPointAddress = endPointaddress;
            Identity = identity;
        }

        public string EndPointAddress { get; private set; }
        public string Identity { get; private set; }
    }
}
