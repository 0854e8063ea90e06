/*
 * Validates the web-layer user, card, group, department, message and document objects, and adjusts
 * stray values in a card entity. Each validator creates an empty reject list and passes it by ref
 * to the checks inherited from ValidationHelper. Every failing field is added rather than stopping
 * at the first. It then returns the list, or null when nothing was rejected. CorrectCard works
 * differently: it edits a Card entity in place instead of reporting problems.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    public class ValidationHelperEls : ValidationHelper
	{
		// Validera WUser
		public static List<reject> ValidateUser(WUser valObj)
		{
			List<reject> RejectList = new List<reject>();
			
			ValidateString(ref RejectList, valObj.Address,					"Address",						false, 0, 100);
			ValidateString(ref RejectList, valObj.Email,					"Email",						false, 0, 100, "@");
			ValidateString(ref RejectList, valObj.FirstName,				"FirstName",					false, 0, 100);
			ValidateString(ref RejectList, valObj.LastName,					"LastName",						false, 0, 100);
			ValidateString(ref RejectList, valObj.Phone1,					"Phone1",						false, 0, 100);
			ValidateString(ref RejectList, valObj.Phone2,					"Phone2",						false, 0, 100);
			ValidateString(ref RejectList, valObj.Phone3,					"Phone3",						false, 0, 100);
			ValidateString(ref RejectList, valObj.PhoneConnectionText,		"PhoneConnectionText",			false, 0, 100);
			ValidateRaStamp(ref RejectList, valObj.RaStamp,					"RaStamp",						false);
			// Status must be one of 0 to 4 and Type either 0 or 1, while WebAccess is checked as a
			// range from 0 to 15.
			ValidateIntNumber(ref RejectList, valObj.Status,				"Status",						new List<int> { 0,1,2,3,4 });
			ValidateShortDate(ref RejectList, valObj.StartDate,				"StartDate");
			ValidateShortDate(ref RejectList, valObj.EndDate,				"EndDate");
			ValidateIntNumber(ref RejectList, valObj.Type,					"Type",							new List<int> { 0,1 });
			ValidateIntRange(ref RejectList, valObj.WebAccess,				"WebAccess",					0,15, false);
			ValidateString(ref RejectList, valObj.WebPassword,				"WebPassword",					false, 0, 30);
			
			// Null, not an empty list, signals that every check passed; all validators here follow
			// this, so callers test for null.
			if (RejectList.Count>0) 
				return RejectList;
			else
				return null;
		}

		// Validera WCard
		public static List<reject> ValidateCard(WCard valObj)
		{
			List<reject> RejectList = new List<reject>();
			
			// CardIdentity rules depend on the card type. The two long-id types get the 40 bound
			// and a digits-only check that AsciiCard waives. Phone cards skip the identity checks
			// entirely. Every other type gets the 9 bound with digits-only always enforced.
			// ValidateCardIdentity repeats this branch, and the two must stay in step.
			if (valObj.Type == (int)CardType.NormalLongIdCard || valObj.Type == (int)CardType.BookedLongIdCard)
			{
				ValidateString(ref RejectList, valObj.CardIdentity,	"CardIdentity",	false, 0, 40);
				if (!valObj.AsciiCard && !PatchHelper.IsStringDigitsOnly(valObj.CardIdentity))
				{
					RejectList.Add( new reject("CardIdentity", ErrorHelper.rejectcode.Invalid));
				}
			}
			else if (valObj.Type != (int)CardType.PhoneCard)
			{
				// Example: a type outside the long-id and phone types with identity "12A" gets an
				// Invalid reject for CardIdentity from the check below.
				ValidateString(ref RejectList, valObj.CardIdentity, "CardIdentity", false, 0, 9);
				if (!PatchHelper.IsStringDigitsOnly(valObj.CardIdentity))
				{
					RejectList.Add(new reject("CardIdentity", ErrorHelper.rejectcode.Invalid));
				}
			}

			ValidateString(ref RejectList, valObj.DatePeriods, "DatePeriods", false, 0, 17);
			ValidateShortDate(ref RejectList, valObj.EndDate,				"EndDate");
			// The FieldEx1 and FieldEx2 bounds, 40 and 30, match the lengths CorrectCard cuts
			// these fields to.
			ValidateString(ref RejectList, valObj.FieldEx1,	"FieldEx1", false, 0, 40);
			ValidateString(ref RejectList, valObj.FieldEx2,	"FieldEx2", false, 0, 30);
			ValidateString(ref RejectList, valObj.Name,					"Name",	false, 0, 30);
			ValidateString(ref RejectList, valObj.PhoneShort,				"PhoneShort", false, 0, 6);
			ValidateString(ref RejectList, valObj.PhoneTele,				"PhoneTele", false, 0, 16);
			ValidateString(ref RejectList, valObj.PinCode,	"PinCode", false, 0, 6);
			ValidateRaStamp(ref RejectList, valObj.RaStamp,	"RaStamp", false);
			ValidateShortDate(ref RejectList, valObj.StartDate,				"StartDate");
			// Type is checked last, after the CardIdentity branch above has already used it to
			// choose its rules.
			ValidateIntNumber(ref RejectList, valObj.Type,	"Type",	new List<int> { 1, 2, 3, 4, 5, 6 }, true);

			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Validera korttelefonnr
		public static List<reject> ValidateCardPhoneShort(WCard valObj)
		{
			List<reject> RejectList = new List<reject>();

			// Checks PhoneShort alone with the same arguments ValidateCard uses, so a change to
			// that bound belongs in both places.
			ValidateString(ref RejectList, valObj.PhoneShort, "PhoneShort", false, 0, 6);
	
			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Validera User efternamn
		public static List<reject> ValidateUserLastName(WUser valObj)
		{
			List<reject> RejectList = new List<reject>();

			// Uses the same arguments as the LastName check in ValidateUser, so both should change
			// together.
			ValidateString(ref RejectList, valObj.LastName, "LastName", false, 0, 100);

			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}


		// Validera CardIdentity
		public static List<reject> ValidateCardIdentity(WCard valObj)
		{
			List<reject> RejectList = new List<reject>();

			if (valObj.Type == (int)CardType.NormalLongIdCard || valObj.Type == (int)CardType.BookedLongIdCard)
			{
				ValidateString(ref RejectList, valObj.CardIdentity, "CardIdentity", false, 0, 40);
				if (!valObj.AsciiCard && !PatchHelper.IsStringDigitsOnly(valObj.CardIdentity))
				{
					RejectList.Add(new reject("CardIdentity", ErrorHelper.rejectcode.Invalid));
				}
			}
			else if (valObj.Type != (int)CardType.PhoneCard)
			{
				ValidateString(ref RejectList, valObj.CardIdentity, "CardIdentity", false, 0, 9);
				if (!PatchHelper.IsStringDigitsOnly(valObj.CardIdentity))
				{
					RejectList.Add(new reject("CardIdentity", ErrorHelper.rejectcode.Invalid));
				}
			}

			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Validera WUserGroup
		public static List<reject> ValidateUserGroup(WUserGroup valObj)
		{
			List<reject> RejectList = new List<reject>();

			ValidateString(ref RejectList, valObj.GroupName, "GroupName", false, 0, 100);
			// The RaStamp flag depends on Id: false for an object with Id 0 and true otherwise.
			// Departments, card groups, messages and documents use the same pattern, while
			// ValidateUser and ValidateCard always pass false.
			ValidateRaStamp(ref RejectList, valObj.RaStamp, "RaStamp", valObj.Id == 0 ? false : true);
			
			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Validera WDepartment
		public static List<reject> ValidateDepartment(WDepartment valObj)
		{
			List<reject> RejectList = new List<reject>();

			ValidateString(ref RejectList, valObj.DepartmentName, "DepartmentName", false, 0, 100);
			ValidateRaStamp(ref RejectList, valObj.RaStamp, "RaStamp", valObj.Id == 0 ? false : true);

			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Validera WZBookCardGroup
		public static List<reject> ValidateCardGroup(WZBookCardGroup valObj)
		{
			List<reject> RejectList = new List<reject>();

			ValidateString(ref RejectList, valObj.CardGroupName, "CardGroupName", false, 0, 30);
			// CardType accepts only 0, 1 and 4.
			ValidateIntNumber(ref RejectList, valObj.CardType, "CardType", new List<int> { 0, 1, 4 });
			ValidateString(ref RejectList, valObj.Name, "Name", false, 0, 20);
			ValidateRaStamp(ref RejectList, valObj.RaStamp, "RaStamp", valObj.Id == 0 ? false : true);

			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Validera WInfoMessage
		public static List<reject> ValidateInfoMessage(WInfoMessage valObj)
		{
			List<reject> RejectList = new List<reject>();

			ValidateString(ref RejectList, valObj.MessageTitel, "MessageTitel", false, 0, 50);
			ValidateString(ref RejectList, valObj.MessageTitelLocal, "MessageTitelLocal", false, 0, 50);
			ValidateIntNumber(ref RejectList, valObj.MessageType, "MessageType", new List<int> { 0, 1, 2, 3 });
			ValidateRaStamp(ref RejectList, valObj.RaStamp, "RaStamp", valObj.Id == 0 ? false : true);
			// ShowIndex must be exactly one of the five listed values; numbers between them are
			// not accepted.
			ValidateIntNumber(ref RejectList, valObj.ShowIndex, "ShowIndex",  new List<int> { 10, 60, 120, 180, 245 }, true);
			// Only 0 or 1 is accepted for ShowWeb.
			ValidateIntNumber(ref RejectList, valObj.ShowWeb, "ShowWeb", new List<int> { 0, 1 }, false);
			ValidateShortDate(ref RejectList, valObj.TimeCreated, "TimeCreated");
			ValidateShortDate(ref RejectList, valObj.TimePublishEnd, "TimePublishEnd");
			ValidateShortDate(ref RejectList, valObj.TimePublishStart, "TimePublishStart");
			ValidateShortDate(ref RejectList, valObj.LastDateSigned, "LastDateSigned");
			// RemoveAfter is checked against the range 0 to 3650, without the extra flag passed
			// for WebAccess.
			ValidateIntRange(ref RejectList, valObj.RemoveAfter, "RemoveAfter", 0, 3650);

			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Validera WDocument
		public static List<reject> ValidateDocument(WDocument valObj)
		{
			List<reject> RejectList = new List<reject>();

			ValidateIntNumber(ref RejectList, valObj.DocumentFormat, "DocumentFormat", new List<int> { 0, 1, 2, 4, 5, 6, 8, 9, 10 });
			// DocumentText has a far larger bound, 115000, than any other string checked here.
			ValidateString(ref RejectList, valObj.DocumentText, "DocumentText", false, 0, 115000);
			ValidateIntNumber(ref RejectList, valObj.DocumentType, "DocumentType", new List<int> { 1, 2, 3, 4 });
			ValidateRaStamp(ref RejectList, valObj.RaStamp, "RaStamp", valObj.Id == 0 ? false : true);

			if (RejectList.Count > 0)
				return RejectList;
			else
				return null;
		}

		// Korrigera inte tillåtna värden i kort
		public static void CorrectCard(ref RaEntityFrameworkContext.Fenvatia.Models.Card newCard)
		{
			// CardIdentity and PinCode must not be null, because Equals is called on them directly
			// and would throw. A value of exactly "0" is cleared to an empty string, and any other
			// value is kept.
			if (newCard.CardIdentity.Equals("0"))
				newCard.CardIdentity = "";
			if (newCard.PinCode.Equals("0"))
				newCard.PinCode = "";
			// Overlong extra fields are cut rather than rejected and keep their leading
			// characters, so a 45-character FieldEx1 keeps its first 40. Null and empty values are
			// left alone.
			if (!String.IsNullOrEmpty(newCard.FieldEx1) && newCard.FieldEx1.Length > 40)
				newCard.FieldEx1 = newCard.FieldEx1.Substring(0, 40);
			if (!String.IsNullOrEmpty(newCard.FieldEx2) && newCard.FieldEx2.Length > 30)
				newCard.FieldEx2 = newCard.FieldEx2.Substring(0, 30);
		}
	}
}
