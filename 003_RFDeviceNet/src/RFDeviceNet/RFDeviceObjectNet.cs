/*
 * Root of the device wrapper chain: it owns the native object pointer and is the only level that
 * deletes it, from Dispose(true). Initialize and Cleanup are static forwards to Module1, not tied
 * to any instance.
 */
using System;
using System.Runtime.InteropServices;

#nullable enable
namespace RFDeviceNet
{
  public partial class RFDeviceObjectNet : IDisposable
  {
    protected unsafe RFDevice.RFDeviceObject* _rfDeviceObject;

    protected unsafe RFDeviceObjectNet(RFDevice.RFDeviceObject* device)
    {
      this._rfDeviceObject = device;
    }

    public static int Initialize() => Module1.Initialize();

    public static void Cleanup() => Module1.Cleanup();

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.ReleaseDeviceObject();
    }

    /// <summary>
    /// Deletes the shared native object once, through its deleting destructor, and forgets it.
    /// </summary>
    private unsafe void ReleaseDeviceObject()
    {
      // The null check means a second Dispose does not delete again: the first call deletes and
      // clears, and later ones return here.
      if (this._rfDeviceObject == null)
        return;
      Module1.DeviceObjectDeletingDestruct(this._rfDeviceObject, 1U);
      this._rfDeviceObject = null;
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
