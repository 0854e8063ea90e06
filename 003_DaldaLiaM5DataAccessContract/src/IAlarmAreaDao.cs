using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// Per the docs below, ReadById returns null when nothing matches, and Create and Update return
    /// null on failure instead of throwing, so callers must check for null. Both Delete overloads,
    /// by id and by object, return void and give no failure signal. Domain-based and
    /// connection-based reads each split alarm areas by whether they connect to the alarm system.
    /// The connection argument must come from CreateConnection on one of the DAOs.
    /// </summary>
    public interface IAlarmAreaDao
    {
        /// <summary>
        /// Method to get a alarmarea based on pk.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmAreaId">pk for alarm area</param>
        /// <returns>Alarm area or null in case of no match</returns>

        DaldaLia.M5.BusinessObjects.AlarmArea ReadById(IRaSystemConnection connection,
            int alarmAreaId);

        /// <summary>
        /// Method to get a all alarmareas.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <returns>List of Alarm areas</returns>

        List<DaldaLia.M5.BusinessObjects.AlarmArea> Read(
            IRaSystemConnection connection);

        /// <summary>
        /// Method to select alarmareas by domain id.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="domainId">The id for the domain</param>
        /// <returns>List of Alarm areas</returns>
        List<BusinessObjects.AlarmArea> ReadByDomainId(IRaSystemConnection connection,
            int domainId);


        /// <summary>
        /// Method to get a all alarmareas that connects to the central unit.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <returns>List of Alarm areas</returns>

        List<DaldaLia.M5.BusinessObjects.AlarmArea> ReadByConnectionId(IRaSystemConnection connection,
            int connectionId);

        /// <summary>
        /// Method to get a all alarmareas of a domain that don't connect to the alarm system.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <returns>List of Alarm areas</returns>
        List<BusinessObjects.AlarmArea> ReadByDomainIdAndNotConnectedToAlarmSystem(
            IRaSystemConnection connection, int domainId);

        /// <summary>
        /// Method to update an alarmarea.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmArea">ofType(AlarmArea) The alarmarea to update</param>
        /// <returns>ofType(AlarmArea) The updated alarmarea, or null if there
        /// were a problem with the update.</returns>

        DaldaLia.M5.BusinessObjects.AlarmArea Update(IRaSystemConnection connection,
            DaldaLia.M5.BusinessObjects.AlarmArea alarmArea);

        /// <summary>
        /// Method to delete an alarmarea.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmArea">ofType(Int) The id of the alarmarea to delete</param>

        void Delete(IRaSystemConnection connection, int alarmArea);

        /// <summary>
        /// Method to create an alarmarea.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmArea">ofType(AlarmArea) The alarmarea to create</param>
        /// <returns>ofType(AlarmArea) The created alarmarea, or null if there
        /// were a problem with the creation.</returns>

        DaldaLia.M5.BusinessObjects.AlarmArea Create(IRaSystemConnection connection,
            DaldaLia.M5.BusinessObjects.AlarmArea alarmArea);

        /// <summary>
        /// Method to delete an alarmarea.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <param name="alarmArea">ofType(AlarmArea) The alarmarea to delete</param>

        void Delete(IRaSystemConnection connection,
            DaldaLia.M5.BusinessObjects.AlarmArea alarmArea);

        /// <summary>
        /// Method to get a all alarmareas that connects to the central unit.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <returns>List of Alarm areas</returns>

        List<BusinessObjects.AlarmArea> GetAlarmAreasConnectedToAlarmSystemByConnection(
            IRaSystemConnection connection, int centralUnitConnection);

        /// <summary>
        /// Method to get a all alarmareas that don't connect to the central unit.
        /// </summary>
        /// <param name="connection">IConnection used for access to the database.
        /// The connection is returned by calling CreateConnection on one of the Daos.</param>
        /// <returns>List of Alarm areas</returns>

        List<BusinessObjects.AlarmArea> GetAlarmAreasNotConnectedToAlarmSystemByConnection(
            IRaSystemConnection connection, int centralUnitConnection);
    }
}
