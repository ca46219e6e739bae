/*
 * Wraps native device objects in managed classes that forward calls to Module1 functions. Each
 * wrapper holds a pointer to its native object and forwards each call unchanged. Bool arguments
 * become 1 or 0, and native character strings become managed strings. There are two inheritance
 * chains: RF625DeviceNet_Legacy then RF625DeviceNet over RFEthernetDeviceNet, and RF65xDeviceNet
 * then RF656DeviceNet over RFSerialDeviceNet. A factory or parameterless constructor allocates a
 * fixed-size block with Module1.@new, runs the matching construct function, and passes the
 * resulting pointer down every constructor, so each level stores the same address cast to its own
 * type. Dispose runs from the most derived level down, and each level clears its own pointer
 * before calling its base.
 */
using System;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualC;

namespace RFDeviceNet
{
	public partial class RF625DeviceNet_Legacy : RFEthernetDeviceNet
	{
		/// <summary>
		/// These are public, writable statics set by the static constructor. RF625DeviceNet
		/// declares fields with the same names that hide these, so the value read depends on the
		/// class named in the access: RF625DeviceNet_Legacy.ProfileValuesCount is 2560 and
		/// RF625DeviceNet.ProfileValuesCount is 10240.
		/// </summary>
		public unsafe static ulong ProfileBufferSize;

		public unsafe static ulong ImageBufferSize;

		public unsafe static ulong ProfileValuesCount;

		/// <summary>
		/// Native object this level calls into. The same address is given to the base constructor
		/// as an RFEthernetDevice pointer, and RF625DeviceNet stores it again under its own type.
		/// </summary>
		protected unsafe RFDevice.RF625Device_Legacy * _rf625Device_Legacy;

		public unsafe static RF625DeviceNet_Legacy CreateRF625Device_Legacy()
		{
			// Allocates 0x438 bytes, the size used for RF625Device_Legacy in both places it is
			// built here; RF625DeviceNet allocates 0x638 for its own type.
			RFDevice.RF625Device_Legacy * ptr = (RFDevice.RF625Device_Legacy *) Module1.@new(0x438UL);
			RFDevice.RF625Device_Legacy * ptr2;
			try
			{
				// If the allocation returned null, no construct call is made and the wrapper is
				// built around a null pointer.
				if (ptr != null)
				{
					ptr2 = Module1.Legacy_Construct(ptr);
				}
				else
				{
					ptr2 = null;
				}
			}
			catch
			{
				// Only a throwing construct call reaches here. The raw block is released and the
				// exception rethrown, so no wrapper is created and the block is not left
				// allocated.
				Module1.delete((void *) ptr);
				throw;
			}
			// The wrapper is created after the try block, so a failure inside its constructor is
			// handled by that constructor's own catch, not by the delete above.
			return new RF625DeviceNet_Legacy(ptr2);
		}

		/// <summary>
		/// Returns the native int status unchanged. No check is added here, so callers read success
		/// or failure from the value, as with the other int-returning calls.
		/// </summary>
		public unsafe int Connect() => Module1.Legacy_Connect(this._rf625Device_Legacy);

		public unsafe int Disconnect() => Module1.Legacy_Disconnect(this._rf625Device_Legacy);

		public unsafe short GetResultInclinationAngle() => Module1.Legacy_GetResultInclinationAngle(this._rf625Device_Legacy);

		public unsafe int ReadParams() => Module1.Legacy_ReadParams(this._rf625Device_Legacy);

		/// <summary>
		/// The two trailing zeros are fixed arguments to the native write.
		/// RF625DeviceNet.WriteParams passes one zero instead, and because neither is virtual, the
		/// version that runs is picked by the static type of the reference.
		/// </summary>
		public unsafe int WriteParams() => Module1.Legacy_WriteParams(this._rf625Device_Legacy, 0, 0);

		/// <summary>
		/// bDefault is marshalled as a one-byte bool and sent on as 1 or 0, the same conversion
		/// every bool setter in this class uses.
		/// </summary>
		public unsafe int FlushParams([MarshalAs(UnmanagedType.U1)] bool bDefault) => Module1.Legacy_FlushParams(this._rf625Device_Legacy, bDefault ? 1 : 0);

		/// <summary>
		/// The IP string is converted to a null-terminated ANSI copy in unmanaged memory, and the
		/// native call receives a pointer to that copy, which is freed after the call.
		/// </summary>
		public unsafe int UDPConnect(ushort UDPPort, string localIPAddress)
		{
			IntPtr hglobal = Marshal.StringToHGlobalAnsi(localIPAddress);
			sbyte * ptr = (sbyte *) (void *) hglobal;
			int num = Module1.Legacy_UDPConnect(this._rf625Device_Legacy, UDPPort, ptr);
			// The copy is freed only after the native call has returned, because the native side
			// receives nothing but the pointer to it.
			Marshal.FreeHGlobal(hglobal);
			return num;
		}

		public unsafe int UDPDisconnect() => Module1.Legacy_UDPDisconnect(this._rf625Device_Legacy);

		public unsafe int PingTest() => Module1.Legacy_PingTest(this._rf625Device_Legacy);

		/// <summary>
		/// Static because it works on a caller-supplied raw buffer rather than on a device. The
		/// IntPtr is reinterpreted as void* with no size or null check here.
		/// </summary>
		public unsafe static ushort UDPPacketCounter(IntPtr buffer) => Module1.Legacy_UDPPacketCounter((void *) buffer);

