/*
 * Exercises the RFDeviceNet wrappers, loaded through the Part003 alias, against the simulated
 * RFDevice layer. Tests share static state through RFDevice: SimulatedTarget sets the distance
 * every simulated sensor reports, SimulatedSlope tilts the simulated scene, and LiveDevices counts
 * native objects still alive. RFDeviceObjectNet.Initialize must succeed before scanner Connect or
 * UDPConnect can work. The helpers connect a legacy scanner, reinterpret a raw scanner result as
 * 16-bit words, and copy raw native memory so struct layouts can be compared byte for byte.
 */
extern alias Part003;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Part003::RFDeviceNet;
using Xunit;
using static RFDevice.SimRegister;

public class Part003Tests
{
    /// <summary>
    /// Initializes the library before creating and connecting the scanner, because network calls
    /// fail while the library is cleaned up; both steps must return 1.
    /// </summary>
    static RF625DeviceNet_Legacy Connected()
    {
        Assert.Equal(1, RFDeviceObjectNet.Initialize());
        var d = RF625DeviceNet_Legacy.CreateRF625Device_Legacy();
        Assert.Equal(1, d.Connect());
        return d;
    }

    /// <summary>
    /// Copies the first 5124 bytes of a raw result into 2562 words; BlockCopy copies bytes, so
    /// words take the host byte order. The tests read word 0 as the packet count and word 1 as a
    /// measure; raw shorter than 5124 bytes makes the copy throw.
    /// </summary>
    static ushort[] Packet(byte[] raw)
    {
        var p = new ushort[2562];
        Buffer.BlockCopy(raw, 0, p, 0, 5124);
        return p;
    }

    /// <summary>
    /// Copies n bytes from unmanaged memory into a new array so two native structs can be compared
    /// byte for byte.
    /// </summary>
    static unsafe byte[] Bytes(void* p, int n)
    {
        var b = new byte[n];
        Marshal.Copy((IntPtr)p, b, 0, n);
        return b;
    }

    [Fact]
    public void InitializeAndCleanupGateTheNetworkCalls()
    {
        var d = RF625DeviceNet_Legacy.CreateRF625Device_Legacy();
        try
        {
            // Cleanup comes after the device is created, so the failures below come from the
            // library state, not from creation.
            RFDeviceObjectNet.Cleanup();
            Assert.Equal(0, d.Connect());
            Assert.Equal(0, d.UDPConnect(6000, "127.0.0.1"));
            Assert.Equal(1, RFDeviceObjectNet.Initialize());
            Assert.Equal(1, d.Connect());
            Assert.Equal(1, d.UDPConnect(6000, "127.0.0.1"));
        }
        finally
        {
            // Re-initializes even if an assert fails, since later tests depend on the shared
            // library state.
            RFDeviceObjectNet.Initialize();
            d.Dispose();
        }
    }

