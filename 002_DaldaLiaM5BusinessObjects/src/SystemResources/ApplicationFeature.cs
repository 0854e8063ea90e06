// Application feature whose security permission a client asks the server for.
namespace SystemResources
{
    public enum ApplicationFeature
    {
        None,
        Rcontrol,
        Drawings,
        AlarmControl,
        DoorControl,
        Attendance,
        Video
    }
}
