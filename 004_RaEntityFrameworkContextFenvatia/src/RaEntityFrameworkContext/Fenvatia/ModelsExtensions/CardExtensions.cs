/*
 * Keeps a card's access-group ids in its FkAccessGroups string as a comma-separated list with a
 * trailing comma. Each change reads the string into a list, changes the list and writes it back.
 */
using RaEntityFrameworkContext.Fenvatia.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaEntityFrameworkContext.Fenvatia.ModelsExtensions
{
    public static class CardExtensions
    {
        public static void AddAccessGroup(this Card card, AccessGroup accessGroup)
            => AddAccessGroup(card, accessGroup.Id);


        /// <summary>
        /// Adding an id that is already present does nothing, so this method never adds duplicates
        /// to the string.
        /// </summary>
        public static void AddAccessGroup(this Card card, int accessGroupId)
        {
            var agIds = GetAccessGroupIds(card);

            if (agIds.Contains(accessGroupId))
                return;

            agIds.Add(accessGroupId);
            UpdateAccessGroupString(card, agIds);
        }

        private static void UpdateAccessGroupString(Card card, ICollection<int> agIds)
        {
            // An empty list stores null rather than an empty string; for example, ids 3 and 7
            // become "3,7,".
            card.FkAccessGroups = agIds.Count == 0 ? null :
                  card.FkAccessGroups = string.Join(",", agIds.Select(n => n.ToString()).ToArray()) + ",";
        }

        private static List<int> GetAccessGroupIds(Card card)
        {
            // Null yields an empty list. Empty pieces, such as the one after the trailing comma,
            // are dropped, and a non-numeric piece makes int.Parse throw.
            return (card.FkAccessGroups == null) ? new List<int>() :
                  card
                      .FkAccessGroups
                      .Split(',')
                      .Where(i => i.Length > 0).Select(int.Parse)
                      .ToList();
        }

        /// <summary>
        /// Removing an absent id does nothing; removing the last remaining id leaves FkAccessGroups
        /// null.
        /// </summary>
        public static void RemoveAccessGroup(this Card card, int accessGroupId)
        {
            var agIds = GetAccessGroupIds(card);

            if (!agIds.Contains(accessGroupId))
                return;

            agIds.Remove(accessGroupId);
            UpdateAccessGroupString(card, agIds);
        }

        public static void RemoveAccessGroup(this Card card, AccessGroup accessGroup)
            => RemoveAccessGroup(card, accessGroup.Id);
        public static void RemoveAllAccessGroups(this Card card)
            => UpdateAccessGroupString(card, new List<int>());


    }
}
