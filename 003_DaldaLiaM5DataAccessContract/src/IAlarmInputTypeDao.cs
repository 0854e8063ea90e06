using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// Per the docs below, both ReadById and Read may return null when nothing matches, so a
    /// missing list is not always an empty one. Create and Update return null on failure, while
    /// Delete reports failure as false rather than through an exception. The connection must come
    /// from CreateConnection on one of the DAOs.
    /// </summary>
    public interface IAlarmInputTypeDao
    {
        /// <summary>
        /// Method to get a AlarmInputType based on pk.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmInputTypeId">pk for alarm input type</param>
        /// <returns>alarm input type or null in case of no match</returns>

        DaldaLia.M5.BusinessObjects.AlarmInputType ReadById(IRaSystemConnection connection,
            int alarmInputTypeId);

        /// <summary>
        /// Method to get a collection of AlarmInputType.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <returns>List of alarm input types or null in case of no match</returns>

        List<DaldaLia.M5.BusinessObjects.AlarmInputType> Read(
            IRaSystemConnection connection);

        /// <summary>
        /// Method to update an alarm input type.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmInputType">ofType(alarmInputType) The alarm input type to update</param>
        /// <returns>ofType(alarmInputType) The updated alarm input type, or null if there
        /// were a problem with the update.</returns>

        DaldaLia.M5.BusinessObjects.AlarmInputType Update(IRaSystemConnection connection,
            DaldaLia.M5.BusinessObjects.AlarmInputType alarmInputType);

        /// <summary>
        /// Method to delete an alarm input type.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmInputType">ofType(Int) The id of the alarm input type to delete</param>
        /// <returns>True if deletion was successful, false if there were a problem with the update.</returns>

        bool Delete(IRaSystemConnection connection, int alarmInputType);

        /// <summary>
        /// Method to create an alarm input type.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmInputType">ofType(alarmInputType) The alarm input type to create</param>
        /// <returns>ofType(alarmInputType) The updated alarm input type, or null if there
        /// were a problem with the creation.</returns>

        DaldaLia.M5.BusinessObjects.AlarmInputType Create(IRaSystemConnection connection,
            DaldaLia.M5.BusinessObjects.AlarmInputType alarmInputType);
    }
}
