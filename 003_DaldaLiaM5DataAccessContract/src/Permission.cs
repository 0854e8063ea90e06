namespace DaldaLia.M5.DataAccessContract {
    /// <summary>
    /// Decodes a permission bitmask into flags, one bit per flag. For example, val 11 (1 + 2 + 8)
    /// gives Read, Write and Add, while Delete, Permissions and PermissionStamp stay false.
    /// </summary>
    public class Permission {

        private const ulong RA_DB_PERMISSION_READ = 1ul;      /// < Permission for seeing an object
        private const ulong RA_DB_PERMISSION_WRITE = 2ul;     /// < Permission for changing an object
        private const ulong RA_DB_PERMISSION_DELETE = 4ul;    /// < Permission for deleting an object
        private const ulong RA_DB_PERMISSION_ADD = 8ul;       /// < Permission for adding a new object
        private const ulong RA_DB_PERMISSION_PERMISSIONS = 16ul; /// < Permission to change the permissions of an object
        private const ulong RA_DB_PERMISSION_STAMP = 32ul;    /// < Write own login ID when changes are made to an object

        /* For the card table, block permissions is relative locked cards, not soft-blocked */
        private const ulong RA_DB_BLOCK_READ = 64ul;          /// < Permission for seeing relative blocked cards only
        private const ulong RA_DB_BLOCK_WRITE = 128ul;        /// < Permission for changing relative blocked cards only
        private const ulong RA_DB_BLOCK_ADD = 256ul;          /// < Permission for making a new relative blocked card
        private const ulong RA_DB_BLOCK_STAMP = 512ul;        /// < Write own login ID when changes are made to a blocked object
        private const ulong RA_DB_BLOCK_PERMISSION = 1024ul;  /// < Permission to change the permissions of a blocked object
        private const ulong RA_DB_BLOCK_DELETE = 2048ul;      /// < Permission for deleting a relative blocked object

        /// <summary>
        /// Only the bits 1, 2, 4, 8, 16 and 32 are decoded. Any other bits in val leave every flag
        /// unchanged, so val 64 gives all flags false.
        /// </summary>
        public Permission(ulong val) {

            Write = (val & RA_DB_PERMISSION_WRITE) != 0;
            Read = (val & RA_DB_PERMISSION_READ) != 0;
            Add = (val & RA_DB_PERMISSION_ADD) != 0;
            Delete = (val & RA_DB_PERMISSION_DELETE) != 0;
            Permissions = (val & RA_DB_PERMISSION_PERMISSIONS) != 0;
            PermissionStamp = (val & RA_DB_PERMISSION_STAMP) != 0;
        }

        public bool Write { get; private set; }

        public bool Read { get; private set; }

        public bool Delete { get; private set; }

        public bool Add { get; private set; }

        public bool Permissions { get; private set; }

        public bool PermissionStamp { get; private set; }
    }
}
