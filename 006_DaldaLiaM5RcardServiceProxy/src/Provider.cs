/*
 * Client-side gateway to a remote card-system service over WCF, for use by the rest of the
 * program. Almost every request method follows the same four steps. It builds a message and stamps
 * it with `_serviceProxy.PrepareRequest`. It calls the operation through `_serviceProxy.Instance`.
 * It checks the reply with `VerifyResponse`. It then converts the returned transfer objects into
 * model types with `ProxyDtoMapper`, or returns the raw transfer-object list. A connection must be
 * opened with `Connect` or `ConnectUser` before the logon and query methods are used, because they
 * all go through `Instance`. `ConnectionDetails` is shared state: it is replaced on connect and
 * logoff and filled in by the logon methods. The class also acts as the service's callback target
 * and re-raises each pushed event, alarm, zone, attendance, time and work notification as a .NET
 * event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using System.Security.Cryptography.X509Certificates;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;
using DaldaLia.M5.RcardService.Messages.Unit;
using SystemResources;
using DaldaLia.M5.DataAccessContract.RaCliCommand;

namespace DaldaLia.M5.RcardService.Proxy
{
	/// <summary>
	/// Implements the provider interface and four callback contracts; `this` is handed to
	/// `Connect`, `ConnectUser` and `CreateServiceProxy`, so notifications pushed by the service
	/// arrive in the callback methods at the end of the class.
	/// </summary>
	public class Provider : IProvider, IRcardServiceCallback, IEventServiceCallback, IAlarmServiceCallback, IAttendanceServiceCallback
	{
		/// <summary>
		/// Receives debug messages for connect, logon, logoff and cache operations; nothing else in
		/// this class writes to it.
		/// </summary>
		private readonly ILogger _logger;
		/// <summary>
		/// Builds short-lived channels to a service other than the connected one (version and
		/// system queries), and forwards the debug and live mode switches.
		/// </summary>
		private readonly ProxyFactory _proxyFactory;
		/// <summary>
		/// The connected channel holder used by nearly every method; its `PrepareRequest` is also
		/// used to stamp requests sent over temporary channels.
		/// </summary>
		private readonly IProxy _serviceProxy;

        /// <summary>
        /// Raised when proxy receives an event in the runtime event channel
        /// </summary>
        public event EventHandler<RaEvent> EventAdded;

        /// <summary>
        /// Raised when proxy receives an alarm in the runtime event channel
        /// </summary>
        public event EventHandler<RaAlarm> AlarmAdded;

        /// <summary>
        /// Raised when proxy receives an attendance event in the runtime event channel
        /// </summary>
        public event EventHandler<RaAttendanceEvent> AttendanceEventAdded;

        /// <summary>
        /// Raised when proxy receives an extra event in the runtime event channel
        /// </summary>
        public event EventHandler<ExtraEvent> ExtraEventAdded;

        /// <summary>
        /// Raised when proxy receives an zone event in the runtime alarm area event channel
        /// </summary>
        public event EventHandler<RaAlarmAreaEvent> ZoneEventAdded;

        /// <summary>
        /// Raised when proxy receives a system time tick in the runtime server event channel
        /// </summary>
        public event EventHandler<SystemTimeEventArgs> SystemTimeChanged;

        /// <summary>
        /// Raised when proxy receives a system work info event in the runtime   server event channel
        /// </summary>
        public event EventHandler<WorkInfoEventArgs> ServerWorkInfoEvents;

        /// <summary>
        /// Raised by `ServerAscWorkResultEventRaised` with the id, parameter, error and text the
        /// service sends.
        /// </summary>
        public event EventHandler<AsyncServerEventArgs> ServerAscWorkResultEvents;

		/// <summary>
		/// UI theme name
		/// </summary>
		public string ThemeName { get; set; }

		public bool IsAutoLoggedOut { get; set; }

		public IProxy Proxy
		{
			get { return _serviceProxy; }
		}

		/// <summary>
		/// Reports only whether the proxy currently holds a service instance; it does not check
		/// that any logon call has succeeded.
		/// </summary>
		public bool IsLoggedOn
		{
			get { return _serviceProxy.Instance != null; }
		}

		/// <summary>
		/// Replaced by a new object in `Connect`, `ConnectUser`, `Logoff` and `LogoffUser`, and
		/// filled field by field by the logon methods, so anything stored here is lost on reconnect
		/// or logoff.
		/// </summary>
		public ConnectionDetails ConnectionDetails { get; set; }

		/// <summary>
		/// Passes the switch to the factory, which also creates the temporary channels used by
		/// `GetServiceVersion(service)` and `GetRcardSystems`.
		/// </summary>
		public void ForceDebugMode()
		{
			_proxyFactory.ForceDebugMode();
		}

		public void ForceLiveMode()
		{
			_proxyFactory.ForceLiveMode();
		}

		#region Constructor

		/// <summary>
		/// The mapper is configured once here, before any method calls the static `ProxyDtoMapper`
		/// conversions.
		/// </summary>
		public Provider(IProxy serviceProxy, ILogger logger, ProxyFactory proxyFactory, ProxyDtoMapper proxyDtoMapper)
		{
			_serviceProxy = serviceProxy;
			_logger = logger;
			_proxyFactory = proxyFactory;

			// Starts with an empty details object so the property is not null before the first
			// connect.
			ConnectionDetails = new ConnectionDetails();

			proxyDtoMapper.ConfigureAutoMapper();
		}

		#endregion

		#region Get-methods

		/// <summary>
		/// Returns a VideoSystemModel for the specified videosystem
		/// </summary>
		/// <returns></returns>
		/// <exception cref="ApplicationException">Thrown if any comm error occurs</exception>
		public VideoSystemModel GetVideoSystem(int videoSystemId)
		{
			// `PrepareRequest` returns the request typed as passed in, so its query fields can be
			// set after it has been stamped.
			var request = _serviceProxy.PrepareRequest<VideoSystemRequest>(new VideoSystemRequest());
			// With the single flag set, the reply is read from `response.Item`;
			// `GetAllVideoSystems` clears it and reads `response.Items` from the same operation.
			request.IsSingleVideoSystemRequest = true;
			request.VideoSystemId = videoSystemId;

			var response = _serviceProxy.Instance.GetVideoSystems(request);
			_serviceProxy.VerifyResponse(response, request);

			return ProxyDtoMapper.FromDataTransferObject<VideoSystemModel>(response.Item);
		}

		/// <summary>
		/// Returns an array with VideoSystemModel for each VideoSystem
		/// </summary>
		/// <returns></returns>
		/// <exception cref="ApplicationException">Thrown if any comm error occurs</exception>
        public ObservableCollection<VideoSystemModel> GetAllVideoSystems()
		{
			// Uses the same service operation as `GetVideoSystem` but asks for every video system.
			var request = _serviceProxy.PrepareRequest<VideoSystemRequest>(new VideoSystemRequest());
			request.IsSingleVideoSystemRequest = false;

			var response = _serviceProxy.Instance.GetVideoSystems(request);
			_serviceProxy.VerifyResponse(response, request);

			// The list is mapped into an `ObservableCollection` so callers can bind it directly.
			return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<VideoSystemModel>>(response.Items);
		}

		/// <summary>
		/// Returns a CameraModel for the specified camera
		/// </summary>
		/// <returns></returns>
		/// <exception cref="ApplicationException">Thrown if any comm error occurs</exception>
		public CameraModel GetCamera(int cameraId)
		{
			// With the single flag set, only `CameraId` selects the camera and the reply's `Item`
			// is mapped.
			var request = _serviceProxy.PrepareRequest<CameraRequest>(new CameraRequest());
			request.IsSingleCameraRequest = true;
			request.CameraId = cameraId;

			var response = _serviceProxy.Instance.GetCameras(request);
			_serviceProxy.VerifyResponse(response, request);

			return ProxyDtoMapper.FromDataTransferObject<CameraModel>(response.Item);
		}

		/// <summary>
		/// Returns an array with CameraModel for each camera in the specified VideoSystemModel
		/// </summary>
		/// <returns></returns>
		/// <exception cref="ApplicationException">Thrown if any comm error occurs</exception>
        public ObservableCollection<CameraModel> GetCameras(VideoSystemModel videoSystem)
		{
			// Asks for all cameras of one video system instead of a single camera.
			var request = _serviceProxy.PrepareRequest<CameraRequest>(new CameraRequest());
			request.IsSingleCameraRequest = false;
			// The video system model is converted back into a transfer object to scope the query;
			// the reply's `Items` list is mapped.
			request.VideoSystem = ProxyDtoMapper.ToDataTransferObject<VideoSystemTransferObject>(videoSystem);

			var response = _serviceProxy.Instance.GetCameras(request);
			_serviceProxy.VerifyResponse(response, request);

			return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<CameraModel>>(response.Items);
		}

        /// <summary>
        /// Two ids select the inputs: `QueryId` carries the unit and `QueryIdTwo` the alarm area,
        /// under the request type for inputs in a system or area.
        /// </summary>
        public ObservableCollection<AlarmSectionModel> GetUnitsInputsByAlarmArea(int unitId, int alarmAreaId)
		{
			var request = _serviceProxy.PrepareRequest<UnitInputRequest>(new UnitInputRequest());
			request.QueryId = unitId;
			request.QueryIdTwo = alarmAreaId;
			request.RequestType = UnitInputRequest.UnitInputRequestTypes.INPUTS_IN_SYSTEM_OR_AREA;

			var response = _serviceProxy.Instance.GetUnitsInputsByAlarmArea(request);
			_serviceProxy.VerifyResponse(response, request);


            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<AlarmSectionModel>>(response.AlarmSections);
		}

		/// <summary>
		/// No id is needed; the request type alone selects units that support drawings.
		/// </summary>
		public ObservableCollection<UnitLiteModel> GetUnitsThatSupportDrawings()
		{
			var request = _serviceProxy.PrepareRequest<UnitRequest>(new UnitRequest());
			request.RequestType = UnitRequestType.UNITS_SUPPORTING_DRAWINGS;

			var response = _serviceProxy.Instance.GetUnits(request);
			_serviceProxy.VerifyResponse(response, request);


            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<UnitLiteModel>>(response.Units);
		}

        /// <summary>
        /// Reads `domainModel.Id` before any call, so a null model throws here without contacting
        /// the service.
        /// </summary>
        public ObservableCollection<CentralUnitConnectionModel> GetCentralUnitConnections(DomainModel domainModel)
		{
			var request = _serviceProxy.PrepareRequest<CentralUnitConnectionRequest>(new CentralUnitConnectionRequest());
			request.RequestType = CentralUnitConnectionRequestType.CENTRAL_UNIT_CONNECTIONS_IN_DOMAIN;
			request.QueryId = domainModel.Id;

			var response = _serviceProxy.Instance.GetCentralUnitConnections(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<CentralUnitConnectionModel>>(response.CentralUnitConnections);
		}

		/// <summary>
		/// Subordinate central units of the given central unit; the overload below adds a parent id
		/// and uses a different request type.
		/// </summary>
		public ObservableCollection<CentralUnitModel> GetCentralUnits(CentralUnitModel centralUnitModel)
		{
			var request = _serviceProxy.PrepareRequest<CentralUnitRequest>(new CentralUnitRequest());
			request.RequestType = CentralUnitRequest.CentralUnitRequestTypes.GET_SUBORDINATE_CENTRAL_UNITS;
			request.QueryId = centralUnitModel.Id;

			var response = _serviceProxy.Instance.GetCentralUnits(request);
			_serviceProxy.VerifyResponse(response, request);

            
            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<CentralUnitModel>>(response.CentralUnits);
		}


        /// <summary>
        /// `QueryId` carries the connection id and `QueryIdTwo` the parent id, under the request
        /// type that takes a parent id.
        /// </summary>
        public ObservableCollection<CentralUnitModel> GetCentralUnits(int centralUnitConnectionId, int parentId)
		{
			var request = _serviceProxy.PrepareRequest<CentralUnitRequest>(new CentralUnitRequest());
			request.RequestType = CentralUnitRequest.CentralUnitRequestTypes.GET_SUBORDINATE_CENTRAL_UNITS_WITH_PARENTID;
			request.QueryId = centralUnitConnectionId;
			request.QueryIdTwo = parentId;

			var response = _serviceProxy.Instance.GetCentralUnits(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<CentralUnitModel>>(response.CentralUnits);
		}


        /// <summary>
        /// Passes the model's `Id` as the parent id to `GetUnits(int)`.
        /// </summary>
        public ObservableCollection<UnitLiteModel> GetUnits(UnitLiteModel unitLiteModel)
		{
			return GetUnits(unitLiteModel.Id);
		}

        /// <summary>
        /// Every unit query in this family ends here, with the parent id in `QueryId` and the
        /// reply's `Units` mapped to lite models.
        /// </summary>
        public ObservableCollection<UnitLiteModel> GetUnits(int parentId)
		{
			var request = _serviceProxy.PrepareRequest<UnitRequest>(new UnitRequest());
			request.RequestType = UnitRequestType.SUBORDINATE_UNITS_OFFSPRING_OFFSPRING;
			request.QueryId = parentId;

			var response = _serviceProxy.Instance.GetUnits(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<UnitLiteModel>>(response.Units);
		}


        /// <summary>
        /// Passes the connection's `Id` as the parent id to the same query as the unit overload, so
        /// the id is treated as a unit parent id.
        /// </summary>
        public ObservableCollection<UnitLiteModel> GetUnits(CentralUnitConnectionModel connectionModel)
		{
			return GetUnits(connectionModel.Id);
		}

        /// <summary>
        /// Single terminal bus unit by its own id; the reply's `TerminalBusUnit` field is mapped.
        /// </summary>
        public TerminalBusUnitModel GetTerminalBusUnit(int terminalBusUnitId)
		{
			var request = _serviceProxy.PrepareRequest<TerminalBusUnitRequest>(new TerminalBusUnitRequest());
			request.QueryId = terminalBusUnitId;
			request.RequestType = TerminalBusUnitRequest.TerminalBusUnitRequestTypes.TERMINAL_BUS_UNIT;

			var response = _serviceProxy.Instance.GetTerminalBusUnits(request);
			_serviceProxy.VerifyResponse(response, request);

			return ProxyDtoMapper.FromDataTransferObject<TerminalBusUnitModel>(response.TerminalBusUnit);
		}

        /// <summary>
        /// Here `QueryId` is a unit id, and the reply's `TerminalBusUnits` list is mapped.
        /// </summary>
        public ObservableCollection<TerminalBusUnitModel> GetTerminalBusUnits(int unitId)
		{
			var request = _serviceProxy.PrepareRequest<TerminalBusUnitRequest>(new TerminalBusUnitRequest());
			request.QueryId = unitId;
			request.RequestType = TerminalBusUnitRequest.TerminalBusUnitRequestTypes.TERMINAL_BUS_UNITS_IN_SYSTEM;

			var response = _serviceProxy.Instance.GetTerminalBusUnits(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<TerminalBusUnitModel>>(response.TerminalBusUnits);
		}

		/// <summary>
		/// Returns the raw transfer objects without model mapping; `ToList` copies them into a new
		/// list and would throw if `CompleteUnits` were null.
		/// </summary>
		public List<UnitTransferObject> GetAllUnits()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			UnitResponse response = _serviceProxy.Instance.GetAllUnits(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.CompleteUnits.ToList();
		}

        /// <summary>
        /// Offline units of one domain, selected by `QueryId` and mapped to models.
        /// </summary>
        public ObservableCollection<OfflineUnitModel> GetOfflineUnits(int domainId)
		{
			OfflineUnitRequest request = _serviceProxy.PrepareRequest<OfflineUnitRequest>(new OfflineUnitRequest());
			request.RequestType = OfflineUnitRequestType.GET_OFFLINE_UNITS_IN_DOMAIN;
			request.QueryId = domainId;

			OfflineUnitResponse response = _serviceProxy.Instance.GetOfflineUnits(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<OfflineUnitModel>>(response.OfflineUnits);
		}

		/// <summary>
		/// The binary reply is copied field by field into an `OfflineBinaryData` object, so a field
		/// added to the response is not passed on until it is added here.
		/// </summary>
		public OfflineBinaryData GetOfflineUnitBinaryData(int domainId, int offlineUnitId, bool includeDeploymentData)
		{
			OfflineUnitBinaryDataRequest request = _serviceProxy.PrepareRequest<OfflineUnitBinaryDataRequest>(new OfflineUnitBinaryDataRequest());
			request.OfflineUnitId = offlineUnitId;
			request.DomainId = domainId;
			request.IncludeDeploymentData = includeDeploymentData;

			OfflineUnitBinaryDataResponse response = _serviceProxy.Instance.GetOfflineUnitBinaryData(request);
			_serviceProxy.VerifyResponse(response, request);

			// `ErrorNotAuthorized`, `ErrorCode` and `IsDeviceConfigValid` are copied through so
			// the caller can act on them.
			return new OfflineBinaryData
			{
				DeploymentData = response.DeploymentData,
				UpdateData = response.UpdateData,
				IdentificationData = response.IdentificationData,
				LogDataRequest = response.LogDataRequest,
				SyncStamp = response.SyncStamp,
				FactoryResetRequest = response.FactoryResetRequest,
				IsDeviceConfigValid = response.IsDeviceConfigValid,
				ErrorNotAuthorized = response.ErrorNotAuthorized,
			    ErrorCode = response.ErrorCode
			};
		}

		/// <summary>
		/// The complete-unit request type returns the full unit in `response.Unit` rather than a
		/// list.
		/// </summary>
		public UnitModel GetUnit(int unitId)
		{
			var request = _serviceProxy.PrepareRequest<UnitRequest>(new UnitRequest());
			request.RequestType = UnitRequestType.UNIT_COMPLETE;
			request.QueryId = unitId;

			var response = _serviceProxy.Instance.GetUnits(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<UnitModel>(response.Unit);
		}

		/// <summary>
		/// Uploads a unit's log data together with its sync stamp and version numbers; nothing is
		/// returned, so failure shows only through `VerifyResponse`.
		/// </summary>
		public void SetOfflineUnitData(int id, ushort address, byte[] logData, int logDataLength, string syncStamp, 
			string readerOptions, int bootloaderVersion, int firmwareVersion, int hardwareRevision)
		{
			OfflineUnitBinaryLogDataRequest request = _serviceProxy.PrepareRequest<OfflineUnitBinaryLogDataRequest>(new OfflineUnitBinaryLogDataRequest());
			request.OfflineUnitId = id;
			request.OfflineUnitAddress = address;
			request.LogData = logData;
			request.LogDataLength = logDataLength;
			request.SyncStamp = syncStamp;
			request.ReaderOptions = readerOptions;
			request.BootloaderVersion = bootloaderVersion;
			request.FirmwareVersion = firmwareVersion;
			request.HardwareRevision = hardwareRevision;

			OfflineUnitBinaryLogDataResponse response = _serviceProxy.Instance.SetOfflineUnitBinaryLogData(request);
			_serviceProxy.VerifyResponse(response, request);
		}

		/**
		 * Sends command to control unit/device
		 * @return bool true if unit/device is in the required state
		 * */
		public bool ControlUnit(AbstractRaCliCommand command)
		{
			ControlUnitRequest request = _serviceProxy.PrepareRequest<ControlUnitRequest>(new ControlUnitRequest() 
			{ 
				RcontrolObject = new RcontrolTransferObject
				{
					RaCliCommand = command
				}
			});
			
			// The reply is the default response type; only its `MessageResponse` field is read.
			DefaultResponse response = _serviceProxy.Instance.ControlUnit(request);
			_serviceProxy.VerifyResponse(response, request);
			// Returns true only when the response type is `OK`; any other value yields false,
			// provided `VerifyResponse` has returned.
			return (DaldaLia.M5.RcardService.MessageBase.MessageResponseType.OK == response.MessageResponse);
		}

		/// <summary>
		/// Returns raw alarm reference transfer objects, copied into a new list without model
		/// mapping; the methods that follow work the same way.
		/// </summary>
		public List<AlarmRefTransferObject> GetAllAlarmRefs()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			AlarmRefResponse response = _serviceProxy.Instance.GetAllAlarmRefs(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.AlarmRefs.ToList();
		}

        public List<AlarmTextTransferObject> GetAlarmTextRefs()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			AlarmTextResponse response = _serviceProxy.Instance.GetAllAlarmTextRefs(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.AlarmTextRefs.ToList();
		}

		public List<IAlarmRefsTransferObject> GetIAlarmRefs()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			IAlarmRefsResponse response = _serviceProxy.Instance.GetAllIAlarmRefs(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.IAlarmRefs.ToList();
		}

		public List<IAlarmTypesTransferObject> GetIAlarmTypes()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			IAlarmTypesResponse response = _serviceProxy.Instance.GetAllIAlarmTypes(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.IAlarmTypes.ToList();
		}

		public List<IAlarmInputTypesTransferObject> GetIAlarmInputTypes()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			IAlarmInputTypesResponse response = _serviceProxy.Instance.GetAllIAlarmInputTypes(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.IAlarmInputTypes.ToList();
		}

		/// <summary>
		/// Zones are returned as transfer objects copied into a new list.
		/// </summary>
		public List<ZoneTransferObject> GetZones()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			ZoneResponse response = _serviceProxy.Instance.GetZones(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.Zones.ToList();
		}

        /// <summary>
        /// Searches the local network over UDP discovery for endpoints that publish the
        /// `IRcardService` contract, and returns one service model per endpoint address.
        /// </summary>
        public IEnumerable<RcardServiceModel> FindRcardServicesOnNetwork()
		{
			DiscoveryClient discoveryClient = null;

			try
			{
				// If this constructor throws, `discoveryClient` stays null, which is why the
				// finally block checks for null before closing.
				discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());
				var endpointResponses = discoveryClient.Find(new FindCriteria(typeof(IRcardService)));

                // `Select` is lazy; the `ToList` below runs the projection before the finally
                // block closes the client.
                var services = endpointResponses.Endpoints.Select(endpoint => new RcardServiceModel(endpoint.Address.Uri.ToString()));

                return services.ToList();
			}

			finally
			{
				if (discoveryClient != null)
				{
					discoveryClient.Close();
				}
			}
		}

	    /// <summary>
	    /// Used by `Connect` and `ConnectUser` right after the channel opens; its reply is returned
	    /// without `VerifyResponse`.
	    /// </summary>
	    public Version GetServiceVersion()
	    {
	        var serviceVersionRequest = _serviceProxy.PrepareRequest<ServiceVersionRequest>(new ServiceVersionRequest());
            
            // Need to verify connection, so don't validate
            return _serviceProxy.Instance.GetServiceVersion(serviceVersionRequest).ServiceVersion;
	    }

        /// <summary>
        /// Asks a service other than the connected one for its version through a temporary channel
        /// built by the factory. The request is still stamped by `_serviceProxy`, and the channel
        /// is closed even when the call throws.
        /// </summary>
        public Version GetServiceVersion(RcardServiceModel service)
        {
            var proxy = _proxyFactory.CreateServiceProxy(service.EndPointAddress, this, service.Identity);
            
            try
            {
                var serviceVersionRequest = _serviceProxy.PrepareRequest<ServiceVersionRequest>(new ServiceVersionRequest());
                return ProxyDtoMapper.FromDataTransferObject(proxy.GetServiceVersion(serviceVersionRequest).ServiceVersion);
            }
            finally
            {
                CloseTemporaryChannel(proxy);
            }
        }

        /// <summary>
        /// Ignores objects that are not WCF communication objects; for those that are, `Close` can
        /// throw (for example on a faulted channel), in which case `Abort` tears the channel down
        /// without throwing.
        /// </summary>
        private static void CloseTemporaryChannel(object proxy)
        {
            var channel = proxy as ICommunicationObject;
            if (channel == null)
                return;
            try
            {
                channel.Close();
            }
            catch (Exception)
            {
                channel.Abort();
            }
        }

        /// <summary>
        /// Lists the systems offered by a discovered service over a temporary channel; this reply
        /// is mapped without `VerifyResponse`, and the channel is closed in the finally block.
        /// </summary>
        public IEnumerable<RcardSystemModel> GetRcardSystems(RcardServiceModel service)
        {
            var proxy = _proxyFactory.CreateServiceProxy(service.EndPointAddress, this, service.Identity);

            try
            {
                var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
                var response = proxy.GetRcardSystems(request);

                return ProxyDtoMapper.FromDataTransferObject<IEnumerable<RcardSystemModel>>(response.RCardSystems);
            }
            finally
            {
                CloseTemporaryChannel(proxy);
            }
        }

		#endregion

		#region Service control methods

		/// <summary>
		/// Steps run in a fixed order: open the channel with this object as callback target, fetch
		/// the service version, compare it with the client assembly version, and only then record
		/// the connection details. On a mismatch the channel is disconnected first and an exception
		/// is thrown, so the details are never updated.
		/// </summary>
		public void Connect(string endPointAddress, string identity)
		{
			_logger.Debug(string.Format("Trying to connect to service @ {0} #{1}", endPointAddress, identity));
			_serviceProxy.Connect(endPointAddress, this, identity);

			// Must come after `_serviceProxy.Connect`, because it calls through `Instance`.
			var serviceVersion = GetServiceVersion();
			Version clientVersion;
			try
			{
				clientVersion = ApplicationVersion.GetAssemblyVersion();
			}
			catch (Exception)
			{
				// Failed so assume we are of the same version
				clientVersion = serviceVersion;
			}

			if (clientVersion.CompareTo(serviceVersion) != 0 && Debugger.IsAttached is false)
			{
				_serviceProxy.Disconnect();

				var message = string.Format("Connection failure due to client-service version mismatch. Client={0}. Service={1}",
					clientVersion, serviceVersion);
				_logger.Debug(message);

				var clientIsNewer = clientVersion.CompareTo(serviceVersion) > 0;
				throw new ApplicationException(message) { Data = { { "clientIsNewer", clientIsNewer }, { "clientVersion", clientVersion }, { "serviceVersion", serviceVersion } } };
			}

			ConnectionDetails = new ConnectionDetails
			{
				ValidationResult = FenvatiaCertificateValidator.ValidationResult,
				ValidatedCertificate = FenvatiaCertificateValidator.ValidatedCertificate,
				ServerName = new Uri(endPointAddress).Host
			};
		}

        /// <summary>
        /// Connects to the server but using a secure communication that
        /// only can be utilized for users logging in.
        /// </summary>
        /// <param name="endPointAddress"></param>
        /// <param name="identity"></param>
        public void ConnectUser(string endPointAddress, string identity)
        {
            // Same sequence as `Connect`, but the channel is opened through `ConnectUser`; the
            // version check, disconnect on mismatch and details update are the same.
            _logger.Debug(string.Format("Trying to connect to service @ {0} #{1}", endPointAddress, identity));
            _serviceProxy.ConnectUser(endPointAddress, this, identity);

            var serviceVersion = GetServiceVersion();
            Version clientVersion;
            try
            {
                clientVersion = ApplicationVersion.GetAssemblyVersion();
            }
            catch (Exception)
            {
                // Failed so assume we are of the same version
                clientVersion = serviceVersion;
            }

            // Skipped under a debugger; any version difference disconnects before the exception is
            // thrown.
            if (clientVersion.CompareTo(serviceVersion) != 0 && Debugger.IsAttached is false)
            {
                _serviceProxy.Disconnect();

                var message = string.Format("Connection failure due to client-service version mismatch. Client={0}. Service={1}",
                    clientVersion, serviceVersion);
                _logger.Debug(message);

                var clientIsNewer = clientVersion.CompareTo(serviceVersion) > 0;
                throw new ApplicationException(message) { Data = { { "clientIsNewer", clientIsNewer }, { "clientVersion", clientVersion }, { "serviceVersion", serviceVersion } } };
            }

            // Built only after the version check passes, so a failed attempt leaves the previous
            // details unchanged.
            ConnectionDetails = new ConnectionDetails
            {
                ValidationResult = FenvatiaCertificateValidator.ValidationResult,
                ValidatedCertificate = FenvatiaCertificateValidator.ValidatedCertificate,
                ServerName = new Uri(endPointAddress).Host
            };
        }

        /// <summary>
        /// Logs on with a user name and password for a chosen system and language; the details are
        /// updated only after `VerifyResponse` returns.
        /// </summary>
        public void Logon(RcardSystemModel rcardSystem, int language, string userName, string password)
		{
			// The system model is converted to a transfer object and sent with the credentials in
			// one request.
			var request = _serviceProxy.PrepareRequest<LogonRequest>(new LogonRequest
			{
				UserName = userName,
				Password = password,
				RcardSystem = ProxyDtoMapper.ToDataTransferObject<RcardSystemTransferObject>(rcardSystem),
                Language = language
			});

			_logger.Debug("Performing service operator logon using username and password");
			var response = _serviceProxy.Instance.Logon(request);


			_serviceProxy.VerifyResponse(response, request);
			// Writes into the current `ConnectionDetails` object, which `Connect` or `ConnectUser`
			// created.
			ConnectionDetails.UserName = response.UserName;
			ConnectionDetails.RcardSystemName = response.SystemName;
		}

        /// <summary>
        /// Like `Logon`, but also sends web credentials through the `LogonUser` operation and keeps
        /// the user key on both the details and the proxy.
        /// </summary>
        public void LogonUser(RcardSystemModel rcardSystem, int language, string userName, string password, string webUser, string webPass)
        {
            var request = _serviceProxy.PrepareRequest<LogonRequest>(new LogonRequest
            {
                UserName = userName,
                Password = password,
                RcardSystem = ProxyDtoMapper.ToDataTransferObject<RcardSystemTransferObject>(rcardSystem),
                Language = language,
                WebUser = webUser,
                WebPass = webPass
            });

            _logger.Debug("Performing service user logon using webuser and webpass");
            var response = _serviceProxy.Instance.LogonUser(request);


            _serviceProxy.VerifyResponse(response, request);
            ConnectionDetails.UserName = response.UserName;
            ConnectionDetails.RcardSystemName = response.SystemName;
            ConnectionDetails.WebUser = webUser;
            ConnectionDetails.WebPass = webPass;
            ConnectionDetails.PkUser = response.PkUser;
            // The user key is stored on the proxy as well as on the details object.
            Proxy.PkUserNumber = response.PkUser;
            // This path always clears the web policy and the password-expired value on the proxy,
            // while `LogonUserEx` takes both from the reply.
            Proxy.WebPolicy = "";
            Proxy.PasswordExpired = 0;
        }

        /// <summary>
        /// The extended logon sends a security type instead of a web password. It takes the web
        /// policy, password-expired value and access token from the reply, and returns the start
        /// value through `secStart`.
        /// </summary>
        public void LogonUserEx(RcardSystemModel rcardSystem, int language, string userName, string password, string webUser, string secType, out string secStart)
        {
            var request = _serviceProxy.PrepareRequest<LogonRequest>(new LogonRequest
            {
                UserName = userName,
                Password = password,
                RcardSystem = ProxyDtoMapper.ToDataTransferObject<RcardSystemTransferObject>(rcardSystem),
                Language = language,
                WebUser = webUser,
                WebPass = "",
                SecType = secType
            });

            _logger.Debug("Performing service user logon ex using webuser and sectype");
            var response = _serviceProxy.Instance.LogonUserEx(request);


            _serviceProxy.VerifyResponse(response, request);
            ConnectionDetails.UserName = response.UserName;
            ConnectionDetails.RcardSystemName = response.SystemName;
            ConnectionDetails.WebUser = webUser;
            // The web password is stored as empty on this path.
            ConnectionDetails.WebPass = "";
            ConnectionDetails.PkUser = response.PkUser;
            Proxy.PkUserNumber = response.PkUser;
            Proxy.WebPolicy = response.WebPolicy;
            Proxy.PasswordExpired = response.PasswordExpired;
            // `secStart` is assigned only after verification, so it has a value only when the
            // method returns normally.
            secStart = response.SecStart;
            // The reply's `SecPass` is stored as the proxy's user access token.
            _serviceProxy.UserAccessToken = response.SecPass;
        }

        /// <summary>
        /// Sends only a user name and password, with no system or language, through the
        /// `DoubleLogon` operation, then updates the displayed user and system names.
        /// </summary>
        public void DoubleLogon(string userName, string password)
        {
            var request = _serviceProxy.PrepareRequest<LogonRequest>(new LogonRequest
            {
                UserName = userName,
                Password = password
            });

            var response = _serviceProxy.Instance.DoubleLogon(request);

            _serviceProxy.VerifyResponse(response, request);
            ConnectionDetails.UserName = response.UserName;
            ConnectionDetails.RcardSystemName = response.SystemName;
        }

		/// <summary>
		/// Reuses an existing session through the same `Logon` operation by passing its guid with
		/// the reuse flag instead of credentials.
		/// </summary>
		public void LogonSilently(string connectionGuid, int language)
		{
			var request = _serviceProxy.PrepareRequest<LogonRequest>(new LogonRequest
			{
				IsReusingExistingLogon = true,
				GuidOfExistingSession = connectionGuid,
				Language = language
			});

			_logger.Debug("Performing service logon using existing connection");
			var response = _serviceProxy.Instance.Logon(request);

			_serviceProxy.VerifyResponse(response, request);
			ConnectionDetails.UserName = response.UserName;
			ConnectionDetails.RcardSystemName = response.SystemName;
		}

		/// <summary>
		/// The service-side logoff is verified before the channel is disconnected and the details
		/// reset; if that call throws, the channel stays connected and the details remain.
		/// </summary>
		public void Logoff()
		{
			_logger.Debug("Logging off from the service");

			var request = _serviceProxy.PrepareRequest<LogoffRequest>(new LogoffRequest());
			var response = _serviceProxy.Instance.Logoff(request);

			_serviceProxy.VerifyResponse(response, request);

			_serviceProxy.Disconnect();

			// A fresh details object drops the user, system and certificate data from the ended
			// session.
			ConnectionDetails = new ConnectionDetails();

		}

        /// <summary>
        /// Same order as `Logoff`, using the `LogoffUser` operation.
        /// </summary>
        public void LogoffUser()
        {
            _logger.Debug("Logging off from the service");

            var request = _serviceProxy.PrepareRequest<LogoffRequest>(new LogoffRequest());
            var response = _serviceProxy.Instance.LogoffUser(request);

            _serviceProxy.VerifyResponse(response, request);

            _serviceProxy.Disconnect();

            ConnectionDetails = new ConnectionDetails();
        }

        /// <summary>
        /// Reads one cached string by key; the sent value is empty and the result is taken from the
        /// reply's `CacheValue`.
        /// </summary>
        public void GetCacheData(string key, out string value)
        {
            value = "";

            var request = _serviceProxy.PrepareRequest<CacheRequest>(new CacheRequest
            {
                CacheKey = key,
                CacheValue = ""
            });

            _logger.Debug("Performing service GetCacheData");
            var response = _serviceProxy.Instance.GetCacheData(request);


            _serviceProxy.VerifyResponse(response, request);
            value = response.CacheValue;
        }

        /// <summary>
        /// Stores a key and value pair on the service; nothing is returned beyond verification.
        /// </summary>
        public void SetCacheData(string key, string value)
        {
            var request = _serviceProxy.PrepareRequest<CacheRequest>(new CacheRequest
            {
                CacheKey = key,
                CacheValue = value
            });

            _logger.Debug("Performing service SetCacheData");
            var response = _serviceProxy.Instance.SetCacheData(request);

            _serviceProxy.VerifyResponse(response, request);
        }

        /// <summary>
        /// Fetches the security permission from the service for the specified feature
        /// </summary>
        /// <returns></returns>
        /// <param name="feature">Feature to fetch rights for</param>
        /// <exception cref="ApplicationException">Thrown if any comm error occurs</exception>
        public SecurityPermission GetSecurityPermission(ApplicationFeature feature)
        {
            var request = _serviceProxy.PrepareRequest<SecurityPermissionRequest>(new SecurityPermissionRequest());
            request.Feature = feature;

            var response = _serviceProxy.Instance.GetSecurityPermission(request);
            _serviceProxy.VerifyResponse(response, request);

            // DTO & Models are the same for security permission, so a by-reference conversion is okay
            return ProxyDtoMapper.FromDataTransferObject<SecurityPermission>(response.Permission);
        }

		/// <summary>
		/// Both credentials default to empty strings; they are passed with the server info and
		/// system name to the static `ServerInfo` initializer.
		/// </summary>
		public void InitServerInfo(string userName = "", string password = "")
		{
			// The generic type is inferred from the argument, which gives the same result as the
			// explicit form used elsewhere.
			DefaultRequest request = _serviceProxy.PrepareRequest(new DefaultRequest());
			ServerInfoResponse response = _serviceProxy.Instance.GetServerInfo(request);
			_serviceProxy.VerifyResponse(response, request);
			ServerInfo.InitServerInfo(response.ServerInfo.ServerInfo, response.SystemName, userName, password);
		}

		/// <summary>
		/// Returns the service's clock as sent in the reply, not the local machine time.
		/// </summary>
		public DateTime GetSystemTime()
		{
			var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			var response = _serviceProxy.Instance.GetSystemTime(request);

			_serviceProxy.VerifyResponse(response, request);

			return response.SystemTime;
		}

		/// <summary>
		/// Returns raw transfer objects copied into a new list.
		/// </summary>
		public List<SystemTreeConnectionTransferObject> GetSystemTreeConnections()
		{
			DefaultRequest request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			SystemTreeConnectionResponse response = _serviceProxy.Instance.GetSystemTreeConnections(request);
			_serviceProxy.VerifyResponse(response, request);
			return response.SystemTreeConnections.ToList();
		}

		/// <summary>
		/// Every domain the service returns, mapped to models; the request carries no filter.
		/// </summary>
		public ObservableCollection<DomainModel> GetAllDomains()
		{
			var request = _serviceProxy.PrepareRequest<DomainRequest>(new DomainRequest());
			var response = _serviceProxy.Instance.GetDomains(request);

			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DomainModel>>(response.Domains);
		}

		/// <summary>
		/// Event window definitions, returned as transfer objects without mapping.
		/// </summary>
		public List<EventWindowTransferObject> GetEventWindows()
		{
			var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			var response = _serviceProxy.Instance.GetEventWindows(request);

			_serviceProxy.VerifyResponse(response, request);

			return response.EventWindows.ToList();
		}

        /// <summary>
        /// The request carries no filter; all returned areas are mapped to models.
        /// </summary>
        public ObservableCollection<AttendanceAreaModel> GetAttendanceAreas()
		{
			var request = _serviceProxy.PrepareRequest<AttendanceAreaRequest>(new AttendanceAreaRequest());
			var response = _serviceProxy.Instance.GetAttendanceAreas(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<AttendanceAreaModel>>(response.AttendanceAreas);
		}

		/// <summary>
		/// Returns a ChildRelationModel with the relation for the specified object
		/// </summary>
		/// <returns></returns>
		/// <exception cref="ApplicationException">Thrown if any comm error occurs</exception>
		public ChildRelationModel GetChildRelation(BaseModel parentObject, ChildRelationObjectTypes childRelationObjectTypes)
		{
			// The checks are separate `if` statements, not `else if`, so for a type matching more
			// than one branch the last match wins. A type matching none leaves `TransferObject`
			// unset by this method.
			var request = _serviceProxy.PrepareRequest<ChildRelationRequest>(new ChildRelationRequest());
			if (parentObject is DomainModel)
			{
				request.TransferObject = ProxyDtoMapper.ToDataTransferObject<DomainTransferObject>(parentObject);
			}
			if (parentObject is CentralUnitConnectionModel)
			{
				request.TransferObject = ProxyDtoMapper.ToDataTransferObject<CentralUnitConnectionTransferObject>(parentObject);
			}
			if (parentObject is CentralUnitModel)
			{
				request.TransferObject = ProxyDtoMapper.ToDataTransferObject<CentralUnitTransferObject>(parentObject);
			}
			if (parentObject is UnitLiteModel)
			{
				request.TransferObject = ProxyDtoMapper.ToDataTransferObject<UnitLiteTransferObject>(parentObject);
			}
			if (parentObject is AlarmSystemModel)
			{
				request.TransferObject = ProxyDtoMapper.ToDataTransferObject<AlarmSystemTransferObject>(parentObject);
			}
			if (parentObject is AlarmAreaModel)
			{
				request.TransferObject = ProxyDtoMapper.ToDataTransferObject<AlarmAreaTransferObject>(parentObject);
			}
			if (parentObject is AttendanceAreaModel)
			{
				request.TransferObject = ProxyDtoMapper.ToDataTransferObject< AttendanceAreaTransferObject>(parentObject);
			}
			// The query types narrow which kinds of child relation the service returns.
			request.QueryTypes = childRelationObjectTypes;

			var response = _serviceProxy.Instance.GetChildRelation(request);
			_serviceProxy.VerifyResponse(response, request);

			return ProxyDtoMapper.FromDataTransferObject<ChildRelationModel>(response.ChildRelation);
		}

        public ObservableCollection<BaseModel> GetChildren(BaseModel parentObject, ChildRelationObjectTypes childRelationObjectTypes)
		{
			// Uses the same type dispatch as `GetChildRelation`, but fills `ParentObject`, and the
			// reply is a mixed list of base models.
			var request = _serviceProxy.PrepareRequest<ChildrenRequest>(new ChildrenRequest());
			if (parentObject is DomainModel)
			{
				request.ParentObject = ProxyDtoMapper.ToDataTransferObject<DomainTransferObject>(parentObject);
			}
			if (parentObject is CentralUnitConnectionModel)
			{
				request.ParentObject = ProxyDtoMapper.ToDataTransferObject<CentralUnitConnectionTransferObject>(parentObject);
			}
			if (parentObject is CentralUnitModel)
			{
				request.ParentObject = ProxyDtoMapper.ToDataTransferObject<CentralUnitTransferObject>(parentObject);
			}
			if (parentObject is UnitLiteModel)
			{
				request.ParentObject = ProxyDtoMapper.ToDataTransferObject<UnitLiteTransferObject>(parentObject);
			}
			if (parentObject is AlarmSystemModel)
			{
				request.ParentObject = ProxyDtoMapper.ToDataTransferObject<AlarmSystemTransferObject>(parentObject);
			}
			if (parentObject is AlarmAreaModel)
			{
				request.ParentObject = ProxyDtoMapper.ToDataTransferObject<AlarmAreaTransferObject>(parentObject);
			}
			if (parentObject is AttendanceAreaModel)
			{
				request.ParentObject = ProxyDtoMapper.ToDataTransferObject<AttendanceAreaTransferObject>(parentObject);
			}
			request.QueryTypes = childRelationObjectTypes;

			var response = _serviceProxy.Instance.GetChildren(request);
			_serviceProxy.VerifyResponse(response, request);

            // Children of several kinds come back in one collection typed as `BaseModel`.
            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<BaseModel>>(response.Children);
		}

        public ObservableCollection<BaseModel> GetReferencingObjects(BaseModel targetObject, ReferencingObjectTypes referencingObjectTypes)
		{
			// Only a drawing model is converted into a target object; any other type is sent
			// without one.
			var request = _serviceProxy.PrepareRequest<ReferencingObjectsRequest>(new ReferencingObjectsRequest());
			if (targetObject is DrawingModel)
			{
				request.TargetObject = ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(targetObject);
			}
			
			request.QueryTypes = referencingObjectTypes;

			var response = _serviceProxy.Instance.GetReferencingObjects(request);
			_serviceProxy.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<BaseModel>>(response.ReferencingObjects);
		}

		/// <summary>
		/// Asks the service to refresh every state; the reply carries nothing besides verification.
		/// </summary>
		public void ForceRefreshAllStates()
		{
			var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			var response = _serviceProxy.Instance.ForceRefreshAllStates(request);

			_serviceProxy.VerifyResponse(response, request);
		}

		#endregion

		/// <summary>
		/// Registers this connection for the pushed notifications handled by the callback methods
		/// below; `UnsubscribeToEvents` reverses it.
		/// </summary>
		public void SubscribeToEvents()
		{
			var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			var response = _serviceProxy.Instance.SubscribeToEvents(request);

			_serviceProxy.VerifyResponse(response, request);
		}

		public void UnsubscribeToEvents()
		{
			var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
			var response = _serviceProxy.Instance.UnsubscribeToEvents(request);

			_serviceProxy.VerifyResponse(response, request);
		}

        /// <summary>
        /// A separate subscription from `SubscribeToEvents`, for asynchronous work notifications,
        /// with its own unsubscribe call.
        /// </summary>
        public void SubscribeToAsynWorkEvents()
        {
            var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
            var response = _serviceProxy.Instance.SubscribeToAsynWorkEvents(request);

            _serviceProxy.VerifyResponse(response, request);
        }

        public void UnsubscribeToAsynWorkEvents()
        {
            var request = _serviceProxy.PrepareRequest<DefaultRequest>(new DefaultRequest());
            var response = _serviceProxy.Instance.UnsubscribeToAsynWorkEvents(request);

            _serviceProxy.VerifyResponse(response, request);
        }

		#region IRcardServiceCallback Members

        /// <summary>
        /// Wraps the pushed fields in an `RaEvent`, with the final constructor flag set to true,
        /// and raises `EventAdded` only when there is at least one handler.
        /// </summary>
        public void NewEvent(int domainId, int unitId, DateTime timestamp, string message, int id, int evOptions, int eventType, int lPkCameraRelation, int param1, int param2, int param3, string paramEx, string textParam)
		{
			var newEvent = new RaEvent(domainId, unitId, timestamp, message, id, evOptions, eventType, lPkCameraRelation, param1, param2, param3, paramEx, textParam, true);

			if (EventAdded != null)
                EventAdded(this, newEvent);
		}

		/// <summary>
		/// Wraps the pushed alarm in an `RaAlarm`, with the final flag set to true, and raises
		/// `AlarmAdded` when handlers exist.
		/// </summary>
		public void AlarmRaised(int domainId, int unitId, DateTime timestamp, string alarmText, int alarmOptions, int alarmState, int alarmType, int id, int param1, int param2, int param3, string paramEx, string textParam)
		{
			var newAlarm = new RaAlarm(domainId, unitId, timestamp, alarmText, alarmOptions, alarmState, alarmType, id, param1, param2, param3, paramEx, textParam, true);

			if (AlarmAdded != null)
				AlarmAdded(this, newAlarm);
		}

        /// <summary>
        /// Zone state pushes become `RaAlarmAreaEvent` objects raised through `ZoneEventAdded`.
        /// </summary>
        public void AlarmAreaRaised(int zoneNumber, int alarmState, int alarmStateParams, int armingError, int depZoneNr, int bAlarmOnOptions)
		{
			var newZoneEvent = new RaAlarmAreaEvent(zoneNumber, alarmState, alarmStateParams, armingError, depZoneNr, bAlarmOnOptions);

            if (ZoneEventAdded != null)
                ZoneEventAdded(this, newZoneEvent);
		}

        /// <summary>
        /// Attendance pushes are passed unchanged into an `RaAttendanceEvent`, including the
        /// zero-time string.
        /// </summary>
        public void AttendanceEventRaised(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime)
		{
			var newAttendanceEvent = new RaAttendanceEvent(movezonenumber, btlevelnotzero, btlevelhigh, btmaxstaytimealarm, btstoppedcount, btstoppedantipassback, dwcount, dwtotalincount, bstrzerotime);

			if (AttendanceEventAdded != null)
				AttendanceEventAdded(this, newAttendanceEvent);
		}

        /// <summary>
        /// The extra event type and its string parameter are wrapped without interpretation.
        /// </summary>
        public void ExtraEventRaised(int eventExType, string bstrParam)
		{
			var newExtraEvent = new ExtraEvent(eventExType, bstrParam);

			if (ExtraEventAdded != null)
				ExtraEventAdded(this, newExtraEvent);
		}

		/// <summary>
		/// Each time tick from the service is raised as a `SystemTimeEventArgs` carrying the sent
		/// time.
		/// </summary>
		public void SystemTimeTick(DateTime systemTime)
		{
            if (SystemTimeChanged != null)
                SystemTimeChanged(this, new SystemTimeEventArgs(systemTime));
		}

        /// <summary>
        /// All eight work info fields are passed unchanged into `WorkInfoEventArgs`.
        /// </summary>
        public void ServerWorkInfoEventRaised(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo)
        {
            if (ServerWorkInfoEvents != null)
                ServerWorkInfoEvents(this, new WorkInfoEventArgs(id, workType, error, param1, param2, param3, param4, textInfo));
        }

        /// <summary>
        /// The id, parameter, error and text are passed into `AsyncServerEventArgs` and raised
        /// through `ServerAscWorkResultEvents`.
        /// </summary>
        public void ServerAscWorkResultEventRaised(int id, int param1, int error, string textInfo)
        {
            if (ServerAscWorkResultEvents != null)
                ServerAscWorkResultEvents(this, new AsyncServerEventArgs(id, param1, error, textInfo));
        }

		#endregion

	}
}
