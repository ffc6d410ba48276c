namespace BraveRix
{
    /// <summary>
    /// The shared base of the apps' packet key tables; DaltaRio.PacketKey adds this app's keys.
    /// </summary>
    public class BraveRixPacketKey
    {
    }
}
