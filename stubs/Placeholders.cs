// Placeholders for namespaces that the game only imports: DOTween (DG.Tweening) and UdpKit.
namespace DG.Tweening
{
    public class DOTween
    {
    }
}

namespace UdpKit
{
    public class UdpPacket
    {
    }
}
