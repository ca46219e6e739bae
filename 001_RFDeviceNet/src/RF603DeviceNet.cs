/*
 * Exposes a native RF603 device to .NET code. CAN settings (speed, standard and extended IDs, ID
 * type, enable) and Ethernet settings (destination, gateway, subnet mask, source address, enable)
 * are forwarded one-to-one to the native object, and its integer or unsigned results pass back
 * unchanged. Getters for four-byte addresses copy the native bytes into new managed arrays, and
 * the human-readable variants turn the returned text pointer into a string. The class tops the
 * chain RF603, RF605, RF60x, RFSerial, RFDeviceObjectNet: each constructor stores its own typed
 * pointer to one shared native object and passes it upward, and Dispose clears these pointers from
 * the top down.
 */
using System;
using static RFDevice;

namespace RFDeviceNet {

public unsafe partial class RF603DeviceNet : RF605DeviceNet
{
    private bool _initialized;
    /// <summary>
    /// Points at the same native object the base levels hold, typed as RF603Device so the CAN and
    /// Ethernet calls reach it without casts.
    /// </summary>
    protected RF603Device* _rf603Device;

    public static RF603DeviceNet CreateRF603Device() {
        // Native memory comes from AllocHGlobal and is filled with a newly constructed struct
        // before the wrapper takes it, so the constructor always receives an initialised device.
        RF603Device*  device1 = (RF603Device*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RF603Device));
        *device1 = new RF603Device();
        return new RF603DeviceNet(device1);
    }
    public int SetCanSpeed(uint value) {
        return _rf603Device->SetCanSpeed(value);
    }
    public int SetCanStdID(uint value) {
        return _rf603Device->SetCanStdID(value);
    }
    public int SetCanExtID(uint value) {
        return _rf603Device->SetCanExtID(value);
    }
    public int SetCanIdTypeToExt() {
        return _rf603Device->SetCanIdTypeToExt();
    }
    public int SetCanIdTypeToStd() {
        return _rf603Device->SetCanIdTypeToStd();
    }
    public int EnableCan([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable) {
        return _rf603Device->EnableCan(enable ? 1 : 0);
    }
    public int SetDestinationIP(uint value) {
        return _rf603Device->SetDestinationIP(value);
    }
    public int SetGatewayIP(uint value) {
        return _rf603Device->SetGatewayIP(value);
    }
    public int SetSubnetMask(uint value) {
        return _rf603Device->SetSubnetMask(value);
    }
    public int SetSourceIP(uint value) {
        return _rf603Device->SetSourceIP(value);
    }
    public int EnableEth([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable) {
        return _rf603Device->EnableEth(enable ? 1 : 0);
    }
    public uint GetCanSpeed() {
        return _rf603Device->GetCanSpeed();
    }
    public uint GetCanStdID() {
        return _rf603Device->GetCanStdID();
    }
    public uint GetCanExtID() {
        return _rf603Device->GetCanExtID();
    }
    public int GetCanId() {
        return _rf603Device->GetCanId();
    }
    public int GetCanState() {
        return _rf603Device->GetCanState();
    }
    public byte[] GetDestinationIP() {
        // A null native pointer yields four zero bytes rather than null; otherwise the first four
        // bytes at the pointer are copied in pointer order.
        byte[] IP = new byte[4];
        byte* _IP = _rf603Device->GetDestinationIP();
        if(_IP == null)
            return IP;
        IP[0] = *(_IP);
        IP[1] = *(_IP+1);
        IP[2] = *(_IP+2);
        IP[3] = *(_IP+3);
        return IP;
    }
    public string GetHumanReadableDestinationIP() {
        // The managed string is built straight from the pointer the native call returns, with no
        // null check here, unlike the byte-array getters.
        return new System.String(_rf603Device->GetHumanReadableDestinationIP());
    }
    public byte[] GetGatewayIP() {
        byte[] IP = new byte[4];
        byte* _IP = _rf603Device->GetGatewayIP();
        if(_IP == null)
            return IP;
        IP[0] = *(_IP);
        IP[1] = *(_IP+1);
        IP[2] = *(_IP+2);
        IP[3] = *(_IP+3);
        return IP;
    }
    public string GetHumanReadableGatewayIP() {
        return new System.String(_rf603Device->GetHumanReadableGatewayIP());
    }
    public byte[] GetSubnetMask() {
        byte[] SUBNET = new byte[4];
        byte* _SUBNET = _rf603Device->GetSubnetMask();
        if(_SUBNET == null)
            return SUBNET;
        SUBNET[0] = *(_SUBNET);
        SUBNET[1] = *(_SUBNET+1);
        SUBNET[2] = *(_SUBNET+2);
        SUBNET[3] = *(_SUBNET+3);
        return SUBNET;
    }
    public string GetHumanReadableSubnetMask() {
        return new System.String(_rf603Device->GetHumanReadableSubnetMask());
    }
    public byte[] GetSourceIP() {
        byte[] IP = new byte[4];
        byte* _IP = _rf603Device->GetSourceIP();
        if(_IP == null)
            return IP;
        IP[0] = *(_IP);
        IP[1] = *(_IP+1);
        IP[2] = *(_IP+2);
        IP[3] = *(_IP+3);
        return IP;
    }
    public string GetHumanReadableSourceIP() {
        return new System.String(_rf603Device->GetHumanReadableSourceIP());
    }
    public int GetEthState() {
        return _rf603Device->GetEthState();
    }

    protected RF603DeviceNet(RF603Device* device) : base((RF605Device*)device) {
        // If storing the pointer throws, the finally block hands cleanup to base.Dispose(true) so
        // the lower levels are not left holding the device.
        bool handleAllocated = false;
        try {
            _rf603Device = device;
            handleAllocated = true;
        } finally {
            if(!handleAllocated) base.Dispose(true);
        }
    }

    /// <summary>
    /// Lets a derived class start from a device made by RFDevice.CreateRF603Device instead of
    /// passing its own pointer.
    /// </summary>
    protected RF603DeviceNet() : this(RFDevice.CreateRF603Device()) {
    }

    // Drops this level's view; the RFDeviceObjectNet base deletes the shared native object once.
    private void ReleaseRF603Device() {
        _rf603Device = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        // On explicit disposal this level clears its pointer first, and the finally still runs
        // base.Dispose(true) if that throws; with disposing false the clearing is skipped and only
        // the base runs.
        if(disposing) {
            try {
                ReleaseRF603Device();
            } finally {    
                base.Dispose(true);
            }
        }
        else base.Dispose(false);
    }
}

}
