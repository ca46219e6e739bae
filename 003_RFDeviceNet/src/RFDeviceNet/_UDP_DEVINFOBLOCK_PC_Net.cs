/*
 * Converts between a native device-info block and managed fields, and walks the native list of
 * blocks. Both directions use the same layout: DeviceType as a ushort at offset 0, IP in bytes 2
 * to 5, MAC in bytes 6 to 11, Info in bytes 12 to 267, and the next-block pointer at 268. GetNext
 * wraps the stored next pointer, and GetDevBlock writes the fields back into a caller's block and
 * remembers it.
 */
#nullable enable
namespace RFDeviceNet
{
  public class _UDP_DEVINFOBLOCK_PC_Net
  {
    public ushort DeviceType;
    public byte[] IP;
    public byte[] MAC;
    public byte[] Info;
    public unsafe RFDevice._UDP_DEVINFOBLOCK_PC* pNextDevBlock;
    public unsafe RFDevice._UDP_DEVINFOBLOCK_PC* _pDevBlock;

    public unsafe _UDP_DEVINFOBLOCK_PC_Net(RFDevice._UDP_DEVINFOBLOCK_PC* pDevBlock)
    {
      this.IP = new byte[4];
      this.MAC = new byte[6];
      this.Info = new byte[256];
      // A null pointer leaves zeroed arrays and null pointers. GetNext at the end of the list
      // therefore returns such an object, which can be recognised by _pDevBlock being null.
      if (pDevBlock == null)
        return;
      int index1 = 0;
      for (int index2 = 0; index2 < 4; ++index2)
      {
        byte* pointer = (byte*) pDevBlock + 2 + index2;
        this.IP[index1] = *pointer;
        ++index1;
      }
      int index3 = 0;
      for (int index4 = 0; index4 < 256; ++index4)
      {
        byte* pointer = (byte*) pDevBlock + 12 + index4;
        this.Info[index3] = *pointer;
        ++index3;
      }
      int index5 = 0;
      for (int index6 = 0; index6 < 6; ++index6)
      {
        byte* pointer = (byte*) pDevBlock + 6 + index6;
        this.MAC[index5] = *pointer;
        ++index5;
      }
      this.DeviceType = *(ushort*) pDevBlock;
      this.pNextDevBlock = *(RFDevice._UDP_DEVINFOBLOCK_PC**) ((byte*) pDevBlock + 268);
      this._pDevBlock = pDevBlock;
    }

    public _UDP_DEVINFOBLOCK_PC_Net()
    {
      this.IP = new byte[4];
      this.MAC = new byte[6];
      this.Info = new byte[256];
    }

    public unsafe _UDP_DEVINFOBLOCK_PC_Net GetNext()
    {
      _UDP_DEVINFOBLOCK_PC_Net udpDevinfoblockPcNet = new _UDP_DEVINFOBLOCK_PC_Net(this.pNextDevBlock);
      return udpDevinfoblockPcNet;
    }

    public unsafe void GetDevBlock(RFDevice._UDP_DEVINFOBLOCK_PC* devBlock)
    {
      if (devBlock == null)
        return;
      // The arrays are public, so they must still hold at least 256, 4 and 6 elements, since they
      // are indexed up to those counts.
      RFdeviceDefsNet.NetArrayToNativeArray(this.Info, (byte*) devBlock + 12, 256);
      RFdeviceDefsNet.NetArrayToNativeArray(this.IP, (byte*) devBlock + 2, 4);
      RFdeviceDefsNet.NetArrayToNativeArray(this.MAC, (byte*) devBlock + 6, 6);
      *(ushort*) devBlock = this.DeviceType;
      *(RFDevice._UDP_DEVINFOBLOCK_PC**) ((byte*) devBlock + 268) = this.pNextDevBlock;
      this._pDevBlock = devBlock;
    }
  }
}