		public unsafe uint GetSerialNumber() => Module1.Legacy_GetSerialNumber(this._rf625Device_Legacy);

		public unsafe int GetCapsExternalResultSync() => Module1.Legacy_GetCapsExternalResultSync(this._rf625Device_Legacy);

		public unsafe int GetCapsExternalMeasurementSync() => Module1.Legacy_GetCapsExternalMeasurementSync(this._rf625Device_Legacy);

		public unsafe int GetCapsAnalogueOutputByCurrent() => Module1.Legacy_GetCapsAnalogueOutputByCurrent(this._rf625Device_Legacy);

		public unsafe int GetCapsAnalogueOutputByVoltage() => Module1.Legacy_GetCapsAnalogueOutputByVoltage(this._rf625Device_Legacy);

		public unsafe int GetCapsLaserModulation() => Module1.Legacy_GetCapsLaserModulation(this._rf625Device_Legacy);

		public unsafe ushort GetBaseDistance() => Module1.Legacy_GetBaseDistance(this._rf625Device_Legacy);

		public unsafe ushort GetMeasurementRangeZ() => Module1.Legacy_GetMeasurementRangeZ(this._rf625Device_Legacy);

		public unsafe ushort GetMeasurementRangeXSMR() => Module1.Legacy_GetMeasurementRangeXSMR(this._rf625Device_Legacy);

		public unsafe ushort GetMeasurementRangeXEMR() => Module1.Legacy_GetMeasurementRangeXEMR(this._rf625Device_Legacy);

		public unsafe uint GetFirmwareVersion() => Module1.Legacy_GetFirmwareVersion(this._rf625Device_Legacy);

		public unsafe byte GetLaserLevel() => Module1.Legacy_GetLaserLevel(this._rf625Device_Legacy);

		public unsafe ushort GetExposureTime() => Module1.Legacy_GetExposureTime(this._rf625Device_Legacy);

		public unsafe ushort GetSignalProcessingTime() => Module1.Legacy_GetSignalProcessingTime(this._rf625Device_Legacy);

		public unsafe byte GetLeftBoundary() => Module1.Legacy_GetLeftBoundary(this._rf625Device_Legacy);

		public unsafe byte GetWindowWidth() => Module1.Legacy_GetWindowWidth(this._rf625Device_Legacy);

		public unsafe byte GetUpperBoundary() => Module1.Legacy_GetUpperBoundary(this._rf625Device_Legacy);

		public unsafe byte GetWindowHeight() => Module1.Legacy_GetWindowHeight(this._rf625Device_Legacy);

		public unsafe int GetExternalResultSyncEnabled() => Module1.Legacy_GetExternalResultSyncEnabled(this._rf625Device_Legacy);

		public unsafe int GetExternalResultSyncEdge() => Module1.Legacy_GetExternalResultSyncEdge(this._rf625Device_Legacy);

		public unsafe int GetExternalMeasurementSyncEnabled() => Module1.Legacy_GetExternalMeasurementSyncEnabled(this._rf625Device_Legacy);

		public unsafe int GetExternalMeasurementSyncEdge() => Module1.Legacy_GetExternalMeasurementSyncEdge(this._rf625Device_Legacy);

		public unsafe int GetAnalogueOutputSyncEnabled() => Module1.Legacy_GetAnalogueOutputSyncEnabled(this._rf625Device_Legacy);

		public unsafe int GetAnalogueOutputSyncEdge() => Module1.Legacy_GetAnalogueOutputSyncEdge(this._rf625Device_Legacy);

		public unsafe int GetAnalogueOutputTTL_OUT0Level() => Module1.Legacy_GetAnalogueOutputTTL_OUT0Level(this._rf625Device_Legacy);

		public unsafe byte GetExternalSignalDivisor() => Module1.Legacy_GetExternalSignalDivisor(this._rf625Device_Legacy);

		public unsafe byte GetMeasurementDelay() => Module1.Legacy_GetMeasurementDelay(this._rf625Device_Legacy);

		public unsafe byte GetAnalogueOutputNumberOfPoints() => Module1.Legacy_GetAnalogueOutputNumberOfPoints(this._rf625Device_Legacy);

		public unsafe byte GetAnalogueOutputPointHoldupTime() => Module1.Legacy_GetAnalogueOutputPointHoldupTime(this._rf625Device_Legacy);

		/// <summary>
		/// new string(sbyte*) copies the native null-terminated bytes into a managed string, so the
		/// result stays the same if the native buffer later changes. The two getters below work the
		/// same way.
		/// </summary>
		public unsafe string GetHumanReadableDeviceIPAddress() => new string(Module1.Legacy_GetHumanReadableDeviceIPAddress(this._rf625Device_Legacy));

		public unsafe string GetHumanReadableHostIPAddress() => new string(Module1.Legacy_GetHumanReadableHostIPAddress(this._rf625Device_Legacy));

		public unsafe string GetHumanReadableNetworkMask() => new string(Module1.Legacy_GetHumanReadableNetworkMask(this._rf625Device_Legacy));

		public unsafe ushort GetHostPortNumber() => Module1.Legacy_GetHostPortNumber(this._rf625Device_Legacy);

		public unsafe byte GetFrequency() => Module1.Legacy_GetFrequency(this._rf625Device_Legacy);

		public unsafe short GetRotationAngle() => Module1.Legacy_GetRotationAngle(this._rf625Device_Legacy);

		public unsafe int SetLaserLevel(byte value) => Module1.Legacy_SetLaserLevel(this._rf625Device_Legacy, value);

