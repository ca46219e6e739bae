/*
 * Wraps one native RF625 legacy device object behind a managed class, forwarding each public call
 * to a matching Module1 function along with the stored native pointer. Calls that return data
 * allocate native scratch memory with Module1.@new, let the native function fill it, copy the
 * contents into a new managed array or out parameter, and then free the scratch with
 * Module1.delete. The protected constructor sets the pointer once and also hands it to the
 * Ethernet base as that class's own view of the same allocation. Dispose clears it and then runs
 * the base cleanup. Instances come from CreateRF625Device_Legacy, or from CloneParameters, which
 * builds a second wrapper around the same pointer.
 */
namespace RFDeviceNet {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;

    public partial class RF625DeviceNet_Legacy : RFEthernetDeviceNet {
        /// <summary>
        /// Native device pointer used by every wrapper method. The constructor sets it, and
        /// ReleaseDevice sets it to null during Dispose(true).
        /// </summary>
        protected unsafe RFDevice.RF625Device_Legacy* _rf625Device_Legacy;

        /// <summary>
        /// Allocates the native legacy device and constructs it in place, as part 002's factory
        /// does.
        /// </summary>
        public static unsafe RF625DeviceNet_Legacy CreateRF625Device_Legacy() {
            // The 1080-byte block must be at least as large as the native struct, because the next
            // line writes a whole default-constructed value into it.
            RFDevice.RF625Device_Legacy* device = (RFDevice.RF625Device_Legacy*)Module1.@new(1080u);
            *device = new RFDevice.RF625Device_Legacy();
            // The protected constructor stores the pointer here and also passes it to the base
            // class, so both levels refer to this one allocation.
            return new RF625DeviceNet_Legacy(device);
        }

        public unsafe int Connect() {
            // The native status code is returned unchanged. This wrapper does not interpret it.
            int local = Module1.Connect_RF625Device_Legacy(this._rf625Device_Legacy);
            return local;
        }

