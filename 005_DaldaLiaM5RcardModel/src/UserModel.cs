
/*
 * User record whose first and last names notify on change only when the value differs. UserId is a
 * plain 64-bit auto-property that notifies nothing.
 */
namespace DaldaLia.M5.RcardModel
{
    public class UserModel : BaseModel
    {
        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                // The early return keeps repeated assignments of the same name from firing a
                // notification.
                if (_firstName == value)
                    return;
                _firstName = value;
                RaisePropertyChanged(() => FirstName);
            }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (_lastName == value)
                    return;
                _lastName = value;
                RaisePropertyChanged(() => LastName);
            }
        }

        public long UserId { get; set; }

    }
}
