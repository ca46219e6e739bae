/*
 * Wraps a native RFEthernetDevice directly over RFDeviceObjectNet, outside the serial branch of
 * the hierarchy, and exposes only its socket value. The factory allocates and constructs the
 * native struct. The constructor keeps a typed pointer and passes it to the base, and Dispose
 * clears that pointer before the base runs.
 */
using static RFDevice;

namespace RFDeviceNet {
public unsafe partial class RFEthernetDeviceNet : RFDeviceObjectNet
{
    protected RFEthernetDevice* _rfEthernetDevice;

    public static RFEthernetDeviceNet CreateRFEthernetDevice() {
        RFEthernetDevice*  device1 = (RFEthernetDevice*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RFEthernetDevice));
        *device1 = new RFEthernetDevice();
        return new RFEthernetDeviceNet(device1);
    }
    public uint GetSocket() {
        // Returns the socket value as an unsigned number, exactly as the native call reports it,
        // with no check of its own.
        return _rfEthernetDevice->GetSocket();
    }

    /// <summary>
    /// The pointer is stored as RFEthernetDevice and passed to the base cast to RFDeviceObject;
    /// base.Dispose(true) runs only if the assignment fails.
    /// </summary>
    protected RFEthernetDeviceNet(RFEthernetDevice* device) : base((RFDeviceObject*)device) {
        bool handleAllocated = false;
        try {
            _rfEthernetDevice = device;
            handleAllocated = true;
        } finally {
            if(!handleAllocated) base.Dispose(true);
        }
    }

    /// <summary>
    /// Allocates one native device, just as CreateRFEthernetDevice does, and hands it to every level.
    /// </summary>
    protected RFEthernetDeviceNet() : this(RFDevice.CreateRFEthernetDevice()) {
    }

    // Drops this level's view; the RFDeviceObjectNet base deletes the shared native object once.
    private void ReleaseEthernetDevice() {
        _rfEthernetDevice = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        if(disposing) {
            try {
                ReleaseEthernetDevice();
            } finally {    
                base.Dispose(true);
            }
        }
        else base.Dispose(false);
    }
}

}
