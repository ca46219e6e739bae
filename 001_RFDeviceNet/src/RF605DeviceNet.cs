/*
 * Wraps a native RF605Device at the level between RF603 and RF60x. It adds no device calls of its
 * own and only keeps a typed pointer alongside the base levels. CreateRF605Device allocates native
 * memory, constructs the struct in it and wraps it, and Dispose clears this level's pointer before
 * the base disposes.
 */
using static RFDevice;

namespace RFDeviceNet {
public unsafe partial class RF605DeviceNet : RF60xDeviceNet
{
    protected RF605Device* _rf605Device;

    public static RF605DeviceNet CreateRF605Device() {
        RF605Device*  device1 = (RF605Device*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RF605Device));
        *device1 = new RF605Device();
        return new RF605DeviceNet(device1);
    }

    /// <summary>
    /// Stores the pointer as RF605Device and passes the same address up as RF60xDevice.
    /// </summary>
    protected RF605DeviceNet(RF605Device* device) : base((RF60xDevice*)device) {
        bool handleAllocated = false;
        try {
            _rf605Device = device;
            handleAllocated = true;
        } finally {
            if(!handleAllocated) base.Dispose(true);
        }
    }

    protected RF605DeviceNet() : this(RFDevice.CreateRF605Device()) {
    }

    // Drops this level's view; the RFDeviceObjectNet base deletes the shared native object once.
    private void ReleaseRF605Device() {
        _rf605Device = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        if(disposing) {
            try {
                ReleaseRF605Device();
            } finally {    
                base.Dispose(true);
            }
        }
        else base.Dispose(false);
    }
}

}
