namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Defines a 2PC connection or a datacell
    /// </summary>
    public class Connection : BusinessObject
    {
        /// <summary>
        /// Name starts empty, not null; RootUnit stays null until set.
        /// </summary>
        public Connection()
        {
            Name = "";
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public Unit RootUnit { get; set; }
        public int SystemId { get; set; }
    }
}
