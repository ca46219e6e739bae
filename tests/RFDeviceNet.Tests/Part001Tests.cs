/*
 * Exercises the RFDeviceNet wrappers reached through the Part001 alias against simulated devices.
 * The serial sensors covered are the base device, RF60x, RF605 and RF603; the Ethernet scanners
 * are the base device and RF620; the record types that copy native structs are also checked. Each
 * test creates a device through a factory or a derived class, opens a named port or connects, and
 * checks the 1/0 results and the values read back. SimulatedTarget, SimulatedSlope and LiveDevices
 * are static on RFDevice and shared by every test, so each test sets the target or slope it relies
 * on and compares LiveDevices with a count taken just before. RF620 tests call
 * RF620DeviceNet.Initialize first, because Connect and UDPConnect fail without it.
 */
extern alias Part001;
using System;
using System.Linq;
using System.Text;
using Part001::RFDeviceNet;
using Xunit;

public unsafe class Part001Tests
{
    /// <summary>
    /// Pins the managed buffer so its address stays fixed while UDPPacketCounter reads the packet
    /// counter from it; the pointer is valid only inside the fixed block.
    /// </summary>
    static ushort Counter(byte[] buffer)
    {
        fixed (byte* p = buffer)
        {
            return RF620DeviceNet.UDPPacketCounter((IntPtr)p);
        }
    }

