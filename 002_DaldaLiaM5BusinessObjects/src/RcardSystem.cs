/*
 * Carries a single system name as its only field.
 */
using System;

namespace DaldaLia.M5.BusinessObjects
{
    public class RcardSystem : BusinessObject
    {
        public String SystemName { get; set; }
    }
}
