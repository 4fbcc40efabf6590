/*
 * Reasons a version counts as invalid, with Messaging_Unknown last at 2.
 */
namespace Eldelin.Msg.DistributedBroker
{
    public enum InvalidVersionReason
    {
        IncompatibleProtocol = 0,
        IncompatibleBranch = 1,
        Messaging_Unknown = 2,
    }
}