        public unsafe int Disconnect() {
            return Module1.Disconnect_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        /// <summary>
        /// 10250 bytes (0x280a) is the size of one raw profile block. GetResult and UDPGetResult
        /// size their buffers to match this.
        /// </summary>
        public static uint ProfileBufferSize = 10250;
        /// <summary>
        /// 0x50000 is 327680 bytes, the same size GetImage allocates. Neither this field nor
        /// ProfileValuesCount is read by the methods shown here; each method uses its own literal
        /// sizes, so editing a field does not resize any buffer.
        /// </summary>
        public static uint ImageBufferSize = 0x50000u;
        /// <summary>
        /// 0xa00 is 2560, the float count that GetNormalizedResult and UDPGetNormalizedResult
        /// allocate as 10240 bytes at 4 bytes per float.
        /// </summary>
        public static uint ProfileValuesCount = 0xa00u;

        public unsafe int GetResult(ref byte[] buffer) {
            // Native scratch block for one profile; it is released below, after its contents have
            // been copied into the managed array.
            sbyte* local2 = (sbyte*)Module1.@new(10250u);
            int local = Module1.GetResult_RF625Device_Legacy(this._rf625Device_Legacy, (void*)local2);
            // The caller's array is replaced with a new one on every call, whatever status the
            // native call returns.
            buffer = new byte[0x280a];
            for (uint num = 0; num < 0x280au; num++) {
                // Casting sbyte to byte keeps the bit pattern in the default unchecked context, so
                // a native byte read as -1 is stored as 255.
                buffer[num] = (byte)local2[num];
            }
            Module1.delete((void*)local2);
            return local;
        }

        public unsafe int GetImage(ref byte[] buffer) {
            // 327680 bytes equals 0x50000, so the native buffer and the managed copy below have
            // the same size.
            sbyte* local2 = (sbyte*)Module1.@new(327680u);
            int local = Module1.GetImage_RF625Device_Legacy(this._rf625Device_Legacy, (void*)local2);
            buffer = new byte[0x50000];
            for (uint num = 0; num < 0x50000u; num++) {
                // The image is copied byte by byte with the same sbyte-to-byte reinterpretation as
                // GetResult, and the native block is freed afterward.
                buffer[num] = (byte)local2[num];
            }
            Module1.delete((void*)local2);
            return local;
        }

        public unsafe short GetResultInclinationAngle() {
            return Module1.GetResultInclinationAngle_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int ReadParams() {
            return Module1.ReadParams_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int WriteParams() {
            // Both trailing arguments are passed as fixed zeros. Callers cannot choose them
            // through this wrapper.
            return Module1.WriteParams_RF625Device_Legacy(this._rf625Device_Legacy, 0, 0);
        }

        /// <summary>
        /// The bool is marshalled as one byte when this method is exposed, and is sent to native
        /// code as the int 1 or 0. The same pattern is used by every bool setter below.
        /// </summary>
        public unsafe int FlushParams([MarshalAs(UnmanagedType.U1)] bool bDefault) {
            return Module1.FlushParams_RF625Device_Legacy(this._rf625Device_Legacy, bDefault ? 1 : 0);
        }

        /// <summary>
        /// The local address is converted to a null-terminated ANSI string in unmanaged heap memory
        /// before the native call. Characters outside the system code page will not survive this
        /// conversion. The copy is freed after the call.
        /// </summary>
        public unsafe int UDPConnect(ushort UDPPort, string localIPAddress) {
            // A null localIPAddress produces IntPtr.Zero here, so the native call receives a null
            // pointer, and the later FreeHGlobal of a zero pointer does nothing.
            sbyte* local = (sbyte*)((void*)Marshal.StringToHGlobalAnsi(localIPAddress));
            int num2 = Module1.UDPConnect_RF625Device_Legacy(this._rf625Device_Legacy, UDPPort, local);
            Marshal.FreeHGlobal((IntPtr)local);
            return num2;
        }

        public unsafe int UDPDisconnect() {
            return Module1.UDPDisconnect_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int UDPGetResult(ref byte[] buffer) {
            sbyte* local2 = (sbyte*)Module1.@new(10250u);
            // Follows the GetResult pattern but reads through the UDP path, with a fixed 0 as the
            // third native argument.
            int local = Module1.UDPGetResult_RF625Device_Legacy(this._rf625Device_Legacy, (void*)local2, 0);
            buffer = new byte[0x280a];
            for (uint num = 0; num < 0x280au; num++) {
                buffer[num] = (byte)local2[num];
            }
            Module1.delete((void*)local2);
            return local;
        }

        public unsafe int PingTest() {
            return Module1.PingTest_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        /// <summary>
        /// Static, and it uses no device pointer. The caller supplies the raw packet memory and
        /// must keep it valid and pinned for the length of the call.
        /// </summary>
        public static unsafe ushort UDPPacketCounter(IntPtr buffer) {
            return Module1.UDPPacketCounter_RF625Device_Legacy((void*)buffer);
        }

        /// <summary>
        /// Converts a raw profile held as ushorts into float points. The return value comes from
        /// the native converter, and count receives how many points it produced. The managed output
        /// array always holds 2562 floats, of which the native block fills the first 2560, so callers
        /// should rely on count rather than the array length.
        /// </summary>
        public unsafe ushort ConvertResultToPoints(ushort[] resultBuffer, ref float[] pointsBuffer, ref ushort count, ref ushort MeasureCnt, ref ushort PacketCnt, int ChecksumCheck) {
            // 5124 bytes holds 2562 ushorts at 2 bytes each, which matches the copy limit in the
            // loop below.
            ushort* pointer5 = (ushort*)Module1.@new(5124u);
            // The copy stops at whichever limit is reached first. For example, a 3000-element
            // resultBuffer has only its first 2562 values copied, while a 100-element one fills
            // only slots 0 to 99 and leaves the rest of the native block unset. A null
            // resultBuffer throws when Length is read.
            for (int num5 = 0; num5 < resultBuffer.Length && num5 < 2562; num5++) {
                pointer5[num5] = resultBuffer[num5];
            }
            // 10240 bytes is 2560 floats for the converted points. Each of the three 2-byte blocks
            // after it is a single ushort out slot for the native call.
            float* pointer = (float*)Module1.@new(10240u);
            ushort* pointer2 = (ushort*)Module1.@new(2u);
            ushort* pointer3 = (ushort*)Module1.@new(2u);
            ushort* pointer4 = (ushort*)Module1.@new(2u);
            // ChecksumCheck is passed through unchanged. The native return value becomes this
            // method's return value once all native memory has been freed.
            ushort local7 = Module1.ConvertResultToPoints_RF625Device_Legacy(this._rf625Device_Legacy, (void*)pointer5, pointer, pointer2, pointer3, pointer4, ChecksumCheck);
            // The point, measure and packet counts are copied back out of the native out slots.
            count = *pointer2;
            MeasureCnt = *pointer3;
            PacketCnt = *pointer4;
            pointsBuffer = new float[2562];
            // Only indices 0 to 2559 are copied, so indices 2560 and 2561 of the new array keep
            // the default value 0.0f.
            for (int num6 = 0; num6 < 2560; num6++) {
                pointsBuffer[num6] = pointer[num6];
            }
            // All five native blocks are freed only after every value has been copied out, because
            // count, the three counters and pointsBuffer are all read from them.
            Module1.delete((void*)pointer5);
            Module1.delete((void*)pointer);
            Module1.delete((void*)pointer2);
            Module1.delete((void*)pointer3);
            Module1.delete((void*)pointer4);
            return local7;
        }

        public unsafe ushort GetNormalizedResult(ref float[] pointsBuffer, ref ushort count) {
            // This uses the same 2560-float layout as ConvertResultToPoints, but here the managed
            // array is exactly 0xa00 (2560) long, so every slot is copied.
            float* local2 = (float*)Module1.@new(10240u);
            ushort* pointer2 = (ushort*)Module1.@new(2u);
            // The two trailing arguments are fixed zeros. The native function writes the point
            // count into the single-ushort slot, and that value is copied into count.
            ushort local3 = Module1.GetNormalizedResult_RF625Device_Legacy(this._rf625Device_Legacy, local2, pointer2, 0, 0);
            count = *pointer2;
            pointsBuffer = new float[0xa00];
            for (int num = 0; num < 0xa00; num++) {
                pointsBuffer[num] = local2[num];
            }
            Module1.delete((void*)local2);
            Module1.delete((void*)pointer2);
            return local3;
        }

        public unsafe ushort UDPGetNormalizedResult(ref float[] pointsBuffer, ref ushort count) {
            float* local2 = (float*)Module1.@new(10240u);
            ushort* pointer2 = (ushort*)Module1.@new(2u);
            // Same flow as GetNormalizedResult, but it calls the UDP variant of the native
            // function.
            ushort local3 = Module1.UDPGetNormalizedResult_RF625Device_Legacy(this._rf625Device_Legacy, local2, pointer2, 0, 0);
            count = *pointer2;
            pointsBuffer = new float[0xa00];
            for (int num = 0; num < 0xa00; num++) {
                pointsBuffer[num] = local2[num];
            }
            Module1.delete((void*)local2);
            Module1.delete((void*)pointer2);
            return local3;
        }

        public unsafe uint GetSerialNumber() {
            return Module1.GetSerialNumber_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        /// <summary>
        /// The capability and configuration getters from here onward call native code on every
        /// invocation and cache nothing in this wrapper. Their int, byte and ushort results are
        /// passed back unchanged.
        /// </summary>
        public unsafe int GetCapsExternalResultSync() {
            return Module1.GetCapsExternalResultSync_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetCapsExternalMeasurementSync() {
            return Module1.GetCapsExternalMeasurementSync_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetCapsAnalogueOutputByCurrent() {
            return Module1.GetCapsAnalogueOutputByCurrent_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetCapsAnalogueOutputByVoltage() {
            return Module1.GetCapsAnalogueOutputByVoltage_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetCapsLaserModulation() {
            return Module1.GetCapsLaserModulation_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe ushort GetBaseDistance() {
            return Module1.GetBaseDistance_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe ushort GetMeasurementRangeZ() {
            return Module1.GetMeasurementRangeZ_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe ushort GetMeasurementRangeXSMR() {
            return Module1.GetMeasurementRangeXSMR_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe ushort GetMeasurementRangeXEMR() {
            return Module1.GetMeasurementRangeXEMR_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe uint GetFirmwareVersion() {
            return Module1.GetFirmwareVersion_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetLaserLevel() {
            return Module1.GetLaserLevel_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe ushort GetExposureTime() {
            return Module1.GetExposureTime_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe ushort GetSignalProcessingTime() {
            return Module1.GetSignalProcessingTime_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetLeftBoundary() {
            return Module1.GetLeftBoundary_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetWindowWidth() {
            return Module1.GetWindowWidth_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetUpperBoundary() {
            return Module1.GetUpperBoundary_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetWindowHeight() {
            return Module1.GetWindowHeight_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetExternalResultSyncEnabled() {
            return Module1.GetExternalResultSyncEnabled_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetExternalResultSyncEdge() {
            return Module1.GetExternalResultSyncEdge_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetExternalMeasurementSyncEnabled() {
            return Module1.GetExternalMeasurementSyncEnabled_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetExternalMeasurementSyncEdge() {
            return Module1.GetExternalMeasurementSyncEdge_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetAnalogueOutputSyncEnabled() {
            return Module1.GetAnalogueOutputSyncEnabled_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetAnalogueOutputSyncEdge() {
            return Module1.GetAnalogueOutputSyncEdge_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int GetAnalogueOutputTTL_OUT0Level() {
            return Module1.GetAnalogueOutputTTL_OUT0Level_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetExternalSignalDivisor() {
            return Module1.GetExternalSignalDivisor_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetMeasurementDelay() {
            return Module1.GetMeasurementDelay_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetAnalogueOutputNumberOfPoints() {
            return Module1.GetAnalogueOutputNumberOfPoints_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetAnalogueOutputPointHoldupTime() {
            return Module1.GetAnalogueOutputPointHoldupTime_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte[] GetDeviceIPAddress() {
            // The returned pointer stays owned by native code and is not freed here. The four
            // bytes are copied into a new array, so later changes to the native memory do not
            // affect the caller's copy.
            byte* local = Module1.GetDeviceIPAddress_RF625Device_Legacy(this._rf625Device_Legacy);
            byte[] buffer = new byte[4];
            buffer[0] = local[0];
            buffer[1] = local[1];
            buffer[2] = local[2];
            buffer[3] = local[3];
            return buffer;
        }

        public unsafe byte[] GetHostIPAddress() {
            // Uses the same four-byte copy as GetDeviceIPAddress: the native pointer is read at
            // indices 0 to 3 and never freed by this wrapper.
            byte* local = Module1.GetHostIPAddress_RF625Device_Legacy(this._rf625Device_Legacy);
            byte[] buffer = new byte[4];
            buffer[0] = local[0];
            buffer[1] = local[1];
            buffer[2] = local[2];
            buffer[3] = local[3];
            return buffer;
        }

        public unsafe byte[] GetNetworkMask() {
            byte* local = Module1.GetNetworkMask_RF625Device_Legacy(this._rf625Device_Legacy);
            byte[] buffer = new byte[4];
            buffer[0] = local[0];
            buffer[1] = local[1];
            buffer[2] = local[2];
            buffer[3] = local[3];
            return buffer;
        }

        public unsafe string GetHumanReadableDeviceIPAddress() {
            string local = null;
            // The string constructor reads bytes up to the first zero and decodes them with the
            // system's default ANSI code page. The native memory is neither owned nor freed here.
            local = new string(((sbyte*)Module1.GetHumanReadableDeviceIPAddress_RF625Device_Legacy(this._rf625Device_Legacy)));
            return local;
        }

        public unsafe string GetHumanReadableHostIPAddress() {
            string local = null;
            local = new string(((sbyte*)Module1.GetHumanReadableHostIPAddress_RF625Device_Legacy(this._rf625Device_Legacy)));
            return local;
        }

        public unsafe string GetHumanReadableNetworkMask() {
            string local = null;
            local = new string(((sbyte*)Module1.GetHumanReadableNetworkMask_RF625Device_Legacy(this._rf625Device_Legacy)));
            return local;
        }

        public unsafe ushort GetHostPortNumber() {
            return Module1.GetHostPortNumber_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe byte GetFrequency() {
            return Module1.GetFrequency_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe short GetRotationAngle() {
            return Module1.GetRotationAngle_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        /// <summary>
        /// None of the setters validates its range. Here, any byte from 0 to 255 reaches native
        /// code as is, and the native status code is the only indication of whether the value was
        /// accepted.
        /// </summary>
        public unsafe int SetLaserLevel(byte value) {
            byte local2 = value;
            int local = Module1.SetLaserLevel_RF625Device_Legacy(this._rf625Device_Legacy, local2);
            return local;
        }

        public unsafe int SetExposureTime(ushort value) {
            return Module1.SetExposureTime_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetSignalProcessingTime(ushort value) {
            return Module1.SetSignalProcessingTime_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetLeftBoundary(byte value) {
            return Module1.SetLeftBoundary_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetWindowWidth(byte value) {
            return Module1.SetWindowWidth_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetUpperBoundary(byte value) {
            return Module1.SetUpperBoundary_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetWindowHeight(byte value) {
            return Module1.SetWindowHeight_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        /// <summary>
        /// The sync and analogue-output setters all send true as 1 and false as 0, and the matching
        /// getters above return the native int as is.
        /// </summary>
        public unsafe int SetExternalResultSyncEnabled([MarshalAs(UnmanagedType.U1)] bool value) {
            return Module1.SetExternalResultSyncEnabled_RF625Device_Legacy(this._rf625Device_Legacy, value ? 1 : 0);
        }

        public unsafe int SetExternalResultSyncEdge([MarshalAs(UnmanagedType.U1)] bool value) {
            return Module1.SetExternalResultSyncEdge_RF625Device_Legacy(this._rf625Device_Legacy, value ? 1 : 0);
        }

        public unsafe int SetExternalMeasurementSyncEnabled([MarshalAs(UnmanagedType.U1)] bool value) {
            return Module1.SetExternalMeasurementSyncEnabled_RF625Device_Legacy(this._rf625Device_Legacy, value ? 1 : 0);
        }

        public unsafe int SetExternalMeasurementSyncEdge([MarshalAs(UnmanagedType.U1)] bool value) {
            return Module1.SetExternalMeasurementSyncEdge_RF625Device_Legacy(this._rf625Device_Legacy, value ? 1 : 0);
        }

        public unsafe int SetAnalogueOutputSyncEnabled([MarshalAs(UnmanagedType.U1)] bool value) {
            return Module1.SetAnalogueOutputSyncEnabled_RF625Device_Legacy(this._rf625Device_Legacy, value ? 1 : 0);
        }

        public unsafe int SetAnalogueOutputSyncEdge([MarshalAs(UnmanagedType.U1)] bool value) {
            return Module1.SetAnalogueOutputSyncEdge_RF625Device_Legacy(this._rf625Device_Legacy, value ? 1 : 0);
        }

        public unsafe int SetAnalogueOutputTTL_OUT0Level([MarshalAs(UnmanagedType.U1)] bool value) {
            return Module1.SetAnalogueOutputTTL_OUT0Level_RF625Device_Legacy(this._rf625Device_Legacy, value ? 1 : 0);
        }

        public unsafe int SetExternalSignalDivisor(byte value) {
            return Module1.SetExternalSignalDivisor_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetMeasurementDelay(byte value) {
            return Module1.SetMeasurementDelay_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetAnalogueOutputNumberOfPoints(byte value) {
            return Module1.SetAnalogueOutputNumberOfPoints_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetAnalogueOutputPointHoldupTime(byte value) {
            return Module1.SetAnalogueOutputPointHoldupTime_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetHostPortNumber(ushort value) {
            return Module1.SetHostPortNumber_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe int SetFrequency(byte value) {
            return Module1.SetFrequency_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        /// <summary>
        /// The signed short is forwarded as is, so negative angles reach native code unchanged.
        /// </summary>
        public unsafe int SetRotationAngle(short value) {
            return Module1.SetRotationAngle_RF625Device_Legacy(this._rf625Device_Legacy, value);
        }

        public unsafe _UDP_DEVINFOBLOCK_PC_Net GetDevBlock() {
            _UDP_DEVINFOBLOCK_PC_Net local = null;
            // The native result is passed straight to the _UDP_DEVINFOBLOCK_PC_Net constructor.
            // This method does no copying or freeing of its own.
            local = new _UDP_DEVINFOBLOCK_PC_Net(Module1.GetDevBlock_RF625Device_Legacy(this._rf625Device_Legacy));
            return local;
        }

        /// <summary>
        /// The clone shares this instance's native device pointer; the native device is not copied.
        /// Changes made through either wrapper act on the same device. Only this wrapper owns it:
        /// disposing the clone leaves the device alive.
        /// </summary>
        public unsafe void CloneParameters(ref RF625DeviceNet_Legacy dev) {
            // The clone is built with the protected constructor, so it stores the same pointer and
            // passes it to its own base.
            dev = new RF625DeviceNet_Legacy(this._rf625Device_Legacy);
            // The clone's base-level _rfDeviceObject reference is cleared, while its native
            // pointer stays the same as this instance's.
            dev._rfDeviceObject = null;
        }

        public unsafe int Reboot() {
            return Module1.Reboot_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int PowerOff() {
            return Module1.PowerOff_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int SetDevicePortNumber(ushort Port) {
            return Module1.SetDevicePortNumber_RF625Device_Legacy(this._rf625Device_Legacy, Port);
        }

        public unsafe ushort GetDevicePortNumber() {
            return Module1.GetDevicePortNumber_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int SetPixelBrightnessThreshold(byte Value) {
            return Module1.SetPixelBrightnessThreshold_RF625Device_Legacy(this._rf625Device_Legacy, Value);
        }

        public unsafe byte GetPixelBrightnessThreshold() {
            return Module1.GetPixelBrightnessThreshold_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int SetAutoExposureMode(byte Mode) {
            return Module1.SetAutoExposureMode_RF625Device_Legacy(this._rf625Device_Legacy, Mode);
        }

        public unsafe byte GetAutoExposureMode() {
            return Module1.GetAutoExposureMode_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int SetEnableLegacyMode([MarshalAs(UnmanagedType.U1)] bool Enable) {
            return Module1.SetEnableLegacyMode_RF625Device_Legacy(this._rf625Device_Legacy, Enable ? 1 : 0);
        }

        public unsafe int GetEnabledLegacyMode() {
            return Module1.GetEnabledLegacyMode_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int SetEnableRawImageMode([MarshalAs(UnmanagedType.U1)] bool Enable) {
            return Module1.SetEnableRawImageMode_RF625Device_Legacy(this._rf625Device_Legacy, Enable ? 1 : 0);
        }

        public unsafe int GetEnabledRawImageMode() {
            return Module1.GetEnabledRawImageMode_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        public unsafe int SetEnableInterpolation([MarshalAs(UnmanagedType.U1)] bool Enable) {
            return Module1.SetEnableInterpolation_RF625Device_Legacy(this._rf625Device_Legacy, Enable ? 1 : 0);
        }

        public unsafe int GetEnabledInterpolation() {
            return Module1.GetEnabledInterpolation_RF625Device_Legacy(this._rf625Device_Legacy);
        }

        /// <summary>
        /// The caller has to supply a writable ushort pointer that stays valid during the call, for
        /// example the address of a local taken in an unsafe context. The wrapper passes it
        /// straight through.
        /// </summary>
        public unsafe int GetAutoExposure(ushort* usValue) {
            return Module1.GetAutoExposure_RF625Device_Legacy(this._rf625Device_Legacy, (ushort*)usValue);
        }

        protected unsafe RF625DeviceNet_Legacy(RFDevice.RF625Device_Legacy* device)
            : base(((RFDevice.RFEthernetDevice*)device)) {
            // The flag records whether the body finished. If it did not, the finally block runs
            // base.Dispose(true), so a partly built object still releases what the base
            // constructor acquired.
            bool local = false;
            try {
                this._rf625Device_Legacy = device;
                local = true;
            }
            finally {
                if (!local) {
                    base.Dispose(true);
                }
            }
        }

        // Drops this level's view; the Ethernet base deletes the shared native object.
        private unsafe void ReleaseDevice() {
            // This level does not delete the native memory. Clearing the pointer means nothing at
            // this level refers to it once the base has cleaned up.
            this._rf625Device_Legacy = null;
        }

        /// <summary>
        /// This attribute lets corrupted-state exceptions, such as access violations from native
        /// code, propagate into this method's exception handling on .NET Framework, so the finally
        /// block below still reaches base cleanup.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                    // The finally block guarantees that base.Dispose(true) runs even if clearing
                    // this level's pointer throws.
                    this.ReleaseDevice();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // On the finalizer path this level's pointer is left as it is and only
                // base.Dispose(false) runs.
                base.Dispose(false);
            }
        }
    }
}
