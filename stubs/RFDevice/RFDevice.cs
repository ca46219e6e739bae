// Stand-in for the native RFDevice SDK and the sensors behind it (see Sim.cs). Each struct is a
// native class of the SDK; its one field is a handle to the simulated device's state, so every
// view of one native object reaches the same device. Only the members the wrappers call are here.
using System;
using System.Runtime.InteropServices;

public static unsafe partial class RFDevice
{
    static T* Alloc<T>(T value) where T : unmanaged
    {
        T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
        *p = value;
        return p;
    }

    public static RF60xDevice* CreateRF60xDevice() => Alloc(new RF60xDevice());
    public static RF605Device* CreateRF605Device() => Alloc(new RF605Device());
    public static RF603Device* CreateRF603Device() => Alloc(new RF603Device());
    public static RFEthernetDevice* CreateRFEthernetDevice() => Alloc(new RFEthernetDevice());
    public static RF620Device* CreateRF620Device() => Alloc(new RF620Device());
    public static ushort UDPPacketCounter(void* buffer) => Sim.PacketCounter(buffer);

    public struct RFDeviceObject
    {
        internal IntPtr h;
        public RFDeviceObject() { h = Sim.New("Device"); }
        /// <summary>The native destructor: closes the device's port or connection and frees its state.</summary>
        public void Destroy() => Sim.Destroy(ref h);
    }

