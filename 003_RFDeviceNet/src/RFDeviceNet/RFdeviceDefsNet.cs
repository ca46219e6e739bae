/*
 * Copies size bytes by index between a managed array and a native buffer. The managed array needs
 * at least size elements or indexing throws IndexOutOfRangeException partway through, and the ref
 * argument is never reassigned.
 */
#nullable enable
namespace RFDeviceNet
{
  public class RFdeviceDefsNet
  {
    public static unsafe void NetArrayToNativeArray(byte[] netArray, byte* nativeArray, int size)
    {
      for (int index = 0; index < size; ++index)
        nativeArray[index] = netArray[index];
    }

    public static unsafe void NativeArrayToNetArray(ref byte[] netArray, byte* nativeArray, int size)
    {
      for (int index = 0; index < size; ++index)
        netArray[index] = nativeArray[index];
    }
  }
}