		public unsafe int SetExposureTime(ushort value) => Module1.Legacy_SetExposureTime(this._rf625Device_Legacy, value);

		public unsafe int SetSignalProcessingTime(ushort value) => Module1.Legacy_SetSignalProcessingTime(this._rf625Device_Legacy, value);

		public unsafe int SetLeftBoundary(byte value) => Module1.Legacy_SetLeftBoundary(this._rf625Device_Legacy, value);

		public unsafe int SetWindowWidth(byte value) => Module1.Legacy_SetWindowWidth(this._rf625Device_Legacy, value);

		public unsafe int SetUpperBoundary(byte value) => Module1.Legacy_SetUpperBoundary(this._rf625Device_Legacy, value);

		public unsafe int SetWindowHeight(byte value) => Module1.Legacy_SetWindowHeight(this._rf625Device_Legacy, value);

		/// <summary>
		/// Each bool setter from here down sends value as 1 for true and 0 for false, and returns
		/// the native status.
		/// </summary>
		public unsafe int SetExternalResultSyncEnabled([MarshalAs(UnmanagedType.U1)] bool value) => Module1.Legacy_SetExternalResultSyncEnabled(this._rf625Device_Legacy, value ? 1 : 0);

		public unsafe int SetExternalResultSyncEdge([MarshalAs(UnmanagedType.U1)] bool value) => Module1.Legacy_SetExternalResultSyncEdge(this._rf625Device_Legacy, value ? 1 : 0);

		public unsafe int SetExternalMeasurementSyncEnabled([MarshalAs(UnmanagedType.U1)] bool value) => Module1.Legacy_SetExternalMeasurementSyncEnabled(this._rf625Device_Legacy, value ? 1 : 0);

		public unsafe int SetExternalMeasurementSyncEdge([MarshalAs(UnmanagedType.U1)] bool value) => Module1.Legacy_SetExternalMeasurementSyncEdge(this._rf625Device_Legacy, value ? 1 : 0);

		public unsafe int SetAnalogueOutputSyncEnabled([MarshalAs(UnmanagedType.U1)] bool value) => Module1.Legacy_SetAnalogueOutputSyncEnabled(this._rf625Device_Legacy, value ? 1 : 0);

		public unsafe int SetAnalogueOutputSyncEdge([MarshalAs(UnmanagedType.U1)] bool value) => Module1.Legacy_SetAnalogueOutputSyncEdge(this._rf625Device_Legacy, value ? 1 : 0);

		public unsafe int SetAnalogueOutputTTL_OUT0Level([MarshalAs(UnmanagedType.U1)] bool value) => Module1.Legacy_SetAnalogueOutputTTL_OUT0Level(this._rf625Device_Legacy, value ? 1 : 0);

		public unsafe int SetExternalSignalDivisor(byte value) => Module1.Legacy_SetExternalSignalDivisor(this._rf625Device_Legacy, value);

		public unsafe int SetMeasurementDelay(byte value) => Module1.Legacy_SetMeasurementDelay(this._rf625Device_Legacy, value);

		public unsafe int SetAnalogueOutputNumberOfPoints(byte value) => Module1.Legacy_SetAnalogueOutputNumberOfPoints(this._rf625Device_Legacy, value);

		public unsafe int SetAnalogueOutputPointHoldupTime(byte value) => Module1.Legacy_SetAnalogueOutputPointHoldupTime(this._rf625Device_Legacy, value);

		public unsafe int SetHostPortNumber(ushort value) => Module1.Legacy_SetHostPortNumber(this._rf625Device_Legacy, value);

		public unsafe int SetFrequency(byte value) => Module1.Legacy_SetFrequency(this._rf625Device_Legacy, value);

		public unsafe int SetRotationAngle(short value) => Module1.Legacy_SetRotationAngle(this._rf625Device_Legacy, value);

		/// <summary>
		/// Wraps the device-info block returned by the native call in a _UDP_DEVINFOBLOCK_PC_Net.
		/// RF625DeviceNet hides this with a version that casts its own pointer back to the legacy
		/// type.
		/// </summary>
		public unsafe _UDP_DEVINFOBLOCK_PC_Net GetDevBlock() => new _UDP_DEVINFOBLOCK_PC_Net(Module1.Legacy_GetDevBlock(this._rf625Device_Legacy));

		/// <summary>
		/// The new wrapper points at the same native object as this one, so settings changed
		/// through either wrapper are visible through both. Only this wrapper owns the native object:
		/// disposing dev leaves it alive.
		/// </summary>
		public unsafe void CloneParameters(ref RF625DeviceNet_Legacy dev)
		{
			dev = new RF625DeviceNet_Legacy(this._rf625Device_Legacy);
			// The clone's _rf625Device_Legacy still holds the shared address; only its base-level
			// _rfDeviceObject is cleared.
			dev._rfDeviceObject = null;
		}

		public unsafe int Reboot() => Module1.Legacy_Reboot(this._rf625Device_Legacy);

		public unsafe int PowerOff() => Module1.Legacy_PowerOff(this._rf625Device_Legacy);

		public unsafe int SetDevicePortNumber(ushort Port) => Module1.Legacy_SetDevicePortNumber(this._rf625Device_Legacy, Port);

		public unsafe ushort GetDevicePortNumber() => Module1.Legacy_GetDevicePortNumber(this._rf625Device_Legacy);

