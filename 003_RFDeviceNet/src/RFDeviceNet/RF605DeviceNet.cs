/*
 * Managed wrapper for an RF605 device made through CreateRF605Device; the same native pointer is
 * stored, cast, at each level of the class chain. Dispose clears it inside a try, so the finally
 * still runs base disposal even if that step throws.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#nullable enable
namespace RFDeviceNet
{
  public partial class RF605DeviceNet : RF60xDeviceNet
  {
    protected unsafe RFDevice.RF605Device* _rf605Device;

    protected unsafe RF605DeviceNet(RFDevice.RF605Device* device) : base((RFDevice.RF60xDevice*) device)
    {
      this._rf605Device = device;
    }

    public static unsafe RF605DeviceNet CreateRF605Device() => new RF605DeviceNet(RFDevice.CreateRF605Device());

    // Drops this level's view; the base deletes the shared native object.
    private unsafe void ReleaseRF605Device() => this._rf605Device = null;

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          this.ReleaseRF605Device();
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