    public struct RFSerialDevice
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RFSerialDevice() { h = Sim.New("RF60x"); }
        public int OpenPort(sbyte* portName, uint speed) => S.OpenPort(portName, speed);
        public int ClosePort() => S.ClosePort();
        public int ReadParameter(byte address, ushort parameter, uint* value) => S.ReadParameter(address, parameter, value);
        public int WriteParameter(byte address, ushort parameter, uint value) => S.WriteParameter(address, parameter, value);
        public int ReadCustomParameter(byte address, byte parameterAddress, byte size, void* value) => S.ReadCustomParameter(address, parameterAddress, size, value);
        public int WriteCustomParameter(byte address, byte parameterAddress, byte size, void* value) => S.WriteCustomParameter(address, parameterAddress, size, value);
        public int FlushToFlash(byte address) => S.FlushToFlash(address);
        public int RestoreFromFlash(byte address) => S.RestoreFromFlash(address);
        public int LockResult(byte address) => S.LockResult(address);
        public int GetMeasure(byte address, byte* buffer, int length) => S.GetMeasure(address, buffer, length);
        public int StartStream(byte address) => S.StartStream(address);
        public int StopStream(byte address) => S.StopStream(address);
        public int GetStreamMeasure(ushort* value) => S.GetStreamMeasure(value);
        public int CustomCmd(sbyte* input, uint inSize, sbyte* output, uint* outSize) => S.CustomCmd(input, inSize, output, outSize);
        public int GetPortHandle() => S.GetPortHandle();
        public static int ValidateData(byte* data, int length) => Sim.ValidateData(data, length);
    }

    public struct RF60xDevice
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RF60xDevice() { h = Sim.New("RF60x"); }
        public void BindNetworkAddress(byte address) => S.BindNetworkAddress(address);
        public int GetTimeouts(uint* a, uint* b, uint* c, uint* d, uint* e) => S.GetTimeouts(a, b, c, d, e);
        public int SetTimeouts(uint a, uint b, uint c, uint d, uint e) => S.SetTimeouts(a, b, c, d, e);
        public int HelloCmd() => S.HelloCmd();
        public int GetSingleMeasure(ushort* value, byte flags) => S.GetSingleMeasure(value);
        public int EnableSensor(int enable) => S.Register(SimRegister.SensorEnabled, enable != 0 ? 1 : 0);
        public int EnableAnalogOut(int enable) => S.Register(SimRegister.AnalogOutEnabled, enable != 0 ? 1 : 0);
        public int SetSampleAveraging(byte value) => S.Register(SimRegister.SampleAveraging, value);
        public int SetAverageModeByQuantity() => S.Register(SimRegister.AverageMode, 0);
        public int SetAverageModeByTime() => S.Register(SimRegister.AverageMode, 1);
        public int SetCANModeByRequest() => S.Register(SimRegister.CanMode, 0);
        public int SetCANModeByClk() => S.Register(SimRegister.CanMode, 1);
        public int SetLogicOutModeToRangeOverflow() => S.Register(SimRegister.LogicOutMode, 0);
        public int SetLogicOutModeToMutualSynchronization() => S.Register(SimRegister.LogicOutMode, 1);
        public int SetLogicOutModeToResZeroing() => S.Register(SimRegister.LogicOutMode, 2);
        public int SetLogicOutModeToLaserPower() => S.Register(SimRegister.LogicOutMode, 3);
        public int SetAnalogOutModeToFrameMode() => S.Register(SimRegister.AnalogOutMode, 1);
    }

    public struct RF605Device
    {
        internal IntPtr h;
        public RF605Device() { h = Sim.New("RF605"); }
    }

    public struct RF603Device
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RF603Device() { h = Sim.New("RF603"); }
        public int SetCanSpeed(uint value) => S.Store("CanSpeed", value);
        public int SetCanStdID(uint value) => S.Store("CanStdID", value);
        public int SetCanExtID(uint value) => S.Store("CanExtID", value);
        public int SetCanIdTypeToExt() => S.Store("CanIdExt", 1);
        public int SetCanIdTypeToStd() => S.Store("CanIdExt", 0);
        public int EnableCan(int enable) => S.Store("CanState", enable != 0 ? 1 : 0);
        public int SetDestinationIP(uint value) => S.Store("DestinationIP", value);
        public int SetGatewayIP(uint value) => S.Store("GatewayIP", value);
        public int SetSubnetMask(uint value) => S.Store("SubnetMask", value);
        public int SetSourceIP(uint value) => S.Store("SourceIP", value);
        public int EnableEth(int enable) => S.Store("EthState", enable != 0 ? 1 : 0);
        public uint GetCanSpeed() => (uint)S.Value("CanSpeed");
        public uint GetCanStdID() => (uint)S.Value("CanStdID");
        public uint GetCanExtID() => (uint)S.Value("CanExtID");
        public int GetCanId() => (int)S.Value(S.Value("CanIdExt") != 0 ? "CanExtID" : "CanStdID");
        public int GetCanState() => (int)S.Value("CanState");
        public int GetEthState() => (int)S.Value("EthState");
        public byte* GetDestinationIP() => S.Bytes("DestinationIP", (uint)S.Value("DestinationIP"));
        public byte* GetGatewayIP() => S.Bytes("GatewayIP", (uint)S.Value("GatewayIP"));
        public byte* GetSubnetMask() => S.Bytes("SubnetMask", (uint)S.Value("SubnetMask"));
        public byte* GetSourceIP() => S.Bytes("SourceIP", (uint)S.Value("SourceIP"));
        public sbyte* GetHumanReadableDestinationIP() => S.Text("DestinationIP", Sim.Dotted((uint)S.Value("DestinationIP")));
        public sbyte* GetHumanReadableGatewayIP() => S.Text("GatewayIP", Sim.Dotted((uint)S.Value("GatewayIP")));
        public sbyte* GetHumanReadableSubnetMask() => S.Text("SubnetMask", Sim.Dotted((uint)S.Value("SubnetMask")));
        public sbyte* GetHumanReadableSourceIP() => S.Text("SourceIP", Sim.Dotted((uint)S.Value("SourceIP")));
    }

    public struct RFEthernetDevice
    {
        internal IntPtr h;
        public RFEthernetDevice() { h = Sim.New("Device"); }
        public uint GetSocket() => Sim.Of(ref h).GetSocket();
    }

    public struct RF620Device
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RF620Device() { h = Sim.New("RF620"); }
        public static RF620Device* createRF620Device() => CreateRF620Device();
        public static ushort UDPPacketCounter(void* buffer) => Sim.PacketCounter(buffer);
        public int Connect() => S.Connect();
        public int Disconnect() => S.Disconnect();
        public int PingTest() => S.PingTest();
        public int ReadParams() => S.ReadParams();
        public int WriteParams() => S.WriteParams();
        public int FlushParams(bool factoryDefaults) => S.FlushParams(factoryDefaults);
        public int FlushParams(int factoryDefaults) => S.FlushParams(factoryDefaults != 0);
        public int UDPConnect(ushort port, sbyte* localAddress) => S.UDPConnect(port, localAddress);
        public int UDPDisconnect() => S.UDPDisconnect();
        public int GetResult(void* buffer) => S.GetResult(buffer);
        public int UDPGetResult(void* buffer) => S.UDPGetResult(buffer);
        public int GetImage(void* buffer) => S.GetImage(buffer);
        public short GetResultInclinationAngle() => S.GetResultInclinationAngle();
        public ushort ConvertResultToPoints(ushort* packet, float* points, ushort* count, int checksumCheck) => S.ConvertResultToPoints(packet, points, count, null, null, checksumCheck);
        public ushort ConvertResultToPoints(float* points, uint* micrometres, ushort* count, int checksumCheck) => S.ConvertResultToPoints(points, micrometres, count);
        public ushort GetNormalizedResult(float* points, ushort* count, int checksumCheck) => S.GetNormalizedResult(points, null, count);
        public ushort GetNormalizedResult(uint* micrometres, ushort* count, int checksumCheck) => S.GetNormalizedResult(null, micrometres, count);
        public ushort UDPGetNormalizedResult(float* points, ushort* count, int checksumCheck) => S.UDPGetNormalizedResult(points, null, count);
        public ushort UDPGetNormalizedResult(uint* micrometres, ushort* count, int checksumCheck) => S.UDPGetNormalizedResult(null, micrometres, count);
        public uint GetSerialNumber() => S.M.Serial;
        public uint GetFirmwareVersion() => S.M.Firmware;
        public ushort GetBaseDistance() => S.M.BaseDistance;
        public ushort GetMeasurementRangeZ() => S.M.RangeZ;
        public ushort GetMeasurementRangeXSMR() => S.M.Xsmr;
        public ushort GetMeasurementRangeXEMR() => S.M.Xemr;
        public int GetCapsExternalResultSync() => S.Caps(0);
        public int GetCapsExternalMeasurementSync() => S.Caps(1);
        public int GetCapsAnalogueOutputByCurrent() => S.Caps(2);
        public int GetCapsAnalogueOutputByVoltage() => S.Caps(3);
        public int GetCapsLaserModulation() => S.Caps(4);
        public byte* GetDeviceIPAddress() => S.Bytes("DeviceIP", S.DeviceIP);
        public byte* GetHostIPAddress() => S.Bytes("HostIP", Sim.HostIP);
        public byte* GetNetworkMask() => S.Bytes("NetworkMask", Sim.NetworkMask);
        public sbyte* GetHumanReadableDeviceIPAddress() => S.Text("DeviceIP", Sim.Dotted(S.DeviceIP));
        public sbyte* GetHumanReadableHostIPAddress() => S.Text("HostIP", Sim.Dotted(Sim.HostIP));
        public sbyte* GetHumanReadableNetworkMask() => S.Text("NetworkMask", Sim.Dotted(Sim.NetworkMask));
        public _UDP_DEVINFOBLOCK_PC* GetDevBlock() => (_UDP_DEVINFOBLOCK_PC*)S.GetDevBlock();
        public byte GetLaserLevel() => (byte)S.Get("LaserLevel");
        public ushort GetExposureTime() => (ushort)S.Get("ExposureTime");
        public ushort GetSignalProcessingTime() => (ushort)S.Get("SignalProcessingTime");
        public byte GetLeftBoundary() => (byte)S.Get("LeftBoundary");
        public byte GetWindowWidth() => (byte)S.Get("WindowWidth");
        public byte GetUpperBoundary() => (byte)S.Get("UpperBoundary");
        public byte GetWindowHeight() => (byte)S.Get("WindowHeight");
        public int GetExternalResultSyncEnabled() => (int)S.Get("ExternalResultSyncEnabled");
        public int GetExternalResultSyncEdge() => (int)S.Get("ExternalResultSyncEdge");
        public int GetExternalMeasurementSyncEnabled() => (int)S.Get("ExternalMeasurementSyncEnabled");
        public int GetExternalMeasurementSyncEdge() => (int)S.Get("ExternalMeasurementSyncEdge");
        public int GetAnalogueOutputSyncEnabled() => (int)S.Get("AnalogueOutputSyncEnabled");
        public int GetAnalogueOutputSyncEdge() => (int)S.Get("AnalogueOutputSyncEdge");
        public int GetAnalogueOutputTTL_OUT0Level() => (int)S.Get("AnalogueOutputTTL_OUT0Level");
        public byte GetExternalSignalDivisor() => (byte)S.Get("ExternalSignalDivisor");
        public byte GetMeasurementDelay() => (byte)S.Get("MeasurementDelay");
        public byte GetAnalogueOutputNumberOfPoints() => (byte)S.Get("AnalogueOutputNumberOfPoints");
        public byte GetAnalogueOutputPointHoldupTime() => (byte)S.Get("AnalogueOutputPointHoldupTime");
        public ushort GetHostPortNumber() => (ushort)S.Get("HostPortNumber");
        public byte GetFrequency() => (byte)S.Get("Frequency");
        public short GetRotationAngle() => (short)S.Get("RotationAngle");
        public int SetLaserLevel(byte value) => S.Set("LaserLevel", value);
        public int SetExposureTime(ushort value) => S.Set("ExposureTime", value);
        public int SetSignalProcessingTime(ushort value) => S.Set("SignalProcessingTime", value);
        public int SetLeftBoundary(byte value) => S.Set("LeftBoundary", value);
        public int SetWindowWidth(byte value) => S.Set("WindowWidth", value);
        public int SetUpperBoundary(byte value) => S.Set("UpperBoundary", value);
        public int SetWindowHeight(byte value) => S.Set("WindowHeight", value);
        public int SetExternalResultSyncEnabled(bool value) => S.Set("ExternalResultSyncEnabled", value ? 1 : 0);
        public int SetExternalResultSyncEnabled(int value) => S.Set("ExternalResultSyncEnabled", value);
        public int SetExternalResultSyncEdge(bool value) => S.Set("ExternalResultSyncEdge", value ? 1 : 0);
        public int SetExternalResultSyncEdge(int value) => S.Set("ExternalResultSyncEdge", value);
        public int SetExternalMeasurementSyncEnabled(bool value) => S.Set("ExternalMeasurementSyncEnabled", value ? 1 : 0);
        public int SetExternalMeasurementSyncEnabled(int value) => S.Set("ExternalMeasurementSyncEnabled", value);
        public int SetExternalMeasurementSyncEdge(bool value) => S.Set("ExternalMeasurementSyncEdge", value ? 1 : 0);
        public int SetExternalMeasurementSyncEdge(int value) => S.Set("ExternalMeasurementSyncEdge", value);
        public int SetAnalogueOutputSyncEnabled(bool value) => S.Set("AnalogueOutputSyncEnabled", value ? 1 : 0);
        public int SetAnalogueOutputSyncEnabled(int value) => S.Set("AnalogueOutputSyncEnabled", value);
        public int SetAnalogueOutputSyncEdge(bool value) => S.Set("AnalogueOutputSyncEdge", value ? 1 : 0);
        public int SetAnalogueOutputSyncEdge(int value) => S.Set("AnalogueOutputSyncEdge", value);
        public int SetAnalogueOutputTTL_OUT0Level(bool value) => S.Set("AnalogueOutputTTL_OUT0Level", value ? 1 : 0);
        public int SetAnalogueOutputTTL_OUT0Level(int value) => S.Set("AnalogueOutputTTL_OUT0Level", value);
        public int SetExternalSignalDivisor(byte value) => S.Set("ExternalSignalDivisor", value);
        public int SetMeasurementDelay(byte value) => S.Set("MeasurementDelay", value);
        public int SetAnalogueOutputNumberOfPoints(byte value) => S.Set("AnalogueOutputNumberOfPoints", value);
        public int SetAnalogueOutputPointHoldupTime(byte value) => S.Set("AnalogueOutputPointHoldupTime", value);
        public int SetHostPortNumber(ushort value) => S.Set("HostPortNumber", value);
        public int SetUDPFrequency(byte value) => S.Set("Frequency", value);
        public int SetRotationAngle(short value) => S.Set("RotationAngle", value);
    }

    public struct RF625Device_Legacy
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RF625Device_Legacy() { h = Sim.New("RF625"); }
        public static ushort UDPPacketCounter(void* buffer) => Sim.PacketCounter(buffer);
        public int Connect() => S.Connect();
        public int Disconnect() => S.Disconnect();
        public int PingTest() => S.PingTest();
        public int Reboot() => S.Reboot();
        public int PowerOff() => S.PowerOff();
        public int ReadParams() => S.ReadParams();
        public int WriteParams(int first, int second) => S.WriteParams();
        public int FlushParams(int factoryDefaults) => S.FlushParams(factoryDefaults != 0);
        public int UDPConnect(ushort port, sbyte* localAddress) => S.UDPConnect(port, localAddress);
        public int UDPDisconnect() => S.UDPDisconnect();
        public int GetResult(void* buffer) => S.GetResult(buffer);
        public int UDPGetResult(void* buffer, int flags) => S.UDPGetResult(buffer);
        public int GetImage(void* buffer) => S.GetImage(buffer);
        public short GetResultInclinationAngle() => S.GetResultInclinationAngle();
        public ushort ConvertResultToPoints(void* packet, float* points, ushort* count, ushort* measureCount, ushort* packetCount, int checksumCheck) => S.ConvertResultToPoints((ushort*)packet, points, count, measureCount, packetCount, checksumCheck);
        public ushort GetNormalizedResult(float* points, ushort* count, int first, int second) => S.GetNormalizedResult(points, null, count);
        public ushort UDPGetNormalizedResult(float* points, ushort* count, int first, int second) => S.UDPGetNormalizedResult(points, null, count);
        public int GetAutoExposure(ushort* value) => S.GetAutoExposure(value);
        public uint GetSerialNumber() => S.M.Serial;
        public uint GetFirmwareVersion() => S.M.Firmware;
        public ushort GetBaseDistance() => S.M.BaseDistance;
        public ushort GetMeasurementRangeZ() => S.M.RangeZ;
        public ushort GetMeasurementRangeXSMR() => S.M.Xsmr;
        public ushort GetMeasurementRangeXEMR() => S.M.Xemr;
        public int GetCapsExternalResultSync() => S.Caps(0);
        public int GetCapsExternalMeasurementSync() => S.Caps(1);
        public int GetCapsAnalogueOutputByCurrent() => S.Caps(2);
        public int GetCapsAnalogueOutputByVoltage() => S.Caps(3);
        public int GetCapsLaserModulation() => S.Caps(4);
        public byte* GetDeviceIPAddress() => S.Bytes("DeviceIP", S.DeviceIP);
        public byte* GetHostIPAddress() => S.Bytes("HostIP", Sim.HostIP);
        public byte* GetNetworkMask() => S.Bytes("NetworkMask", Sim.NetworkMask);
        public sbyte* GetHumanReadableDeviceIPAddress() => S.Text("DeviceIP", Sim.Dotted(S.DeviceIP));
        public sbyte* GetHumanReadableHostIPAddress() => S.Text("HostIP", Sim.Dotted(Sim.HostIP));
        public sbyte* GetHumanReadableNetworkMask() => S.Text("NetworkMask", Sim.Dotted(Sim.NetworkMask));
        public _UDP_DEVINFOBLOCK_PC* GetDevBlock() => (_UDP_DEVINFOBLOCK_PC*)S.GetDevBlock();
        public byte GetLaserLevel() => (byte)S.Get("LaserLevel");
        public ushort GetExposureTime() => (ushort)S.Get("ExposureTime");
        public ushort GetSignalProcessingTime() => (ushort)S.Get("SignalProcessingTime");
        public byte GetLeftBoundary() => (byte)S.Get("LeftBoundary");
        public byte GetWindowWidth() => (byte)S.Get("WindowWidth");
        public byte GetUpperBoundary() => (byte)S.Get("UpperBoundary");
        public byte GetWindowHeight() => (byte)S.Get("WindowHeight");
        public int GetExternalResultSyncEnabled() => (int)S.Get("ExternalResultSyncEnabled");
        public int GetExternalResultSyncEdge() => (int)S.Get("ExternalResultSyncEdge");
        public int GetExternalMeasurementSyncEnabled() => (int)S.Get("ExternalMeasurementSyncEnabled");
        public int GetExternalMeasurementSyncEdge() => (int)S.Get("ExternalMeasurementSyncEdge");
        public int GetAnalogueOutputSyncEnabled() => (int)S.Get("AnalogueOutputSyncEnabled");
        public int GetAnalogueOutputSyncEdge() => (int)S.Get("AnalogueOutputSyncEdge");
        public int GetAnalogueOutputTTL_OUT0Level() => (int)S.Get("AnalogueOutputTTL_OUT0Level");
        public byte GetExternalSignalDivisor() => (byte)S.Get("ExternalSignalDivisor");
        public byte GetMeasurementDelay() => (byte)S.Get("MeasurementDelay");
        public byte GetAnalogueOutputNumberOfPoints() => (byte)S.Get("AnalogueOutputNumberOfPoints");
        public byte GetAnalogueOutputPointHoldupTime() => (byte)S.Get("AnalogueOutputPointHoldupTime");
        public ushort GetHostPortNumber() => (ushort)S.Get("HostPortNumber");
        public byte GetFrequency() => (byte)S.Get("Frequency");
        public short GetRotationAngle() => (short)S.Get("RotationAngle");
        public ushort GetDevicePortNumber() => (ushort)S.Get("DevicePortNumber");
        public byte GetPixelBrightnessThreshold() => (byte)S.Get("PixelBrightnessThreshold");
        public byte GetAutoExposureMode() => (byte)S.Get("AutoExposureMode");
        public int GetEnabledLegacyMode() => (int)S.Get("LegacyMode");
        public int GetEnabledRawImageMode() => (int)S.Get("RawImageMode");
        public int GetEnabledInterpolation() => (int)S.Get("InterpolationEnabled");
        public int SetLaserLevel(byte value) => S.Set("LaserLevel", value);
        public int SetExposureTime(ushort value) => S.Set("ExposureTime", value);
        public int SetSignalProcessingTime(ushort value) => S.Set("SignalProcessingTime", value);
        public int SetLeftBoundary(byte value) => S.Set("LeftBoundary", value);
        public int SetWindowWidth(byte value) => S.Set("WindowWidth", value);
        public int SetUpperBoundary(byte value) => S.Set("UpperBoundary", value);
        public int SetWindowHeight(byte value) => S.Set("WindowHeight", value);
        public int SetExternalResultSyncEnabled(int value) => S.Set("ExternalResultSyncEnabled", value);
        public int SetExternalResultSyncEdge(int value) => S.Set("ExternalResultSyncEdge", value);
        public int SetExternalMeasurementSyncEnabled(int value) => S.Set("ExternalMeasurementSyncEnabled", value);
        public int SetExternalMeasurementSyncEdge(int value) => S.Set("ExternalMeasurementSyncEdge", value);
        public int SetAnalogueOutputSyncEnabled(int value) => S.Set("AnalogueOutputSyncEnabled", value);
        public int SetAnalogueOutputSyncEdge(int value) => S.Set("AnalogueOutputSyncEdge", value);
        public int SetAnalogueOutputTTL_OUT0Level(int value) => S.Set("AnalogueOutputTTL_OUT0Level", value);
        public int SetExternalSignalDivisor(byte value) => S.Set("ExternalSignalDivisor", value);
        public int SetMeasurementDelay(byte value) => S.Set("MeasurementDelay", value);
        public int SetAnalogueOutputNumberOfPoints(byte value) => S.Set("AnalogueOutputNumberOfPoints", value);
        public int SetAnalogueOutputPointHoldupTime(byte value) => S.Set("AnalogueOutputPointHoldupTime", value);
        public int SetHostPortNumber(ushort value) => S.Set("HostPortNumber", value);
        public int SetFrequency(byte value) => S.Set("Frequency", value);
        public int SetRotationAngle(short value) => S.Set("RotationAngle", value);
        public int SetDevicePortNumber(ushort value) => S.Set("DevicePortNumber", value);
        public int SetPixelBrightnessThreshold(byte value) => S.Set("PixelBrightnessThreshold", value);
        public int SetAutoExposureMode(byte value) => S.Set("AutoExposureMode", value);
        public int SetEnableLegacyMode(int enable) => S.Set("LegacyMode", enable);
        public int SetEnableRawImageMode(int enable) => S.Set("RawImageMode", enable);
        public int SetEnableInterpolation(int enable) => S.Set("InterpolationEnabled", enable);
    }

    public struct RF625Device
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RF625Device() { h = Sim.New("RF625"); }
        public int ReadParams() => S.ReadParams();
        public int WriteParams(int flags) => S.WriteParams();
        public int GetAutoExposure(ushort* value) => S.GetAutoExposure(value);
        public byte GetLaserLevel() => (byte)S.Get("LaserLevel");
        public ushort GetExposureTime() => (ushort)S.Get("ExposureTime");
        public ushort GetFrequency() => (ushort)S.Get("Frequency");
        public ushort GetExternalSignalDivisor() => (ushort)S.Get("ExternalSignalDivisor");
        public ushort GetUpperBoundary() => (ushort)S.Get("UpperBoundary");
        public ushort GetTCPPortNumber() => (ushort)S.Get("TCPPortNumber");
        public int GetEnableDHS() => (int)S.Get("DHS");
        public byte GetDifBrightness() => (byte)S.Get("DifBrightness");
        public int GetKeepTCPEnabled() => (int)S.Get("KeepTCPEnabled");
        public ushort GetKeepTCPTime() => (ushort)S.Get("KeepTCPTime");
        public int GetFilterEnabled() => (int)S.Get("FilterEnabled");
        public ushort GetFilterParam() => (ushort)S.Get("FilterParam");
        public int GetSmoothEnabled() => (int)S.Get("SmoothEnabled");
        public ushort GetSmoothParam() => (ushort)S.Get("SmoothParam");
        public byte GetROIAH() => (byte)S.Get("ROIAH");
        public byte GetROIAP() => (byte)S.Get("ROIAP");
        public int GetROIEnabled() => (int)S.Get("ROIEnabled");
        public int GetAnalogEnabled() => (int)S.Get("AnalogEnabled");
        public ushort GetSyncType() => (ushort)S.Get("SyncType");
        public ushort GetSyncChannels() => (ushort)S.Get("SyncChannels");
        public byte GetSyncMeasure() => (byte)S.Get("SyncMeasure");
        public ushort GetSyncFreq() => (ushort)S.Get("SyncFreq");
        public ushort GetSyncDelay() => (ushort)S.Get("SyncDelay");
        public byte GetSyncDivider() => (byte)S.Get("SyncDivider");
        public int GetUDPStreamEnabled() => (int)S.Get("UDPStream");
        public int GetAveragingEnabled() => (int)S.Get("Averaging");
        public byte GetDropCountersExt() => (byte)S.Get("DropCountersExt");
        public byte GetDropCountersInt() => (byte)S.Get("DropCountersInt");
        public byte GetInterpolation() => (byte)S.Get("Interpolation");
        public int SetLaserLevel(byte value) => S.Set("LaserLevel", value);
        public int SetExposureTime(ushort value) => S.Set("ExposureTime", value);
        public int SetFrequency(ushort value) => S.Set("Frequency", value);
        public int SetExternalSignalDivisor(ushort value) => S.Set("ExternalSignalDivisor", value);
        public int SetUpperBoundary(ushort value) => S.Set("UpperBoundary", value);
        public int SetWindowHeight(ushort value) => S.Set("WindowHeight", value);
        public int SetTCPPortNumber(ushort value) => S.Set("TCPPortNumber", value);
        public int SetEnableDHS(int enable) => S.Set("DHS", enable);
        public int SetDifBrightness(byte value) => S.Set("DifBrightness", value);
        public int SetKeepTCP(int enable, ushort time) => S.Set("KeepTCPEnabled", enable) & S.Set("KeepTCPTime", time);
        public int SetFilter(int enable, ushort param) => S.Set("FilterEnabled", enable) & S.Set("FilterParam", param);
        public int SetSmooth(int enable, ushort param) => S.Set("SmoothEnabled", enable) & S.Set("SmoothParam", param);
        public int SetROIAH(byte value) => S.Set("ROIAH", value);
        public int SetROIAP(byte value) => S.Set("ROIAP", value);
        public int SetROI(int enable, ushort upperBoundary, ushort windowHeight, byte ap, byte ah) =>
            S.Set("ROIEnabled", enable) & SetUpperBoundary(upperBoundary) & SetWindowHeight(windowHeight) & SetROIAP(ap) & SetROIAH(ah);
        public int SetAnalog(int enable, byte type) => S.Set("AnalogEnabled", enable) & S.Set("AnalogType", type);
        public int SetSync(ushort type, ushort channels, byte measureSync, ushort freq, ushort delay, byte divider, int a, int b, int c, int d) =>
            S.Set("SyncType", type) & S.Set("SyncChannels", channels) & S.Set("SyncMeasure", measureSync) & S.Set("SyncFreq", freq) & S.Set("SyncDelay", delay) & S.Set("SyncDivider", divider);
        public int SetUDPStream(int enable) => S.Set("UDPStream", enable);
        public int SetAveraging(int enable) => S.Set("Averaging", enable);
        public int SetDropCountersExt(byte seconds) => S.Set("DropCountersExt", seconds);
        public int SetDropCountersInt(byte seconds) => S.Set("DropCountersInt", seconds);
        public int SetInterpolation(byte type) => S.Set("Interpolation", type);
    }

    public struct RF65xDevice
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RF65xDevice() { h = Sim.New("RF65x"); }
        public int HelloCmd() => S.HelloCmd();
        public int EthernetOpenPort() => S.EthernetOpenPort();
        public int EthernetGetStreamMeasure() => S.EthernetGetStreamMeasure();
        public int StartStream() => S.StartStream();
        public int StopStream() => S.StopStream();
        public int GetStreamMeasure(ushort* value) => S.GetStreamMeasure(value);
        public void BindNetworkAddress(byte address) => S.BindNetworkAddress(address);
        public int GetSingleMeasure(ushort* value) => S.GetSingleMeasure(value);
    }

    public struct RF656Device
    {
        internal IntPtr h;
        Sim S => Sim.Of(ref h);
        public RF656Device() { h = Sim.New("RF656"); }
        public int SetResTypeBoundaryQuantity(uint value) => S.Store("ResTypeBoundaryQuantity", value);
        public int SetControlBoundaryNumber(uint value) => S.Store("ControlBoundaryNumber", value);
        public int SetLowLimit(uint value) => S.Store("LowLimit", value);
        public int SetUpLimit(uint value) => S.Store("UpLimit", value);
        public int SetOutputLogicControl(uint value) => S.Store("OutputLogicControl", value);
        public uint GetResTypeBoundaryQuantity() => (uint)S.Value("ResTypeBoundaryQuantity");
        public uint GetControlBoundaryNumber() => (uint)S.Value("ControlBoundaryNumber");
        public uint GetLowLimit() => (uint)S.Value("LowLimit");
        public uint GetUpLimit() => (uint)S.Value("UpLimit");
        public uint GetOutputLogicControl() => (uint)S.Value("OutputLogicControl");
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _UDP_DEVINFOBLOCK_PC
    {
        public ushort DeviceType;
        public fixed byte IP[4];
        public fixed byte MAC[6];
        public fixed byte Info[256];
        public _UDP_DEVINFOBLOCK_PC* pNextDevBlock;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _RFCOM_HELLO_ANSWER_
    {
        public byte DeviceType;
        public byte DeviceModificaton;
        public ushort DeviceSerial;
        public ushort DeviceMaxDistance;
        public ushort DeviceRange;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _RF60x_STREAM_VALUE_
    {
        public ushort Measure;
        public byte Status;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _RF60x_UDP_PACKET_
    {
        public fixed byte rf60xValArray[168 * 3];
        public ushort DeviceSerial;
        public ushort DeviceBaseDistance;
        public ushort DeviceMeasureRange;
        public byte PackCount;
        public byte PacketControlSumm;
    }

    public struct _RF65x_UDP_PACKET_ { }
    public struct _RF60x_HANDLE_CONTEXT_ { }
    public enum RFEthernetConnection { }
}