		public unsafe int SetPixelBrightnessThreshold(byte Value) => Module1.Legacy_SetPixelBrightnessThreshold(this._rf625Device_Legacy, Value);

		public unsafe byte GetPixelBrightnessThreshold() => Module1.Legacy_GetPixelBrightnessThreshold(this._rf625Device_Legacy);

		public unsafe int SetAutoExposureMode(byte Mode) => Module1.Legacy_SetAutoExposureMode(this._rf625Device_Legacy, Mode);

		public unsafe byte GetAutoExposureMode() => Module1.Legacy_GetAutoExposureMode(this._rf625Device_Legacy);

		public unsafe int SetEnableLegacyMode([MarshalAs(UnmanagedType.U1)] bool Enable) => Module1.Legacy_SetEnableLegacyMode(this._rf625Device_Legacy, Enable ? 1 : 0);

		public unsafe int GetEnabledLegacyMode() => Module1.Legacy_GetEnabledLegacyMode(this._rf625Device_Legacy);

		public unsafe int SetEnableRawImageMode([MarshalAs(UnmanagedType.U1)] bool Enable) => Module1.Legacy_SetEnableRawImageMode(this._rf625Device_Legacy, Enable ? 1 : 0);

		public unsafe int GetEnabledRawImageMode() => Module1.Legacy_GetEnabledRawImageMode(this._rf625Device_Legacy);

		public unsafe int SetEnableInterpolation([MarshalAs(UnmanagedType.U1)] bool Enable) => Module1.Legacy_SetEnableInterpolation(this._rf625Device_Legacy, Enable ? 1 : 0);

		public unsafe int GetEnabledInterpolation() => Module1.Legacy_GetEnabledInterpolation(this._rf625Device_Legacy);

		/// <summary>
		/// The caller supplies the ushort* that the native call writes through, so it has to point
		/// at writable memory, for example a stackalloc or fixed local.
		/// </summary>
		public unsafe int GetAutoExposure(ushort* usValue) => Module1.Legacy_GetAutoExposure(this._rf625Device_Legacy, usValue);

