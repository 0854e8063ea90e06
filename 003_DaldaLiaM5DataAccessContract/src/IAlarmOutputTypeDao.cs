using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// Per the docs below, both ReadById and Read may return null when nothing matches, so a
    /// missing list is not always an empty one. Create and Update return null on failure, while
    /// Delete reports failure as false rather than through an exception. The connection must come
    /// from CreateConnection on one of the DAOs.
    /// </summary>
    public interface IAlarmOutputTypeDao
    {
        /// <summary>
        /// Method to get a alarm output type based on pk.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmOutputTypeId">pk for alarm output type</param>
        /// <returns>alarm output type or null in case of no match</returns>

        DaldaLia.M5.BusinessObjects.AlarmOutputType ReadById(IRaSystemConnection connection,
            int alarmOutputTypeId);

        /// <summary>
        /// Method to get a list of alarm output type.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <returns>List of alarm output type or null in case of no match</returns>

        List<DaldaLia.M5.BusinessObjects.AlarmOutputType> Read(
            IRaSystemConnection connection);

        /// <summary>
        /// Method to update an alarm output type.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmOutputType">ofType(alarmOutputType) The alarmOutputType to update</param>
        /// <returns>ofType(alarmOutputType) The updated alarmOutputType, or null if there
        /// were a problem with the update.</returns>

        DaldaLia.M5.BusinessObjects.AlarmOutputType Update(IRaSystemConnection connection,
            DaldaLia.M5.BusinessObjects.AlarmOutputType alarmOutputType);

        /// <summary>
        /// Method to delete an alarm output type.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmOutputType">ofType(Int) The id of the alarmOutputType to delete</param>
        /// <returns>True if deletion was successful, false if there were a problem with the update.</returns>

        bool Delete(IRaSystemConnection connection, int alarmOutputType);

        /// <summary>
        /// Method to create an alarm output type.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmOutputType">ofType(AlarmOutputType) The alarmOutputType to create</param>
        /// <returns>ofType(AlarmOutputType) The updated alarmOutputType, or null if there
        /// were a problem with the update.</returns>

        DaldaLia.M5.BusinessObjects.AlarmOutputType Create(IRaSystemConnection connection,
            DaldaLia.M5.BusinessObjects.AlarmOutputType alarmOutputType);
    }
}
