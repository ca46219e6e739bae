/*
 * Copies a native UDP packet into managed fields. 168 stream samples of 3 bytes each fill offsets
 * 0 to 503, so sample 10 reads its measure at 30 and its status at 32. They are followed by
 * serial, base distance and measure range as ushorts at 504, 506 and 508, the packet count at 510
 * and the control sum at 511.
 */
#nullable enable
namespace RFDeviceNet
{
  public class _RF60x_UDP_PACKET_Net
  {
    public _RF60x_STREAM_VALUE_Net[] rf60xValArray;
    public ushort DeviceSerial;
    public ushort DeviceBaseDistance;
    public ushort DeviceMeasureRange;
    public byte PackCount;
    public byte PacketControlSumm;

    public unsafe _RF60x_UDP_PACKET_Net(RFDevice._RF60x_UDP_PACKET_* origin)
    {
      // A null pointer leaves rf60xValArray null, unlike the parameterless constructor, which
      // makes 168 empty slots.
      if (origin == null)
        return;
      this.rf60xValArray = new _RF60x_STREAM_VALUE_Net[168];
      this.DeviceSerial = *(ushort*) ((byte*) origin + 504);
      this.DeviceBaseDistance = *(ushort*) ((byte*) origin + 506);
      this.DeviceMeasureRange = *(ushort*) ((byte*) origin + 508);
      this.PackCount = *((byte*) origin + 510);
      this.PacketControlSumm = *((byte*) origin + 511);
      for (int index = 0; index < 168; ++index)
      {
        _RF60x_STREAM_VALUE_Net rf60xStreamValueNet = new _RF60x_STREAM_VALUE_Net();
        rf60xStreamValueNet.Measure = *(ushort*) ((byte*) origin + index * 3);
        rf60xStreamValueNet.Status = *((byte*) origin + index * 3 + 2);
        this.rf60xValArray[index] = rf60xStreamValueNet;
      }
    }

    public _RF60x_UDP_PACKET_Net() => this.rf60xValArray = new _RF60x_STREAM_VALUE_Net[168];
  }
}