    [Fact]
    public void SerialSensorMovesParametersThroughPortRegistersAndFlash()
    {
        // Two devices are needed to show that a port name held by one device is refused to another
        // until ClosePort releases it.
        RFSerialDeviceNet dev = RFSerialDeviceNet.CreateRFSerialDevice();
        RFSerialDeviceNet other = RFSerialDeviceNet.CreateRFSerialDevice();
        try
        {
            uint v = 0;
            // Before OpenPort, register calls return 0 and leave v as it was.
            Assert.Equal(0, dev.ReadParameter(1, 20, ref v));
            // An empty port name is refused.
            Assert.Equal(0, dev.OpenPort("", 9600));
            Assert.Equal(1, dev.OpenPort("P001-P", 9600));
            Assert.NotEqual(IntPtr.Zero, dev.GetPortHandle());
            // The second device gets 0 because dev already holds this port name.
            Assert.Equal(0, other.OpenPort("P001-P", 9600));
            // Address 2 gets no answer here, so this write fails while the same write to address 1
            // succeeds.
            Assert.Equal(0, dev.WriteParameter(2, 20, 7));
            Assert.Equal(1, dev.WriteParameter(1, 20, 7));
            // Flash now holds 7. The later write of 9 changes only the working register, and
            // RestoreFromFlash brings 7 back.
            Assert.Equal(1, dev.FlushToFlash(1));
            Assert.Equal(1, dev.WriteParameter(1, 20, 9));
            Assert.Equal(1, dev.ReadParameter(1, 20, ref v));
            Assert.Equal(9u, v);
            Assert.Equal(1, dev.RestoreFromFlash(1));
            Assert.Equal(1, dev.ReadParameter(1, 20, ref v));
            Assert.Equal(7u, v);

            byte[] data = { 1, 2, 3, 4, 5 };
            // The count 3 limits the write to the first three bytes, and the ref array is cut to
            // those bytes: {1,2,3,4,5} becomes {1,2,3}.
            Assert.Equal(1, dev.WriteCustomParameter(1, 30, 3, ref data));
            Assert.Equal(new byte[] { 1, 2, 3 }, data);
            byte[] read = new byte[1];
            // The one-byte array is resized to the count. Reading four bytes from 29 shows one
            // byte per register: 29 was never written and reads 0, then 30, 31 and 32 give 1, 2
            // and 3.
            Assert.Equal(1, dev.ReadCustomParameter(1, 29, 4, ref read));
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, read);

            // Closing resets the handle to zero, makes later reads fail and frees the name for the
            // other device.
            Assert.Equal(1, dev.ClosePort());
            Assert.Equal(IntPtr.Zero, dev.GetPortHandle());
            Assert.Equal(0, dev.ReadParameter(1, 20, ref v));
            Assert.Equal(1, other.OpenPort("P001-P", 9600));
        }
        finally
        {
            dev.Dispose();
            other.Dispose();
        }
    }

    [Fact]
    public void SerialSensorLatchesAndStreamsMeasures()
    {
        using (RF605DeviceNet dev = RF605DeviceNet.CreateRF605Device())
        {
            Assert.Equal(1, dev.OpenPort("P001-M", 9600));
            // LockResult captures the target at the moment of the call, so changing
            // SimulatedTarget afterwards must not alter the latched value.
            RFDevice.SimulatedTarget = 0x1234;
            Assert.Equal(1, dev.LockResult(1));
            RFDevice.SimulatedTarget = 0x5678;
            byte measure = 0;
            // With a size of 2, the latched 0x1234 comes back through the byte ref as 0x34, its
            // low byte.
            Assert.Equal(1, dev.GetMeasure(1, ref measure, 2));
            Assert.Equal(0x34, measure);

            ushort value = 0;
            // Stream reads fail until StartStream. While streaming they return the live target,
            // 0x5678 rather than the latched value, and after StopStream they fail again.
            Assert.Equal(0, dev.GetStreamMeasure(ref value));
            Assert.Equal(1, dev.StartStream(1));
            Assert.Equal(1, dev.GetStreamMeasure(ref value));
            Assert.Equal(0x5678, value);
            Assert.Equal(1, dev.StopStream(1));
            Assert.Equal(0, dev.GetStreamMeasure(ref value));
        }
    }

    [Fact]
    public void CustomCmdAnswersWithCheckedFramesFromEachFactorysModel()
    {
        // Factories and expected first frame bytes pair by index: the base serial device and RF60x
        // answer with 60, RF605 with 65 and RF603 with 63.
        Func<RFSerialDeviceNet>[] factories =
        {
            RFSerialDeviceNet.CreateRFSerialDevice, RF60xDeviceNet.CreateRF60xDevice,
            RF605DeviceNet.CreateRF605Device, RF603DeviceNet.CreateRF603Device,
        };
        byte[] types = { 60, 60, 65, 63 };
        for (int i = 0; i < factories.Length; i++)
        {
            using (RFSerialDeviceNet dev = factories[i]())
            {
                Assert.Equal(1, dev.OpenPort("P001-C", 9600));
                byte[] frame = null;
                // size goes in as the room offered for the answer and comes out as the length
                // actually returned, 9 here.
                uint size = 32;
                Assert.Equal(1, dev.CustomCmd(new byte[] { 1, 0x01 }, 2, ref frame, ref size));
                Assert.Equal(9u, size);
                Assert.Equal(types[i], frame[0]);
                // ValidateData accepts the 9-byte frame. Flipping bit 6 of byte 4 must make it
                // fail, so the check covers that byte.
                Assert.Equal(1, RFSerialDeviceNet.ValidateData(frame, 9));
                frame[4] ^= 0x40;
                Assert.Equal(0, RFSerialDeviceNet.ValidateData(frame, 9));
            }
        }

        using (RF603DeviceNet dev = RF603DeviceNet.CreateRF603Device())
        {
            Assert.Equal(1, dev.OpenPort("P001-C", 9600));
            byte[] answer = null;
            // Offering only 4 bytes truncates the same answer to its first four bytes.
            uint size = 4;
            Assert.Equal(1, dev.CustomCmd(new byte[] { 1, 0x01 }, 2, ref answer, ref size));
            Assert.Equal(4u, size);
            Assert.Equal(new byte[] { 63, 1, 0x8F, 0x17 }, answer);

            size = 8;
            // Command 0x7F is refused. It sets size to 0 and replaces answer with an empty array
            // instead of leaving the earlier bytes.
            Assert.Equal(0, dev.CustomCmd(new byte[] { 1, 0x7F }, 2, ref answer, ref size));
            Assert.Equal(0u, size);
            Assert.Empty(answer);

            size = 8;
            // The four-byte request {1, 0x03, 40, 9} is asserted to leave 9 in parameter 40, as
            // read back through ReadParameter.
            Assert.Equal(1, dev.CustomCmd(new byte[] { 1, 0x03, 40, 9 }, 4, ref answer, ref size));
            uint v = 0;
            Assert.Equal(1, dev.ReadParameter(1, 40, ref v));
            Assert.Equal(9u, v);
        }
    }

    [Fact]
    public void RF60xControlsTimeoutsMeasuringAndModeRegisters()
    {
        using (RF60xDeviceNet dev = RF60xDeviceNet.CreateRF60xDevice())
        {
            // Reads each SimRegister at address 1 in ascending enum order, using the enum value as
            // the parameter number; a failed read contributes 0. Indexing the result by
            // (int)register assumes the values run 0, 1, 2 and so on, so that position equals
            // value.
            uint[] Registers() => ((RFDevice.SimRegister[])Enum.GetValues(typeof(RFDevice.SimRegister)))
                .Select(r => { uint v = 0; dev.ReadParameter(1, (ushort)r, ref v); return v; }).ToArray();

            // HelloCmd fails before a port is open.
            Assert.Equal(0, dev.HelloCmd());
            Assert.Equal(1, dev.OpenPort("P001-X", 9600));
            Assert.Equal(1, dev.HelloCmd());
            Assert.Equal(1, dev.SetTimeouts(1, 2, 3, 4, 5));
            uint a = 0, b = 0, c = 0, d = 0, e = 0;
            Assert.Equal(1, dev.GetTimeouts(ref a, ref b, ref c, ref d, ref e));
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5 }, new[] { a, b, c, d, e });
            // Binding address 2 stops the device answering; rebinding 1 restores it for the rest
            // of the test.
            dev.BindNetworkAddress(2);
            Assert.Equal(0, dev.HelloCmd());
            dev.BindNetworkAddress(1);

            RFDevice.SimulatedTarget = 5000;
            ushort measure = 0;
            Assert.Equal(1, dev.GetSingleMeasure(ref measure));
            Assert.Equal(5000, measure);
            // Disabling the sensor clears the SensorEnabled register and makes single measures
            // fail until it is enabled again.
            Assert.Equal(1, dev.EnableSensor(false));
            Assert.Equal(0u, Registers()[(int)RFDevice.SimRegister.SensorEnabled]);
            Assert.Equal(0, dev.GetSingleMeasure(ref measure));
            Assert.Equal(1, dev.EnableSensor(true));

            // SensorEnabled, AnalogOutEnabled, AverageMode, SampleAveraging, CanMode, LogicOutMode, AnalogOutMode
            Assert.Equal(1, dev.EnableAnalogOut(true));
            Assert.Equal(1, dev.SetSampleAveraging(7));
            Assert.Equal(1, dev.SetAverageModeByTime());
            Assert.Equal(1, dev.SetCANModeByClk());
            Assert.Equal(1, dev.SetLogicOutModeToLaserPower());
            Assert.Equal(1, dev.SetAnalogOutModeToFrameMode());
            // Expected values in register order: LaserPower writes 3 to LogicOutMode, FrameMode
            // writes 1 to AnalogOutMode, and ByTime and ByClk each write 1.
            Assert.Equal(new uint[] { 1, 1, 1, 7, 1, 3, 1 }, Registers());
            Assert.Equal(1, dev.EnableAnalogOut(false));
            Assert.Equal(1, dev.SetAverageModeByQuantity());
            Assert.Equal(1, dev.SetCANModeByRequest());
            Assert.Equal(1, dev.SetLogicOutModeToMutualSynchronization());
            // The opposite setters write 0, except MutualSynchronization, which writes 1.
            // AnalogOutMode keeps 1 because no setter here changes it back.
            Assert.Equal(new uint[] { 1, 0, 0, 7, 0, 1, 1 }, Registers());
            // Together with the earlier tables, the four logic-out modes map to 0 (RangeOverflow),
            // 1 (MutualSynchronization), 2 (ResZeroing) and 3 (LaserPower).
            Assert.Equal(1, dev.SetLogicOutModeToResZeroing());
            Assert.Equal(2u, Registers()[(int)RFDevice.SimRegister.LogicOutMode]);
            Assert.Equal(1, dev.SetLogicOutModeToRangeOverflow());
            Assert.Equal(0u, Registers()[(int)RFDevice.SimRegister.LogicOutMode]);
        }
    }

    [Fact]
    public void RF603StoresCanAndEthernetSettings()
    {
        using (RF603DeviceNet dev = RF603DeviceNet.CreateRF603Device())
        {
            // CAN settings also need an open port.
            Assert.Equal(0, dev.SetCanSpeed(500));
            Assert.Equal(1, dev.OpenPort("P001-603", 9600));
            Assert.Equal(1, dev.SetCanSpeed(500));
            Assert.Equal(1, dev.SetCanStdID(0x12));
            Assert.Equal(1, dev.SetCanExtID(0x1234567));
            Assert.Equal(new uint[] { 500, 0x12, 0x1234567 }, new[] { dev.GetCanSpeed(), dev.GetCanStdID(), dev.GetCanExtID() });
            // GetCanId returns whichever stored ID the current ID type selects, so both IDs
            // survive switching between types.
            Assert.Equal(1, dev.SetCanIdTypeToExt());
            Assert.Equal(0x1234567, dev.GetCanId());
            Assert.Equal(1, dev.SetCanIdTypeToStd());
            Assert.Equal(0x12, dev.GetCanId());
            Assert.Equal(1, dev.EnableCan(true));
            Assert.Equal(1, dev.GetCanState());
            Assert.Equal(1, dev.EnableCan(false));
            Assert.Equal(0, dev.GetCanState());

            Assert.Equal(1, dev.SetDestinationIP(0xC0A80105));
            Assert.Equal(1, dev.SetGatewayIP(0xC0A80101));
            Assert.Equal(1, dev.SetSubnetMask(0xFFFFFF00));
            Assert.Equal(1, dev.SetSourceIP(0x0A000164));
            Assert.Equal(1, dev.EnableEth(true));
            Assert.Equal(new byte[] { 192, 168, 1, 5 }, dev.GetDestinationIP());
            Assert.Equal(new byte[] { 192, 168, 1, 1 }, dev.GetGatewayIP());
            Assert.Equal(new byte[] { 255, 255, 255, 0 }, dev.GetSubnetMask());
            Assert.Equal(new byte[] { 10, 0, 1, 100 }, dev.GetSourceIP());
            Assert.Equal("192.168.1.5", dev.GetHumanReadableDestinationIP());
            Assert.Equal("192.168.1.1", dev.GetHumanReadableGatewayIP());
            Assert.Equal("255.255.255.0", dev.GetHumanReadableSubnetMask());
            Assert.Equal("10.0.1.100", dev.GetHumanReadableSourceIP());
            Assert.Equal(1, dev.GetEthState());
        }
    }

    [Fact]
    public void EthernetDeviceHasASocketOnlyWhileConnected()
    {
        // Connect needs the library initialised. A plain Ethernet device reports socket 0 because
        // it never connects.
        RF620DeviceNet.Initialize();
        using (RFEthernetDeviceNet eth = RFEthernetDeviceNet.CreateRFEthernetDevice())
        {
            Assert.Equal(0u, eth.GetSocket());
        }
        using (RF620DeviceNet dev = RF620DeviceNet.CreateRF620Device())
        {
            // Reading through the base-class reference checks that the RF620 connection shows in
            // RFEthernetDeviceNet.GetSocket: nonzero while connected, 0 after Disconnect.
            RFEthernetDeviceNet eth = dev;
            Assert.Equal(1, dev.Connect());
            Assert.NotEqual(0u, eth.GetSocket());
            Assert.Equal(1, dev.Disconnect());
            Assert.Equal(0u, eth.GetSocket());
        }
    }

    [Fact]
    public void RF620SessionKeepsWorkingDeviceAndFactorySettings()
    {
        using (RF620DeviceNet dev = RF620DeviceNet.CreateRF620Device())
        {
            // After Cleanup, both Connect and UDPConnect fail. Initialize restores the library,
            // but ping and ReadParams still fail until Connect.
            RF620DeviceNet.Cleanup();
            Assert.Equal(0, dev.Connect());
            Assert.Equal(0, dev.UDPConnect(50001, "127.0.0.1"));
            Assert.Equal(1, RF620DeviceNet.Initialize());
            Assert.Equal(0, dev.PingTest());
            Assert.Equal(0, dev.ReadParams());
            Assert.Equal(1, dev.Connect());
            Assert.Equal(1, dev.PingTest());

            Assert.Equal(1, dev.SetLaserLevel(50));
            Assert.Equal(1, dev.SetExternalResultSyncEnabled(true));
            Assert.Equal(1, dev.SetExternalResultSyncEdge(true));
            Assert.Equal(1, dev.SetExternalMeasurementSyncEnabled(true));
            Assert.Equal(1, dev.SetExternalMeasurementSyncEdge(true));
            Assert.Equal(1, dev.SetAnalogueOutputSyncEnabled(true));
            Assert.Equal(1, dev.SetAnalogueOutputSyncEdge(true));
            Assert.Equal(1, dev.SetAnalogueOutputTTL_OUT0Level(true));
            // WriteParams sends the working settings (laser 50 and all sync flags on) to the
            // device; the later SetLaserLevel(60) stays local.
            Assert.Equal(1, dev.WriteParams());
            Assert.Equal(1, dev.SetLaserLevel(60));
            // FlushParams(false) stores the device settings in flash. ReadParams then overwrites
            // the local 60 with the device's 50.
            Assert.Equal(1, dev.FlushParams(false));
            Assert.Equal(1, dev.ReadParams());
            Assert.Equal(50, dev.GetLaserLevel());
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[]
            {
                dev.GetExternalResultSyncEnabled(), dev.GetExternalResultSyncEdge(),
                dev.GetExternalMeasurementSyncEnabled(), dev.GetExternalMeasurementSyncEdge(),
                dev.GetAnalogueOutputSyncEnabled(), dev.GetAnalogueOutputSyncEdge(), dev.GetAnalogueOutputTTL_OUT0Level(),
            });
            // FlushParams(true) brings back factory settings: after reading, the laser level is
            // 200 and result sync is off.
            Assert.Equal(1, dev.FlushParams(true));
            Assert.Equal(1, dev.ReadParams());
            Assert.Equal(200, dev.GetLaserLevel());
            Assert.Equal(0, dev.GetExternalResultSyncEnabled());

            RF620DeviceNet clone = null;
            // The clone shares settings with dev: its SetLaserLevel(77) is seen by dev, and it
            // answers ping over dev's connection. Disposing it must leave LiveDevices unchanged,
            // and dev keeps working afterwards.
            dev.CloneParameters(ref clone);
            Assert.Equal(1, clone.SetLaserLevel(77));
            Assert.Equal(77, dev.GetLaserLevel());
            Assert.Equal(1, clone.PingTest());
            int live = RFDevice.LiveDevices;
            clone.Dispose();
            Assert.Equal(live, RFDevice.LiveDevices);

            // After Disconnect, ping, WriteParams and FlushParams all fail.
            Assert.Equal(1, dev.Disconnect());
            Assert.Equal(0, dev.PingTest());
            Assert.Equal(0, dev.WriteParams());
            Assert.Equal(0, dev.FlushParams(false));
        }
    }

    [Fact]
    public void RF620ReportsAddressesAndItsDevBlock()
    {
        using (RF620DeviceNet dev = RF620DeviceNet.CreateRF620Device())
        {
            // Host address and mask are fixed loopback values. The device address is only checked
            // to start with 127 and to match its dotted form.
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, dev.GetHostIPAddress());
            Assert.Equal("127.0.0.1", dev.GetHumanReadableHostIPAddress());
            Assert.Equal(new byte[] { 255, 0, 0, 0 }, dev.GetNetworkMask());
            Assert.Equal("255.0.0.0", dev.GetHumanReadableNetworkMask());
            byte[] ip = dev.GetDeviceIPAddress();
            Assert.Equal(127, ip[0]);
            Assert.Equal(string.Join(".", ip), dev.GetHumanReadableDeviceIPAddress());

            _UDP_DEVINFOBLOCK_PC_Net block = dev.GetDevBlock();
            Assert.Equal(620, block.DeviceType);
            Assert.Equal(ip, block.IP);
            // The Info bytes start with the ASCII text followed by a zero byte.
            Assert.StartsWith("RF620 SN 620017\0", Encoding.ASCII.GetString(block.Info));
        }
    }

    [Fact]
    public void RF620TcpProfileConvertsToPointsInMillimetresAndMicrometres()
    {
        // Target 8192 with slope 0 gives a flat profile, which the conversions below turn into 225
        // mm at every point.
        RF620DeviceNet.Initialize();
        RFDevice.SimulatedTarget = 8192;
        RFDevice.SimulatedSlope = 0;
        using (RF620DeviceNet dev = RF620DeviceNet.CreateRF620Device())
        {
            byte[] buffer = null;
            // GetResult fails until Connect.
            Assert.Equal(0, dev.GetResult(ref buffer));
            Assert.Equal(1, dev.Connect());
            Assert.Equal(1, dev.GetResult(ref buffer));
            ushort[] raw = new ushort[2050];
            // The buffer is viewed as 2050 ushorts (4100 bytes); raw[1] holds the simulated target
            // 8192.
            Buffer.BlockCopy(buffer, 0, raw, 0, 4100);
            Assert.Equal(8192, raw[1]);

            // Zeroing ten samples from index 1 cuts the point count from 2048 (the normalized
            // count below) to 2038. Zero samples are skipped, and the unused tail of points stays
            // 0.
            Array.Clear(raw, 1, 10);
            float[] points = null;
            ushort count = 0;
            Assert.Equal(1, dev.ConvertResultToPoints(raw, ref points, ref count));
            Assert.Equal(2038, count);
            Assert.Equal(225f, points[0]);
            Assert.Equal(225f, points[2037]);
            Assert.Equal(0f, points[2038]);

            uint[] micrometres = null;
            // The float-to-uint overload scales millimetres to micrometres: 225f becomes 225000,
            // with the same count and the same zero tail.
            Assert.Equal(1, dev.ConvertResultToPoints(points, ref micrometres, ref count));
            Assert.Equal(2038, count);
            Assert.Equal(225000u, micrometres[2037]);
            Assert.Equal(0u, micrometres[2038]);

            // GetNormalizedResult fetches a fresh profile itself and keeps all 2048 points.
            Assert.Equal(1, dev.GetNormalizedResult(ref points, ref count));
            Assert.Equal(2048, count);
            Assert.Equal(225f, points[2047]);
            Assert.Equal(1, dev.GetNormalizedResult(ref micrometres, ref count));
            Assert.Equal(2048, count);
            Assert.Equal(225000u, micrometres[2047]);
        }
    }

    [Fact]
    public void RF620InclinationAndImageFollowTheScene()
    {
        // Target 12288 with slope 0 draws a single bright line: exactly 640 nonzero pixels, all in
        // row 384 of the 640 x 512 image, each equal to 255.
        RF620DeviceNet.Initialize();
        RFDevice.SimulatedTarget = 12288;
        RF620DeviceNet dev = RF620DeviceNet.CreateRF620Device();
        try
        {
            Assert.Equal(1, dev.Connect());
            RFDevice.SimulatedSlope = 0;
            byte[] image = null;
            Assert.Equal(1, dev.GetImage(ref image));
            Assert.Equal(640 * 512, image.Length);
            Assert.Equal(640, image.Count(p => p != 0));
            Assert.All(image.Skip(384 * 640).Take(640), p => Assert.Equal(255, p));

            byte[] buffer = null;
            // The angle comes from the last GetResult: slope 3 gives 50 and slope -3 gives -50.
            RFDevice.SimulatedSlope = 3;
            Assert.Equal(1, dev.GetResult(ref buffer));
            Assert.Equal(50, dev.GetResultInclinationAngle());
            RFDevice.SimulatedSlope = -3;
            Assert.Equal(1, dev.GetResult(ref buffer));
            Assert.Equal(-50, dev.GetResultInclinationAngle());
        }
        finally
        {
            // Slope is static, so it is reset even when an assert fails, keeping it out of later
            // tests.
            RFDevice.SimulatedSlope = 0;
            dev.Dispose();
        }
    }

    [Fact]
    public void RF620UdpProfileCountsPacketsUntilDisconnect()
    {
        RF620DeviceNet.Initialize();
        RFDevice.SimulatedTarget = 8192;
        RFDevice.SimulatedSlope = 0;
        using (RF620DeviceNet dev = RF620DeviceNet.CreateRF620Device())
        {
            byte[] buffer = null;
            // A three-octet address is rejected.
            Assert.Equal(0, dev.UDPConnect(50001, "127.0.0"));
            Assert.Equal(1, dev.UDPConnect(50001, "127.0.0.1"));
            Assert.Equal(1, dev.UDPGetResult(ref buffer));
            // Consecutive UDP packets carry counters that differ by exactly 1.
            int first = Counter(buffer);
            Assert.Equal(1, dev.UDPGetResult(ref buffer));
            Assert.Equal(first + 1, Counter(buffer));

            float[] points = null;
            uint[] micrometres = null;
            ushort count = 0;
            Assert.Equal(1, dev.UDPGetNormalizedResult(ref points, ref count));
            Assert.Equal(2048, count);
            Assert.Equal(225f, points[2047]);
            Assert.Equal(1, dev.UDPGetNormalizedResult(ref micrometres, ref count));
            Assert.Equal(2048, count);
            Assert.Equal(225000u, micrometres[0]);

            // After UDPDisconnect, UDP reads fail and the normalized read sets count to 0.
            Assert.Equal(1, dev.UDPDisconnect());
            Assert.Equal(0, dev.UDPGetResult(ref buffer));
            Assert.Equal(0, dev.UDPGetNormalizedResult(ref points, ref count));
            Assert.Equal(0, count);
        }
    }

    [Fact]
    public void DevInfoBlocksAreReadWalkedAndWrittenBack()
    {
        // Three blocks on the stack: b[0] links to b[1], b[1] leaves its link unset so the walk
        // ends there, and b[2] is the target for writing back.
        RFDevice._UDP_DEVINFOBLOCK_PC* b = stackalloc RFDevice._UDP_DEVINFOBLOCK_PC[3];
        b[0].DeviceType = 620;
        b[0].IP[0] = 192;
        b[0].IP[3] = 7;
        b[0].MAC[5] = 0x42;
        b[0].Info[0] = (byte)'A';
        b[0].pNextDevBlock = b + 1;
        b[1].DeviceType = 625;
        b[1].IP[3] = 8;

        // The wrapper copies the native fields into managed arrays. GetNext follows pNextDevBlock,
        // and past the last block it yields an empty wrapper with DeviceType 0 and a null link.
        _UDP_DEVINFOBLOCK_PC_Net first = new _UDP_DEVINFOBLOCK_PC_Net(b);
        Assert.Equal(620, first.DeviceType);
        Assert.Equal(new byte[] { 192, 0, 0, 7 }, first.IP);
        Assert.Equal(0x42, first.MAC[5]);
        Assert.Equal((byte)'A', first.Info[0]);
        _UDP_DEVINFOBLOCK_PC_Net second = first.GetNext();
        Assert.Equal(625, second.DeviceType);
        Assert.Equal(new byte[] { 0, 0, 0, 8 }, second.IP);
        _UDP_DEVINFOBLOCK_PC_Net end = second.GetNext();
        Assert.Equal(0, end.DeviceType);
        Assert.True(end.pNextDevBlock == null);

        // After the managed IP copy is edited, GetDevBlock writes every field into b[2], including
        // the edited IP and the link to b + 1. It also repoints the wrapper's _pDevBlock at b[2].
        first.IP[1] = 168;
        first.GetDevBlock(b + 2);
        Assert.Equal(620, b[2].DeviceType);
        Assert.Equal(new byte[] { 192, 168, 0, 7 }, new[] { b[2].IP[0], b[2].IP[1], b[2].IP[2], b[2].IP[3] });
        Assert.Equal(0x42, b[2].MAC[5]);
        Assert.Equal((byte)'A', b[2].Info[0]);
        Assert.True(b[2].pNextDevBlock == b + 1);
        Assert.True(first._pDevBlock == b + 2);
    }

    [Fact]
    public void RecordsCopyNativeHelloStreamValueAndUdpPacket()
    {
        // Each record constructor copies the native struct field by field from the pointer it is
        // given.
        var hello = new RFDevice._RFCOM_HELLO_ANSWER_ { DeviceType = 63, DeviceModificaton = 2, DeviceSerial = 6031, DeviceMaxDistance = 80, DeviceRange = 50 };
        var h = new _RFCOM_HELLO_ANSWER_Net(&hello);
        Assert.Equal(new[] { 63, 2, 6031, 80, 50 }, new int[] { h.DeviceType, h.DeviceModificaton, h.DeviceSerial, h.DeviceMaxDistance, h.DeviceRange });

        var value = new RFDevice._RF60x_STREAM_VALUE_ { Measure = 4321, Status = 5 };
        var v = new _RF60x_STREAM_VALUE_Net(&value);
        Assert.Equal(4321, v.Measure);
        Assert.Equal(5, v.Status);

        RFDevice._RF60x_UDP_PACKET_ packet = default;
        // The packet's value area is a fixed buffer viewed as 168 stream values, each given a
        // measure of 1000 + i and a status of i.
        var values = (RFDevice._RF60x_STREAM_VALUE_*)packet.rf60xValArray;
        for (int i = 0; i < 168; i++)
        {
            values[i].Measure = (ushort)(1000 + i);
            values[i].Status = (byte)i;
        }
        packet.DeviceSerial = 6031;
        packet.DeviceBaseDistance = 80;
        packet.DeviceMeasureRange = 50;
        packet.PackCount = 9;
        packet.PacketControlSumm = 0xAB;
        var p = new _RF60x_UDP_PACKET_Net(&packet);
        Assert.Equal(168, p.rf60xValArray.Length);
        Assert.Equal(1000, p.rf60xValArray[0].Measure);
        Assert.Equal(1167, p.rf60xValArray[167].Measure);
        Assert.Equal(167, p.rf60xValArray[167].Status);
        Assert.Equal(new[] { 6031, 80, 50, 9, 0xAB }, new int[] { p.DeviceSerial, p.DeviceBaseDistance, p.DeviceMeasureRange, p.PackCount, p.PacketControlSumm });

        byte* native = stackalloc byte[4];
        // Only the first three bytes are copied out; the assert expects the unwritten fourth
        // native byte to read back as 0.
        RFdeviceDefsNet.NetArrayToNativeArray(new byte[] { 1, 2, 3, 4 }, native, 3);
        byte[] back = new byte[4];
        RFdeviceDefsNet.NativeArrayToNetArray(ref back, native, 4);
        Assert.Equal(new byte[] { 1, 2, 3, 0 }, back);
    }

    // Subclasses reach the protected parameterless constructors, which must build one shared native object.
    class DerivedSerial : RFSerialDeviceNet { }
    class DerivedRF60x : RF60xDeviceNet { }
    class DerivedRF605 : RF605DeviceNet { }
    class DerivedRF603 : RF603DeviceNet { }
    class DerivedEthernet : RFEthernetDeviceNet { }
    class DerivedRF620 : RF620DeviceNet { }

    [Fact]
    public void DisposeFreesTheLinkAndDeletesTheNativeObjectOnce()
    {
        // Initialize is needed for the RF620 entries to connect.
        RF620DeviceNet.Initialize();
        Func<IDisposable>[] factories =
        {
            RFSerialDeviceNet.CreateRFSerialDevice, RF60xDeviceNet.CreateRF60xDevice, RF605DeviceNet.CreateRF605Device,
            RF603DeviceNet.CreateRF603Device, RFEthernetDeviceNet.CreateRFEthernetDevice, RF620DeviceNet.CreateRF620Device,
            () => new DerivedSerial(), () => new DerivedRF60x(), () => new DerivedRF605(), () => new DerivedRF603(),
            () => new DerivedEthernet(), () => new DerivedRF620(),
        };
        foreach (Func<IDisposable> create in factories)
        {
            int live = RFDevice.LiveDevices;
            IDisposable dev = create();
            Assert.Equal(live + 1, RFDevice.LiveDevices);
            // Serial devices open the same port name on every iteration, so each Dispose must
            // release it or the next OpenPort would fail.
            if (dev is RFSerialDeviceNet serial)
            {
                Assert.Equal(1, serial.OpenPort("P001-R", 9600));
            }
            if (dev is RF620DeviceNet scanner)
            {
                Assert.Equal(1, scanner.Connect());
            }
            // The second Dispose must be harmless: LiveDevices drops by one only.
            dev.Dispose();
            dev.Dispose();
            Assert.Equal(live, RFDevice.LiveDevices);
        }
        // A final device opening the same name confirms that the last disposal freed the port.
        using (RF60xDeviceNet next = RF60xDeviceNet.CreateRF60xDevice())
        {
            Assert.Equal(1, next.OpenPort("P001-R", 9600));
        }
    }
}
