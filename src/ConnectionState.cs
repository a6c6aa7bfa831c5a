/*
 * Named integer states for a connection, from Idle through waiting for start and end.
 */
namespace Ixsalix
{
    public enum ConnectionState
    {
        Idle = 0,
        AbortedIllegal = 1,
        WaitingForStart = 2,
        WaitingForEnd = 3,
    }
}
