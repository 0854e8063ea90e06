/*
 * Converts data in both directions between the database entity and view models and the W-prefixed
 * shapes the web application uses. It covers card groups, cards, connections, departments,
 * documents, floors, info messages with their user, unit and info rows, systems, templates, debit
 * transactions, units, user groups, booking users and users. Each single-object converter returns
 * null for null input and otherwise copies members one by one, deriving web-only values such as
 * colours, flags, dates and option fields from names, integer columns and option strings through
 * PatchHelper. Collection overloads apply the matching single-object converter to each element,
 * and the CopyTo methods overwrite a chosen subset of members on an entity the caller already
 * holds. Object graphs are converted by nesting these calls: a card group converts its cards and
 * user, and a user converts its cards, department, floor and group.
 */
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;
using SelvaVan;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebAppELS.Models
{
    /// <summary>
    /// Holds no state apart from the read-only colour table. Every member is static, and several
    /// are extension methods, so they can be called with instance syntax on a view row or a
    /// collection.
    /// </summary>
    public static class WebConverter
    {
        /// <summary>
        /// Overwrites selected members of an existing card group entity with values from the web
        /// shape, leaving Cards, User and every unlisted member as they were. There is no null
        /// check, so both arguments must be non-null. Id and RaStamp are also taken from the web
        /// object, so the caller decides which key and stamp the patched entity carries.
        /// </summary>
        public static void CopyToCardGroup(ref RaEntityFrameworkContext.Fenvatia.Models.ZBookCardGroup patchObj, 
            WZBookCardGroup from)
        {
            patchObj.CardGroupName = from.CardGroupName;
            patchObj.CardType = from.CardType;
            patchObj.Id = from.Id;
            patchObj.Message = from.Message;
            patchObj.Name = from.Name;
            patchObj.RaStamp = from.RaStamp;
            // ShowBooked is written into the btShowBooked key of the incoming option string, so
            // the web flag replaces whatever that key held in from.Options. ToWZBookCardGroup
            // reads the same key back out.
            patchObj.Options = PatchHelper.SetOptionBoolValue(from.Options, "btShowBooked", from.ShowBooked);
        }
        /// <summary>
        /// Builds a new card group entity and converts the nested cards and owning user through
        /// ToCard and ToUser. A null nested value stays null because those converters return null
        /// for null.
        /// </summary>
        public static RaEntityFrameworkContext.Fenvatia.Models.ZBookCardGroup ToZBookCardGroup(
            WZBookCardGroup from)
        {
            if (from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.ZBookCardGroup()
            {
                CardGroupName = from.CardGroupName,
                Cards = ToCard(from.Cards),
                CardType = from.CardType,
                Id = from.Id,
                Message = from.Message,
                Name = from.Name,
                RaStamp = from.RaStamp,
                User = ToUser(from.User),
                Options = PatchHelper.SetOptionBoolValue(from.Options, "btShowBooked", from.ShowBooked)
            };
        }
        /// <summary>
        /// Returns a lazy Select sequence rather than a list. Each enumeration reruns
        /// ToZBookCardGroup and creates fresh entity objects, so enumerating twice yields two
        /// separate sets of instances.
        /// </summary>
        public static IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.ZBookCardGroup> ToZBookCardGroup(
            ICollection<WZBookCardGroup> from)
        {
            if (from == null) return null;
            return from.Select(ToZBookCardGroup);
        }

        /// <summary>
        /// Converts an entity back to the web shape. Options is passed through raw, while
        /// ShowBooked is extracted from its btShowBooked key, so the flag appears in both places.
        /// On the way back in, ToZBookCardGroup rewrites that key from ShowBooked.
        /// </summary>
        public static WZBookCardGroup ToWZBookCardGroup(
            RaEntityFrameworkContext.Fenvatia.Models.ZBookCardGroup from)
        {
            if (from == null) return null;

            return new WZBookCardGroup()
            {
                CardGroupName = from.CardGroupName,
                Cards = ToWCard(from.Cards),
                CardType = from.CardType,
                Id = from.Id,
                Message = from.Message,
                Name = from.Name,
                Options = from.Options,
                RaStamp = from.RaStamp,
                User = ToWUser(from.User),
                ShowBooked = PatchHelper.GetOptionBoolValue(from.Options, "btShowBooked")
            };
        }
        /// <summary>
        /// Materializes the result with ToList, so the returned collection is a snapshot that is
        /// not affected if the source sequence changes afterwards.
        /// </summary>
        public static ICollection<WZBookCardGroup> ToWZBookCardGroup(
            IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.ZBookCardGroup> from)
        {
            if (from == null) return null;
            return from.Select(ToWZBookCardGroup).ToList();
        }

        #region Card
        //**************************************************************

        public static Card CloneCard(Card from)
        {
            // Makes a member-by-member copy of a card entity. Values are assigned as they are, so
            // any reference-typed member, such as a navigation collection, ends up shared between
            // the clone and the source instead of being duplicated. BookCardGroup, RefGuid,
            // RefUserRefId, RefId and ApiReference are not among the copied members and keep their
            // defaults in the clone.
            if (from == null) return null;
            return new Card()
            {
                AccessGroups = from.AccessGroups,
                AlarmOff = from.AlarmOff,
                AlarmOn = from.AlarmOn,
                AllocStatus = from.AllocStatus,
                Blocked = from.Blocked,
                BlockRegInfo = from.BlockRegInfo,
                BookFkBookingCard = from.BookFkBookingCard,
                BookType = from.BookType,
                CardIdentity = from.CardIdentity,
                CardIdentityRaw = from.CardIdentityRaw,
                CardOnly = from.CardOnly,
                DatePeriods = from.DatePeriods,
                Disability = from.Disability,
                EndDate = from.EndDate,
                FieldEx1 = from.FieldEx1,
                FieldEx2 = from.FieldEx2,
                FkAccessGroups = from.FkAccessGroups,
                FkAccessGroupsVisitor = from.FkAccessGroupsVisitor,
                FkBookCardGroup = from.FkBookCardGroup,
                FkUserNumber = from.FkUserNumber,
                FkVisitor = from.FkVisitor,
                Id = from.Id,
                Name = from.Name,
                OfflinePropChanged = from.OfflinePropChanged,
                OfflineStatus = from.OfflineStatus,
                OfflineTime = from.OfflineTime,
                ParentCard = from.ParentCard,
                PassAccessGroup = from.PassAccessGroup,
                PassCount = from.PassCount,
                PassCountUpdate = from.PassCountUpdate,
                PathLayoutFile = from.PathLayoutFile,
                PathPhotoFile = from.PathPhotoFile,
                PhoneDomain = from.PhoneDomain,
                PhoneShort = from.PhoneShort,
                PhoneTele = from.PhoneTele,
                PhoneTeleAll = from.PhoneTeleAll,
                PhoneUseExternal = from.PhoneUseExternal,
                PinCode = from.PinCode,
                PinCodeOnly = from.PinCodeOnly,
                PinCodeType = from.PinCodeType,
                RaPkExternal = from.RaPkExternal,
                RaSecurityGroups = from.RaSecurityGroups,
                RaStamp = from.RaStamp,
                ReaderAccesses = from.ReaderAccesses,
                StartDate = from.StartDate,
                TimeBookings = from.TimeBookings,
                TimeCode = from.TimeCode,
                TimeCodeType = from.TimeCodeType,
                TimeLimit = from.TimeLimit,
                TimeLimitUpdate = from.TimeLimitUpdate,
                TwoCardAccess1 = from.TwoCardAccess1,
                TwoCardAccess2 = from.TwoCardAccess2,
                Type = from.Type,
                UserText = from.UserText,
                Vacation = from.Vacation,
                CardType = from.CardType,
                PanelExtraInformation = from.PanelExtraInformation,
                SortOrder = from.SortOrder,
                SelectPinWarn = from.SelectPinWarn,
                SelectPinDateTime = from.SelectPinDateTime,
                RegNumber = from.RegNumber
            };
        }

        /// <summary>
        /// Patches the web-editable card members onto an existing entity; alarm, access, offline
        /// and every other unlisted member keep their stored values. There is no null check, so
        /// both arguments must be non-null. Unlike ToCard, this method does not set StartDate or
        /// EndDate directly, so the date range reaches the entity only through DatePeriods.
        /// </summary>
        public static void CopyToCard(ref RaEntityFrameworkContext.Fenvatia.Models.Card patchObj, WCard from)
        {
            patchObj.FieldEx1 = from.FieldEx1;
            patchObj.FieldEx2 = from.FieldEx2;
            patchObj.FkBookCardGroup = from.FkBookCardGroup;
            patchObj.Id = from.Id;
            patchObj.FkUserNumber = from.FkUserNumber;
            patchObj.Name = from.Name;
            patchObj.PhoneShort = from.PhoneShort;
            patchObj.PhoneTele = from.PhoneTele;
            // PhoneTeleAll is rebuilt from PhoneTele with a leading ¤ character: "12345" becomes
            // "¤12345". A null PhoneTele yields just "¤", because C# string concatenation treats
            // null as empty.
            patchObj.PhoneTeleAll = "¤" + from.PhoneTele;
            patchObj.PinCode = from.PinCode;
            patchObj.RaStamp = from.RaStamp;
            patchObj.Type = from.Type;
            // ASCII cards are stored with an A in front of the identity, so AsciiCard true with
            // "1234" gives "A1234", and ToWCard strips the A again. A null identity stays null
            // whatever AsciiCard says.
            patchObj.CardIdentity = from.CardIdentity != null && from.AsciiCard ? "A" + from.CardIdentity : from.CardIdentity;
            // The web bool becomes the integer column value 1 or 0.
            patchObj.Blocked = from.IsBlocked ? 1 : 0;
            // The start and end dates are folded into the DatePeriods string by PatchHelper.
            // ToWCard recovers them with GetStartDate and GetEndDate.
            patchObj.DatePeriods = PatchHelper.GetDatePeriod(from.StartDate, from.EndDate);
        }

        /// <summary>
        /// Creates a new card entity holding only the web-editable members plus StartDate and
        /// EndDate; every other member keeps its default. PhoneTeleAll, Blocked, DatePeriods and
        /// CardIdentity are derived exactly as in CopyToCard, so a change to one of those
        /// derivations belongs in both methods.
        /// </summary>
        public static Card ToCard(WCard from)
        {
            if (from == null) return null;

            return new Card()
            {
                EndDate = from.EndDate,
                FieldEx1 = from.FieldEx1,
                FieldEx2 = from.FieldEx2,
                FkBookCardGroup = from.FkBookCardGroup,
                FkUserNumber = from.FkUserNumber,
                Id = from.Id,
                Name = from.Name,
                PhoneShort = from.PhoneShort,
                PhoneTele = from.PhoneTele,
                PhoneTeleAll = "¤" + from.PhoneTele,
                PinCode = from.PinCode,
                RaStamp = from.RaStamp,
                StartDate = from.StartDate,
                Type = from.Type,
                Blocked = from.IsBlocked ? 1 : 0,
                DatePeriods = PatchHelper.GetDatePeriod(from.StartDate, from.EndDate),
                CardIdentity = from.CardIdentity != null && from.AsciiCard ? "A" + from.CardIdentity : from.CardIdentity
            };
        }
        /// <summary>
        /// Materializes the result as a list. A null element in the input becomes a null element in
        /// the output, because ToCard returns null for null.
        /// </summary>
        public static ICollection<Card> ToCard(ICollection<WCard> from)
        {
            if (from == null) return null;
            return from.Select(ToCard).ToList();
        }


        /// <summary>
        /// Builds the web card from a plain entity. HasBooking is always false on this path,
        /// whereas the VElsCard overload reads it from the view.
        /// </summary>
        public static WCard ToWCard(Card from)
        {
            if (from == null) return null;
            // Color and CardNumber are derived from the card name, while Expired, StartDate and
            // EndDate all come from the DatePeriods string rather than from the entity's own
            // StartDate and EndDate members. Any identity that begins with an uppercase A is read
            // as an ASCII card and returned without the A. For example, "A1234" gives AsciiCard
            // true and "1234", "A" alone gives an empty identity, and "1234" passes through with
            // AsciiCard false.
            return new WCard()
            {
                DatePeriods = from.DatePeriods,
                FieldEx1 = from.FieldEx1,
                FieldEx2 = from.FieldEx2,
                FkBookCardGroup = from.FkBookCardGroup,
                FkUserNumber = from.FkUserNumber,
                Id = from.Id,
                Name = from.Name,
                PhoneShort = from.PhoneShort,
                PhoneTele = from.PhoneTele,
                PinCode = from.PinCode,
                RaStamp = from.RaStamp,
                Type = from.Type,

                IsBlocked = from.Blocked != 0,
                HasBooking = false,
                Color = ParseColor(from.Name),
                CardNumber = ParseNumber(from.Name),
                Expired = PatchHelper.EvaluateExpired(from.DatePeriods),
                StartDate = PatchHelper.GetStartDate(from.DatePeriods),
                EndDate =PatchHelper.GetEndDate(from.DatePeriods),
                AsciiCard = from.CardIdentity != null && from.CardIdentity.StartsWith("A") ? true : false,
                CardIdentity = from.CardIdentity != null && from.CardIdentity.StartsWith("A") ? from.CardIdentity.Substring(1,from.CardIdentity.Length-1) : from.CardIdentity
            };
        }
        /// <summary>
        /// Null input gives null, and an empty collection gives an empty list.
        /// </summary>
        public static ICollection<WCard> ToWCard(ICollection<Card> from)
        {
            if (from == null) return null;
            return from.Select(ToWCard).ToList();
        }
        /// <summary>
        /// Copies a card view row into a card entity member by member. This includes the
        /// BookCardGroup navigation value and the RefGuid, RefUserRefId, RefId and ApiReference
        /// members that CloneCard leaves out. The view's computed HasBooking and HasPanel values
        /// have no counterpart on the entity and are dropped.
        /// </summary>
        public static Card ToCard(RaEntityFrameworkContext.Fenvatia.Models.Els.VElsCard from)
        {
            if (from == null) return null;
            return new Card()
            {
                AlarmOff = from.AlarmOff,
                AlarmOn = from.AlarmOn,
                AllocStatus = from.AllocStatus,
                Blocked = from.Blocked,
                BlockRegInfo = from.BlockRegInfo,
                BookCardGroup = from.BookCardGroup,
                BookFkBookingCard = from.BookFkBookingCard,
                BookType = from.BookType,
                CardIdentity = from.CardIdentity,
                CardIdentityRaw = from.CardIdentityRaw,
                CardOnly = from.CardOnly,
                DatePeriods = from.DatePeriods,
                Disability = from.Disability,
                EndDate = from.EndDate,
                FieldEx1 = from.FieldEx1,
                FieldEx2 = from.FieldEx2,
                FkAccessGroups = from.FkAccessGroups,
                FkAccessGroupsVisitor = from.FkAccessGroupsVisitor,
                FkBookCardGroup = from.FkBookCardGroup,
                FkUserNumber = from.FkUserNumber,
                FkVisitor = from.FkVisitor,
                Id = from.Id,
                Name = from.Name,
                OfflinePropChanged = from.OfflinePropChanged,
                OfflineStatus = from.OfflineStatus,
                OfflineTime = from.OfflineTime,
                ParentCard = from.ParentCard,
                PassAccessGroup = from.PassAccessGroup,
                PassCount = from.PassCount,
                PassCountUpdate = from.PassCountUpdate,
                PathLayoutFile = from.PathLayoutFile,
                PathPhotoFile = from.PathPhotoFile,
                PhoneDomain = from.PhoneDomain,
                PhoneShort = from.PhoneShort,
                PhoneTele = from.PhoneTele,
                PhoneTeleAll = from.PhoneTeleAll,
                PhoneUseExternal = from.PhoneUseExternal,
                PinCode = from.PinCode,
                PinCodeOnly = from.PinCodeOnly,
                PinCodeType = from.PinCodeType,
                RaPkExternal = from.RaPkExternal,
                RaSecurityGroups = from.RaSecurityGroups,
                RaStamp = from.RaStamp,
                ReaderAccesses = from.ReaderAccesses,
                StartDate = from.StartDate,
                TimeBookings = from.TimeBookings,
                TimeCode = from.TimeCode,
                TimeCodeType = from.TimeCodeType,
                TimeLimit = from.TimeLimit,
                TimeLimitUpdate = from.TimeLimitUpdate,
                TwoCardAccess1 = from.TwoCardAccess1,
                TwoCardAccess2 = from.TwoCardAccess2,
                Type = from.Type,
                UserText = from.UserText,
                Vacation = from.Vacation,
                RefGuid = from.RefGuid,
                RefUserRefId = from.RefUserRefId,
                RefId = from.RefId,
                CardType=from.CardType,
                PanelExtraInformation = from.PanelExtraInformation,
                SortOrder = from.SortOrder,
                SelectPinWarn = from.SelectPinWarn,
                SelectPinDateTime = from.SelectPinDateTime,
                ApiReference = from.ApiReference,
                RegNumber = from.RegNumber
            };
        }
        /// <summary>
        /// The element type selects the VElsCard overload of ToCard for each row.
        /// </summary>
        public static ICollection<Card> ToCard(ICollection<VElsCard> from)
        {
            if (from == null) return null;
            return from.Select(ToCard).ToList();
        }

        /// <summary>
        /// Builds the web card straight from the view, so the booking, panel and register flags
        /// come from the view's integer columns, where any nonzero value means true. ShowRegister
        /// is the inverse of BlockRegInfo: 0 gives true and any other value gives false. The name,
        /// date and identity derivations are the same as in ToWCard(Card).
        /// </summary>
        public static WCard ToWCard(VElsCard from)
        {
            if (from == null) return null;
            return new WCard()
            {
                DatePeriods = from.DatePeriods,
                FieldEx1 = from.FieldEx1,
                FieldEx2 = from.FieldEx2,
                FkBookCardGroup = from.FkBookCardGroup,
                FkUserNumber = from.FkUserNumber,
                Id = from.Id,
                Name = from.Name,
                PhoneShort = from.PhoneShort,
                PhoneTele = from.PhoneTele,
                PinCode = from.PinCode,
                RaStamp = from.RaStamp,
                Type = from.Type,
                IsBlocked = from.Blocked != 0,
                HasBooking = from.HasBooking == 0 ? false : true,
                HasPanel = from.HasPanel == 0 ? false : true,
                ShowRegister = from.BlockRegInfo== 0 ? true : false,
                Color = ParseColor(from.Name),
                CardNumber = ParseNumber(from.Name),
                Expired = PatchHelper.EvaluateExpired(from.DatePeriods),
                StartDate = PatchHelper.GetStartDate(from.DatePeriods),
                EndDate = PatchHelper.GetEndDate(from.DatePeriods),
                AsciiCard = from.CardIdentity != null && from.CardIdentity.StartsWith("A") ? true : false,
                CardIdentity = from.CardIdentity != null && from.CardIdentity.StartsWith("A") ? from.CardIdentity.Substring(1, from.CardIdentity.Length - 1) : from.CardIdentity
            };
        }

        /// <summary>
        /// The element type selects the VElsCard overload of ToWCard; the result is a list.
        /// </summary>
        public static ICollection<WCard> ToWCard(ICollection<VElsCard> from)
        {
            if (from == null) return null;
            return from.Select(ToWCard).ToList();
        }

        /// <summary>
        /// Maps lower-case colour words in several languages to the hex codes placed in
        /// WCard.Color. Several words share one code; for example red, röd, rod and punainen all
        /// map to #D70000. Keys must stay lower case, because ParseColor lower-cases the name
        /// before matching.
        /// </summary>
        private static Dictionary<string, string> _colors = new Dictionary<string, string>
        {
            { "svart", "#000000" }, { "black", "#000000" }, { "musta", "#000000" }, { "sort", "#000000" },
            { "rosa", "#FF0080" }, { "pink", "#FF0080" }, { "vaaleanpunainen", "#FF0080" }, { "lyserod", "#FF0080" },
            { "röd", "#D70000" }, { "red", "#D70000" }, { "rod", "#D70000" }, { "punainen", "#D70000" }, { "orange", "#FF6600" },
            { "oranssi", "#FF6600" }, { "appelsin", "#FF6600" }, { "gul", "#FFD42A" }, { "yellow", "#FFD42A" },
            { "keltainen", "#FFD42A" }, { "grön", "#008000" }, { "green", "#008000" }, { "gronn", "#008000" },
            { "vihreä", "#008000" }, { "gron", "#008000" }, { "blå", "#0000D7" }, { "blue", "#0000D7" },
            { "sininen", "#0000D7" }, { "brun", "#A05A2C" }, { "brown", "#A05A2C" }, { "ruskea", "#A05A2C" },
            { "lila", "#800080" }, { "purple", "#800080" }, { "lilla", "#800080" }, { "violetti", "#800080" },
            { "grå", "#5F5F5F" }, { "gray", "#5F5F5F" }, { "harmaa", "#5F5F5F" }, { "vit", "#C5C5C5" },
            { "white", "#C5C5C5" }, { "hvit", "#C5C5C5" }, { "valkoinen", "#C5C5C5" }, { "hvid", "#C5C5C5" },
            { "lime", "#C0FF00" }, { "kalkki", "#C0FF00" }, { "turkos", "#00E0FF" }, { "cyan", "#00E0FF" },
            { "syaani", "#00E0FF" }, { "körsbär", "#DE3163" }, { "cerise", "#DE3163" }, { "kirsebær", "#DE3163" },
            { "kirsikka", "#DE3163" }
        };
        /// <summary>
        /// Returns the hex code of the first table key found anywhere inside the lower-cased name,
        /// or "default" for a null name or no match. Matching is by substring, so both "Blue card
        /// 3" and "Bluebell" give #0000D7. When a name contains words for two colours, the winner
        /// depends on the dictionary's enumeration order, which Dictionary does not promise.
        /// </summary>
        public static string ParseColor(string name)
        {
            // A null name returns "default" here instead of reaching ToLower.
            if (name == null) return "default";
            foreach (var color in _colors)
            {
                // ToLower with no argument applies the casing rules of the current thread's
                // culture.
                if (name.ToLower().Contains(color.Key))
                    return color.Value;
            }

            return "default";
        }
        /// <summary>
        /// Returns the first digit found in the name as a number from 0 to 9, or 0 when the name is
        /// null or holds no digit. Only one character is parsed, so "Card 12" yields 1, not 12. A
        /// name without digits gives the same 0 as one whose first digit is 0.
        /// </summary>
        public static int ParseNumber(string name)
        {
            if (name == null) return 0;

            var result = 0;
            foreach (var letter in name)
            {
                // Char.IsDigit also accepts decimal digits from other scripts. Int32.TryParse
                // rejects those, so such characters are skipped and the search moves on to the
                // next character.
                if (!Char.IsDigit(letter))
                    continue;

                // The method returns at the first character that parses, so later digits are never
                // examined.
                if (Int32.TryParse(letter.ToString(), out result))
                    return result;
            }

            return 0;
        }

        #endregion

        #region Connection
        //**************************************************************
        public static WConnection ToConnection(Connection from)
        {
            // This is an outbound copy only: Id, BaseAddress, Name and State reach the web shape.
            if (from == null) return null;
            return new WConnection()
            {
                Id = from.Id,
                BaseAddress = from.BaseAddress,
                Name = from.Name,
                State = from.State
            };
        }
        /// <summary>
        /// The result is a list; null input gives null.
        /// </summary>
        public static ICollection<WConnection> ToConnection(ICollection<Connection> from)
        {
            if (from == null) return null;
            return from.Select(ToConnection).ToList();
        }
        #endregion

        #region Department
        //**************************************************************
        public static Department ToDepartment(WDepartment from)
        {
            // This is a direct member copy. FkParentDepartment carries the parent only as a key,
            // and no parent object is built.
            if (from == null) return null;
            return new Department()
            {
                DepartmentData = from.DepartmentData,
                DepartmentName = from.DepartmentName,
                FkParentDepartment = from.FkParentDepartment,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        /// <summary>
        /// Returns a lazy sequence, so the conversion runs again on each enumeration.
        /// </summary>
        public static IEnumerable<Department> ToDepartment(ICollection<WDepartment> from)
        {
            if (from == null) return null;
            return from.Select(ToDepartment);
        }

        /// <summary>
        /// Mirror of ToDepartment with the same five members.
        /// </summary>
        public static WDepartment ToWDepartment(Department from)
        {
            if (from == null) return null;
            return new WDepartment()
            {
                DepartmentData = from.DepartmentData,
                DepartmentName = from.DepartmentName,
                FkParentDepartment = from.FkParentDepartment,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        /// <summary>
        /// Materializes the converted departments as a list.
        /// </summary>
        public static ICollection<WDepartment> ToWDepartment(IEnumerable<Department> from)
        {
            if (from == null) return null;
            return from.Select(ToWDepartment).ToList();
        }

        #endregion

        #region Document
        //**************************************************************

        public static Document ToDocument(WDocument from)
        {
            // Builds the stored document from the web form. The web text arrives Base64-encoded;
            // it is decoded and then passed through RtfToHtml.ToRtf, the counterpart of the
            // RtfToHtml.ToHtml call in ToWDocument.
            if (from == null) return null;

            // The text stays empty when the web text is null or empty.
            var documentText = "";
            if (!string.IsNullOrEmpty(from.DocumentText))
            {
                // Any failure while decoding or converting is caught here and leaves the stored
                // text empty instead of throwing, so a malformed text clears the document body.
                try
                {
                    documentText = RtfToHtml.ToRtf(SerializationHelper.FromBase64(from.DocumentText));
                }
                catch
                {
                    documentText = "";
                }
            }

            // DocumentImage is always decoded from Base64 here, whatever the DocumentType;
            // ToWDocument handles Pdf images differently.
            return new Document()
            {
                DocumentFormat = from.DocumentFormat,
                DocumentImage = SerializationHelper.FromBase64String(from.DocumentImage),
                DocumentText = documentText,
                DocumentType = from.DocumentType,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        public static ICollection<Document> ToDocument(ICollection<WDocument> from)
        {
            if (from == null) return null;
            return from.Select(ToDocument).ToList();
        }

        public static WDocument ToWDocument(Document from)
        {
            if (from == null) return null;

            var documentText = "";
            if (!string.IsNullOrEmpty(from.DocumentText))
            {
                documentText = SerializationHelper.ToBase64(RtfToHtml.ToHtml(from.DocumentText));
            }

            string documentImage;
            // For Pdf documents, the stored bytes are turned into a string by UTF-8 decoding
            // instead of Base64 encoding, and null or zero-length bytes give null. Every other
            // type goes through SerializationHelper.ToBase64String.
            if (from.DocumentType == (int)DocumentType.Pdf)
            {
                documentImage = from.DocumentImage == null || from.DocumentImage.Length == 0 ? null : System.Text.Encoding.UTF8.GetString(from.DocumentImage);
            }
            else
            {
                documentImage = SerializationHelper.ToBase64String(from.DocumentImage);
            }

            return new WDocument()
            {
                DocumentFormat = from.DocumentFormat,
                DocumentImage = documentImage,
                DocumentText = documentText,
                DocumentType = from.DocumentType,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        /// <summary>
        /// Materializes the converted documents as a list; a null element stays null.
        /// </summary>
        public static ICollection<WDocument> ToWDocument(ICollection<Document> from)
        {
            if (from == null) return null;
            return from.Select(ToWDocument).ToList();
        }
        #endregion

        #region Floor
        //**************************************************************

        public static Floor ToFloor(WFloor from)
        {
            // Copies the three floor members.
            if (from == null) return null;
            return new Floor()
            {
                FloorName = from.FloorName,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        /// <summary>
        /// Returns a lazy sequence that reruns ToFloor on each enumeration.
        /// </summary>
        public static IEnumerable<Floor> ToFloor(ICollection<WFloor> from)
        {
            if (from == null) return null;
            return from.Select(ToFloor);
        }

        /// <summary>
        /// Mirror of ToFloor.
        /// </summary>
        public static WFloor ToWFloor(Floor from)
        {
            if (from == null) return null;
            return new WFloor()
            {
                FloorName = from.FloorName,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        public static ICollection<WFloor> ToWFloor(IEnumerable<Floor> from)
        {
            // @from is the same identifier as from; the @ prefix has no effect on a name that is
            // not a keyword.
            if (@from == null) return null;
            return from.Select(ToWFloor).ToList();
        }
        #endregion

        #region InfoMessage
        //**************************************************************
        public static void CopyToInfoMessage(ref RaEntityFrameworkContext.Fenvatia.Models.InfoMessage patchObj, 
            WInfoMessage from)
        {
            // Patches the scalar message members onto an existing entity; Document, HeaderDocument
            // and the VMessage collections are not touched. There is no null check, so both
            // arguments must be non-null.
            patchObj.Id = from.Id;
            patchObj.MessageOptions = from.MessageOptions;
            patchObj.MessageTitel = from.MessageTitel;
            patchObj.MessageTitelLocal = from.MessageTitelLocal;
            patchObj.MessageType = from.MessageType;
            patchObj.RaStamp = from.RaStamp;
            patchObj.ShowIndex = from.ShowIndex;
            patchObj.ShowWeb = from.ShowWeb;
            patchObj.TimeCreated = from.TimeCreated;
            patchObj.TimePublishEnd = from.TimePublishEnd;
            patchObj.TimePublishStart = from.TimePublishStart;
            // This second assignment replaces the plain copy made above. The stored options end up
            // as from.MessageOptions with dwLastDateSigned, dwRemoveAfter and bExtra rewritten
            // from the web fields.
            patchObj.MessageOptions = UpdateMessageOptions(from.MessageOptions,
                from.LastDateSigned,from.RemoveAfter,from.Alternate);
        }

        public static RaEntityFrameworkContext.Fenvatia.Models.InfoMessage ToInfoMessage(WInfoMessage from)
        {
            if (from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.InfoMessage()
            {
                Document = ToDocument(from.Document),
                HeaderDocument = ToDocument(from.HeaderDocument),
                Id = from.Id,
                MessageTitel = from.MessageTitel,
                MessageTitelLocal = from.MessageTitelLocal,
                MessageType = from.MessageType,
                RaStamp = from.RaStamp,
                ShowIndex = from.ShowIndex,
                ShowWeb = from.ShowWeb,
                TimeCreated = from.TimeCreated,
                TimePublishEnd = from.TimePublishEnd,
                TimePublishStart = from.TimePublishStart,
                VMessageUsers = ToVMessageUser(from.VMessageUsers),
                VMessageUnits = ToVMessageUnit(from.VMessageUnits),
                VMessageInfo = ToVMessageInfo(from.VMessageInfo),
                MessageOptions = UpdateMessageOptions(from.MessageOptions,
                    from.LastDateSigned, from.RemoveAfter,from.Alternate)
            };
        }

        /// <summary>
        /// Writes three keyed values into the option string one after another, each call receiving
        /// the string returned by the previous one, so all three edits accumulate. PatchHelper
        /// decides how a key is added or replaced. ToWInfoMessage reads the values back under the
        /// same key names, so renaming a key means changing both places.
        /// </summary>
        public static string UpdateMessageOptions(string messageOptions,
            string lastDateSigned,int removeAfter,bool alternate)
        {
            messageOptions = PatchHelper.SetOptionStringValue(messageOptions, "dwLastDateSigned", lastDateSigned);
            messageOptions = PatchHelper.SetOptionIntValue(messageOptions, "dwRemoveAfter", removeAfter);
            // Alternate is stored under the bExtra key, which ToWInfoMessage reads back into
            // Alternate.
            messageOptions = PatchHelper.SetOptionBoolValue(messageOptions, "bExtra", alternate);
            return messageOptions;
        }
        /// <summary>
        /// Returns a lazy sequence; each enumeration creates new message graphs.
        /// </summary>
        public static IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.InfoMessage> ToInfoMessage(ICollection<WInfoMessage> from)
        {
            if (from == null) return null;
            return from.Select(ToInfoMessage);
        }

        /// <summary>
        /// Converts a stored message to the web shape and pulls LastDateSigned, RemoveAfter and
        /// Alternate back out of MessageOptions, using the keys that UpdateMessageOptions writes.
        /// LastDateSigned is written as a string value but read with GetOptionDateValue. ShowWeb is
        /// collapsed to 0 or 1: null and 0 give 0, and any other value, such as 5, gives 1.
        /// MessageOptions itself is also passed through unchanged.
        /// </summary>
        public static WInfoMessage ToWInfoMessage(RaEntityFrameworkContext.Fenvatia.Models.InfoMessage from)
        {
            if (from == null) return null;
            return new WInfoMessage()
            {
                Document = ToWDocument(from.Document),
                HeaderDocument = ToWDocument(from.HeaderDocument),
                Id = from.Id,
                MessageOptions = from.MessageOptions,
                MessageTitel = from.MessageTitel,
                MessageTitelLocal = from.MessageTitelLocal,
                MessageType = from.MessageType,
                RaStamp = from.RaStamp,
                ShowIndex = from.ShowIndex,
                ShowWeb = from.ShowWeb==null ? 0 : from.ShowWeb == 0 ? 0 : 1,
                TimeCreated = from.TimeCreated,
                TimePublishEnd = from.TimePublishEnd,
                TimePublishStart = from.TimePublishStart,
                VMessageUsers = ToWVMessageUser(from.VMessageUsers),
                VMessageUnits = ToWVMessageUnit(from.VMessageUnits),
                VMessageInfo = ToWVMessageInfo(from.VMessageInfo),
                LastDateSigned = PatchHelper.GetOptionDateValue(from.MessageOptions, "dwLastDateSigned"),
                RemoveAfter = PatchHelper.GetOptionIntValue(from.MessageOptions, "dwRemoveAfter"),
                Alternate = PatchHelper.GetOptionBoolValue(from.MessageOptions, "bExtra")
            };
        }
        /// <summary>
        /// Materializes the converted messages as a list.
        /// </summary>
        public static ICollection<WInfoMessage> ToWInfoMessage(IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.InfoMessage> from)
        {
            if (@from == null) return null;
            return from.Select(ToWInfoMessage).ToList();
        }
        #endregion

        #region InfoMessageUnit
        #region VMessageInfo
        //**************************************************************

        public static VMessageInfo ToVMessageInfo(WVMessageInfo from)
        {
            // Maps the web info counters to the view row and turns the three bools into 1 or 0.
            if (from == null) return null;
            return new VMessageInfo()
            {
                Active = from.Active ? 1 : 0,
                DataSize = from.DataSize,
                Id = from.Id,
                PanelTotal = from.PanelTotal,
                UserTotal = from.UserTotal,
                UserRead = from.UserRead,
                UserSigned = from.UserSigned,
                HasImage = from.HasImage ? 1 : 0,
                HasPdf = from.HasPdf ? 1 : 0
            };
        }
        /// <summary>
        /// The result is a list; null input gives null.
        /// </summary>
        public static ICollection<VMessageInfo> ToVMessageInfo(ICollection<WVMessageInfo> from)
        {
            if (from == null) return null;
            return from.Select(ToVMessageInfo).ToList();
        }

        /// <summary>
        /// Reverse of ToVMessageInfo; the counters are copied unchanged.
        /// </summary>
        public static WVMessageInfo ToWVMessageInfo(VMessageInfo from)
        {
            if (from == null) return null;
            var result = new WVMessageInfo()
            {
                DataSize = from.DataSize,
                Id = from.Id,
                UserTotal = from.UserTotal,
                UserRead = from.UserRead,
                UserSigned = from.UserSigned,
                PanelTotal = from.PanelTotal
            };
            // Any nonzero integer, not only 1, reads back as true for these three flags.
            result.Active = from.Active == 0 ? false : true;
            result.HasImage = from.HasImage == 0 ? false : true;
            result.HasPdf = from.HasPdf == 0 ? false : true;
            return result;
        }
        public static ICollection<WVMessageInfo> ToWVMessageInfo(ICollection<VMessageInfo> from)
        {
            if (from == null) return null;
            return from.Select(ToWVMessageInfo).ToList();
        }
        #endregion

        #region VMessageUser
        //**************************************************************

        public static VMessageUser ToVMessageUser(WVMessageUser @from)
        {
            // IsRead and IsSigned become 1 or 0 on the row; the other members are copied as they
            // are.
            if (from == null) return null;
            return new VMessageUser()
            {
                FirstName = from.FirstName,
                FkMessage = from.FkMessage,
                Id = from.Id,
                IsRead = from.IsRead ? 1 : 0,
                IsSigned = from.IsSigned ? 1 : 0,
                LastName = from.LastName,
                Status = from.Status,
                Type = from.Type
            };
        }
        /// <summary>
        /// The result is a list; null input gives null.
        /// </summary>
        public static ICollection<VMessageUser> ToVMessageUser(ICollection<WVMessageUser> from)
        {
            if (from == null) return null;
            return from.Select(ToVMessageUser).ToList();
        }
        /// <summary>
        /// Reverse of ToVMessageUser.
        /// </summary>
        public static WVMessageUser ToWVMessageUser(VMessageUser from)
        {
            if (from == null) return null;
            var result = new WVMessageUser
            {
                FirstName = from.FirstName,
                FkMessage = from.FkMessage,
                Id = from.Id
            };
            // Any nonzero IsRead or IsSigned value reads back as true.
            result.IsRead = from.IsRead == 0 ? false : true;
            result.IsSigned = from.IsSigned == 0 ? false : true;
            result.LastName = from.LastName;
            result.Status = from.Status;
            result.Type = from.Type;
            return result;
        }
        /// <summary>
        /// Materializes the converted user rows as a list.
        /// </summary>
        public static ICollection<WVMessageUser> ToWVMessageUser(ICollection<VMessageUser> from)
        {
            if (from == null) return null;
            return from.Select(ToWVMessageUser).ToList();
        }
        #endregion

        #region VMessageUnit
        //**************************************************************

        public static VMessageUnit ToVMessageUnit(WVMessageUnit from)
        {
            // The web unit type is an integer, while the row stores it as text, so Type goes
            // through ToString: 117 becomes "117".
            if (from == null) return null;
            return new VMessageUnit()
            {
                FkMessage = from.FkMessage,
                Id = from.Id,
                Name = from.Name,
                Type = from.Type.ToString()
            };
        }

        /// <summary>
        /// The result is a list; null input gives null.
        /// </summary>
        public static ICollection<VMessageUnit> ToVMessageUnit(ICollection<WVMessageUnit> from)
        {
            if (from == null) return null;
            return from.Select(ToVMessageUnit).ToList();
        }

        /// <summary>
        /// Reverse of ToVMessageUnit; the type text is parsed back to an integer by
        /// PatchHelper.GetInt.
        /// </summary>
        public static WVMessageUnit ToWVMessageUnit(VMessageUnit from)
        {
            if (from == null) return null;
            var result = new WVMessageUnit();
            result.FkMessage = from.FkMessage;
            result.Id = from.Id;
            result.Name = from.Name;
            result.Type =PatchHelper.GetInt(from.Type);
            // IsPanel is true only when the type text equals one of the four listed codes. The
            // comparison is ordinal string equality on the raw text, so " 117" or "0117" does not
            // match.
            result.IsPanel = "117,118,134,136".Split(',').Contains(from.Type);
            return result;
        }

        /// <summary>
        /// Materializes the converted unit rows as a list.
        /// </summary>
        public static ICollection<WVMessageUnit> ToWVMessageUnit(ICollection<VMessageUnit> from)
        {
            if (from == null) return null;
            return from.Select(ToWVMessageUnit).ToList();
        }

        /// <summary>
        /// Builds a message unit from a plain unit. FkMessage is set to 0 rather than read from the
        /// source, and Type and IsPanel are derived the same way as in the VMessageUnit overload.
        /// </summary>
        public static WVMessageUnit ToWVMessageUnit(WUnit from)
        {
            if (from == null) return null;
            var result = new WVMessageUnit();
            result.FkMessage = 0;
            result.Id = from.Id;
            result.Name = from.Name;
            result.Type = PatchHelper.GetInt(from.Type);
            result.IsPanel = "117,118,134,136".Split(',').Contains(from.Type);
            return result;
        }

        /// <summary>
        /// Although it is named ToWMessageUnit, it applies the WUnit overload of ToWVMessageUnit to
        /// each element.
        /// </summary>
        public static ICollection<WVMessageUnit> ToWMessageUnit(ICollection<WUnit> from)
        {
            if (from == null) return null;
            return from.Select(ToWVMessageUnit).ToList();
        }
        #endregion
        #endregion

        #region RaSystem
        //**************************************************************

        public static RaEntityFrameworkContext.Fenvatia.Models.RaSystem ToRaSystem(WRaSystem from)
        {
            // Copies the system with its units converted through ToUnit; Options is passed through
            // as raw text.
            if (from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.RaSystem()
            {
                Id = from.Id,
                Name = from.Name,
                Options = from.Options,
                Units = ToUnit(from.Units)
            };
        }
        /// <summary>
        /// Returns a lazy sequence that reruns ToRaSystem on each enumeration.
        /// </summary>
        public static IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.RaSystem> ToRaSystem(ICollection<WRaSystem> from)
        {
            if (from == null) return null;
            return from.Select(ToRaSystem);
        }

        /// <summary>
        /// Units are converted through ToWUnit, which also carries ConNumber; the inbound ToUnit
        /// does not.
        /// </summary>
        public static WRaSystem ToWRaSystem(RaEntityFrameworkContext.Fenvatia.Models.RaSystem from)
        {
            if (from == null) return null;
            return new WRaSystem()
            {
                Id = from.Id,
                Name = from.Name,
                Options = from.Options,
                Units = ToWUnit(from.Units)
            };
        }
        /// <summary>
        /// Materializes the converted systems as a list.
        /// </summary>
        public static ICollection<WRaSystem> ToWRaSystem(IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.RaSystem> from)
        {
            if (@from == null) return null;
            return from.Select(ToWRaSystem).ToList();
        }
        #endregion

        #region Template
        //**************************************************************

        public static RaEntityFrameworkContext.Fenvatia.Models.Template ToTemplate(WTemplate @from)
        {
            // Field3 is not copied from the web Field3. It is overwritten with the numeric
            // CardType as text, so CardType 4 stores "4", and whatever the web object held in
            // Field3 is discarded.
            if (from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.Template()
            {
                Field1 = from.Field1,
                Field2 = from.Field2,
                Field3 = from.CardType.ToString(),
                Field4 = from.Field4,
                Field5 = from.Field5,
                Field6 = from.Field6,
                Field7 = from.Field7,
                Id = from.Id,
                Name = from.Name,
                RaStamp = from.RaStamp,
                Type = from.Type
            };
        }
        /// <summary>
        /// Returns a lazy sequence that reruns ToTemplate on each enumeration.
        /// </summary>
        public static IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.Template> ToTemplate(ICollection<WTemplate> from)
        {
            if (from == null) return null;
            return from.Select(ToTemplate);
        }

        /// <summary>
        /// Reverse of ToTemplate. CardType is parsed from Field3, with null or empty giving 0, so a
        /// template saved with CardType 4 comes back as 4. Field3 is also passed through as text,
        /// and HasBooking and CardGroupType are always 0 on this path.
        /// </summary>
        public static WTemplate ToWTemplate(RaEntityFrameworkContext.Fenvatia.Models.Template from)
        {
            if (from == null) return null;
            return new WTemplate()
            {
                Field1 = from.Field1,
                Field2 = from.Field2,
                Field3 = from.Field3,
                Field4 = from.Field4,
                Field5 = from.Field5,
                Field6 = from.Field6,
                Field7 = from.Field7,
                Id = from.Id,
                Name = from.Name,
                RaStamp = from.RaStamp,
                Type = from.Type,
                HasBooking = 0,
                CardGroupType=0,
                CardType = string.IsNullOrEmpty(from.Field3)? 0: PatchHelper.GetInt(from.Field3)
            };
        }

        /// <summary>
        /// Materializes the converted templates as a list.
        /// </summary>
        public static ICollection<WTemplate> ToWTemplate(IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.Template> from)
        {
            if (@from == null) return null;
            return from.Select(ToWTemplate).ToList();
        }
        #endregion

        #region Transaction
        //**************************************************************

        public static WDebTransaction ToWDebTransaction(VElsDebTransaction @from)
        {
            // Maps a debit transaction view row to the web shape. PatchHelper splits the single
            // PassTime value into DayNumber, SlotStart and SlotEnd, and extracts Operator from the
            // Events text with the transaction Type passed alongside.
            if (from == null) return null;
            return new WDebTransaction
            {
                Amount = from.Amount,
                APrice = from.APrice,
                EndTime = from.EndTime,
                FkELSUnit = from.FkELSUnit,
                FkUser = from.FkUser,
                Id = from.Id,
                Price = from.Price,
                RaStamp = from.RaStamp,
                StartTime = from.StartTime,
                TransactionState = from.TransactionState,
                TransactionTime = from.TransactionTime,
                Type = from.Type,
                TypeText = from.TypeText,
                ExtraText=from.ExtraText,
                DayNumber=PatchHelper.GetPassTimeDay(from.PassTime),
                SlotStart = PatchHelper.GetPassTimeStart(from.PassTime),
                SlotEnd = PatchHelper.GetPassTimeEnd(from.PassTime),
                Operator = PatchHelper.TryGetOperatorFromEventString(from.Type,from.Events)
            };
        }
        /// <summary>
        /// The result is a list; null input gives null.
        /// </summary>
        public static ICollection<WDebTransaction> ToWDebTransaction(IEnumerable<VElsDebTransaction> @from)
        {
            if (@from == null) return null;
            return from.Select(ToWDebTransaction).ToList();
        }

        /// <summary>
        /// Extension that converts while filtering. A row is dropped when its Price is exactly 0.0
        /// or its Type is exactly 12; it is kept otherwise, including when Price or Type is null.
        /// For example, Price 0.0 is dropped, Price null with Type 12 is dropped, and Price 5.5
        /// with Type null is kept. The result is always a new list, empty when every row is
        /// filtered out.
        /// </summary>
        public static ICollection<WDebTransaction> ToWDebTransactionFilterZeroPrice(this IEnumerable<VElsDebTransaction> @from)
        {
            if (@from == null) return null;
            var result = new List<WDebTransaction>();
            foreach (var item in from)
            {
                if(item.Price == null || item.Price != 0.0)
                {
                    if(item.Type == null || item.Type != 12)
                    {
                        result.Add(ToWDebTransaction(item));
                    }
                }
            }
            return result;
        }
        #endregion

        #region Unit
        //**************************************************************

        public static RaEntityFrameworkContext.Fenvatia.Models.Unit ToUnit(WUnit @from)
        {
            // Copies the unit members from the web shape. ConNumber, which ToWUnit sends out, is
            // not read back.
            if (@from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.Unit()
            {
                Id = from.Id,
                Information = from.Information,
                Name = from.Name,
                RaStamp = from.RaStamp,
                RaSystem = from.RaSystem,
                State = from.State,
                Type = from.Type
            };
        }
        /// <summary>
        /// The result is a list; null input gives null.
        /// </summary>
        public static ICollection<RaEntityFrameworkContext.Fenvatia.Models.Unit> ToUnit(ICollection<WUnit> @from)
        {
            if (from == null) return null;
            return from.Select(ToUnit).ToList();
        }

        /// <summary>
        /// Outbound copy, including ConNumber.
        /// </summary>
        public static WUnit ToWUnit(RaEntityFrameworkContext.Fenvatia.Models.Unit @from)
        {
            if (@from == null) return null;
            return new WUnit()
            {
                ConNumber = from.ConNumber,
                Id = from.Id,
                Information = from.Information,
                Name = from.Name,
                RaStamp = from.RaStamp,
                RaSystem = from.RaSystem,
                State = from.State,
                Type = from.Type
            };
        }
        /// <summary>
        /// Materializes the converted units as a list.
        /// </summary>
        public static ICollection<WUnit> ToWUnit(IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.Unit> @from)
        {
            if (@from == null) return null;
            return from.Select(ToWUnit).ToList();
        }
        #endregion

        #region UserGroup
        //**************************************************************

        public static void CopyToUserGroup(ref RaEntityFrameworkContext.Fenvatia.Models.UserGroup patchObj, WUserGroup from)
        {
            // Overwrites name, key and stamp on an existing group entity; there is no null check
            // on from.
            patchObj.GroupName = from.GroupName;
            patchObj.Id = from.Id;
            patchObj.RaStamp = from.RaStamp;
        }

        /// <summary>
        /// Copies the three group members into a new entity.
        /// </summary>
        public static RaEntityFrameworkContext.Fenvatia.Models.UserGroup ToUserGroup(WUserGroup from)
        {
            if (from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.UserGroup()
            {
                GroupName = from.GroupName,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        /// <summary>
        /// Returns a lazy sequence that reruns ToUserGroup on each enumeration.
        /// </summary>
        public static IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.UserGroup> ToUserGroup(ICollection<WUserGroup> from)
        {
            if (from == null) return null;
            return from.Select(ToUserGroup);
        }

        /// <summary>
        /// Mirror of ToUserGroup.
        /// </summary>
        public static WUserGroup ToWUserGroup(RaEntityFrameworkContext.Fenvatia.Models.UserGroup from)
        {
            if (from == null) return null;
            return new WUserGroup()
            {
                GroupName = from.GroupName,
                Id = from.Id,
                RaStamp = from.RaStamp
            };
        }
        /// <summary>
        /// Materializes the converted groups as a list.
        /// </summary>
        public static ICollection<WUserGroup> ToWUserGroup(IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.UserGroup> from)
        {
            if (@from == null) return null;
            return from.Select(ToWUserGroup).ToList();
        }
        #endregion

        #region BookUser

        /// <summary>
        /// Extension that projects a booking-user view row; Unit and the booking and selection ids
        /// are copied as they are.
        /// </summary>
        public static WBookUser ToWBookUser(this VElsBookUser from)
        {
            if (from == null) return null;
            return new WBookUser
            {
                Id = from.Id,
                FirstName = from.FirstName,
                LastName = from.LastName,
                Type = from.Type,
                Status = from.Status,
                BookObjectId = from.BookObjectId,
                SelectionId = from.SelectionId,
                Unit = from.Unit
            };
        }

        /// <summary>
        /// Extension on the collection; the result is materialized with ToList.
        /// </summary>
        public static ICollection<WBookUser> ToWBookUser(this ICollection<VElsBookUser> from)
        {
            if (from == null) return null;
            return from.Select(ToWBookUser).ToList();
        }

        #endregion

        #region User

        /// <summary>
        /// Patches the web-editable user members onto an existing entity. Cards, Department, Floor,
        /// UserGroup, WebAccess and FkParent are not touched, so those keep their stored values.
        /// There is no null check on either argument.
        /// </summary>
        public static void CopyToUser(ref RaEntityFrameworkContext.Fenvatia.Models.User patchObj,
            WUser from)
        {
            patchObj.Address = from.Address;
            patchObj.Email = from.Email;
            patchObj.FirstName = from.FirstName;
            patchObj.FkDepartment = from.FkDepartment;
            patchObj.FkFloor = from.FkFloor;
            patchObj.FkUserGroup = from.FkUserGroup;
            patchObj.Id = from.Id;
            patchObj.LastName = from.LastName;
            patchObj.Phone1 = from.Phone1;
            patchObj.Phone2 = from.Phone2;
            patchObj.Phone3 = from.Phone3;
            patchObj.PhoneConnectionText = from.PhoneConnectionText;
            patchObj.RaStamp = from.RaStamp;
            patchObj.Type = from.Type;
            // The web dates are converted by PatchHelper.GetDateTime; ToWUser turns them back with
            // PatchHelper.GetDate.
            patchObj.StartDate = PatchHelper.GetDateTime(from.StartDate);
            patchObj.EndDate = PatchHelper.GetDateTime(from.EndDate);
            patchObj.Status = from.Status;
            patchObj.WebPassword = from.WebPassword;
        }
        /// <summary>
        /// Extension that builds a user entity with converted nested cards, department, floor and
        /// group. WebAccess goes through GetWebAccessEnum, so a missing value or one above 15
        /// becomes null. Dates are parsed the same way as in CopyToUser.
        /// </summary>
        public static RaEntityFrameworkContext.Fenvatia.Models.User ToUser(this WUser from)
        {
            if (from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.User()
            {
                Address = from.Address,
                Cards = ToCard(from.Cards),
                Department = ToDepartment(from.Department),
                Email = from.Email,
                FirstName = from.FirstName,
                FkDepartment = from.FkDepartment,
                FkFloor = from.FkFloor,
                FkUserGroup = from.FkUserGroup,
                Floor = ToFloor(from.Floor),
                Id = from.Id,
                LastName = from.LastName,
                Phone1 = from.Phone1,
                Phone2 = from.Phone2,
                Phone3 = from.Phone3,
                PhoneConnectionText = from.PhoneConnectionText,
                RaStamp = from.RaStamp,
                Type = from.Type,
                UserGroup = ToUserGroup(from.UserGroup),
                WebAccess = GetWebAccessEnum(from.WebAccess),
                WebPassword = from.WebPassword,
                StartDate = PatchHelper.GetDateTime(from.StartDate),
                EndDate = PatchHelper.GetDateTime(from.EndDate),
                Status = from.Status,
                FkParent= from.FkParent
            };
        }

        /// <summary>
        /// Casts the integer to the enum when it is present and no greater than 15; for example, 3
        /// gives (WebbAccess)3 and 16 gives null. Only the upper bound is checked, so a negative
        /// value is still cast. C# enum casts do not validate, so a value with no named member also
        /// produces an enum value.
        /// </summary>
        public static WebbAccess? GetWebAccessEnum(int? intAccess)
        {
            if (!intAccess.HasValue || intAccess > 15)
                return null;

            return (WebbAccess?)intAccess;

        }
        /// <summary>
        /// Extension on the collection; the result is materialized with ToList.
        /// </summary>
        public static ICollection<RaEntityFrameworkContext.Fenvatia.Models.User> ToUser(this ICollection<WUser> from)
        {
            if (from == null) return null;
            return from.Select(ToUser).ToList();
        }

        /// <summary>
        /// Copies a user view row into an entity. Unlike the WUser overload, Department, Floor and
        /// UserGroup are assigned directly rather than converted, so the entity refers to the same
        /// objects the row holds. WebAccess is copied without the range check of GetWebAccessEnum,
        /// and only Cards goes through a converter.
        /// </summary>
        public static RaEntityFrameworkContext.Fenvatia.Models.User ToUser(this VElsUser @from)
        {
            if (from == null) return null;
            return new RaEntityFrameworkContext.Fenvatia.Models.User()
            {
                Address = from.Address,
                CardAmount = from.CardAmount,
                Cards = ToCard(from.Cards),
                City = from.City,
                CustomField1 = from.CustomField1,
                CustomField2 = from.CustomField2,
                CustomField3 = from.CustomField3,
                CustomField4 = from.CustomField4,
                CustomField5 = from.CustomField5,
                DebFreeSum = from.DebFreeSum,
                DEBPriceList = from.DEBPriceList,
                Department = from.Department,
                Email = from.Email,
                EmploymentNumber = from.EmploymentNumber,
                EmploymentText = from.EmploymentText,
                Extra = from.Extra,
                FirstName = from.FirstName,
                FkDEBPriceList = from.FkDEBPriceList,
                FkDepartment = from.FkDepartment,
                FkFloor = from.FkFloor,
                FkFolder = from.FkFolder,
                FkUserGroup = from.FkUserGroup,
                Floor = from.Floor,
                Id = from.Id,
  
                IsPOC = from.IsPOC,
                LastName = from.LastName,
                PathPhotoFile = from.PathPhotoFile,
                Phone1 = from.Phone1,
                Phone2 = from.Phone2,
                Phone3 = from.Phone3,
                PhoneConnectionNumber = from.PhoneConnectionNumber,
                PhoneConnectionText = from.PhoneConnectionText,
                PostalCode = from.PostalCode,
                RaPkExternal = from.RaPkExternal,
                RaSecurityGroups = from.RaSecurityGroups,
                RaStamp = from.RaStamp,
                Type = from.Type,
                UserGroup = from.UserGroup,
                WebAccess = from.WebAccess,
                WebPassword = from.WebPassword,
                StartDate = from.StartDate,
                EndDate = from.EndDate,
                Status = from.Status,
                FkParent = from.FkParent,
                RefGuid=from.RefGuid,
                RefId=from.RefId,
                Reference=from.Reference,
                OrgIdCode=from.OrgIdCode,
                Web=from.Web,
                ClassType=from.ClassType,
                Ssn = from.Ssn,
                CustomField6=from.CustomField6,
                CustomField7=from.CustomField7,
                CustomField8=from.CustomField8,
                CustomField9=from.CustomField9,
                CustomField10=from.CustomField10,
                ApiReference = from.ApiReference
                
  

            };
        }
        /// <summary>
        /// Extension on the view collection; the result is materialized with ToList.
        /// </summary>
        public static ICollection<RaEntityFrameworkContext.Fenvatia.Models.User> ToUser(this ICollection<VElsUser> @from)
        {
            if (from == null) return null;
            return from.Select(ToUser).ToList();
        }

        /// <summary>
        /// Extension that produces the web user from an entity. WebAccess is cast back to a
        /// nullable int, and PatchHelper.GetDate formats the dates. Members that only the view can
        /// fill, namely booking rights, message count, debit, child, register, period and balance,
        /// are set to fixed defaults: false, 0, null or an empty string.
        /// </summary>
        public static WUser ToWUser(this RaEntityFrameworkContext.Fenvatia.Models.User from)
        {
            if (from == null) return null;
            return new WUser()
            {
                Address = from.Address,
                Cards = ToWCard(from.Cards),
                Department = ToWDepartment(from.Department),
                Email = from.Email,
                FirstName = from.FirstName,
                FkDepartment = from.FkDepartment,
                FkFloor = from.FkFloor,
                FkUserGroup = from.FkUserGroup,
                Floor = ToWFloor(from.Floor),
                Id = from.Id,
                LastName = from.LastName,
                Phone1 = from.Phone1,
                Phone2 = from.Phone2,
                Phone3 = from.Phone3,
                PhoneConnectionText = from.PhoneConnectionText,
                RaStamp = from.RaStamp,
                Type = from.Type,
                UserGroup = ToWUserGroup(from.UserGroup),
                WebAccess = (int?)from.WebAccess,
                WebPassword = from.WebPassword,
                StartDate=PatchHelper.GetDate(from.StartDate),
                EndDate = PatchHelper.GetDate(from.EndDate),
                Status = from.Status,
                FkParent = from.FkParent,
                HasBookingRight=false,
                HasCardBooking=false,
                MessageCount=0,
                HasDebit=false,
                FkChild=null,
                ShowRegister=false,
                PeriodId=0,
                PeriodEndDate="",
                Balance=0.0,
                LastCalc=""

            };
        }
        /// <summary>
        /// Extension on the entity collection; the result is materialized with ToList.
        /// </summary>
        public static ICollection<WUser> ToWUser(this ICollection<RaEntityFrameworkContext.Fenvatia.Models.User> @from)
        {
            if (from == null) return null;
            return from.Select(ToWUser).ToList();
        }

        /// <summary>
        /// Same mapping as the entity overload, except that the view-only members are filled from
        /// the row, with each integer flag becoming true when nonzero. The child user is converted
        /// by calling this method recursively, and the recursion ends at the first Child that is
        /// null.
        /// </summary>
        public static WUser ToWUser(this VElsUser @from)
        {
            if (from == null) return null;
            return new WUser()
            {
                Address = from.Address,
                Cards = ToWCard(from.Cards),
                Department = ToWDepartment(from.Department),
                Email = from.Email,
                FirstName = from.FirstName,
                FkDepartment = from.FkDepartment,
                FkFloor = from.FkFloor,
                FkUserGroup = from.FkUserGroup,
                Floor = ToWFloor(from.Floor),
                Id = from.Id,
                LastName = from.LastName,
                Phone1 = from.Phone1,
                Phone2 = from.Phone2,
                Phone3 = from.Phone3,
                PhoneConnectionText = from.PhoneConnectionText,
                RaStamp = from.RaStamp,
                Type = from.Type,
                UserGroup = ToWUserGroup(from.UserGroup),
                WebAccess = (int?)from.WebAccess,
                WebPassword = from.WebPassword,
                StartDate = PatchHelper.GetDate(from.StartDate),
                EndDate = PatchHelper.GetDate(from.EndDate),
                Status = from.Status,
                FkParent = from.FkParent,
                HasBookingRight = from.HasBookingRight == 0 ? false : true,
                HasCardBooking = from.HasCardBooking == 0 ? false : true,
                MessageCount = from.MessageCount,
                HasDebit = from.HasDebit == 0 ? false : true,
                FkChild = from.FkChild,
                Child = ToWUser(from.Child),
                ShowRegister=from.ShowRegister==0 ? false : true,
                PeriodId=from.PeriodId,
                PeriodEndDate=from.PeriodEndDate,
                Balance=from.Balance,
                LastCalc=from.LastCalc
            };
        }
        /// <summary>
        /// Extension on the view collection; each row, including its chain of children, is
        /// converted and the result materialized as a list.
        /// </summary>
        public static ICollection<WUser> ToWUser(this ICollection<VElsUser> @from)
        {
            if (from == null) return null;
            return from.Select(ToWUser).ToList();
        }
        #endregion
    }
}
