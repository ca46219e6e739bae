/*
 * Managed copy of a native stream sample: the ushort measure at offset 0 and the status byte at
 * offset 2; a null pointer leaves both zero.
 */
#nullable enable
namespace RFDeviceNet
{
  public class _RF60x_STREAM_VALUE_Net
  {
    public ushort Measure;
    public byte Status;

    public unsafe _RF60x_STREAM_VALUE_Net(RFDevice._RF60x_STREAM_VALUE_* origin)
    {
      if (origin == null)
        return;
      this.Measure = *(ushort*) origin;
      this.Status = *((byte*) origin + 2);
    }

    public _RF60x_STREAM_VALUE_Net()
    {
    }
  }
}
