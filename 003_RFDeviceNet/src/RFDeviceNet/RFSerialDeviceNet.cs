/*
 * Wraps the serial-device commands of the native library: the command methods pass _rfSerialDevice
 * to a Module1 function, and most return its int status. Data moves through native buffers from
 * Module1.@new. Inputs are copied in byte by byte, the native call fills the outputs, and the
 * results are copied into ref arguments. The buffers are then freed with Module1.delete before
 * returning. ValidateData is static and needs no device, and derived wrappers cast the same native
 * pointer to their own types.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#nullable enable
namespace RFDeviceNet
{
  public partial class RFSerialDeviceNet : RFDeviceObjectNet
  {
    protected unsafe RFDevice.RFSerialDevice* _rfSerialDevice;

    protected unsafe RFSerialDeviceNet(RFDevice.RFSerialDevice* device) : base((RFDevice.RFDeviceObject*) device)
    {
      this._rfSerialDevice = device;
    }

    /// <summary>
    /// Allocates the native serial device and constructs it in place, as part 002's factory does.
    /// </summary>
    public static unsafe RFSerialDeviceNet CreateRFSerialDevice()
    {
      RFDevice.RFSerialDevice* device = (RFDevice.RFSerialDevice*) Module1.@new(88U);
      *device = new RFDevice.RFSerialDevice();
      return new RFSerialDeviceNet(device);
    }

    public unsafe int OpenPort(string port_name, uint speed)
    {
      // The ANSI copy is handed to native code as a char*, and freed after the call.
      IntPtr num = Marshal.StringToHGlobalAnsi(port_name);
      sbyte* pointer = (sbyte*) num.ToPointer();
      int result = Module1.OpenPort_RFSerialDevice(this._rfSerialDevice, pointer, speed);
      Marshal.FreeHGlobal(num);
      return result;
    }

    public unsafe int ClosePort() => Module1.ClosePort_RFSerialDevice(this._rfSerialDevice);

    public unsafe int ReadParameter(byte address, ushort parameter, ref uint value)
    {
      void* pointer = Module1.@new(4U);
      int num = Module1.ReadParameter_RFSerialDevice(this._rfSerialDevice, address, parameter, (uint*) pointer);
      // value keeps its old content only if the allocation returned null; otherwise it gets the
      // buffer's uint whatever status came back.
      if (pointer != null)
        value = *(uint*) pointer;
      Module1.delete(pointer);
      return num;
    }

    public unsafe int WriteParameter(byte address, ushort parameter, uint value) => Module1.WriteParameter_RFSerialDevice(this._rfSerialDevice, address, parameter, value);

    public unsafe int ReadCustomParameter(
      byte address,
      byte parameterAddress,
      byte parameterSize,
      ref byte[] value)
    {
      byte* pointer = (byte*) Module1.@new((uint) parameterSize);
      int parameter = Module1.ReadCustomParameter_RFSerialDevice(this._rfSerialDevice, address, parameterAddress, parameterSize, (void*) pointer);
      // value must not be null, since its Length is read. When its length differs from
      // parameterSize, the caller's array is replaced, so the result always has exactly
      // parameterSize bytes. Example: a 1-byte array with parameterSize 4 comes back as a new
      // 4-byte array.
      if (value.Length != (int) parameterSize)
        value = new byte[(int) parameterSize];
      for (int index = 0; index < (int) parameterSize; ++index)
        value[index] = pointer[index];
      Module1.delete((void*) pointer);
      return parameter;
    }

    public unsafe int WriteCustomParameter(
      byte address,
      byte parameterAddress,
      byte parameterSize,
      ref byte[] value)
    {
      byte* pointer = (byte*) Module1.@new((uint) parameterSize);
      // Only min(parameterSize, value.Length) bytes are copied in. After the write, the whole
      // buffer is copied back into value, which is resized to parameterSize as in
      // ReadCustomParameter. Example: a 2-byte value with parameterSize 4 copies 2 bytes in and
      // returns a new 4-byte array.
      for (int index = 0; index < (int) parameterSize && index < value.Length; ++index)
        pointer[index] = value[index];
      int parameter = Module1.WriteCustomParameter_RFSerialDevice(this._rfSerialDevice, address, parameterAddress, parameterSize, (void*) pointer);
      if (value.Length != (int) parameterSize)
        value = new byte[(int) parameterSize];
      for (int index = 0; index < (int) parameterSize; ++index)
        value[index] = pointer[index];
      Module1.delete((void*) pointer);
      return parameter;
    }

    public unsafe int FlushToFlash(byte address) => Module1.FlushToFlash_RFSerialDevice(this._rfSerialDevice, address);

    public unsafe int RestoreFromFlash(byte address) => Module1.RestoreFromFlash_RFSerialDevice(this._rfSerialDevice, address);

    public unsafe int LockResult(byte address) => Module1.LockResult_RFSerialDevice(this._rfSerialDevice, address);

    public unsafe int GetMeasure(byte address, ref byte value, int nBufLengt)
    {
      byte* pointer = (byte*) Module1.@new(2U);
      // The caller's nBufLengt is replaced by 2 to match the 2-byte buffer, and only the first
      // byte of the result is copied into value.
      nBufLengt = 2;
      int measure = Module1.GetMeasure_RFSerialDevice(this._rfSerialDevice, address, pointer, nBufLengt);
      value = *pointer;
      Module1.delete((void*) pointer);
      return measure;
    }

    public unsafe int StartStream(byte address) => Module1.StartStream_RFSerialDevice(this._rfSerialDevice, address);

    public unsafe int StopStream(byte address) => Module1.StopStream_RFSerialDevice(this._rfSerialDevice, address);

    public unsafe int GetStreamMeasure(ref ushort value)
    {
      void* pointer = Module1.@new(2U);
      int streamMeasure = Module1.GetStreamMeasure_RFSerialDevice(this._rfSerialDevice, (ushort*) pointer);
      value = *(ushort*) pointer;
      Module1.delete(pointer);
      return streamMeasure;
    }

    public unsafe int CustomCmd(
      byte[] inData,
      uint inSize,
      ref byte[] outData,
      ref uint outSize)
    {
      // All of inData is copied, while inSize is passed to the native call as given.
      sbyte* pointer1 = (sbyte*) Module1.@new((uint) inData.Length);
      for (int index = 0; index < inData.Length; ++index)
        pointer1[index] = (sbyte) inData[index];
      // A zero outSize still allocates 1 byte. The capacity goes to native code through the uint
      // buffer, which comes back holding the reported length, clamped below to the capacity.
      // Example: outSize 0 gives capacity 1, and a reported length of 5 yields a 1-byte outData.
      uint outCapacity = outSize > 0U ? outSize : 1U;
      sbyte* pointer2 = (sbyte*) Module1.@new(outCapacity);
      void* pointer3 = Module1.@new(4U);
      *(uint*) pointer3 = outCapacity;
      int num = Module1.CustomCmd_RFSerialDevice(this._rfSerialDevice, pointer1, inSize, pointer2, (uint*) pointer3);
      outSize = *(uint*) pointer3;
      if (outSize > outCapacity)
        outSize = outCapacity;
      outData = new byte[(int) outSize];
      if (pointer2 != null)
      {
        for (int index = 0; index < (int) outSize; ++index)
          outData[index] = (byte) pointer2[index];
      }
      Module1.delete((void*) pointer1);
      Module1.delete((void*) pointer2);
      Module1.delete(pointer3);
      return num;
    }

    public unsafe IntPtr GetPortHandle()
    {
      // The native int handle is widened into an IntPtr.
      int portHandle = Module1.GetPortHandle_RFSerialDevice(this._rfSerialDevice);
      return new IntPtr(portHandle);
    }

    public static unsafe int ValidateData(byte[] data, int dataLength)
    {
      // The whole array is copied, while dataLength is passed to the native check as given.
      byte* pointer = (byte*) Module1.@new((uint) data.Length);
      int index = 0;
      foreach (byte num in data)
      {
        pointer[index] = num;
        ++index;
      }
      int valid = Module1.ValidateData_RFSerialDevice(pointer, dataLength);
      Module1.delete((void*) pointer);
      return valid;
    }

    // Drops this level's view; the base deletes the shared native object.
    private unsafe void ReleaseSerialDevice() => this._rfSerialDevice = null;

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          this.ReleaseSerialDevice();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
        base.Dispose(false);
    }
  }
}
