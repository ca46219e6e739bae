/*
 * Holds managed copies of native structures shared with the device layer, plus helpers that copy
 * bytes between managed arrays and native buffers. Each wrapper class takes a native pointer,
 * copies its fields into managed members and leaves defaults when the pointer is null. The
 * device-info block can also write its fields back to a native block and follow the native linked
 * list through its next pointer. Fixed sizes are built in: 4 IP bytes, 6 MAC bytes, 256 info bytes
 * and 168 stream values per packet.
 */
using System;
using static RFDevice;

namespace RFDeviceNet {

public unsafe class RFdeviceDefsNet
{
	// Preconditions:
	//		netArray != null
	//		nativeArray != null
	//		size <= netArray's size
	//		size <= nativeArray's size
	public static void NetArrayToNativeArray(byte[] netArray, byte* nativeArray, System.Int32 size) {
		// Copies bytes in index order from 0 to size - 1, so a size of 0 or less copies nothing.
		for(int i = 0; i < size; i++) {
			nativeArray[i] = netArray[i];
		}
	}

	// Preconditions:
	//		netArray != null
	//		nativeArray != null
	//		size <= netArray's size
	//		size <= nativeArray's size
	public static void NativeArrayToNetArray(ref byte[] netArray, byte* nativeArray, System.Int32 size) {
		for(int i = 0; i < size; i++) {
			netArray[i] = nativeArray[i];
		}
	}
}

public unsafe class _UDP_DEVINFOBLOCK_PC_Net
{
	public ushort DeviceType;
	public byte[] IP;
	public byte[] MAC;
	public byte[] Info;
	/// <summary>
	/// Raw pointers into native memory: the next block in the device list, and the block this
	/// wrapper was last read from or written to.
	/// </summary>
	public _UDP_DEVINFOBLOCK_PC* pNextDevBlock;
	public _UDP_DEVINFOBLOCK_PC* _pDevBlock;

	public _UDP_DEVINFOBLOCK_PC_Net(_UDP_DEVINFOBLOCK_PC* pDevBlock) {
		IP = new byte[4];
		MAC = new byte[6];
		Info = new byte[256];
		// With a null pointer the arrays stay zero-filled and both pointers stay null.
		if(pDevBlock != null) {
			for(int i = 0; i < 4; i++) {
				IP[i] = pDevBlock->IP[i];
			}
			for(int i = 0; i < 256; i++) {
				Info[i] = pDevBlock->Info[i];
			}
			for(int i = 0; i < 6; i++) {
				MAC[i] = pDevBlock->MAC[i];
			}
			DeviceType = pDevBlock->DeviceType;
			pNextDevBlock = pDevBlock->pNextDevBlock;
			_pDevBlock = pDevBlock;
		}
	}

	public _UDP_DEVINFOBLOCK_PC_Net() {
		IP = new byte[4];
		MAC = new byte[6];
		Info = new byte[256];
	}

	/// <summary>
	/// At the end of the list pNextDevBlock is null, so this returns a wrapper with zeroed arrays
	/// and null pointers rather than null.
	/// </summary>
	public _UDP_DEVINFOBLOCK_PC_Net GetNext() {
		return new _UDP_DEVINFOBLOCK_PC_Net(pNextDevBlock);
	}

	public void GetDevBlock(_UDP_DEVINFOBLOCK_PC* devBlock) {
		if(devBlock != null) {
			for(int i = 0; i < 4; i++) {
				devBlock->IP[i] = IP[i];
			}
			for(int i = 0; i < 6; i++) {
				devBlock->MAC[i] = MAC[i];
			}
			for(int i = 0; i < 256; i++) {
				devBlock->Info[i] = Info[i];
			}
			devBlock->DeviceType = DeviceType;
			devBlock->pNextDevBlock = pNextDevBlock;
			// Writing back also repoints _pDevBlock at the target block.
			_pDevBlock = devBlock;
		}
	}

}

public unsafe class _RFCOM_HELLO_ANSWER_Net
{
	public byte DeviceType;
	public byte DeviceModificaton;
	public ushort DeviceSerial;
	public ushort DeviceMaxDistance;
	public ushort DeviceRange;

	public _RFCOM_HELLO_ANSWER_Net(_RFCOM_HELLO_ANSWER_* origin) {
		// A null origin leaves all five fields at zero.
		if(origin != null) {
			DeviceModificaton = origin->DeviceModificaton;
			DeviceType = origin->DeviceType;
			DeviceMaxDistance = origin->DeviceMaxDistance;
			DeviceRange = origin->DeviceRange;
			DeviceSerial = origin->DeviceSerial;
		}
	}

	public _RFCOM_HELLO_ANSWER_Net() { // Default constructor
	}

}

public unsafe class _RF60x_STREAM_VALUE_Net
{
	public ushort Measure;
	public byte Status;

	public _RF60x_STREAM_VALUE_Net(_RF60x_STREAM_VALUE_* origin) {
		if(origin != null) {
			Measure = origin->Measure;
			Status = origin->Status;
		}
	}

	public _RF60x_STREAM_VALUE_Net() { // Default constructor
	}

}

public unsafe class _RF60x_UDP_PACKET_Net
{
	public _RF60x_STREAM_VALUE_Net[] rf60xValArray;
	public ushort DeviceSerial;
	public ushort DeviceBaseDistance;
	public ushort DeviceMeasureRange;
	public byte PackCount;
	public byte PacketControlSumm;

	public _RF60x_UDP_PACKET_Net(_RF60x_UDP_PACKET_* origin) {
		if(origin != null) {
			_RF60x_STREAM_VALUE_*	rf60xVal;
			int						storageLength;
			int						i;

			rf60xValArray = new _RF60x_STREAM_VALUE_Net[168];
			DeviceSerial = origin->DeviceSerial;
			DeviceBaseDistance = origin->DeviceBaseDistance;
			DeviceMeasureRange = origin->DeviceMeasureRange;
			PackCount = origin->PackCount;
			PacketControlSumm = origin->PacketControlSumm;

			storageLength = 168;
			// The stream values are read from the packet's own start address, stepping one
			// _RF60x_STREAM_VALUE_ size per entry for 168 entries.
			rf60xVal = (_RF60x_STREAM_VALUE_*)origin;
			for(i = 0; i < storageLength; i++, rf60xVal++) {
				_RF60x_STREAM_VALUE_Net			temp = new _RF60x_STREAM_VALUE_Net();
				temp.Measure = rf60xVal->Measure;
				temp.Status = rf60xVal->Status;
				rf60xValArray[i] = temp;
			}
		}
	}

	public _RF60x_UDP_PACKET_Net() { // Default constructor
		// Creates 168 slots that stay null until filled.
		rf60xValArray = new _RF60x_STREAM_VALUE_Net[168];
	}

}

}
