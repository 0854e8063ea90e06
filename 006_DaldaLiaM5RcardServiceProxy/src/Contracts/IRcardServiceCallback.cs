using System;
using System.ServiceModel;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// Runtime events pushed by the server to a subscribed session (see SubscribeToEvents).
    /// </summary>
    [ServiceContract]
    public interface IEventServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void NewEvent(int domainId, int unitId, DateTime timestamp, string message, int id, int evOptions, int eventType, int lPkCameraRelation, int param1, int param2, int param3, string paramEx, string textParam);

        [OperationContract(IsOneWay = true)]
        void ExtraEventRaised(int eventExType, string bstrParam);
    }

    /// <summary>
    /// Alarms and alarm area (zone) state changes pushed by the server.
    /// </summary>
    [ServiceContract]
    public interface IAlarmServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void AlarmRaised(int domainId, int unitId, DateTime timestamp, string alarmText, int alarmOptions, int alarmState, int alarmType, int id, int param1, int param2, int param3, string paramEx, string textParam);

        [OperationContract(IsOneWay = true)]
        void AlarmAreaRaised(int zoneNumber, int alarmState, int alarmStateParams, int armingError, int depZoneNr, int bAlarmOnOptions);
    }

    /// <summary>
    /// Attendance (move zone) counters pushed by the server.
    /// </summary>
    [ServiceContract]
    public interface IAttendanceServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void AttendanceEventRaised(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime);
    }

    /// <summary>
    /// The callback contract of <see cref="IRcardService"/>: every push the server makes to a
    /// client session. All operations are one-way, so the server never waits for the client.
    /// It repeats the operations of the three narrower callback contracts instead of inheriting
    /// them: Mono leaves inherited operations out of a callback contract.
    /// </summary>
    [ServiceContract]
    public interface IRcardServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void NewEvent(int domainId, int unitId, DateTime timestamp, string message, int id, int evOptions, int eventType, int lPkCameraRelation, int param1, int param2, int param3, string paramEx, string textParam);

        [OperationContract(IsOneWay = true)]
        void ExtraEventRaised(int eventExType, string bstrParam);

        [OperationContract(IsOneWay = true)]
        void AlarmRaised(int domainId, int unitId, DateTime timestamp, string alarmText, int alarmOptions, int alarmState, int alarmType, int id, int param1, int param2, int param3, string paramEx, string textParam);

        [OperationContract(IsOneWay = true)]
        void AlarmAreaRaised(int zoneNumber, int alarmState, int alarmStateParams, int armingError, int depZoneNr, int bAlarmOnOptions);

        [OperationContract(IsOneWay = true)]
        void AttendanceEventRaised(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime);

        [OperationContract(IsOneWay = true)]
        void SystemTimeTick(DateTime systemTime);

        [OperationContract(IsOneWay = true)]
        void ServerWorkInfoEventRaised(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo);

        [OperationContract(IsOneWay = true)]
        void ServerAscWorkResultEventRaised(int id, int param1, int error, string textInfo);
    }
}