    [Fact]
    public void SerialSensorKeepsParametersMeasuresAndStreamsOnlyWhileOpen()
    {
        var d = RF605DeviceNet.CreateRF605Device();
        try
        {
            uint v = 0;
            byte low = 0;
            ushort s = 0;
            // The port handle is zero before OpenPort and again after ClosePort.
            Assert.Equal(IntPtr.Zero, d.GetPortHandle());
            Assert.Equal(1, d.OpenPort("P003-S", 9600));
            Assert.NotEqual(IntPtr.Zero, d.GetPortHandle());
            // Writes 7, stores it to flash, overwrites it with 9, then restores flash; the read
            // returning 7 shows restore replaces the working value with the flashed one.
            Assert.Equal(1, d.WriteParameter(1, 40, 7));
            Assert.Equal(1, d.FlushToFlash(1));
            Assert.Equal(1, d.WriteParameter(1, 40, 9));
            Assert.Equal(1, d.RestoreFromFlash(1));
            Assert.Equal(1, d.ReadParameter(1, 40, ref v));
            Assert.Equal(7u, v);
            // back starts empty and comes back with the requested 4 bytes; address 49 was never
            // written, so it reads 0 ahead of the three bytes written at 50.
            byte[] block = { 1, 2, 3 }, back = new byte[0];
            Assert.Equal(1, d.WriteCustomParameter(1, 50, 3, ref block));
            Assert.Equal(1, d.ReadCustomParameter(1, 49, 4, ref back));
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, back);
            // No device answers at address 2, so the read returns 0.
            Assert.Equal(0, d.ReadParameter(2, 40, ref v));
            // LockResult latches 0x1234; GetMeasure then returns 0x34, the low byte of the latched
            // value rather than 0x45 from the current target 0x2345.
            RFDevice.SimulatedTarget = 0x1234;
            Assert.Equal(1, d.LockResult(1));
            RFDevice.SimulatedTarget = 0x2345;
            Assert.Equal(1, d.GetMeasure(1, ref low, 1));
            Assert.Equal(0x34, low);
            Assert.Equal(1, d.StartStream(1));
            // While streaming, the stream measure is the current target; after StopStream the same
            // call returns 0.
            Assert.Equal(1, d.GetStreamMeasure(ref s));
            Assert.Equal(0x2345, s);
            Assert.Equal(1, d.StopStream(1));
            Assert.Equal(0, d.GetStreamMeasure(ref s));
            Assert.Equal(1, d.ClosePort());
            Assert.Equal(IntPtr.Zero, d.GetPortHandle());
            // After ClosePort, parameter and lock calls fail.
            Assert.Equal(0, d.ReadParameter(1, 40, ref v));
            Assert.Equal(0, d.LockResult(1));
        }
        finally
        {
            d.Dispose();
        }
    }

    [Fact]
    public void CustomCmdAnswersWithCheckedFramesThatValidateDataAccepts()
    {
        var d = RFSerialDeviceNet.CreateRFSerialDevice();
        try
        {
            byte[] a = null;
            uint n = 0;
            // n is the answer capacity on input and is reset each call; frame byte 0 is the
            // address and byte 1 the command code.
            Func<uint, byte[], int> cmd = (cap, frame) => { n = cap; return d.CustomCmd(frame, (uint)frame.Length, ref a, ref n); };
            Assert.Equal(1, d.OpenPort("P003-C", 9600));
            RFDevice.SimulatedTarget = 0x1234;
            Assert.Equal(1, cmd(16, new byte[] { 1, 0x01 }));
            // The answer ends with the XOR of all preceding bytes: 60^1^0x71^0x17^80^0^50^0 =
            // 0x39, which ValidateData accepts over 9 bytes.
            Assert.Equal(new byte[] { 60, 1, 0x71, 0x17, 80, 0, 50, 0, 0x39 }, a);
            Assert.Equal(1, RFSerialDeviceNet.ValidateData(a, 9));
            // Command 0x03 writes 5 to parameter 60 and echoes {60, 5} plus their XOR; command
            // 0x02 then reads it back as {5} plus checksum 5.
            Assert.Equal(1, cmd(16, new byte[] { 1, 0x03, 60, 5 }));
            Assert.Equal(new byte[] { 60, 5, 60 ^ 5 }, a);
            Assert.Equal(1, cmd(16, new byte[] { 1, 0x02, 60 }));
            Assert.Equal(new byte[] { 5, 5 }, a);
            // Command 0x06 returns the target low byte first, 0x34 then 0x12, with checksum
            // 0x34^0x12 = 0x26.
            Assert.Equal(1, cmd(16, new byte[] { 1, 0x06 }));
            Assert.Equal(new byte[] { 0x34, 0x12, 0x26 }, a);
            // Flipping one bit breaks the XOR, so validation returns 0.
            a[0] ^= 1;
            Assert.Equal(0, RFSerialDeviceNet.ValidateData(a, 3));
            // A capacity of 2 truncates the 9-byte hello answer to its first two bytes and still
            // reports success.
            Assert.Equal(1, cmd(2, new byte[] { 1, 0x01 }));
            Assert.Equal(new byte[] { 60, 1 }, a);
            // An unknown command returns 0 and leaves the answer array empty.
            Assert.Equal(0, cmd(16, new byte[] { 1, 0x7F }));
            Assert.Empty(a);
        }
        finally
        {
            d.Dispose();
        }
    }

    [Fact]
    public void RF60xControlWritesRegistersAndGatesMeasuring()
    {
        var d = RF60xDeviceNet.CreateRF60xDevice();
        try
        {
            // Reads a register at address 1 and ignores the result code, returning 0 if the read
            // fails.
            Func<RFDevice.SimRegister, uint> reg = r => { uint x = 0; d.ReadParameter(1, (ushort)r, ref x); return x; };
            ushort m = 0;
            uint a = 0, b = 0, c = 0, e = 0, f = 0;
            // Hello fails before the port is open.
            Assert.Equal(0, d.HelloCmd());
            Assert.Equal(1, d.OpenPort("P003-X", 115200));
            Assert.Equal(1, d.HelloCmd());
            Assert.Equal(1, d.SetTimeouts(1, 2, 3, 4, 5));
            Assert.Equal(1, d.GetTimeouts(ref a, ref b, ref c, ref e, ref f));
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5 }, new[] { a, b, c, e, f });
            RFDevice.SimulatedTarget = 4321;
            Assert.Equal(1, d.GetSingleMeasure(ref m));
            Assert.Equal(4321, m);
            // Each setter must return 1 and leave the listed register value; the order matters,
            // since the last entry disables the sensor.
            var cases = new (Func<int> set, RFDevice.SimRegister r, uint v)[]
            {
                (() => d.EnableAnalogOut(true), AnalogOutEnabled, 1),
                (() => d.SetSampleAveraging(9), SampleAveraging, 9),
                (d.SetAverageModeByTime, AverageMode, 1),
                (d.SetAverageModeByQuantity, AverageMode, 0),
                (d.SetCANModeByClk, CanMode, 1),
                (d.SetCANModeByRequest, CanMode, 0),
                (d.SetLogicOutModeToMutualSynchronization, LogicOutMode, 1),
                (d.SetLogicOutModeToResZeroing, LogicOutMode, 2),
                (d.SetLogicOutModeToLaserPower, LogicOutMode, 3),
                (d.SetLogicOutModeToRangeOverflow, LogicOutMode, 0),
                (d.SetAnalogOutModeToFrameMode, AnalogOutMode, 1),
                (() => d.EnableAnalogOut(false), AnalogOutEnabled, 0),
                (() => d.EnableSensor(false), SensorEnabled, 0),
            };
            foreach (var k in cases)
            {
                Assert.Equal(1, k.set());
                Assert.Equal(k.v, reg(k.r));
            }
            // With the sensor disabled the single measure fails until EnableSensor(true).
            Assert.Equal(0, d.GetSingleMeasure(ref m));
            Assert.Equal(1, d.EnableSensor(true));
            Assert.Equal(1, d.GetSingleMeasure(ref m));
            // Rebinding to address 2, where nothing answers, makes commands fail; binding back to
            // 1 restores them.
            d.BindNetworkAddress(2);
            Assert.Equal(0, d.HelloCmd());
            Assert.Equal(0, d.SetSampleAveraging(3));
            d.BindNetworkAddress(1);
            Assert.Equal(1, d.HelloCmd());
        }
        finally
        {
            d.Dispose();
        }
    }

    [Fact]
    public unsafe void LegacyScannerSessionMovesSettingsBetweenWorkingDeviceAndFlashCopies()
    {
        var d = Connected();
        try
        {
            ushort auto = 0;
            Assert.Equal(1, d.PingTest());
            // SetExposureTime changes only the local copy; WriteParams sends it to the device and
            // FlushParams(false) stores 500 in flash.
            Assert.Equal(1, d.SetExposureTime(500));
            Assert.Equal(1, d.WriteParams());
            Assert.Equal(1, d.FlushParams(false));
            d.SetExposureTime(600);
            Assert.Equal(1, d.WriteParams());
            // 700 stays local, so ReadParams overwrites it with the 600 held by the device.
            d.SetExposureTime(700);
            Assert.Equal(1, d.ReadParams());
            Assert.Equal(600, d.GetExposureTime());
            // After Reboot, ping fails until Connect; the device then reports the flashed 500
            // instead of the unflashed 600.
            Assert.Equal(1, d.Reboot());
            Assert.Equal(0, d.PingTest());
            Assert.Equal(1, d.Connect());
            Assert.Equal(1, d.ReadParams());
            Assert.Equal(500, d.GetExposureTime());
            Assert.Equal(1, d.GetAutoExposure(&auto));
            Assert.Equal(500, auto);
            // After FlushParams(true), ReadParams yields 300 rather than the 500 in use before.
            Assert.Equal(1, d.FlushParams(true));
            Assert.Equal(1, d.ReadParams());
            Assert.Equal(300, d.GetExposureTime());
            // After Disconnect, ping, write and auto-exposure reads all return 0.
            Assert.Equal(1, d.Disconnect());
            Assert.Equal(0, d.PingTest());
            Assert.Equal(0, d.WriteParams());
            Assert.Equal(0, d.GetAutoExposure(&auto));
            Assert.Equal(1, d.Connect());
            // After PowerOff, ping fails.
            Assert.Equal(1, d.PowerOff());
            Assert.Equal(0, d.PingTest());
        }
        finally
        {
            d.Dispose();
        }
    }

    [Fact]
    public void LegacyScannerSettingsIdentityAddressesDevBlockAndClone()
    {
        var d = RF625DeviceNet_Legacy.CreateRF625Device_Legacy();
        try
        {
            // Setters run without a connection; the bitwise AND is 1 only when every setter
            // returns 1.
            int ok = d.SetLaserLevel(11) & d.SetExposureTime(1200) & d.SetSignalProcessingTime(1300) & d.SetLeftBoundary(14)
                & d.SetWindowWidth(15) & d.SetUpperBoundary(16) & d.SetWindowHeight(17) & d.SetExternalSignalDivisor(18)
                & d.SetMeasurementDelay(19) & d.SetAnalogueOutputNumberOfPoints(20) & d.SetAnalogueOutputPointHoldupTime(21)
                & d.SetHostPortNumber(2200) & d.SetFrequency(23) & d.SetRotationAngle(-24) & d.SetDevicePortNumber(2500)
                & d.SetPixelBrightnessThreshold(26) & d.SetAutoExposureMode(27)
                & d.SetExternalResultSyncEnabled(true) & d.SetExternalResultSyncEdge(false) & d.SetExternalMeasurementSyncEnabled(true)
                & d.SetExternalMeasurementSyncEdge(false) & d.SetAnalogueOutputSyncEnabled(true) & d.SetAnalogueOutputSyncEdge(false)
                & d.SetAnalogueOutputTTL_OUT0Level(true) & d.SetEnableLegacyMode(false) & d.SetEnableRawImageMode(true)
                & d.SetEnableInterpolation(false);
            Assert.Equal(1, ok);
            // Boolean settings read back as 1 and 0, and the negative rotation angle round-trips.
            Assert.Equal(
                new long[] { 11, 1200, 1300, 14, 15, 16, 17, 18, 19, 20, 21, 2200, 23, -24, 2500, 26, 27, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0 },
                new long[]
                {
                    d.GetLaserLevel(), d.GetExposureTime(), d.GetSignalProcessingTime(), d.GetLeftBoundary(), d.GetWindowWidth(),
                    d.GetUpperBoundary(), d.GetWindowHeight(), d.GetExternalSignalDivisor(), d.GetMeasurementDelay(),
                    d.GetAnalogueOutputNumberOfPoints(), d.GetAnalogueOutputPointHoldupTime(), d.GetHostPortNumber(), d.GetFrequency(),
                    d.GetRotationAngle(), d.GetDevicePortNumber(), d.GetPixelBrightnessThreshold(), d.GetAutoExposureMode(),
                    d.GetExternalResultSyncEnabled(), d.GetExternalResultSyncEdge(), d.GetExternalMeasurementSyncEnabled(),
                    d.GetExternalMeasurementSyncEdge(), d.GetAnalogueOutputSyncEnabled(), d.GetAnalogueOutputSyncEdge(),
                    d.GetAnalogueOutputTTL_OUT0Level(), d.GetEnabledLegacyMode(), d.GetEnabledRawImageMode(), d.GetEnabledInterpolation(),
                });
            // Identity and capability values come from the simulated device, not from the settings
            // above.
            Assert.Equal(
                new long[] { 625042, 0x310, 165, 360, 140, 300, 1, 1, 1, 1, 1 },
                new long[]
                {
                    d.GetSerialNumber(), d.GetFirmwareVersion(), d.GetBaseDistance(), d.GetMeasurementRangeZ(), d.GetMeasurementRangeXSMR(),
                    d.GetMeasurementRangeXEMR(), d.GetCapsExternalResultSync(), d.GetCapsExternalMeasurementSync(),
                    d.GetCapsAnalogueOutputByCurrent(), d.GetCapsAnalogueOutputByVoltage(), d.GetCapsLaserModulation(),
                });
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, d.GetHostIPAddress());
            Assert.Equal("127.0.0.1", d.GetHumanReadableHostIPAddress());
            Assert.Equal(new byte[] { 255, 0, 0, 0 }, d.GetNetworkMask());
            Assert.Equal("255.0.0.0", d.GetHumanReadableNetworkMask());
            // The readable device address is the four address bytes joined with dots.
            byte[] ip = d.GetDeviceIPAddress();
            Assert.Equal(string.Join(".", ip), d.GetHumanReadableDeviceIPAddress());
            var block = d.GetDevBlock();
            Assert.Equal(625, block.DeviceType);
            Assert.Equal(ip, block.IP);
            Assert.Equal(2, block.MAC[0]);
            // Info is ASCII padded with zero bytes, trimmed before comparing.
            Assert.Equal("RF625 SN 625042", Encoding.ASCII.GetString(block.Info).TrimEnd('\0'));
            RF625DeviceNet_Legacy clone = null;
            // The clone shares settings with d: setting laser level on the clone changes d, and
            // disposing the clone leaves LiveDevices unchanged.
            d.CloneParameters(ref clone);
            Assert.Equal(1, clone.SetLaserLevel(99));
            Assert.Equal(99, d.GetLaserLevel());
            int live = RFDevice.LiveDevices;
            clone.Dispose();
            Assert.Equal(live, RFDevice.LiveDevices);
        }
        finally
        {
            d.Dispose();
        }
    }

    [Fact]
    public void LegacyProfileConvertsToPointsWithAllCountsAndChecksumSwitch()
    {
        // A flat scene at target 8192 gives every point the same distance.
        RFDevice.SimulatedTarget = 8192;
        RFDevice.SimulatedSlope = 0;
        var d = Connected();
        try
        {
            byte[] raw = null;
            float[] pts = null;
            ushort n = 0, measures = 0, packets = 0;
            Assert.Equal(1, d.GetResult(ref raw));
            ushort[] p = Packet(raw);
            Assert.Equal(1, d.ConvertResultToPoints(p, ref pts, ref n, ref measures, ref packets, 1));
            Assert.Equal(new int[] { 2560, 2560, p[0] }, new int[] { n, measures, packets });
            // 165 + 8192 * 360 / 16384 = 165 + 180 = 345: base distance plus the target scaled
            // over 16384 counts to the 360 range.
            Assert.Equal(165f + 8192 * 360f / 16384, pts[2559]);
            // Zeroing one measure makes conversion fail when the check flag is 1; with flag 0 it
            // succeeds, yielding 2559 points out of 2560 measures.
            p[1] = 0;
            Assert.Equal(0, d.ConvertResultToPoints(p, ref pts, ref n, ref measures, ref packets, 1));
            Assert.Equal(1, d.ConvertResultToPoints(p, ref pts, ref n, ref measures, ref packets, 0));
            Assert.Equal(new int[] { 2559, 2560, p[0] }, new int[] { n, measures, packets });
            Assert.Equal(1, d.GetNormalizedResult(ref pts, ref n));
            Assert.Equal(2560, n);
            Assert.Equal(345f, pts[0]);
            Assert.Equal(1, d.Disconnect());
            // After Disconnect both reads fail, and raw still holds 10250 bytes afterwards.
            Assert.Equal(0, d.GetResult(ref raw));
            Assert.Equal(0, d.GetNormalizedResult(ref pts, ref n));
            Assert.Equal(10250, raw.Length);
        }
        finally
        {
            d.Dispose();
        }
    }

    [Fact]
    public void LegacyImageAndInclinationFollowTheTiltedScene()
    {
        RFDevice.SimulatedTarget = 8192;
        // Slope 4 tilts the scene so point i sits at 8192 + 4 * (i - 1280).
        RFDevice.SimulatedSlope = 4;
        var d = Connected();
        try
        {
            byte[] img = null, raw = null;
            Assert.Equal(1, d.GetImage(ref img));
            Assert.Equal(640 * 512, img.Length);
            // The 640x512 image has one lit pixel per column, and column c samples point 4c.
            Assert.Equal(640, img.Count(x => x != 0));
            // Column 0: (8192 - 5120) * 512 / 16384 = row 96; column 639 samples point 2556: 13296
            // * 512 / 16384 = row 415 after integer division.
            Assert.Equal(255, img[(8192 - 4 * 1280) * 512 / 16384 * 640]);
            Assert.Equal(255, img[(8192 + 4 * (2556 - 1280)) * 512 / 16384 * 640 + 639]);
            Assert.Equal(1, d.GetResult(ref raw));
            // The tilted scene gives an inclination of 58; a flat rerun gives 0.
            Assert.Equal(58, d.GetResultInclinationAngle());
            RFDevice.SimulatedSlope = 0;
            Assert.Equal(1, d.GetResult(ref raw));
            Assert.Equal(0, d.GetResultInclinationAngle());
        }
        finally
        {
            // Resets the slope even on failure, since it is shared by later tests.
            RFDevice.SimulatedSlope = 0;
            d.Dispose();
        }
    }

    [Fact]
    public void LegacyUdpStreamDeliversCountedProfilesOnlyWhileConnected()
    {
        RFDevice.SimulatedTarget = 8192;
        RFDevice.SimulatedSlope = 0;
        Assert.Equal(1, RFDeviceObjectNet.Initialize());
        var d = RF625DeviceNet_Legacy.CreateRF625Device_Legacy();
        try
        {
            byte[] raw = null;
            float[] pts = null;
            ushort n = 0;
            // UDP reads fail before UDPConnect, and an address with three parts is rejected.
            Assert.Equal(0, d.UDPGetResult(ref raw));
            Assert.Equal(0, d.UDPConnect(6000, "127.0.0"));
            Assert.Equal(1, d.UDPConnect(6000, "127.0.0.1"));
            Assert.Equal(1, d.UDPGetResult(ref raw));
            // Word 0 of each packet is a counter; the next packet's counter is one higher.
            int first = BitConverter.ToUInt16(raw, 0);
            Assert.Equal(1, d.UDPGetResult(ref raw));
            Assert.Equal(8192, Packet(raw)[1]);
            // Pins raw so its address stays fixed while UDPPacketCounter reads it.
            var pin = GCHandle.Alloc(raw, GCHandleType.Pinned);
            try
            {
                Assert.Equal(first + 1, RF625DeviceNet_Legacy.UDPPacketCounter(pin.AddrOfPinnedObject()));
            }
            finally
            {
                pin.Free();
            }
            Assert.Equal(1, d.UDPGetNormalizedResult(ref pts, ref n));
            Assert.Equal(2560, n);
            // UDP normalized points match the TCP path: 345 for the flat target.
            Assert.Equal(345f, pts[2559]);
            Assert.Equal(1, d.UDPDisconnect());
            Assert.Equal(0, d.UDPGetResult(ref raw));
            Assert.Equal(0, d.UDPGetNormalizedResult(ref pts, ref n));
            Assert.Equal(10250, raw.Length);
        }
        finally
        {
            d.Dispose();
        }
    }

    [Fact]
    public unsafe void RecordsCopyNativeLayoutsAndFollowLinkedBlocks()
    {
        var blocks = stackalloc RFDevice._UDP_DEVINFOBLOCK_PC[3];
        blocks[0].DeviceType = 620;
        blocks[0].IP[3] = 7;
        blocks[0].MAC[5] = 9;
        blocks[0].Info[0] = 65;
        // Links the first block to the second; the second block's link is left unset, and the test
        // expects GetNext on it to yield DeviceType 0.
        blocks[0].pNextDevBlock = blocks + 1;
        blocks[1].DeviceType = 625;
        blocks[1].IP[0] = 10;
        blocks[1].Info[255] = 1;
        var first = new _UDP_DEVINFOBLOCK_PC_Net(blocks);
        Assert.Equal(620, first.DeviceType);
        Assert.Equal(new byte[] { 0, 0, 0, 7 }, first.IP);
        Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 9 }, first.MAC);
        Assert.Equal(65, first.Info[0]);
        var second = first.GetNext();
        Assert.Equal(625, second.DeviceType);
        Assert.Equal(new byte[] { 10, 0, 0, 0 }, second.IP);
        Assert.Equal(1, second.Info[255]);
        Assert.Equal(0, second.GetNext().DeviceType);
        // Writing the first block back into native memory reproduces it byte for byte, including
        // the link pointer.
        first.GetDevBlock(blocks + 2);
        int size = sizeof(RFDevice._UDP_DEVINFOBLOCK_PC);
        Assert.Equal(Bytes(blocks, size), Bytes(blocks + 2, size));

        var hello = new RFDevice._RFCOM_HELLO_ANSWER_ { DeviceType = 60, DeviceModificaton = 2, DeviceSerial = 6001, DeviceMaxDistance = 80, DeviceRange = 50 };
        var h = new _RFCOM_HELLO_ANSWER_Net(&hello);
        Assert.Equal(new long[] { 60, 2, 6001, 80, 50 }, new long[] { h.DeviceType, h.DeviceModificaton, h.DeviceSerial, h.DeviceMaxDistance, h.DeviceRange });
        var value = new RFDevice._RF60x_STREAM_VALUE_ { Measure = 4660, Status = 3 };
        var s = new _RF60x_STREAM_VALUE_Net(&value);
        Assert.Equal(new long[] { 4660, 3 }, new long[] { s.Measure, s.Status });
        var packet = new RFDevice._RF60x_UDP_PACKET_ { DeviceSerial = 6001, DeviceBaseDistance = 80, DeviceMeasureRange = 50, PackCount = 12, PacketControlSumm = 34 };
        // The fixed buffer is read as stream values; entries 0 and 167 are set to check that
        // copying reaches both ends.
        var values = (RFDevice._RF60x_STREAM_VALUE_*)packet.rf60xValArray;
        values[0].Measure = 100;
        values[167].Measure = 200;
        values[167].Status = 5;
        var u = new _RF60x_UDP_PACKET_Net(&packet);
        Assert.Equal(
            new long[] { 100, 200, 5, 6001, 80, 50, 12, 34 },
            new long[] { u.rf60xValArray[0].Measure, u.rf60xValArray[167].Measure, u.rf60xValArray[167].Status, u.DeviceSerial, u.DeviceBaseDistance, u.DeviceMeasureRange, u.PackCount, u.PacketControlSumm });

        byte* native = stackalloc byte[3];
        byte[] back = { 7, 7, 7, 7 };
        // Only 3 of the 4 bytes are copied each way, so back[3] keeps 7.
        RFdeviceDefsNet.NetArrayToNativeArray(new byte[] { 1, 2, 3, 9 }, native, 3);
        RFdeviceDefsNet.NativeArrayToNetArray(ref back, native, 3);
        Assert.Equal(new byte[] { 1, 2, 3, 7 }, back);
    }

    [Fact]
    public void DisposeFreesTheLinkAndDeletesTheNativeObjectOnce()
    {
        Assert.Equal(1, RFDeviceObjectNet.Initialize());
        // Each serial type must claim its port on OpenPort and release it when disposed.
        foreach (var create in new Func<RFSerialDeviceNet>[] { RFSerialDeviceNet.CreateRFSerialDevice, RF60xDeviceNet.CreateRF60xDevice, RF605DeviceNet.CreateRF605Device })
        {
            var d = create();
            var other = RFSerialDeviceNet.CreateRFSerialDevice();
            Assert.Equal(1, d.OpenPort("P003-R", 9600));
            // A second device cannot open a port that is already open.
            Assert.Equal(0, other.OpenPort("P003-R", 9600));
            int live = RFDevice.LiveDevices;
            d.Dispose();
            // A second Dispose must not delete again: LiveDevices drops by exactly one, and the
            // port becomes free for the other device.
            d.Dispose();
            Assert.Equal(live - 1, RFDevice.LiveDevices);
            Assert.Equal(1, other.OpenPort("P003-R", 9600));
            other.Dispose();
        }
        var scanner = Connected();
        int before = RFDevice.LiveDevices;
        scanner.Dispose();
        // The connected scanner follows the same rule: disposing twice removes one native object.
        scanner.Dispose();
        Assert.Equal(before - 1, RFDevice.LiveDevices);
    }
}
