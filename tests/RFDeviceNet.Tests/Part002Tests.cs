/*
 * Runs the RFDeviceNet wrappers reached through the Part002 alias against simulated devices.
 * Besides the serial, RF60x, RF603 and RF620 cases, it covers RFDeviceObjectNet, RF65x, RF656,
 * RF625 and the legacy RF625. Each test creates a device, opens a port or connects after
 * Initialize, calls setters and compares getter values and 1/0 results. RFDevice's static
 * SimulatedTarget, SimulatedSlope and LiveDevices are shared, as is the library's
 * Initialize/Cleanup state, so tests that call Cleanup restore Initialize in a finally block.
 * CheckRF65x, Fill and Text are helpers used by several tests.
 */
extern alias Part002;
using System;
using System.Runtime.InteropServices;
using System.Text;
using Part002::RFDeviceNet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time across the assembly because of the CollectionBehavior attribute; the
/// LiveDevices deltas and the static simulator settings depend on that.
/// </summary>
public class Part002Tests
{
    [Fact]
    public void LibraryStartsAndStops()
    {
        // Initialize reports 1. Cleanup here leaves the library stopped, so tests that need it
        // call Initialize themselves.
        Assert.Equal(1, RFDeviceObjectNet.Initialize());
        RFDeviceObjectNet.Cleanup();
    }

    [Fact]
    public void DeviceObjectCreatesNativeObjectAndDisposeDeletesItOnce()
    {
        int live = RFDevice.LiveDevices;
        // Constructing the wrapper creates one native object, and a second Dispose must not delete
        // it again.
        var device = new RFDeviceObjectNet();
        Assert.Equal(live + 1, RFDevice.LiveDevices);
        device.Dispose();
        device.Dispose();
        Assert.Equal(live, RFDevice.LiveDevices);
    }

    [Fact]
    public void SerialPortIsHeldByOneDeviceAndCallsFailWhenClosed()
    {
        using (var first = RFSerialDeviceNet.CreateRFSerialDevice())
        using (var second = RF60xDeviceNet.CreateRF60xDevice())
        {
            uint value = 0;
            // An empty name is refused, and a port held by one device is refused to another, even
            // one of a different model.
            Assert.Equal(0, first.OpenPort("", 9600));
            Assert.Equal(1, first.OpenPort("P002_HELD", 9600));
            Assert.NotEqual(IntPtr.Zero, first.GetPortHandle());
            Assert.Equal(0, second.OpenPort("P002_HELD", 9600));
            Assert.Equal(1, first.ClosePort());
            Assert.Equal(IntPtr.Zero, first.GetPortHandle());
            // With the port closed, reads, writes and LockResult all fail.
            Assert.Equal(0, first.ReadParameter(1, 10, ref value));
            Assert.Equal(0, first.WriteParameter(1, 10, 5));
            Assert.Equal(0, first.LockResult(1));
            Assert.Equal(1, second.OpenPort("P002_HELD", 9600));
        }
    }

    [Fact]
    public void ParameterWrittenAfterFlushIsUndoneByRestore()
    {
        using (var device = RFSerialDeviceNet.CreateRFSerialDevice())
        {
            uint value = 0;
            Assert.Equal(1, device.OpenPort("P002_PARAM", 9600));
            Assert.Equal(1, device.WriteParameter(1, 40, 7));
            Assert.Equal(1, device.FlushToFlash(1));
            Assert.Equal(1, device.WriteParameter(1, 40, 9));
            Assert.Equal(1, device.ReadParameter(1, 40, ref value));
            Assert.Equal(9u, value);
            Assert.Equal(1, device.RestoreFromFlash(1));
            Assert.Equal(1, device.ReadParameter(1, 40, ref value));
            Assert.Equal(7u, value);
            // Address 2 does not answer, so reading from it and flushing it both fail.
            Assert.Equal(0, device.ReadParameter(2, 40, ref value));
            Assert.Equal(0, device.FlushToFlash(2));
        }
    }

    [Fact]
    public void LatchedAndStreamedMeasuresFollowSimulatedTarget()
    {
        using (var device = RFSerialDeviceNet.CreateRFSerialDevice())
        {
            byte latched = 0;
            ushort streamed = 0;
            Assert.Equal(1, device.OpenPort("P002_MEASURE", 9600));
            // LockResult captures 0x1234 and ignores the later 0x2345, and the byte-sized read
            // gives the low byte 0x34. The stream, by contrast, reads the live 0x2345.
            RFDevice.SimulatedTarget = 0x1234;
            Assert.Equal(1, device.LockResult(1));
            RFDevice.SimulatedTarget = 0x2345;
            Assert.Equal(1, device.GetMeasure(1, ref latched, 2));
            Assert.Equal(0x34, latched);
            Assert.Equal(0, device.GetStreamMeasure(ref streamed));
            Assert.Equal(1, device.StartStream(1));
            Assert.Equal(1, device.GetStreamMeasure(ref streamed));
            Assert.Equal(0x2345, streamed);
            Assert.Equal(1, device.StopStream(1));
            Assert.Equal(0, device.GetStreamMeasure(ref streamed));
        }
    }

