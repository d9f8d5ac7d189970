/*
 * A notification type that declares no members, so it carries no data.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications
{
    public class TestNotification
    {
    }
}
