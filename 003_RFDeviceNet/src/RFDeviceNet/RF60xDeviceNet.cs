/*
 * Exposes RF60x commands as instance methods that forward _rf60xDevice to a matching Module1
 * native function; most return its int status unchanged. Methods with out values allocate small
 * native buffers with Module1.@new, let the native call fill them, copy the results into ref
 * arguments and free the buffers with Module1.delete. OpenPort converts the port name to an ANSI
 * string for the native call. Dispose follows the same clear-then-base pattern as the other
 * wrappers.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#nullable enable
namespace RFDeviceNet
{
  public partial class RF60xDeviceNet : RFSerialDeviceNet
  {
    protected unsafe RFDevice.RF60xDevice* _rf60xDevice;

    protected unsafe RF60xDeviceNet(RFDevice.RF60xDevice* device) : base((RFDevice.RFSerialDevice*) device)
    {
      this._rf60xDevice = device;
    }

    public static unsafe RF60xDeviceNet CreateRF60xDevice() => new RF60xDeviceNet(RFDevice.CreateRF60xDevice());

    /// <summary>
    /// Hides the base OpenPort; it makes the same native call and frees the ANSI string after it
    /// too.
    /// </summary>
    public new unsafe int OpenPort(string port_Name, uint speed)
    {
      IntPtr num = Marshal.StringToHGlobalAnsi(port_Name);
      sbyte* pointer = (sbyte*) num.ToPointer();
      // Being declared new rather than override, this version runs only through an RF60xDeviceNet
      // or derived reference; a call through an RFSerialDeviceNet reference runs the base one.
      int result = Module1.OpenPort_RFSerialDevice((RFDevice.RFSerialDevice*) this._rf60xDevice, pointer, speed);
      Marshal.FreeHGlobal(num);
      return result;
    }

    public unsafe void BindNetworkAddress(byte address) => Module1.BindNetworkAddress_RF60xDevice(this._rf60xDevice, address);

    public unsafe int GetTimeouts(
      ref uint readIntervalTimeout,
      ref uint readTotalTimeoutMultiplier,
      ref uint readTotalTimeoutConstant,
      ref uint writeTotalTimeoutMultiplier,
      ref uint writeTotalTimeoutConstant)
    {
      // Each of the five 4-byte buffers receives one uint from the native call, in parameter
      // order, and the refs are assigned regardless of the returned status.
      void* pointer1 = Module1.@new(4U);
      void* pointer2 = Module1.@new(4U);
      void* pointer3 = Module1.@new(4U);
      void* pointer4 = Module1.@new(4U);
      void* pointer5 = Module1.@new(4U);
      int timeouts = Module1.GetTimeouts_RF60xDevice(this._rf60xDevice, (uint*) pointer1, (uint*) pointer2, (uint*) pointer3, (uint*) pointer4, (uint*) pointer5);
      readIntervalTimeout = *(uint*) pointer1;
      readTotalTimeoutMultiplier = *(uint*) pointer2;
      readTotalTimeoutConstant = *(uint*) pointer3;
      writeTotalTimeoutMultiplier = *(uint*) pointer4;
      writeTotalTimeoutConstant = *(uint*) pointer5;
      Module1.delete(pointer1);
      Module1.delete(pointer2);
      Module1.delete(pointer3);
      Module1.delete(pointer4);
      Module1.delete(pointer5);
      return timeouts;
    }

    public unsafe int SetTimeouts(
      uint readIntervalTimeout,
      uint readTotalTimeoutMultiplier,
      uint readTotalTimeoutConstant,
      uint writeTotalTimeoutMultiplier,
      uint writeTotalTimeoutConstant)
    {
      return Module1.SetTimeouts_RF60xDevice(this._rf60xDevice, readIntervalTimeout, readTotalTimeoutMultiplier, readTotalTimeoutConstant, writeTotalTimeoutMultiplier, writeTotalTimeoutConstant);
    }

    public unsafe int HelloCmd() => Module1.HelloCmd_RF60xDevice(this._rf60xDevice);

    public unsafe int SetLogicOutModeToResZeroing() => Module1.SetLogicOutModeToResZeroing_RF60xDevice(this._rf60xDevice);

    public unsafe int GetSingleMeasure(ref ushort lpwValue)
    {
      // A 2-byte buffer receives the ushort reading, which is copied into lpwValue whatever status
      // comes back.
      void* pointer = Module1.@new(2U);
      int singleMeasure = Module1.GetSingleMeasure_RF60xDevice(this._rf60xDevice, (ushort*) pointer, (byte) 0);
      lpwValue = *(ushort*) pointer;
      Module1.delete(pointer);
      return singleMeasure;
    }

    /// <summary>
    /// The bool becomes byte 1 or 0 for the native call; EnableAnalogOut does the same.
    /// </summary>
    public unsafe int EnableSensor([MarshalAs(UnmanagedType.U1)] bool enable) => Module1.EnableSensor_RF60xDevice(this._rf60xDevice, enable ? (byte) 1 : (byte) 0);

    public unsafe int EnableAnalogOut([MarshalAs(UnmanagedType.U1)] bool enable) => Module1.EnableAnalogOut_RF60xDevice(this._rf60xDevice, enable ? (byte) 1 : (byte) 0);

    public unsafe int SetSampleAveraging(byte value) => Module1.SetSampleAveraging_RF60xDevice(this._rf60xDevice, value);

    public unsafe int SetAverageModeByQuantity() => Module1.SetAverageModeByQuantity_RF60xDevice(this._rf60xDevice);

    public unsafe int SetAverageModeByTime() => Module1.SetAverageModeByTime_RF60xDevice(this._rf60xDevice);

    public unsafe int SetCANModeByRequest() => Module1.SetCANModeByRequest_RF60xDevice(this._rf60xDevice);

    public unsafe int SetCANModeByClk() => Module1.SetCANModeByClk_RF60xDevice(this._rf60xDevice);

    public unsafe int SetLogicOutModeToRangeOverflow() => Module1.SetLogicOutModeToRangeOverflow_RF60xDevice(this._rf60xDevice);

    public unsafe int SetLogicOutModeToMutualSynchronization() => Module1.SetLogicOutModeToMutualSynchronization_RF60xDevice(this._rf60xDevice);

    public unsafe int SetLogicOutModeToLaserPower() => Module1.SetLogicOutModeToLaserPower_RF60xDevice(this._rf60xDevice);

    public unsafe int SetAnalogOutModeToFrameMode() => Module1.SetAnalogOutModeToFrameMode_RF60xDevice(this._rf60xDevice);

    // Drops this level's view; the base deletes the shared native object.
    private unsafe void ReleaseRF60xDevice() => this._rf60xDevice = null;

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // With disposing false nothing is released at any level, because RFDeviceObjectNet deletes
      // the native object only when disposing is true.
      if (disposing)
      {
        try
        {
          this.ReleaseRF60xDevice();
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