    [Fact]
    public void RF60xControlAnswersAtBoundAddressAndWritesRegisters()
    {
        using (var device = RF60xDeviceNet.CreateRF60xDevice())
        {
            uint a = 0, b = 0, c = 0, d = 0, e = 0;
            ushort measure = 0;
            Assert.Equal(1, device.OpenPort("P002_RF60X", 9600));
            // While the device is bound to address 2 every control call fails; rebinding to 1
            // makes the same calls succeed.
            device.BindNetworkAddress(2);
            Assert.Equal(0, device.HelloCmd());
            Assert.Equal(0, device.SetTimeouts(1, 2, 3, 4, 5));
            Assert.Equal(0, device.GetSingleMeasure(ref measure));
            Assert.Equal(0, device.EnableAnalogOut(true));
            device.BindNetworkAddress(1);
            Assert.Equal(1, device.HelloCmd());
            Assert.Equal(1, device.SetTimeouts(1, 2, 3, 4, 5));
            Assert.Equal(1, device.GetTimeouts(ref a, ref b, ref c, ref d, ref e));
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5 }, new[] { a, b, c, d, e });
            RFDevice.SimulatedTarget = 4321;
            Assert.Equal(1, device.GetSingleMeasure(ref measure));
            Assert.Equal(4321, measure);
            // Each step pairs a setter with the register it must change and the value expected
            // there; a is reused as the read target.
            var steps = new (Func<int> Set, RFDevice.SimRegister Register, uint Value)[]
            {
                (() => device.EnableAnalogOut(true), RFDevice.SimRegister.AnalogOutEnabled, 1),
                (() => device.SetSampleAveraging(9), RFDevice.SimRegister.SampleAveraging, 9),
                (() => device.SetAverageModeByTime(), RFDevice.SimRegister.AverageMode, 1),
                (() => device.SetAverageModeByQuantity(), RFDevice.SimRegister.AverageMode, 0),
                (() => device.SetCANModeByClk(), RFDevice.SimRegister.CanMode, 1),
                (() => device.SetCANModeByRequest(), RFDevice.SimRegister.CanMode, 0),
                (() => device.SetLogicOutModeToLaserPower(), RFDevice.SimRegister.LogicOutMode, 3),
                (() => device.SetLogicOutModeToResZeroing(), RFDevice.SimRegister.LogicOutMode, 2),
                (() => device.SetLogicOutModeToMutualSynchronization(), RFDevice.SimRegister.LogicOutMode, 1),
                (() => device.SetLogicOutModeToRangeOverflow(), RFDevice.SimRegister.LogicOutMode, 0),
                (() => device.SetAnalogOutModeToFrameMode(), RFDevice.SimRegister.AnalogOutMode, 1),
                (() => device.EnableAnalogOut(false), RFDevice.SimRegister.AnalogOutEnabled, 0),
                (() => device.EnableSensor(false), RFDevice.SimRegister.SensorEnabled, 0),
            };
            // Steps run in order, so LogicOutMode walks 3, 2, 1, 0. EnableSensor(false) comes last
            // and leaves the sensor off for the checks below.
            foreach (var step in steps)
            {
                Assert.Equal(1, step.Set());
                Assert.Equal(1, device.ReadParameter(1, (ushort)step.Register, ref a));
                Assert.Equal(step.Value, a);
            }
            // With the sensor disabled, both single measures and StartStream fail until
            // EnableSensor(true).
            Assert.Equal(0, device.GetSingleMeasure(ref measure));
            Assert.Equal(0, device.StartStream(1));
            Assert.Equal(1, device.EnableSensor(true));
            Assert.Equal(1, device.GetSingleMeasure(ref measure));
        }
    }

    [Fact]
    public void RF603StoresCanAndEthernetSettings()
    {
        using (var device = RF603DeviceNet.CreateRF603Device())
        {
            Assert.Equal(1, device.OpenPort("P002_RF603", 9600));
            Assert.Equal(1, device.SetCanSpeed(250));
            Assert.Equal(1, device.SetCanStdID(0x12));
            Assert.Equal(1, device.SetCanExtID(0x1ABCD));
            // GetCanId follows the ID type: ext gives 0x1ABCD and std gives 0x12.
            Assert.Equal(1, device.SetCanIdTypeToExt());
            Assert.Equal(0x1ABCD, device.GetCanId());
            Assert.Equal(1, device.SetCanIdTypeToStd());
            Assert.Equal(0x12, device.GetCanId());
            Assert.Equal(new uint[] { 250, 0x12, 0x1ABCD }, new[] { device.GetCanSpeed(), device.GetCanStdID(), device.GetCanExtID() });
            Assert.Equal(1, device.EnableCan(true));
            Assert.Equal(1, device.EnableEth(true));
            Assert.Equal(1, device.GetCanState());
            Assert.Equal(1, device.GetEthState());
            // The CAN and Ethernet enable flags are independent: turning Ethernet off leaves CAN
            // on.
            Assert.Equal(1, device.EnableEth(false));
            Assert.Equal(0, device.GetEthState());
            Assert.Equal(1, device.GetCanState());
            Assert.Equal(1, device.SetDestinationIP(0xC0A80102));
            Assert.Equal(1, device.SetGatewayIP(0xC0A80101));
            Assert.Equal(1, device.SetSubnetMask(0xFFFFFF00));
            Assert.Equal(1, device.SetSourceIP(0x0A000005));
            Assert.Equal("192.168.1.2", device.GetHumanReadableDestinationIP());
            Assert.Equal("192.168.1.1", device.GetHumanReadableGatewayIP());
            Assert.Equal("255.255.255.0", device.GetHumanReadableSubnetMask());
            Assert.Equal("10.0.0.5", device.GetHumanReadableSourceIP());
        }
    }

    [Fact]
    public void EthernetDeviceHasSocketOnlyWhileConnected()
    {
        RFDeviceObjectNet.Initialize();
        // Each of the two wrappers adds one live native object.
        int live = RFDevice.LiveDevices;
        using (var device = RFEthernetDeviceNet.CreateRFEthernetDevice())
        using (var scanner = RF620DeviceNet.CreateRF620Device())
        {
            Assert.Equal(live + 2, RFDevice.LiveDevices);
            // GetSocket returns 0 for a device that never connected, nonzero while the scanner is
            // connected and 0 again after Disconnect.
            Assert.Equal(0ul, device.GetSocket());
            Assert.Equal(1, scanner.Connect());
            Assert.NotEqual(0ul, scanner.GetSocket());
            Assert.Equal(1, scanner.Disconnect());
            Assert.Equal(0ul, scanner.GetSocket());
        }
    }

    [Fact]
    public unsafe void DevInfoBlocksAreCopiedAndWalkedWithGetNext()
    {
        int size = sizeof(RFDevice._UDP_DEVINFOBLOCK_PC);
        // The blocks live in unmanaged memory so their addresses stay fixed; Fill clears each
        // block before setting fields, and the finally block frees both.
        var first = (RFDevice._UDP_DEVINFOBLOCK_PC*)Marshal.AllocHGlobal(size);
        var second = (RFDevice._UDP_DEVINFOBLOCK_PC*)Marshal.AllocHGlobal(size);
        try
        {
            // first links to second, and second's link is null, so the walk is first, then second,
            // then an empty block. Seed 10 gives IP 10..13 and MAC 20..25; seed 20 gives IP 20..23
            // and MAC 30..35.
            Fill(first, 620, 10, "first", second);
            Fill(second, 625, 20, "second", null);
            var block = new _UDP_DEVINFOBLOCK_PC_Net(first);
            Assert.Equal(620, block.DeviceType);
            Assert.Equal(new byte[] { 10, 11, 12, 13 }, block.IP);
            Assert.Equal(new byte[] { 20, 21, 22, 23, 24, 25 }, block.MAC);
            Assert.Equal("first", Text(block.Info));
            var next = block.GetNext();
            Assert.Equal(625, next.DeviceType);
            Assert.Equal(new byte[] { 20, 21, 22, 23 }, next.IP);
            Assert.Equal(new byte[] { 30, 31, 32, 33, 34, 35 }, next.MAC);
            Assert.Equal("second", Text(next.Info));
            // Past the last block, GetNext yields DeviceType 0 and a null _pDevBlock.
            var end = next.GetNext();
            Assert.Equal(0, end.DeviceType);
            Assert.True(end._pDevBlock == null);
        }
        finally
        {
            Marshal.FreeHGlobal((IntPtr)first);
            Marshal.FreeHGlobal((IntPtr)second);
        }
    }

    // Subclasses reach the protected parameterless constructors, which must build one shared native object.
    class DerivedSerial : RFSerialDeviceNet { }
    class DerivedRF60x : RF60xDeviceNet { }
    class DerivedRF605 : RF605DeviceNet { }
    class DerivedRF603 : RF603DeviceNet { }
    class DerivedEthernet : RFEthernetDeviceNet { }
    class DerivedRF620 : RF620DeviceNet { }
    class DerivedRF625Legacy : RF625DeviceNet_Legacy { }
    class DerivedRF625 : RF625DeviceNet { }

    [Fact]
    public void DisposingSerialDevicesFreesPortAndDeletesNativeObjectOnce()
    {
        // Every factory and derived serial type opens the same port name, and each iteration then
        // opens it on a fresh device to show that Dispose released it.
        var factories = new Func<RFSerialDeviceNet>[]
        {
            RFSerialDeviceNet.CreateRFSerialDevice, RF60xDeviceNet.CreateRF60xDevice, RF605DeviceNet.CreateRF605Device,
            RF603DeviceNet.CreateRF603Device, RF65xDeviceNet.CreateRF65xDevice, RF656DeviceNet.CreateRF656Device,
            () => new DerivedSerial(), () => new DerivedRF60x(), () => new DerivedRF605(), () => new DerivedRF603(),
        };
        foreach (var create in factories)
        {
            int live = RFDevice.LiveDevices;
            var device = create();
            Assert.Equal(live + 1, RFDevice.LiveDevices);
            Assert.Equal(1, device.OpenPort("P002_RELEASE", 9600));
            // Disposing twice must delete the native object once: LiveDevices returns to the count
            // taken before creation.
            device.Dispose();
            device.Dispose();
            Assert.Equal(live, RFDevice.LiveDevices);
            using (var other = RFSerialDeviceNet.CreateRFSerialDevice())
            {
                Assert.Equal(1, other.OpenPort("P002_RELEASE", 9600));
            }
        }
    }

    [Fact]
    public void DisposingEthernetDevicesDeletesNativeObjectOnce()
    {
        RFDeviceObjectNet.Initialize();
        var factories = new Func<RFEthernetDeviceNet>[]
        {
            RFEthernetDeviceNet.CreateRFEthernetDevice, RF620DeviceNet.CreateRF620Device,
            RF625DeviceNet_Legacy.CreateRF625Device_Legacy, RF625DeviceNet.CreateRF625Device,
            () => new DerivedEthernet(), () => new DerivedRF620(), () => new DerivedRF625Legacy(), () => new DerivedRF625(),
        };
        foreach (var create in factories)
        {
            int live = RFDevice.LiveDevices;
            var device = create();
            Assert.Equal(live + 1, RFDevice.LiveDevices);
            // RF620 and legacy RF625 instances connect and must return 1. For other types both
            // casts give null and the ?? chain falls through to 1, so no connect is tried. A 0
            // from Connect is not null, so it still fails the assert.
            Assert.Equal(1, (device as RF620DeviceNet)?.Connect() ?? (device as RF625DeviceNet_Legacy)?.Connect() ?? 1);
            device.Dispose();
            device.Dispose();
            Assert.Equal(live, RFDevice.LiveDevices);
        }
    }

    [Fact]
    public void RF620ConnectsOnlyAfterInitializeAndPingsWhileConnected()
    {
        using (var scanner = RF620DeviceNet.CreateRF620Device())
        {
            // Cleanup sits in try and Initialize in finally, which keeps the library running for
            // later tests even if an assert fails.
            RFDeviceObjectNet.Cleanup();
            try
            {
                Assert.Equal(0, scanner.Connect());
                Assert.Equal(0, scanner.PingTest());
            }
            finally
            {
                RFDeviceObjectNet.Initialize();
            }
            Assert.Equal(1, scanner.Connect());
            Assert.Equal(1, scanner.PingTest());
            RFDevice.SimulatedTarget = 8192;
            try
            {
                RFDevice.SimulatedSlope = 1;
                // At target 8192 the inclination is 21 for slope 1 and -50 for slope -3; slope is
                // reset to 0 in finally.
                Assert.Equal(21, scanner.GetResultInclinationAngle());
                RFDevice.SimulatedSlope = -3;
                Assert.Equal(-50, scanner.GetResultInclinationAngle());
            }
            finally
            {
                RFDevice.SimulatedSlope = 0;
            }
            Assert.Equal(1, scanner.Disconnect());
            Assert.Equal(0, scanner.PingTest());
        }
    }

    [Fact]
    public void RF620SettingsMoveBetweenWorkingDeviceAndFlashCopies()
    {
        RFDeviceObjectNet.Initialize();
        using (var s = RF620DeviceNet.CreateRF620Device())
        {
            // Every transfer between the working copy, the device and flash fails before Connect.
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { s.ReadParams(), s.WriteParams(), s.FlushParams(false), s.FlushParams(true) });
            Assert.Equal(1, s.Connect());
            // All setters run in order while the array is built; Assert.All then checks that each
            // one returned 1.
            Assert.All(new[]
            {
                s.SetLaserLevel(11), s.SetExposureTime(1200), s.SetSignalProcessingTime(130), s.SetLeftBoundary(14),
                s.SetWindowWidth(150), s.SetUpperBoundary(16), s.SetWindowHeight(170), s.SetExternalResultSyncEnabled(true),
                s.SetExternalResultSyncEdge(true), s.SetExternalMeasurementSyncEnabled(true), s.SetExternalMeasurementSyncEdge(true),
                s.SetAnalogueOutputSyncEnabled(true), s.SetAnalogueOutputSyncEdge(true), s.SetAnalogueOutputTTL_OUT0Level(true),
                s.SetExternalSignalDivisor(18), s.SetMeasurementDelay(19), s.SetAnalogueOutputNumberOfPoints(20),
                s.SetAnalogueOutputPointHoldupTime(21), s.SetHostPortNumber(50022), s.SetUDPFrequency(23), s.SetRotationAngle(-24),
            }, r => Assert.Equal(1, r));
            // Getters in the same order must return the set values; the value set by
            // SetUDPFrequency is read back through GetFrequency.
            Assert.Equal(new long[] { 11, 1200, 130, 14, 150, 16, 170, 1, 1, 1, 1, 1, 1, 1, 18, 19, 20, 21, 50022, 23, -24 }, new long[]
            {
                s.GetLaserLevel(), s.GetExposureTime(), s.GetSignalProcessingTime(), s.GetLeftBoundary(),
                s.GetWindowWidth(), s.GetUpperBoundary(), s.GetWindowHeight(), s.GetExternalResultSyncEnabled(),
                s.GetExternalResultSyncEdge(), s.GetExternalMeasurementSyncEnabled(), s.GetExternalMeasurementSyncEdge(),
                s.GetAnalogueOutputSyncEnabled(), s.GetAnalogueOutputSyncEdge(), s.GetAnalogueOutputTTL_OUT0Level(),
                s.GetExternalSignalDivisor(), s.GetMeasurementDelay(), s.GetAnalogueOutputNumberOfPoints(),
                s.GetAnalogueOutputPointHoldupTime(), s.GetHostPortNumber(), s.GetFrequency(), s.GetRotationAngle(),
            });
            // After write and flush, the local SetLaserLevel(99) is lost when ReadParams reloads
            // 11 from the device. FlushParams(true) then restores the factory values 200, 300 and
            // 0.
            Assert.Equal(1, s.WriteParams());
            Assert.Equal(1, s.FlushParams(false));
            Assert.Equal(1, s.SetLaserLevel(99));
            Assert.Equal(1, s.ReadParams());
            Assert.Equal(11, s.GetLaserLevel());
            Assert.Equal(1, s.FlushParams(true));
            Assert.Equal(1, s.ReadParams());
            Assert.Equal(new long[] { 200, 300, 0 }, new long[] { s.GetLaserLevel(), s.GetExposureTime(), s.GetExternalResultSyncEnabled() });
        }
    }

    [Fact]
    public void RF620ReportsIdentityAddressesDevBlockAndClone()
    {
        RFDeviceObjectNet.Initialize();
        using (var s = RF620DeviceNet.CreateRF620Device())
        {
            // Identity and capability values of the simulated RF620. The Caps getters return 1 or
            // 0 per feature, with current output reported as 0.
            Assert.Equal(new long[] { 620017, 0x0203, 100, 250, 80, 160, 1, 1, 0, 1, 1 }, new long[]
            {
                s.GetSerialNumber(), s.GetFirmwareVersion(), s.GetBaseDistance(), s.GetMeasurementRangeZ(),
                s.GetMeasurementRangeXSMR(), s.GetMeasurementRangeXEMR(), s.GetCapsExternalResultSync(),
                s.GetCapsExternalMeasurementSync(), s.GetCapsAnalogueOutputByCurrent(), s.GetCapsAnalogueOutputByVoltage(),
                s.GetCapsLaserModulation(),
            });
            Assert.Equal("127.0.0.1", s.GetHumanReadableHostIPAddress());
            Assert.Equal("255.0.0.0", s.GetHumanReadableNetworkMask());
            var block = s.GetDevBlock();
            Assert.Equal(620, block.DeviceType);
            Assert.StartsWith("127.0.0.", s.GetHumanReadableDeviceIPAddress());
            Assert.Equal(s.GetHumanReadableDeviceIPAddress(), string.Join(".", block.IP));
            // Text trims trailing zero bytes, so the Info text compares exactly.
            Assert.Equal("RF620 SN 620017", Text(block.Info));
            RF620DeviceNet clone = null;
            // The clone is a new wrapper over the same settings and connection: after s connects
            // the clone pings, and its laser change shows in s. Disposing the clone must leave
            // LiveDevices unchanged.
            s.CloneParameters(ref clone);
            Assert.NotSame(s, clone);
            Assert.Equal(1, s.Connect());
            Assert.Equal(1, clone.PingTest());
            Assert.Equal(1, clone.SetLaserLevel(77));
            Assert.Equal(77, s.GetLaserLevel());
            int live = RFDevice.LiveDevices;
            clone.Dispose();
            Assert.Equal(live, RFDevice.LiveDevices);
            Assert.Equal(1, s.Disconnect());
        }
    }

    [Fact]
    public unsafe void UdpLinkNeedsValidAddressAndCounterIsReadFromPacket()
    {
        RFDeviceObjectNet.Initialize();
        using (var s = RF620DeviceNet.CreateRF620Device())
        using (var legacy = RF625DeviceNet_Legacy.CreateRF625Device_Legacy())
        {
            // Malformed addresses fail, whether three octets or an octet of 256. UDPDisconnect
            // without an open UDP link returns 0, so a second disconnect returns 0 too.
            Assert.Equal(0, s.UDPConnect(50001, "127.0.0"));
            Assert.Equal(0, legacy.UDPConnect(50001, "127.0.0.256"));
            Assert.Equal(0, s.UDPDisconnect());
            Assert.Equal(1, s.UDPConnect(50001, "127.0.0.1"));
            Assert.Equal(1, legacy.UDPConnect(50001, "127.0.0.1"));
            Assert.Equal(1, s.UDPDisconnect());
            Assert.Equal(1, legacy.UDPDisconnect());
            Assert.Equal(0, s.UDPDisconnect());
        }
        // Both classes read the counter from the packet's first ushort; the following ushort, 7,
        // is ignored.
        ushort* packet = stackalloc ushort[4];
        packet[0] = 0x4321;
        packet[1] = 7;
        Assert.Equal(0x4321, RF620DeviceNet.UDPPacketCounter((IntPtr)packet));
        Assert.Equal(0x4321, RF625DeviceNet_Legacy.UDPPacketCounter((IntPtr)packet));
    }

    [Fact]
    public void RF625LegacySettingsRoundTripAndPersist()
    {
        RFDeviceObjectNet.Initialize();
        using (var s = RF625DeviceNet_Legacy.CreateRF625Device_Legacy())
        {
            // Before Connect, ReadParams, WriteParams and FlushParams(false) all fail.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { s.ReadParams(), s.WriteParams(), s.FlushParams(false) });
            Assert.Equal(1, s.Connect());
            Assert.All(new[]
            {
                s.SetLaserLevel(11), s.SetExposureTime(1200), s.SetSignalProcessingTime(130), s.SetLeftBoundary(14),
                s.SetWindowWidth(150), s.SetUpperBoundary(16), s.SetWindowHeight(170), s.SetExternalResultSyncEnabled(true),
                s.SetExternalResultSyncEdge(true), s.SetExternalMeasurementSyncEnabled(true), s.SetExternalMeasurementSyncEdge(true),
                s.SetAnalogueOutputSyncEnabled(true), s.SetAnalogueOutputSyncEdge(true), s.SetAnalogueOutputTTL_OUT0Level(true),
                s.SetExternalSignalDivisor(18), s.SetMeasurementDelay(19), s.SetAnalogueOutputNumberOfPoints(20),
                s.SetAnalogueOutputPointHoldupTime(21), s.SetHostPortNumber(50022), s.SetDevicePortNumber(6230), s.SetFrequency(23),
                s.SetRotationAngle(-24), s.SetPixelBrightnessThreshold(25), s.SetAutoExposureMode(2), s.SetEnableLegacyMode(true),
                s.SetEnableRawImageMode(true), s.SetEnableInterpolation(true),
            }, r => Assert.Equal(1, r));
            Assert.Equal(new long[] { 11, 1200, 130, 14, 150, 16, 170, 1, 1, 1, 1, 1, 1, 1, 18, 19, 20, 21, 50022, 6230, 23, -24, 25, 2, 1, 1, 1 }, new long[]
            {
                s.GetLaserLevel(), s.GetExposureTime(), s.GetSignalProcessingTime(), s.GetLeftBoundary(),
                s.GetWindowWidth(), s.GetUpperBoundary(), s.GetWindowHeight(), s.GetExternalResultSyncEnabled(),
                s.GetExternalResultSyncEdge(), s.GetExternalMeasurementSyncEnabled(), s.GetExternalMeasurementSyncEdge(),
                s.GetAnalogueOutputSyncEnabled(), s.GetAnalogueOutputSyncEdge(), s.GetAnalogueOutputTTL_OUT0Level(),
                s.GetExternalSignalDivisor(), s.GetMeasurementDelay(), s.GetAnalogueOutputNumberOfPoints(),
                s.GetAnalogueOutputPointHoldupTime(), s.GetHostPortNumber(), s.GetDevicePortNumber(), s.GetFrequency(),
                s.GetRotationAngle(), s.GetPixelBrightnessThreshold(), s.GetAutoExposureMode(), s.GetEnabledLegacyMode(),
                s.GetEnabledRawImageMode(), s.GetEnabledInterpolation(),
            });
            // WriteParams stores 11 on the device, so ReadParams overwrites the local 99 with it.
            // FlushParams(true) then resets to the factory values 200, 30 and 0.
            Assert.Equal(1, s.WriteParams());
            Assert.Equal(1, s.SetLaserLevel(99));
            Assert.Equal(1, s.ReadParams());
            Assert.Equal(11, s.GetLaserLevel());
            Assert.Equal(1, s.FlushParams(true));
            Assert.Equal(1, s.ReadParams());
            Assert.Equal(new long[] { 200, 30, 0 }, new long[] { s.GetLaserLevel(), s.GetPixelBrightnessThreshold(), s.GetEnabledLegacyMode() });
        }
    }

    [Fact]
    public unsafe void RF625LegacySessionIdentityAndClone()
    {
        RFDeviceObjectNet.Initialize();
        using (var s = RF625DeviceNet_Legacy.CreateRF625Device_Legacy())
        {
            ushort exposure = 0;
            // Ping and GetAutoExposure fail before Connect; after it, auto exposure reads 300.
            Assert.Equal(0, s.PingTest());
            Assert.Equal(0, s.GetAutoExposure(&exposure));
            Assert.Equal(1, s.Connect());
            Assert.Equal(1, s.PingTest());
            Assert.Equal(1, s.GetAutoExposure(&exposure));
            Assert.Equal(300, exposure);
            Assert.Equal(new long[] { 625042, 0x0310, 165, 360, 140, 300, 1, 1, 1, 1, 1 }, new long[]
            {
                s.GetSerialNumber(), s.GetFirmwareVersion(), s.GetBaseDistance(), s.GetMeasurementRangeZ(),
                s.GetMeasurementRangeXSMR(), s.GetMeasurementRangeXEMR(), s.GetCapsExternalResultSync(),
                s.GetCapsExternalMeasurementSync(), s.GetCapsAnalogueOutputByCurrent(), s.GetCapsAnalogueOutputByVoltage(),
                s.GetCapsLaserModulation(),
            });
            Assert.Equal("127.0.0.1", s.GetHumanReadableHostIPAddress());
            Assert.Equal("255.0.0.0", s.GetHumanReadableNetworkMask());
            var block = s.GetDevBlock();
            Assert.Equal(625, block.DeviceType);
            Assert.Equal(s.GetHumanReadableDeviceIPAddress(), string.Join(".", block.IP));
            Assert.Equal("RF625 SN 625042", Text(block.Info));
            RF625DeviceNet_Legacy clone = null;
            // The clone shares s's connection: disconnecting through the clone ends s's session
            // too. Disposing the clone leaves LiveDevices unchanged.
            s.CloneParameters(ref clone);
            Assert.NotSame(s, clone);
            Assert.Equal(1, clone.PingTest());
            Assert.Equal(1, clone.Disconnect());
            Assert.Equal(0, s.PingTest());
            int live = RFDevice.LiveDevices;
            clone.Dispose();
            Assert.Equal(live, RFDevice.LiveDevices);
        }
    }

    [Fact]
    public void RF625LegacyRebootLoadsFlashAndPowerOffEndsSession()
    {
        RFDeviceObjectNet.Initialize();
        using (var s = RF625DeviceNet_Legacy.CreateRF625Device_Legacy())
        {
            // Reboot needs a session. Flash gets 11 and the device then holds 22 unflushed. After
            // Reboot the session ends, and on reconnect ReadParams gives 11, so reboot reloads
            // from flash.
            Assert.Equal(0, s.Reboot());
            Assert.Equal(1, s.Connect());
            Assert.Equal(1, s.SetLaserLevel(11));
            Assert.Equal(1, s.WriteParams());
            Assert.Equal(1, s.FlushParams(false));
            Assert.Equal(1, s.SetLaserLevel(22));
            Assert.Equal(1, s.WriteParams());
            Assert.Equal(1, s.Reboot());
            Assert.Equal(0, s.PingTest());
            Assert.Equal(1, s.Connect());
            Assert.Equal(1, s.ReadParams());
            Assert.Equal(11, s.GetLaserLevel());
            // PowerOff ends the session, so a second PowerOff fails.
            Assert.Equal(1, s.PowerOff());
            Assert.Equal(0, s.PingTest());
            Assert.Equal(0, s.PowerOff());
        }
    }

    [Fact]
    public unsafe void RF625OwnAndRedeclaredSettingsRoundTrip()
    {
        RFDeviceObjectNet.Initialize();
        using (var s = RF625DeviceNet.CreateRF625Device())
        {
            ushort exposure = 0;
            // Neither transfer works before Connect.
            Assert.Equal(new[] { 0, 0 }, new[] { s.ReadParams(), s.WriteParams() });
            Assert.Equal(1, s.Connect());
            // Composite setters spread over several getters. SetKeepTCP(1, 30) gives enabled 1 and
            // time 30. SetROI(1, 400, 120, 3, 4) gives ROI enabled, upper boundary 400, window
            // height 120, ROIAP 3 and ROIAH 4. SetSync's six arguments give type, channels,
            // measure, freq, delay and divider.
            Assert.All(new[]
            {
                s.SetTCPPortNumber(6250), s.SetEnableDHS(1), s.SetDifBrightness(12), s.SetKeepTCP(1, 30), s.SetFilter(1, 5),
                s.SetSmooth(1, 7), s.SetROI(1, 400, 120, 3, 4), s.SetAnalog(1, 2), s.SetSync(1, 2, 3, 4, 5, 6), s.SetUDPStream(1),
                s.SetAveraging(1), s.SetDropCountersExt(8), s.SetDropCountersInt(9), s.SetInterpolation(2), s.SetLaserLevel(33),
                s.SetExposureTime(1500), s.SetFrequency(500), s.SetExternalSignalDivisor(300),
            }, r => Assert.Equal(1, r));
            Assert.Equal(new long[] { 6250, 1, 12, 1, 30, 1, 5, 1, 7, 1, 400, 120, 3, 4, 1, 1, 2, 3, 4, 5, 6, 1, 1, 8, 9, 2, 33, 1500, 500, 300 }, new long[]
            {
                s.GetTCPPortNumber(), s.GetEnableDHS(), s.GetDifBrightness(), s.GetKeepTCPEnabled(), s.GetKeepTCPTime(),
                s.GetFilterEnabled(), s.GetFilterParam(), s.GetSmoothEnabled(), s.GetSmoothParam(), s.GetROIEnabled(),
                s.GetUpperBoundary(), s.GetWindowHeight(), s.GetROIAP(), s.GetROIAH(), s.GetAnalogEnabled(), s.GetSyncType(),
                s.GetSyncChannels(), s.GetSyncMeasure(), s.GetSyncFreq(), s.GetSyncDelay(), s.GetSyncDivider(),
                s.GetUDPStreamEnabled(), s.GetAveragingEnabled(), s.GetDropCountersExt(), s.GetDropCountersInt(),
                s.GetInterpolation(), s.GetLaserLevel(), s.GetExposureTime(), s.GetFrequency(), s.GetExternalSignalDivisor(),
            });
            // Auto exposure reports the exposure time set above, 1500.
            Assert.Equal(1, s.GetAutoExposure(&exposure));
            Assert.Equal(1500, exposure);
            // The separate ROI setters overwrite the fields that SetROI filled.
            Assert.Equal(1, s.SetROIAP(13));
            Assert.Equal(1, s.SetROIAH(14));
            Assert.Equal(1, s.SetUpperBoundary(410));
            Assert.Equal(1, s.SetWindowHeight(130));
            Assert.Equal(new long[] { 13, 14, 410, 130 }, new long[] { s.GetROIAP(), s.GetROIAH(), s.GetUpperBoundary(), s.GetWindowHeight() });
            // After WriteParams, the local SetFrequency(600) is undone by ReadParams, which
            // restores 500.
            Assert.Equal(1, s.WriteParams());
            Assert.Equal(1, s.SetFrequency(600));
            Assert.Equal(1, s.ReadParams());
            Assert.Equal(500, s.GetFrequency());
            Assert.Equal(625, s.GetDevBlock().DeviceType);
            Assert.Equal(1, s.Disconnect());
            Assert.Equal(0, s.PingTest());
        }
    }

    [Fact]
    public void RF65xCreatedByFactoryMeasures()
    {
        // Creation through the factory and through the public constructor must each build and free
        // one native object, checked through LiveDevices.
        int live = RFDevice.LiveDevices;
        using (var device = RF65xDeviceNet.CreateRF65xDevice())
        {
            CheckRF65x(device, "P002_RF65X_FACTORY");
        }
        Assert.Equal(live, RFDevice.LiveDevices);
    }

    [Fact]
    public void RF65xCreatedByConstructorMeasures()
    {
        int live = RFDevice.LiveDevices;
        using (var device = new RF65xDeviceNet())
        {
            CheckRF65x(device, "P002_RF65X_NEW");
        }
        Assert.Equal(live, RFDevice.LiveDevices);
    }

    [Fact]
    public void RF656StoresBoundariesAndLimitsSeparately()
    {
        using (var device = RF656DeviceNet.CreateRF656Device())
        {
            Assert.Equal(1, device.OpenPort("P002_RF656", 9600));
            Assert.Equal(1, device.HelloCmd());
            // Address 7 gets no answer, so StartStream fails until address 1 is bound again.
            device.BindNetworkAddress(7);
            Assert.Equal(0, device.StartStream());
            device.BindNetworkAddress(1);
            Assert.Equal(1, device.StartStream());
            // The five settings are stored separately, and each getter returns its own value.
            Assert.Equal(1, device.SetResTypeBoundaryQuantity(3));
            Assert.Equal(1, device.SetControlBoundaryNumber(5));
            Assert.Equal(1, device.SetLowLimit(100));
            Assert.Equal(1, device.SetUpLimit(900));
            Assert.Equal(1, device.SetOutputLogicControl(2));
            Assert.Equal(new uint[] { 3, 5, 100, 900, 2 }, new[]
            {
                device.GetResTypeBoundaryQuantity(), device.GetControlBoundaryNumber(), device.GetLowLimit(),
                device.GetUpLimit(), device.GetOutputLogicControl(),
            });
        }
    }

    /// <summary>
    /// Shared RF65x sequence. With the library stopped EthernetOpenPort fails, and Initialize is
    /// restored in finally. Single and stream measures come back as one-element arrays holding
    /// target 5000. Stream and Ethernet stream reads work only between StartStream and StopStream.
    /// Address 3 makes every command fail until 1 is bound again.
    /// </summary>
    static void CheckRF65x(RF65xDeviceNet device, string port)
    {
        ushort[] value = null;
        RFDevice.SimulatedTarget = 5000;
        RFDeviceObjectNet.Cleanup();
        try
        {
            Assert.Equal(0, device.EthernetOpenPort());
        }
        finally
        {
            RFDeviceObjectNet.Initialize();
        }
        Assert.Equal(1, device.OpenPort(port, 9600));
        Assert.Equal(1, device.HelloCmd());
        Assert.Equal(1, device.GetSingleMeasure(ref value));
        Assert.Equal(new ushort[] { 5000 }, value);
        Assert.Equal(0, device.GetStreamMeasure(ref value));
        Assert.Equal(1, device.EthernetOpenPort());
        Assert.Equal(1, device.StartStream());
        Assert.Equal(1, device.GetStreamMeasure(ref value));
        Assert.Equal(new ushort[] { 5000 }, value);
        Assert.Equal(1, device.EthernetGetStreamMeasure());
        Assert.Equal(1, device.StopStream());
        Assert.Equal(0, device.GetStreamMeasure(ref value));
        Assert.Equal(0, device.EthernetGetStreamMeasure());
        device.BindNetworkAddress(3);
        Assert.Equal(0, device.HelloCmd());
        Assert.Equal(0, device.GetSingleMeasure(ref value));
        Assert.Equal(0, device.StartStream());
        Assert.Equal(0, device.StopStream());
        device.BindNetworkAddress(1);
        Assert.Equal(1, device.HelloCmd());
        Assert.Equal(1, device.StartStream());
        Assert.Equal(1, device.StopStream());
    }

    /// <summary>
    /// Fills a native block. It clears the block first because AllocHGlobal memory is not zeroed,
    /// then sets IP bytes to seed + i and MAC bytes to seed + 10 + i, copies info at one char per
    /// byte and sets the link. With seed 10 that gives IP 10..13 and MAC 20..25.
    /// </summary>
    static unsafe void Fill(RFDevice._UDP_DEVINFOBLOCK_PC* block, ushort type, byte seed, string info, RFDevice._UDP_DEVINFOBLOCK_PC* next)
    {
        *block = default;
        block->DeviceType = type;
        for (int i = 0; i < 4; i++)
        {
            block->IP[i] = (byte)(seed + i);
        }
        for (int i = 0; i < 6; i++)
        {
            block->MAC[i] = (byte)(seed + 10 + i);
        }
        for (int i = 0; i < info.Length; i++)
        {
            block->Info[i] = (byte)info[i];
        }
        block->pNextDevBlock = next;
    }

    /// <summary>
    /// Decodes Info as ASCII and drops trailing zero bytes, so the unused tail of the fixed Info
    /// array does not affect string comparisons.
    /// </summary>
    static string Text(byte[] info) => Encoding.ASCII.GetString(info).TrimEnd('\0');
}