		/// <summary>
		/// The base constructor receives the pointer as an RFEthernetDevice pointer before this
		/// body runs, so by the time it is stored here the base already holds the same address.
		/// </summary>
		protected unsafe RF625DeviceNet_Legacy(RFDevice.RF625Device_Legacy * device) : base((RFDevice.RFEthernetDevice *)device)
		{
			try
			{
				this._rf625Device_Legacy = device;
			}
			catch
			{
				// If storing the field fails, the base's Dispose(true) runs before the exception
				// is rethrown, so the half-built wrapper is torn down through the usual path.
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Does the same allocate-construct-or-delete steps as CreateRF625Device_Legacy, and hands the
		/// result to every level, so they all share one object.
		/// </summary>
		protected unsafe RF625DeviceNet_Legacy() : this(RF625DeviceNet_Legacy.ConstructNative())
		{
		}

		/// <summary>
		/// Runs before any constructor body in the chain. It returns null when the allocation
		/// returns null; a throwing construct call deletes the block and rethrows, so no
		/// constructor body runs at all.
		/// </summary>
		private unsafe static RFDevice.RF625Device_Legacy * ConstructNative()
		{
			RFDevice.RF625Device_Legacy * device = (RFDevice.RF625Device_Legacy *) Module1.@new(0x438UL);
			RFDevice.RF625Device_Legacy * device2;
			try
			{
				if (device != null)
				{
					device2 = Module1.Legacy_Construct(device);
				}
				else
				{
					device2 = null;
				}
			}
			catch
			{
				Module1.delete((void *) device);
				throw;
			}
			return device2;
		}

		// Drops this level's view; the base deletes the shared native object once.
		private unsafe void DestroyLegacyDevice() => this._rf625Device_Legacy = null;

		/// <summary>
		/// With disposing true, this level's pointer is cleared first and base.Dispose(true) runs
		/// in the finally block, so the base levels are reached regardless. With disposing false,
		/// the field is left as is and only the base runs.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DestroyLegacyDevice();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Sets the defaults listed at the top: 2560 values, 327680 for the image buffer and 10250
		/// for the profile buffer. They are plain public fields, so any code may overwrite them
		/// later.
		/// </summary>
		static RF625DeviceNet_Legacy()
		{
			RF625DeviceNet_Legacy.ProfileValuesCount = 2560UL;
			RF625DeviceNet_Legacy.ImageBufferSize = 327680UL;
			RF625DeviceNet_Legacy.ProfileBufferSize = 10250UL;
		}
	}

	public partial class RF625DeviceNet : RF625DeviceNet_Legacy
	{
		/// <summary>
		/// These hide the base statics of the same names. RF625DeviceNet.ImageBufferSize reads
		/// 307200 while RF625DeviceNet_Legacy.ImageBufferSize stays 327680, and neither static
		/// constructor touches the other's fields.
		/// </summary>
		public unsafe static ulong ProfileBufferSize;

		public unsafe static ulong ImageBufferSize;

		public unsafe static ulong ProfileValuesCount;

		/// <summary>
		/// Same address as the inherited _rf625Device_Legacy, seen as an RF625Device; the methods
		/// of this class call RF625_ functions through it.
		/// </summary>
		protected unsafe RFDevice.RF625Device * _rf625Device;

		/// <summary>
		/// Hides the base ReadParams without being virtual. Through an RF625DeviceNet_Legacy
		/// reference, the Legacy_ call runs instead, even when the object is an RF625DeviceNet. The
		/// same holds for every method here whose signature matches a base method.
		/// </summary>
		public unsafe int ReadParams() => Module1.RF625_ReadParams(this._rf625Device);

		public unsafe int WriteParams() => Module1.RF625_WriteParams(this._rf625Device, 0);

		/// <summary>
		/// SetLaserLevel, SetExposureTime, GetAutoExposure and GetExposureTime have the same
		/// signatures as base methods, so the rule noted on ReadParams applies to them.
		/// </summary>
		public unsafe int SetLaserLevel(byte ucValue) => Module1.RF625_SetLaserLevel(this._rf625Device, ucValue);

		public unsafe int SetExposureTime(ushort wValue) => Module1.RF625_SetExposureTime(this._rf625Device, wValue);

		/// <summary>
		/// Returns ushort where the base GetFrequency returns byte. With an identical empty
		/// parameter list this hides the base method, so the wider result is seen only through an
		/// RF625DeviceNet reference.
		/// </summary>
		public unsafe ushort GetFrequency() => Module1.RF625_GetFrequency(this._rf625Device);

		public unsafe int GetAutoExposure(ushort* lpusValue) => Module1.RF625_GetAutoExposure(this._rf625Device, lpusValue);

		public unsafe ushort GetExternalSignalDivisor() => Module1.RF625_GetExternalSignalDivisor(this._rf625Device);

		/// <summary>
		/// Takes ushort where the base takes byte, so the two are overloads, not a hide. C# prefers
		/// an applicable method declared in the more derived class, so a byte argument on an
		/// RF625DeviceNet reference widens to ushort and reaches RF625_SetExternalSignalDivisor.
		/// </summary>
		public unsafe int SetExternalSignalDivisor(ushort wValue) => Module1.RF625_SetExternalSignalDivisor(this._rf625Device, wValue);

		public unsafe ushort GetTCPPortNumber() => Module1.RF625_GetTCPPortNumber(this._rf625Device);

		public unsafe int SetTCPPortNumber(ushort wValue) => Module1.RF625_SetTCPPortNumber(this._rf625Device, wValue);

		/// <summary>
		/// The same overload rule applies: SetFrequency((byte)50) called on an RF625DeviceNet
		/// reaches RF625_SetFrequency with 50, not the base Legacy_SetFrequency.
		/// </summary>
		public unsafe int SetFrequency(ushort wValue) => Module1.RF625_SetFrequency(this._rf625Device, wValue);

		public unsafe int GetEnableDHS() => Module1.RF625_GetEnableDHS(this._rf625Device);

		/// <summary>
		/// Takes an int flag that is passed through as is, unlike the bool setters of the base
		/// class, so any nonzero value reaches the native call unchanged. SetKeepTCP, SetFilter,
		/// SetSmooth, SetROI, SetAnalog, SetUDPStream and SetAveraging work the same way.
		/// </summary>
		public unsafe int SetEnableDHS(int bEnable) => Module1.RF625_SetEnableDHS(this._rf625Device, bEnable);

		public unsafe byte GetDifBrightness() => Module1.RF625_GetDifBrightness(this._rf625Device);

		public unsafe int SetDifBrightness(byte ucValue) => Module1.RF625_SetDifBrightness(this._rf625Device, ucValue);

		public unsafe ushort GetUpperBoundary() => Module1.RF625_GetUpperBoundary(this._rf625Device);

		/// <summary>
		/// SetUpperBoundary and SetWindowHeight widen the base byte parameters to ushort, so the
		/// overload rule noted on SetExternalSignalDivisor applies.
		/// </summary>
		public unsafe int SetUpperBoundary(ushort wValue) => Module1.RF625_SetUpperBoundary(this._rf625Device, wValue);

		public unsafe int SetWindowHeight(ushort wValue) => Module1.RF625_SetWindowHeight(this._rf625Device, wValue);

		public unsafe int GetKeepTCPEnabled() => Module1.RF625_GetKeepTCPEnabled(this._rf625Device);

		public unsafe ushort GetKeepTCPTime() => Module1.RF625_GetKeepTCPTime(this._rf625Device);

		public unsafe int SetKeepTCP(int bEnable, ushort wTime) => Module1.RF625_SetKeepTCP(this._rf625Device, bEnable, wTime);

		public unsafe int GetFilterEnabled() => Module1.RF625_GetFilterEnabled(this._rf625Device);

		public unsafe ushort GetFilterParam() => Module1.RF625_GetFilterParam(this._rf625Device);

		public unsafe int SetFilter(int bEnable, ushort wParam) => Module1.RF625_SetFilter(this._rf625Device, bEnable, wParam);

		public unsafe int GetSmoothEnabled() => Module1.RF625_GetSmoothEnabled(this._rf625Device);

		public unsafe ushort GetSmoothParam() => Module1.RF625_GetSmoothParam(this._rf625Device);

		public unsafe int SetSmooth(int bEnable, ushort wParam) => Module1.RF625_SetSmooth(this._rf625Device, bEnable, wParam);

		public unsafe byte GetROIAH() => Module1.RF625_GetROIAH(this._rf625Device);

		public unsafe byte GetROIAP() => Module1.RF625_GetROIAP(this._rf625Device);

		public unsafe int SetROIAH(byte ucAH) => Module1.RF625_SetROIAH(this._rf625Device, ucAH);

		public unsafe int SetROIAP(byte ucAP) => Module1.RF625_SetROIAP(this._rf625Device, ucAP);

		public unsafe int GetROIEnabled() => Module1.RF625_GetROIEnabled(this._rf625Device);

		/// <summary>
		/// Passes all five arguments in the given order in a single native call and returns its
		/// status.
		/// </summary>
		public unsafe int SetROI(int bEnable, ushort wUpperBoundary, ushort wWindowHeight, byte ucAP, byte ucAH) => Module1.RF625_SetROI(this._rf625Device, bEnable, wUpperBoundary, wWindowHeight, ucAP, ucAH);

		public unsafe int GetAnalogEnabled() => Module1.RF625_GetAnalogEnabled(this._rf625Device);

		public unsafe int SetAnalog(int bEnable, byte ucTyp) => Module1.RF625_SetAnalog(this._rf625Device, bEnable, ucTyp);

		/// <summary>
		/// The six caller values go first. The four trailing zeros are fixed by this wrapper, so
		/// callers have no way to set those native arguments.
		/// </summary>
		public unsafe int SetSync(ushort wType, ushort wChannels, byte ucMeasureSync, ushort wFreq, ushort wDelay, byte ucDivider) => Module1.RF625_SetSync(this._rf625Device, wType, wChannels, ucMeasureSync, wFreq, wDelay, ucDivider, 0, 0, 0, 0);

		public unsafe ushort GetSyncType() => Module1.RF625_GetSyncType(this._rf625Device);

		public unsafe ushort GetSyncChannels() => Module1.RF625_GetSyncChannels(this._rf625Device);

		public unsafe byte GetSyncMeasure() => Module1.RF625_GetSyncMeasure(this._rf625Device);

		public unsafe ushort GetSyncFreq() => Module1.RF625_GetSyncFreq(this._rf625Device);

		public unsafe ushort GetSyncDelay() => Module1.RF625_GetSyncDelay(this._rf625Device);

		public unsafe byte GetSyncDivider() => Module1.RF625_GetSyncDivider(this._rf625Device);

		public unsafe int SetUDPStream(int bEnable) => Module1.RF625_SetUDPStream(this._rf625Device, bEnable);

		public unsafe int GetUDPStreamEnabled() => Module1.RF625_GetUDPStreamEnabled(this._rf625Device);

		public unsafe int SetAveraging(int bEnable) => Module1.RF625_SetAveraging(this._rf625Device, bEnable);

		public unsafe int GetAveragingEnabled() => Module1.RF625_GetAveragingEnabled(this._rf625Device);

		public unsafe int SetDropCountersExt(byte ucTimeoutSec) => Module1.RF625_SetDropCountersExt(this._rf625Device, ucTimeoutSec);

		public unsafe byte GetDropCountersExt() => Module1.RF625_GetDropCountersExt(this._rf625Device);

		public unsafe int SetDropCountersInt(byte ucTimeoutSec) => Module1.RF625_SetDropCountersInt(this._rf625Device, ucTimeoutSec);

		public unsafe byte GetDropCountersInt() => Module1.RF625_GetDropCountersInt(this._rf625Device);

		public unsafe int SetInterpolation(byte ucType) => Module1.RF625_SetInterpolation(this._rf625Device, ucType);

		public unsafe byte GetInterpolation() => Module1.RF625_GetInterpolation(this._rf625Device);

		/// <summary>
		/// Declared new, yet it still calls Legacy_Disconnect, with this level's pointer cast to
		/// the legacy type. Both fields hold the same address, so it reaches the same native object
		/// the base method would.
		/// </summary>
		public new unsafe int Disconnect() => Module1.Legacy_Disconnect((RFDevice.RF625Device_Legacy *)this._rf625Device);

		public unsafe ushort GetExposureTime() => Module1.RF625_GetExposureTime(this._rf625Device);

		public unsafe static RF625DeviceNet CreateRF625Device()
		{
			// Allocates 0x638 bytes; otherwise this follows the same pattern as
			// CreateRF625Device_Legacy, including a wrapper around a null pointer when the
			// allocation returns null.
			RFDevice.RF625Device * ptr = (RFDevice.RF625Device *) Module1.@new(0x638UL);
			RFDevice.RF625Device * ptr2;
			try
			{
				if (ptr != null)
				{
					// 0U is a fixed second argument to RF625_Construct, also used by
					// ConstructNative below.
					ptr2 = Module1.RF625_Construct(ptr, 0U);
				}
				else
				{
					ptr2 = null;
				}
			}
			catch
			{
				Module1.delete((void *) ptr);
				throw;
			}
			return new RF625DeviceNet(ptr2);
		}

		/// <summary>
		/// Hides the base GetDevBlock but calls the same Legacy_GetDevBlock, through this level's
		/// pointer cast back to the legacy type.
		/// </summary>
		public unsafe new _UDP_DEVINFOBLOCK_PC_Net GetDevBlock() => new _UDP_DEVINFOBLOCK_PC_Net(Module1.Legacy_GetDevBlock((RFDevice.RF625Device_Legacy *)this._rf625Device));

		/// <summary>
		/// The base constructor stores the pointer as RF625Device_Legacy, and its own base stores
		/// it as RFEthernetDevice, before this body stores it as RF625Device, so all three fields
		/// name one object.
		/// </summary>
		protected unsafe RF625DeviceNet(RFDevice.RF625Device * device) : base((RFDevice.RF625Device_Legacy *)device)
		{
			try
			{
				this._rf625Device = device;
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Lets subclasses build the native object through ConstructNative before any constructor
		/// body runs, so the whole chain receives the same pointer.
		/// </summary>
		protected unsafe RF625DeviceNet() : this(RF625DeviceNet.ConstructNative())
		{
		}

		/// <summary>
		/// Builds the native device that the parameterless constructor hands to every level, so they
		/// all share one object.
		/// </summary>
		private unsafe static RFDevice.RF625Device * ConstructNative()
		{
			RFDevice.RF625Device * ptr = (RFDevice.RF625Device *) Module1.@new(0x638UL);
			RFDevice.RF625Device * ptr2;
			try
			{
				if (ptr != null)
				{
					// Same fixed 0U argument as in CreateRF625Device, so both ways of building the
					// native device construct it alike.
					ptr2 = Module1.RF625_Construct(ptr, 0U);
				}
				else
				{
					ptr2 = null;
				}
			}
			catch
			{
				Module1.delete((void *) ptr);
				throw;
			}
			return ptr2;
		}

		// Drops this level's view; the base deletes the shared native object once.
		private unsafe void DestroyRF625Device() => this._rf625Device = null;

		/// <summary>
		/// Clears _rf625Device, after which the legacy Dispose clears _rf625Device_Legacy and
		/// continues down. Levels are cleared from the most derived to the base.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DestroyRF625Device();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Runs independently of the base static constructor. For example, ProfileBufferSize
		/// becomes 21008 here while the legacy field keeps 10250.
		/// </summary>
		static RF625DeviceNet()
		{
			RF625DeviceNet.ProfileValuesCount = 10240UL;
			RF625DeviceNet.ImageBufferSize = 307200UL;
			RF625DeviceNet.ProfileBufferSize = 21008UL;
		}
	}

	public partial class RF65xDeviceNet : RFSerialDeviceNet
	{
		public unsafe RFDevice._RF65x_UDP_PACKET_ * pack;

		public unsafe RFDevice._RF60x_HANDLE_CONTEXT_ * m_lphHandle;

		/// <summary>
		/// Public, unlike the protected pointers of the RF625 classes, and the constructor that
		/// accepts a raw pointer is public as well.
		/// </summary>
		public unsafe RFDevice.RF65xDevice * _rf65xDevice;

		public unsafe static RF65xDeviceNet CreateRF65xDevice()
		{
			// 0x100 bytes, the same size RF656DeviceNet allocates for its own type.
			RFDevice.RF65xDevice * ptr = (RFDevice.RF65xDevice *) Module1.@new(0x100UL);
			RFDevice.RF65xDevice * ptr2;
			try
			{
				if (ptr != null)
				{
					ptr2 = Module1.RF65x_Construct(ptr);
				}
				else
				{
					ptr2 = null;
				}
			}
			catch
			{
				Module1.delete((void *) ptr);
				throw;
			}
			return new RF65xDeviceNet(ptr2);
		}

		public unsafe int HelloCmd() => Module1.RF65x_HelloCmd(this._rf65xDevice);

		public unsafe int EthernetOpenPort() => Module1.RF65x_EthernetOpenPort(this._rf65xDevice);

		public unsafe int EthernetGetStreamMeasure() => Module1.RF65x_EthernetGetStreamMeasure(this._rf65xDevice);

		public unsafe int StartStream() => Module1.RF65x_StartStream(this._rf65xDevice);

		public unsafe int StopStream() => Module1.RF65x_StopStream(this._rf65xDevice);

		/// <summary>
		/// Allocates a two-byte native ushort and seeds it with 1, then lets RF65x_GetStreamMeasure
		/// write through it. The value is copied into a new one-element array and the ushort is
		/// freed. Whatever lpusValue held before is replaced by that array.
		/// </summary>
		public unsafe int GetStreamMeasure(ref ushort[] lpusValue)
		{
			ushort * ptr = null;
			ushort * ptr2 = (ushort *) Module1.@new(2UL);
			if (ptr2 != null)
			{
				*(short *)ptr2 = 1;
				ptr = ptr2;
			}
			else
			{
				ptr = null;
			}
			int num = Module1.RF65x_GetStreamMeasure(this._rf65xDevice, ptr);
			lpusValue = new ushort[]
			{
				*ptr
			};
			// Freed only after the value has been copied, so the returned array does not depend on
			// native memory.
			Module1.delete((void *) ptr);
			return num;
		}

		/// <summary>
		/// Unlike most methods here, this returns no status to the caller.
		/// </summary>
		public unsafe void BindNetworkAddress(byte ucAddress)
		{
			Module1.RF65x_BindNetworkAddress(this._rf65xDevice, ucAddress);
		}

		/// <summary>
		/// Same steps as GetStreamMeasure (allocate, seed with 1, copy into a one-element array,
		/// free), but through RF65x_GetSingleMeasure.
		/// </summary>
		public unsafe int GetSingleMeasure(ref ushort[] lpusValue)
		{
			ushort * ptr = null;
			ushort * ptr2 = (ushort *) Module1.@new(2UL);
			if (ptr2 != null)
			{
				*(short *)ptr2 = 1;
				ptr = ptr2;
			}
			else
			{
				ptr = null;
			}
			int num = Module1.RF65x_GetSingleMeasure(this._rf65xDevice, ptr);
			lpusValue = new ushort[]
			{
				*ptr
			};
			Module1.delete((void *) ptr);
			return num;
		}

		/// <summary>
		/// The base receives the pointer as an RFSerialDevice pointer before this body stores it,
		/// so both levels name the same object.
		/// </summary>
		public unsafe RF65xDeviceNet(RFDevice.RF65xDevice * device) : base((RFDevice.RFSerialDevice *)device)
		{
			try
			{
				this._rf65xDevice = device;
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Public, so callers can use this instead of CreateRF65xDevice; ConstructNative runs
		/// before any constructor body.
		/// </summary>
		public unsafe RF65xDeviceNet() : this(RF65xDeviceNet.ConstructNative())
		{
		}

		/// <summary>
		/// Builds the native device that the public constructor hands to every level, so the
		/// base levels and this one share a single object.
		/// </summary>
		private unsafe static RFDevice.RF65xDevice * ConstructNative()
		{
			RFDevice.RF65xDevice * device = (RFDevice.RF65xDevice *) Module1.@new(0x100UL);
			RFDevice.RF65xDevice * device2;
			try
			{
				if (device != null)
				{
					device2 = Module1.RF65x_Construct(device);
				}
				else
				{
					device2 = null;
				}
			}
			catch
			{
				Module1.delete((void *) device);
				throw;
			}
			return device2;
		}

		// Drops this level's view; the base deletes the shared native object once.
		private unsafe void DestroyRF65xDevice() => this._rf65xDevice = null;

		/// <summary>
		/// Clears _rf65xDevice and then always reaches base.Dispose(true) through the finally
		/// block. With disposing false, only the base runs.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DestroyRF65xDevice();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}

	public partial class RF656DeviceNet : RF65xDeviceNet
	{
		/// <summary>
		/// Same address as the inherited _rf65xDevice, seen as an RF656Device for the RF656_ calls
		/// below.
		/// </summary>
		public unsafe RFDevice.RF656Device * _rf656Device;

		public unsafe static RF656DeviceNet CreateRF656Device()
		{
			// Also 0x100 bytes, the size used for RF65xDevice, but built with RF656_Construct.
			RFDevice.RF656Device * ptr = (RFDevice.RF656Device *) Module1.@new(0x100UL);
			RFDevice.RF656Device * ptr2;
			try
			{
				if (ptr != null)
				{
					ptr2 = Module1.RF656_Construct(ptr);
				}
				else
				{
					ptr2 = null;
				}
			}
			catch
			{
				Module1.delete((void *) ptr);
				throw;
			}
			return new RF656DeviceNet(ptr2);
		}

		/// <summary>
		/// Each setter passes its uint unchanged and returns the native int status; the getters
		/// return the native uint directly.
		/// </summary>
		public unsafe int SetResTypeBoundaryQuantity(uint value) => Module1.RF656_SetResTypeBoundaryQuantity(this._rf656Device, value);

		/// <summary>
		/// Forwards to the native RF656_SetControlBoundaryNumber.
		/// </summary>
		public unsafe int SetControlBoundaryNumber(uint value) => Module1.RF656_SetControlBoundaryNumber(this._rf656Device, value);

		public unsafe int SetLowLimit(uint value) => Module1.RF656_SetLowLimit(this._rf656Device, value);

		public unsafe int SetUpLimit(uint value) => Module1.RF656_SetUpLimit(this._rf656Device, value);

		public unsafe int SetOutputLogicControl(uint value) => Module1.RF656_SetOutputLogicControl(this._rf656Device, value);

		public unsafe uint GetResTypeBoundaryQuantity() => Module1.RF656_GetResTypeBoundaryQuantity(this._rf656Device);

		public unsafe uint GetControlBoundaryNumber() => Module1.RF656_GetControlBoundaryNumber(this._rf656Device);

		public unsafe uint GetLowLimit() => Module1.RF656_GetLowLimit(this._rf656Device);

		public unsafe uint GetUpLimit() => Module1.RF656_GetUpLimit(this._rf656Device);

		public unsafe uint GetOutputLogicControl() => Module1.RF656_GetOutputLogicControl(this._rf656Device);

		/// <summary>
		/// The pointer passes down through RF65xDeviceNet, which stores it as RF65xDevice and hands
		/// it on as RFSerialDevice, before this body stores it as RF656Device.
		/// </summary>
		public unsafe RF656DeviceNet(RFDevice.RF656Device * device) : base((RFDevice.RF65xDevice *)device)
		{
			try
			{
				this._rf656Device = device;
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// ConstructNative runs first, so every level of the chain receives the same freshly built
		/// RF656Device pointer.
		/// </summary>
		public unsafe RF656DeviceNet() : this(RF656DeviceNet.ConstructNative())
		{
		}

		/// <summary>
		/// Builds the native device that the public constructor hands to every level, so the
		/// base levels and this one share a single object.
		/// </summary>
		private unsafe static RFDevice.RF656Device * ConstructNative()
		{
			RFDevice.RF656Device * device = (RFDevice.RF656Device *) Module1.@new(0x100UL);
			RFDevice.RF656Device * device2;
			try
			{
				if (device != null)
				{
					device2 = Module1.RF656_Construct(device);
				}
				else
				{
					device2 = null;
				}
			}
			catch
			{
				Module1.delete((void *) device);
				throw;
			}
			return device2;
		}

		// Drops this level's view; the base deletes the shared native object once.
		private unsafe void DestroyRF656Device() => this._rf656Device = null;

		/// <summary>
		/// Clears _rf656Device, then RF65xDeviceNet.Dispose clears _rf65xDevice and continues to
		/// RFSerialDeviceNet, from the most derived level to the base.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DestroyRF656Device();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
