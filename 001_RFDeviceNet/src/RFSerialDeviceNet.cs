/*
 * Wraps a native RFSerialDevice with addressed serial commands: opening and closing the port,
 * reading and writing parameters, saving to and restoring from flash, locking results, measuring
 * and streaming, raw custom commands and frame validation. Managed strings and arrays are copied
 * into unmanaged or stack buffers before each native call and copied back into ref parameters
 * after it, so no managed array is handed to the native side. Integer status codes from the native
 * layer pass through unchanged.
 */
using System;
using static RFDevice;

namespace RFDeviceNet {

public unsafe partial class RFSerialDeviceNet : RFDeviceObjectNet
{
    /// <summary>
    /// Typed view of the shared native object; RF60xDeviceNet and the classes above it reach the
    /// same object through their own fields.
    /// </summary>
    protected RFSerialDevice* _rfSerialDevice;

    public static RFSerialDeviceNet CreateRFSerialDevice() {
        RFSerialDevice*  device1 = (RFSerialDevice*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RFSerialDevice));
        *device1 = new RFSerialDevice();
        return new RFSerialDeviceNet(device1);
    }
    public int OpenPort(System.String port_name, uint speed) {
        sbyte* port_name2 = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(port_name);
        try {
            return _rfSerialDevice->OpenPort(port_name2, speed);
        } finally {
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)port_name2);
        }
    }
    public int ClosePort() {
        return _rfSerialDevice->ClosePort();
    }
    public int ReadParameter(byte address, ushort parameter, ref uint value) {
        uint* value2 = stackalloc uint[1];
        int ret = _rfSerialDevice->ReadParameter(address, parameter, value2);
        if(value2 != null)
            value = *value2;
        return ret;
    }
    public int WriteParameter(byte address, ushort parameter, uint value) {
        return _rfSerialDevice->WriteParameter(address, parameter, value);
    }
    public int ReadCustomParameter(byte address, byte parameterAddress, byte parameterSize, ref byte[] value) {
        // parameterSize is a byte, so the stack buffer holds at most 255 bytes; value must not be
        // null because its Length is read below.
        byte* value2 = stackalloc byte[parameterSize];
        int ret = _rfSerialDevice->ReadCustomParameter(address, parameterAddress, parameterSize, value2);
        // A value array of the wrong length is replaced, so afterwards value always holds exactly
        // parameterSize bytes; for example, a 2-byte array with parameterSize 4 comes back as a
        // new 4-byte array.
        if(value.Length != parameterSize) {
            value = new byte[parameterSize];
        }
        for(int i=0; i<parameterSize; i++)
            value[i] = value2[i];
        return ret;
    }
    public int WriteCustomParameter(byte address, byte parameterAddress, byte parameterSize, ref byte[] value) {
        byte* value2 = stackalloc byte[parameterSize];
        // Copies only as many bytes as both lengths allow; with parameterSize 4 and a 2-byte
        // value, only bytes 0 and 1 are filled here.
        for(int i=0; i<parameterSize && i<value.Length; i++)
            value2[i] = value[i];
        int ret = _rfSerialDevice->WriteCustomParameter(address, parameterAddress, parameterSize, value2);
        // After the call the stack buffer is copied back into value, which is resized to
        // parameterSize when needed.
        if(value.Length != parameterSize) {
            value = new byte[parameterSize];
        }
        for(int i=0; i<parameterSize; i++)
            value[i] = value2[i];
        return ret;
    }
    public int FlushToFlash(byte address) {
        return _rfSerialDevice->FlushToFlash(address);
    }
    public int RestoreFromFlash(byte address) {
        return _rfSerialDevice->RestoreFromFlash(address);
    }
    public int LockResult(byte address) {
        return _rfSerialDevice->LockResult(address);
    }
    public int GetMeasure(byte address, ref byte value, int nBufLengt) {
        byte* value2 = stackalloc byte[2];
        // Passes a two-byte stack buffer with length 2; only the first byte is copied back into
        // value.
        int ret = _rfSerialDevice->GetMeasure(address, value2, 2);
        value = *value2;
        return ret;
    }
    public int StartStream(byte address) {
        return _rfSerialDevice->StartStream(address);
    }
    public int StopStream(byte address) {
        return _rfSerialDevice->StopStream(address);
    }
    public int GetStreamMeasure(ref ushort value) {
        ushort* value2 = stackalloc ushort[1];
        int ret = _rfSerialDevice->GetStreamMeasure(value2);
        value = *value2;
        return ret;
    }
    public int CustomCmd(byte[] inData, uint inSize, ref byte[] outData, ref uint outSize) {
        // The whole input array is copied, and inSize is then capped at its length; for example,
        // inSize 10 with 6 bytes of input becomes 6.
        sbyte* inData2 = stackalloc sbyte[inData.Length];
        for(int i=0; i<inData.Length; i++)
            inData2[i] = (sbyte)inData[i];
        if(inSize > (uint)inData.Length)
            inSize = (uint)inData.Length;
        // outSize arrives as the caller's capacity; Math.Max keeps the unmanaged allocation at one
        // byte or more even when the capacity is 0.
        uint outCapacity = outSize;
        uint outBufferSize = Math.Max(outCapacity, 1u);
        sbyte* outData2 = (sbyte*)System.Runtime.InteropServices.Marshal.AllocHGlobal(new IntPtr((long)outBufferSize));
        uint* outSize2 = stackalloc uint[1];
        *outSize2 = outCapacity;
        int ret;
        try {
            ret = _rfSerialDevice->CustomCmd(inData2, inSize, outData2, outSize2);
            // The size reported by the native call is capped at the buffer size, so a report of 8
            // with a 4-byte buffer gives 4, and the copy below stays inside the allocation.
            uint tmpOutSize = *outSize2;
            if(tmpOutSize > outBufferSize)
                tmpOutSize = outBufferSize;
            outSize = tmpOutSize;
            outData = new byte[tmpOutSize];
            if(outData2 != null) {
                for(int i=0; i<(int)outSize; i++)
                    outData[i] = (byte)(*(outData2+i));
            }
        } finally {
            // The unmanaged output buffer is freed whether or not the native call throws; on a
            // throw, outData and outSize keep their old values.
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)outData2);
        }
        return ret;
    }
    public IntPtr GetPortHandle() {
        IntPtr _result;
        // The native handle arrives as an int and is widened into an IntPtr.
        int result = _rfSerialDevice->GetPortHandle();
        _result = new IntPtr(result);
        return _result;
    }
    public static int ValidateData(byte[] data, int dataLength) {
        // The whole array is copied to the stack, while dataLength is passed on separately for the
        // native check.
        byte* data2 = stackalloc byte[data.Length];
        for(int i=0; i<data.Length; i++)
            data2[i] = data[i];
        return RFSerialDevice.ValidateData(data2, dataLength);
    }

    protected RFSerialDeviceNet(RFSerialDevice* device) : base((RFDeviceObject*)device) {
        bool handleAllocated = false;
        try {
            _rfSerialDevice = device;
            handleAllocated = true;
        } finally {
            if(!handleAllocated) base.Dispose(true);
        }
    }

    /// <summary>
    /// This constructor allocates one native object in the same way as the factory, and hands it
    /// to every level.
    /// </summary>
    protected RFSerialDeviceNet() : this(ConstructNative()) {
    }

    /// <summary>
    /// Repeats CreateRFSerialDevice's allocation so the protected constructor can chain to the
    /// pointer constructor.
    /// </summary>
    private static RFSerialDevice* ConstructNative() {
        RFSerialDevice* device = (RFSerialDevice*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RFSerialDevice));
        *device = new RFSerialDevice();
        return device;
    }

    // Drops this level's view; the RFDeviceObjectNet base deletes the shared native object once.
    private void ReleaseSerialDevice() {
        _rfSerialDevice = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        if(disposing) {
            try {
                ReleaseSerialDevice();
            } finally {    
                base.Dispose(true);
            }
        }
        else base.Dispose(false);
    }
}

}
