/*
 * Copies an 8-byte native hello answer: type at offset 0 and modification at 1, then serial,
 * maximum distance and range as ushorts at 2, 4 and 6. A null pointer leaves every field zero.
 */
#nullable enable
namespace RFDeviceNet
{
  public class _RFCOM_HELLO_ANSWER_Net
  {
    public byte DeviceType;
    public byte DeviceModificaton;
    public ushort DeviceSerial;
    public ushort DeviceMaxDistance;
    public ushort DeviceRange;

    public unsafe _RFCOM_HELLO_ANSWER_Net(RFDevice._RFCOM_HELLO_ANSWER_* origin)
    {
      if (origin == null)
        return;
      this.DeviceModificaton = *((byte*) origin + 1);
      this.DeviceType = *(byte*) origin;
      this.DeviceMaxDistance = *(ushort*) ((byte*) origin + 4);
      this.DeviceRange = *(ushort*) ((byte*) origin + 6);
      this.DeviceSerial = *(ushort*) ((byte*) origin + 2);
    }

    public _RFCOM_HELLO_ANSWER_Net()
    {
    }
  }
}
