using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;

namespace DaldaLia.M5.DataAccessContract {
    
    /// <summary>
    /// Every call takes the system connection explicitly. Per the docs below, the list methods
    /// return an empty list on failure, so an empty result does not tell "no match" from "error".
    /// Operations report failure through false, an empty list or null rather than through the
    /// return type itself, and CurrentException is the only member here that can carry an error
    /// detail. The paged overloads take startRow and pageSize, while the criteria overload uses an
    /// AbstractSearchCriteria that should already have had its data access set through
    /// AddDataAccess. The block and unblock calls take both a card id and an admin row id, while
    /// RemoveCard takes only the card id.
    /// </summary>
    public interface IAdminBinDao {
		 /// <summary>
        /// Method to get all commands available from the admin bin
        /// </summary>
        /// <returns>Help String</returns>

		string GetHelpString();

		/// <summary>
		/// Method to search for a card or user in the AdminBin. The arguments can be given like this:
		/// -c[n] : card based on carnumber
		/// -h[s] : card based on holder
		/// -u[l] : user based on badge
		/// -f[s] : user based on first name
		/// -l[s] : user based on last name
		/// -r[s] : user based on department.
		/// -t[s] : user based on title
		/// -w[s] : user based on workphone
		/// </summary>
		/// <param name="connection">IConnection used to access the databases, returned by
		/// calling CreateConnection on one of the IDaos</param>
		/// <param name="sc">Criteria to use in the operation</param>
		/// <returns>A list of AdminItems, this can be empty if no items were found.
		/// An empty list will be returned in case of errors.</returns>

		List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, AbstractSearchCriteria sc);

        /// <summary>
        /// Method to search admin bin objects by criteria
        /// </summary>
        /// <param name="connection">Current System Connection</param>
        /// <param name="args">Array with criteria </param>
        /// <returns>List of items found.</returns>

		List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, string[] args);

        /// <summary>
        /// Method to search admin bin objects by criteria and paging
        /// </summary>
        /// <param name="connection">Current System Connection</param>
        /// <param name="args">Array with criteria </param>
        /// <returns>List of items found.</returns>
		List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, string[] args, int startRow, int pageSize);

        /// <summary>
        /// Method to search admin bin objects by criteria using paging.
        /// </summary>
        /// <param name="connection">Current System Connection</param>
        /// <param name="args">args to process</param>
        /// <param name="startRow">Start row</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="multiRequest">True to make the server perform a hard search using access</param>
        /// <returns>Number of matching elements</returns>
		int BatchSearchWithCriteria(IRaSystemConnection connection, string[] args, int startRow, int pageSize, bool multiRequest);

        /// <summary>
        /// Method to process extra args using paging into the admin bin.
        /// </summary>
        /// <param name="connection">Current System Connection</param>
        /// <param name="args">args to process</param>
        /// <param name="ignore">Flag telling if we should ignore found items</param>
        /// <param name="startRow">Start row</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="multiRequest">True to make the server perform a hard search using access</param>
        /// <returns>null or a dictionary with the results.</returns>
		Dictionary<String, int> BatchProcessExtraArgsByPaging(IRaSystemConnection connection, IEnumerable<String> args, bool ignore, int startRow, int pageSize, bool multiRequest);

		/// <summary>
        /// Method to get all AdminItems in the AdminBin, according to the parameters set.
        /// </summary>
        /// <param name="viewAll">viewAll state</param>
		/// <returns>List of AdminItems any failures during the operation will also
		/// return an empty list</returns>

		List<AdminItem> GetAllAdminBinObjectsByPaging(IRaSystemConnection connection, bool viewAll, int startRow, int pageSize);

        /// <summary>
		/// Method to set the ignored state of an item in the bin
		/// </summary>
		/// <param name="rowId">id of the object to change state</param>
		/// <param name="ignoreState">new state</param>
        /// <returns>true if succesfull, false otherwise</returns>

		bool SetIgnoredState(IRaSystemConnection connection, int rowId, bool ignoreState);

		/// <summary>
		/// Method used to delete a number of admin items from the admin bin. 
		/// </summary>
		/// <param name="connection">IConnection used to access the databases, returned by
		/// calling CreateConnection on one of the IDaos</param>
		/// <param name="adminItems">List of items to delete</param>
		/// <returns>True if successful, false otherwise</returns>

		bool DeleteAdminItems(IRaSystemConnection connection, List<AdminItem> adminItems);

		/// <summary>
		/// Method to remove a card from the database.
		/// </summary>
		/// <param name="connection">IConnection used to access the databases, returned by
		/// calling CreateConnection on one of the IDaos</param>
        /// <param name="cardId">The iCard and RowId to remove</param>
		/// <returns>True if successful, false otherwise</returns>

        bool RemoveCard(IRaSystemConnection connection, int cardId);

		/// <summary>
		/// Method to unblock a card in database.
		/// </summary>
		/// <param name="connection">IConnection used to access the databases, returned by
		/// calling CreateConnection on one of the IDaos</param>
        /// <param name="cardId">The iCard and RowId to unblock</param>
		/// <param name="adminRowId">The adminRowid and RowId to unblock</param>
		/// <returns>True if successful, false otherwise</returns>

        bool UnBlockCard(IRaSystemConnection connection, int cardId, int adminRowId);

		/// <summary>
		/// Method to remove a user from the database.
		/// </summary>
		/// <param name="connection">IConnection used to access the databases, returned by
		/// calling CreateConnection on one of the IDaos</param>
        /// <param name="userId">The iUser and RowId to remove</param>
		/// <returns>True if successful, false otherwise</returns>

        bool RemoveUser(IRaSystemConnection connection, int userId);

        /// <summary>
        /// Method to update a list of items in the bin.
        /// </summary>
        /// <param name="connection">IConnection used to access the databases, returned by
        /// calling CreateConnection on one of the IDaos</param>
        /// <param name="updateList">List of items to update</param>
        /// <returns>True if successful, false otherwise</returns>

        bool UpdateAdminBin(IRaSystemConnection connection, List<AdminItem> updateList);

		/// <summary>
        /// Method to empty the admin bin.
        /// </summary>
        /// <param name="connection">IConnection used to access the databases, returned by
        /// calling CreateConnection on one of the IDaos</param>
        /// <returns>True if successful, false otherwise</returns>

        bool CleanAdminBin(IRaSystemConnection connection);

		/// <summary>
        /// Method to block a card in the database.
        /// </summary>
        /// <param name="connection">IConnection used to access the databases, returned by
        /// calling CreateConnection on one of the IDaos</param>
		/// <param name="cardId">The iCard and RowId to block</param>
		/// <param name="adminRowId">The adminRowid and RowId to block</param>
        /// <returns>True if successful, false otherwise</returns>

        bool BlockCard(IRaSystemConnection connection, int cardId, int adminRowId);

        /// <summary>
        /// Read-only here. The interface offers no way to clear it, so read it right after the call
        /// whose outcome matters.
        /// </summary>
        Exception CurrentException { get; }
    }
}
