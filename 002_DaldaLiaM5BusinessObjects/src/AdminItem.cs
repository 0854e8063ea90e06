/*
 * Carries one admin row: the columns read straight from its table, plus the person, department,
 * group and card names that a query joins in. It has no logic and adds no validation rules.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class AdminItem : BusinessObject
    {
        //Actual columns from the DB
        public int id { get; set; }
        public int ref_id { get; set; }
        public int code { get; set; }
        public System.DateTime updated { get; set; }
        public int type { get; set; }
        public bool ignore { get; set; }
        public string RaStamp { get; set; }

        //Joined Columns
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DepartmentName { get; set; }
        public string GroupName { get; set; }
        public string CardName { get; set; }
    }
}
