// Stand-in for the native RFDevice SDK and the sensors behind it: skeleton (types only).
public static unsafe partial class RFDevice
{
    public struct RFDeviceObject { internal System.IntPtr h; }
    public struct RFSerialDevice { internal System.IntPtr h; }
    public struct RF60xDevice { internal System.IntPtr h; }
    public struct RF605Device { internal System.IntPtr h; }
    public struct RF603Device { internal System.IntPtr h; }
    public struct RFEthernetDevice { internal System.IntPtr h; }
    public struct RF620Device { internal System.IntPtr h; }
    public struct RF625Device_Legacy { internal System.IntPtr h; }
    public struct RF625Device { internal System.IntPtr h; }
    public struct RF65xDevice { internal System.IntPtr h; }
    public struct RF656Device { internal System.IntPtr h; }
    public struct _UDP_DEVINFOBLOCK_PC { }
    public struct _RFCOM_HELLO_ANSWER_ { }
    public struct _RF60x_STREAM_VALUE_ { }
    public struct _RF60x_UDP_PACKET_ { }
    public struct _RF65x_UDP_PACKET_ { }
    public struct _RF60x_HANDLE_CONTEXT_ { }
    public enum RFEthernetConnection { }
}
