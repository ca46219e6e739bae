/*
 * Adds the RF60x sensor command set on top of the serial wrapper: opening the port, binding a
 * network address, serial timeouts, the hello command, single measurements, and switches for the
 * sensor, analog output, averaging, CAN mode and logic output mode. Most methods forward straight
 * to the native RF60xDevice and return its integer status unchanged. Methods that read values
 * allocate one-element stack buffers, let the native call fill them and copy the results into ref
 * parameters. The constructor stores the typed pointer and passes it up as RFSerialDevice, and
 * Dispose clears it before deferring to the base.
 */
using System;
using static RFDevice;

namespace RFDeviceNet {

public unsafe partial class RF60xDeviceNet : RFSerialDeviceNet
{
    /// <summary>
    /// Typed view of the shared native device, used for every RF60x command below.
    /// </summary>
    protected RF60xDevice* _rf60xDevice;

    public static RF60xDeviceNet CreateRF60xDevice() {
        // Allocates unmanaged memory sized for RF60xDevice, constructs the struct in place and
        // then wraps it.
        RF60xDevice*  device1 = (RF60xDevice*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RF60xDevice));
        *device1 = new RF60xDevice();
        return new RF60xDeviceNet(device1);
    }
    /// <summary>
    /// Hides the base OpenPort but calls the same native routine, and frees the ANSI copy after it.
    /// </summary>
    public int OpenPort(System.String port_Name, uint speed) {
        // The ANSI copy exists in unmanaged memory only for the duration of the call, and the
        // finally frees it even when the native call throws, so the native side must not keep the
        // pointer.
        sbyte* port_Name2 = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(port_Name);
        try {
            // The cast reaches RFSerialDevice's OpenPort on the same object.
            return ((RFSerialDevice*)_rf60xDevice)->OpenPort(port_Name2, speed);
        } finally {
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)port_Name2);
        }
    }
    public void BindNetworkAddress(byte address) {
        _rf60xDevice->BindNetworkAddress(address);
    }
    /// <summary>
    /// Five timeouts are read in a single native call, and all five are written back even when ret
    /// signals a failure.
    /// </summary>
    public int GetTimeouts(ref uint readIntervalTimeout, ref uint readTotalTimeoutMultiplier, ref uint readTotalTimeoutConstant, ref uint writeTotalTimeoutMultiplier, ref uint writeTotalTimeoutConstant) {
        // Each timeout gets its own one-element stack slot that the native call writes through a
        // pointer.
        uint* readIntervalTimeout2 = stackalloc uint[1];
        uint* readTotalTimeoutMultiplier2 = stackalloc uint[1];
        uint* readTotalTimeoutConstant2 = stackalloc uint[1];
        uint* writeTotalTimeoutMultiplier2 = stackalloc uint[1];
        uint* writeTotalTimeoutConstant2 = stackalloc uint[1];
        int ret = _rf60xDevice->GetTimeouts(readIntervalTimeout2, readTotalTimeoutMultiplier2, readTotalTimeoutConstant2, writeTotalTimeoutMultiplier2, writeTotalTimeoutConstant2);
        readIntervalTimeout = *readIntervalTimeout2;
        readTotalTimeoutMultiplier = *readTotalTimeoutMultiplier2;
        readTotalTimeoutConstant = *readTotalTimeoutConstant2;
        writeTotalTimeoutMultiplier = *writeTotalTimeoutMultiplier2;
        writeTotalTimeoutConstant = *writeTotalTimeoutConstant2;
        return ret;
    }
    public int SetTimeouts(uint readIntervalTimeout, uint readTotalTimeoutMultiplier, uint readTotalTimeoutConstant, uint writeTotalTimeoutMultiplier, uint writeTotalTimeoutConstant) {
        return _rf60xDevice->SetTimeouts(readIntervalTimeout, readTotalTimeoutMultiplier, readTotalTimeoutConstant, writeTotalTimeoutMultiplier, writeTotalTimeoutConstant);
    }
    public int HelloCmd() {
        return _rf60xDevice->HelloCmd();
    }
    public int SetLogicOutModeToResZeroing() {
        return _rf60xDevice->SetLogicOutModeToResZeroing();
    }
    public int GetSingleMeasure(ref ushort lpwValue) {
        ushort* lpwValue2 = stackalloc ushort[1];
        // Passes 0 as the second argument and copies the single ushort written by the native call
        // into lpwValue, whatever ret is.
        int ret = _rf60xDevice->GetSingleMeasure(lpwValue2, 0);
        lpwValue = *lpwValue2;
        return ret;
    }
    public int EnableSensor([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable) {
        // The bool becomes 1 or 0 for the native int flag, as in EnableAnalogOut, EnableCan and
        // EnableEth.
        return _rf60xDevice->EnableSensor(enable ? 1 : 0);
    }
    public int EnableAnalogOut([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable) {
        return _rf60xDevice->EnableAnalogOut(enable ? 1 : 0);
    }
    public int SetSampleAveraging(byte value) {
        return _rf60xDevice->SetSampleAveraging(value);
    }
    public int SetAverageModeByQuantity() {
        return _rf60xDevice->SetAverageModeByQuantity();
    }
    public int SetAverageModeByTime() {
        return _rf60xDevice->SetAverageModeByTime();
    }
    public int SetCANModeByRequest() {
        return _rf60xDevice->SetCANModeByRequest();
    }
    public int SetCANModeByClk() {
        return _rf60xDevice->SetCANModeByClk();
    }
    public int SetLogicOutModeToRangeOverflow() {
        return _rf60xDevice->SetLogicOutModeToRangeOverflow();
    }
    public int SetLogicOutModeToMutualSynchronization() {
        return _rf60xDevice->SetLogicOutModeToMutualSynchronization();
    }
    public int SetLogicOutModeToLaserPower() {
        return _rf60xDevice->SetLogicOutModeToLaserPower();
    }
    public int SetAnalogOutModeToFrameMode() {
        return _rf60xDevice->SetAnalogOutModeToFrameMode();
    }

    /// <summary>
    /// The pointer is stored as RF60xDevice and passed up cast to RFSerialDevice; the
    /// handleAllocated guard calls base.Dispose(true) only if the assignment itself fails.
    /// </summary>
    protected RF60xDeviceNet(RF60xDevice* device) : base((RFSerialDevice*)device) {
        bool handleAllocated = false;
        try {
            _rf60xDevice = device;
            handleAllocated = true;
        } finally {
            if(!handleAllocated) base.Dispose(true);
        }
    }

    /// <summary>
    /// The parameterless path allocates one native object and hands it to every level, as the
    /// factory does.
    /// </summary>
    protected RF60xDeviceNet() : this(RFDevice.CreateRF60xDevice()) {
    }

    // Drops this level's view; the RFDeviceObjectNet base deletes the shared native object once.
    private void ReleaseRF60xDevice() {
        _rf60xDevice = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        if(disposing) {
            try {
                // The pointer is cleared before base.Dispose(true), and the finally makes sure the
                // base call runs even if clearing throws; with disposing false only the base is
                // called.
                ReleaseRF60xDevice();
            } finally {    
                base.Dispose(true);
            }
        }
        else base.Dispose(false);
    }
}

}
