// The rights the logged-on user has on one application feature, as the server answers them.
namespace SystemResources
{
    public class SecurityPermission
    {
        public ApplicationFeature Feature { get; set; }
        public bool Read { get; set; }
        public bool Write { get; set; }
        public bool Add { get; set; }
        public bool Delete { get; set; }
    }
}
