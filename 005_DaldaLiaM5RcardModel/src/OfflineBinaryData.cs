/*
 * Plain container for one offline exchange: a sync stamp, several byte payloads, a config-valid
 * flag and error fields. It does not derive from BaseModel.
 */
namespace DaldaLia.M5.RcardModel
{
    public class OfflineBinaryData
    {
        public string SyncStamp { get; set; }
        public byte[] DeploymentData { get; set; }
        public byte[] UpdateData { get; set; }
        public byte[] IdentificationData { get; set; }
        public byte[] LogDataRequest { get; set; }
        public byte[] FactoryResetRequest { get; set; }
        public bool IsDeviceConfigValid { get; set; }
        public bool ErrorNotAuthorized { get; set; }
        public int ErrorCode { get; set; }
    }
}
