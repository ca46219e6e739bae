// Stand-in for the native RFDevice SDK: the simulated sensors and scanners behind its structs.
// One Sim holds the state of one native device object; every struct view of that object reaches
// it through the GCHandle stored in the struct's only field.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static unsafe partial class RFDevice
{
    /// <summary>Registers of the simulated serial sensors that the RF60x typed setters write.</summary>
    public enum SimRegister : ushort { SensorEnabled, AnalogOutEnabled, AverageMode, SampleAveraging, CanMode, LogicOutMode, AnalogOutMode }

    /// <summary>Raw value that the simulated sensors measure, and the height of the scanners' scene.</summary>
    public static ushort SimulatedTarget = 8192;

    /// <summary>Raw units that the scanners' scene rises from one profile sample to the next.</summary>
    public static short SimulatedSlope = 0;

    /// <summary>Simulated devices created and not yet destroyed.</summary>
    public static int LiveDevices => Sim.Live;

    public static int Initialize() { Sim.NetworkReady = true; return 1; }

    public static void Cleanup() => Sim.NetworkReady = false;

    internal const int RawScale = 16384, ImageWidth = 640, ImageHeight = 512;

    internal sealed class Model
    {
        internal readonly ushort Type, BaseDistance, RangeZ, Xsmr, Xemr; internal readonly uint Serial, Firmware; internal readonly int Samples, Caps;
        internal Model(ushort type, uint serial, uint firmware, ushort baseDistance, ushort rangeZ, ushort xsmr, ushort xemr, int samples, int caps)
        { Type = type; Serial = serial; Firmware = firmware; BaseDistance = baseDistance; RangeZ = rangeZ; Xsmr = xsmr; Xemr = xemr; Samples = samples; Caps = caps; }
    }

    internal static readonly Dictionary<string, Model> Models = new Dictionary<string, Model>
    {
        ["RF60x"] = new Model(60, 6001, 0x0105, 80, 50, 0, 0, 0, 0),
        ["RF605"] = new Model(65, 6051, 0x0105, 80, 50, 0, 0, 0, 0),
        ["RF603"] = new Model(63, 6031, 0x0107, 80, 50, 0, 0, 0, 0),
        ["RF656"] = new Model(56, 6561, 0x0201, 60, 25, 0, 0, 0, 0),
        ["Device"] = new Model(0, 1, 0x0100, 0, 0, 0, 0, 0, 0),
        ["RF65x"] = new Model(65, 6501, 0x0201, 60, 25, 0, 0, 0, 0),
        ["RF620"] = new Model(620, 620017, 0x0203, 100, 250, 80, 160, 2048, 0b11011),
        ["RF625"] = new Model(625, 625042, 0x0310, 165, 360, 140, 300, 2560, 0b11111),
    };

    internal static readonly Dictionary<string, long> FactorySettings = new Dictionary<string, long>
    {
        ["LaserLevel"] = 200, ["ExposureTime"] = 300, ["SignalProcessingTime"] = 100, ["WindowWidth"] = 255, ["WindowHeight"] = 255,
        ["ExternalSignalDivisor"] = 1, ["Frequency"] = 100, ["HostPortNumber"] = 50001, ["DevicePortNumber"] = 620, ["TCPPortNumber"] = 620,
        ["PixelBrightnessThreshold"] = 30,
    };

    internal sealed class Sim
    {
        internal static bool NetworkReady;
        internal static int Live;
        static int lastId;
        static readonly Dictionary<string, Sim> Ports = new Dictionary<string, Sim>();

        readonly int id = ++lastId;
        readonly string modelName;
        readonly Dictionary<string, IntPtr> blocks = new Dictionary<string, IntPtr>();
        readonly Dictionary<string, long> values = new Dictionary<string, long>();
        GCHandle self;

        internal Model M => Models[modelName];

        Sim(string model) { modelName = model; self = GCHandle.Alloc(this); Live++; }

        internal static IntPtr New(string model) => GCHandle.ToIntPtr(new Sim(model).self);

        /// <summary>The state behind a struct's handle; an all-zero struct gets a plain serial sensor.</summary>
        internal static Sim Of(ref IntPtr h)
        {
            if (h == IntPtr.Zero) h = New("RF60x");
            return (Sim)GCHandle.FromIntPtr(h).Target;
        }

        internal static void Destroy(ref IntPtr h)
        {
            if (h == IntPtr.Zero) return;
            Sim s = Of(ref h);
            s.ClosePort(); s.connected = s.udp = s.eth = false;
            foreach (IntPtr b in s.blocks.Values) Marshal.FreeHGlobal(b);
            s.blocks.Clear(); s.self.Free(); h = IntPtr.Zero; Live--;
        }

        static int Ok(bool done) => done ? 1 : 0;

        /// <summary>Unmanaged memory owned by this device, handed out as pointers and freed when it is destroyed.</summary>
        byte* Block(string key, int size)
        {
            if (!blocks.TryGetValue(key, out IntPtr b))
            {
                blocks[key] = b = Marshal.AllocHGlobal(size);
                Zero((byte*)b, size);
            }
            return (byte*)b;
        }

        internal byte* Bytes(string key, uint value)
        {
            byte* b = Block(key, 4);
            PutAddress(b, value);
            return b;
        }

        /// <summary>An IPv4 address as four bytes, most significant first.</summary>
        static void PutAddress(byte* b, uint value) { for (int i = 0; i < 4; i++) b[i] = (byte)(value >> (24 - 8 * i)); }

        internal sbyte* Text(string key, string text)
        {
            byte* b = Block(key + "Text", 64);
            int n = Math.Min(text.Length, 63);
            for (int i = 0; i < n; i++) b[i] = (byte)text[i];
            b[n] = 0;
            return (sbyte*)b;
        }

        static void Zero(byte* p, int size) { for (int i = 0; i < size; i++) p[i] = 0; }

        internal static string Dotted(uint v) => $"{v >> 24}.{(v >> 16) & 255}.{(v >> 8) & 255}.{v & 255}";

        internal long Value(string key) => values.TryGetValue(key, out long v) ? v : 0;

        // ---- serial link, registers and measuring ----

        string port;
        uint speed;
        byte bound = 1;
        byte[] registers = NewRegisters(), flash = NewRegisters();
        ushort latched;
        bool streaming;
        readonly uint[] timeouts = new uint[5];

        static byte[] NewRegisters() { byte[] r = new byte[256]; r[(int)SimRegister.SensorEnabled] = 1; return r; }

        bool At(byte address) => port != null && address == 1;
        bool Measuring(byte address) => At(address) && registers[(int)SimRegister.SensorEnabled] != 0;

        internal int OpenPort(sbyte* name, uint baud)
        {
            string n = name == null ? null : new string(name);
            if (string.IsNullOrEmpty(n) || (Ports.TryGetValue(n, out Sim holder) && holder != this)) return 0;
            ClosePort();
            Ports[n] = this; port = n; speed = baud;
            return 1;
        }

        internal int ClosePort()
        {
            if (port == null) return 0;
            Ports.Remove(port); port = null; streaming = false;
            return 1;
        }

        internal int GetPortHandle() => port != null ? 0x1000 + id : 0;

        internal int ReadParameter(byte address, ushort parameter, uint* value)
        {
            if (!At(address) || parameter >= 256) return 0;
            *value = registers[parameter];
            return 1;
        }

        internal int WriteParameter(byte address, ushort parameter, uint value)
        {
            if (!At(address) || parameter >= 256) return 0;
            registers[parameter] = (byte)value;
            return 1;
        }

        internal int ReadCustomParameter(byte address, byte parameterAddress, byte size, void* buffer)
        {
            if (!At(address) || parameterAddress + size > 256) return 0;
            Marshal.Copy(registers, parameterAddress, (IntPtr)buffer, size);
            return 1;
        }

        internal int WriteCustomParameter(byte address, byte parameterAddress, byte size, void* buffer)
        {
            if (!At(address) || parameterAddress + size > 256) return 0;
            Marshal.Copy((IntPtr)buffer, registers, parameterAddress, size);
            return 1;
        }

        internal int FlushToFlash(byte address) { if (!At(address)) return 0; flash = (byte[])registers.Clone(); return 1; }

        internal int RestoreFromFlash(byte address) { if (!At(address)) return 0; registers = (byte[])flash.Clone(); return 1; }

        internal int LockResult(byte address) { if (!Measuring(address)) return 0; latched = SimulatedTarget; return 1; }

        internal int GetMeasure(byte address, byte* buffer, int length)
        {
            if (!Measuring(address)) return 0;
            for (int i = 0; i < Math.Min(length, 2); i++) buffer[i] = (byte)(latched >> (8 * i));
            return 1;
        }

        internal int StartStream(byte address) { if (!Measuring(address)) return 0; streaming = true; return 1; }

        internal int StopStream(byte address) { if (!At(address)) return 0; streaming = false; return 1; }

        internal int StartStream() => StartStream(bound);

        internal int StopStream() => StopStream(bound);

        internal int GetStreamMeasure(ushort* value)
        {
            if (!streaming || !Measuring(1)) return 0;
            *value = SimulatedTarget;
            return 1;
        }

        /// <summary>Sends [address, command, data...]; a known command is answered with its bytes and a check byte.</summary>
        internal int CustomCmd(sbyte* input, uint inSize, sbyte* output, uint* outSize)
        {
            byte[] answer = inSize >= 2 && At((byte)input[0]) ? Answer((byte)input[1], (byte*)input + 2, (int)inSize - 2) : null;
            if (answer == null) { *outSize = 0; return 0; }
            byte[] frame = new byte[answer.Length + 1];
            answer.CopyTo(frame, 0);
            frame[answer.Length] = Check(frame, answer.Length);
            int n = Math.Min(frame.Length, (int)*outSize);
            Marshal.Copy(frame, 0, (IntPtr)output, n);
            *outSize = (uint)frame.Length;
            return 1;
        }

        byte[] Answer(byte command, byte* data, int length)
        {
            switch (command)
            {
                case 0x01: return Hello();
                case 0x02: return length >= 1 ? new[] { registers[data[0]] } : null;
                case 0x03: if (length < 2) return null; registers[data[0]] = data[1]; return new[] { data[0], data[1] };
                case 0x06: return Measuring(1) ? new[] { (byte)SimulatedTarget, (byte)(SimulatedTarget >> 8) } : null;
                default: return null;
            }
        }

        byte[] Hello()
        {
            Model m = M;
            return new[] { (byte)m.Type, (byte)1, (byte)m.Serial, (byte)(m.Serial >> 8), (byte)m.BaseDistance, (byte)(m.BaseDistance >> 8), (byte)m.RangeZ, (byte)(m.RangeZ >> 8) };
        }

        static byte Check(byte[] data, int length)
        {
            byte c = 0;
            for (int i = 0; i < length; i++) c ^= data[i];
            return c;
        }

        internal static int ValidateData(byte* data, int length)
        {
            if (data == null || length < 2) return 0;
            byte[] copy = new byte[length];
            Marshal.Copy((IntPtr)data, copy, 0, length);
            return Ok(Check(copy, length - 1) == copy[length - 1]);
        }

        // ---- RF60x control ----

        internal void BindNetworkAddress(byte address) => bound = address;

        internal int GetTimeouts(uint* a, uint* b, uint* c, uint* d, uint* e)
        {
            if (!At(bound)) return 0;
            *a = timeouts[0]; *b = timeouts[1]; *c = timeouts[2]; *d = timeouts[3]; *e = timeouts[4];
            return 1;
        }

        internal int SetTimeouts(uint a, uint b, uint c, uint d, uint e)
        {
            if (!At(bound)) return 0;
            timeouts[0] = a; timeouts[1] = b; timeouts[2] = c; timeouts[3] = d; timeouts[4] = e;
            return 1;
        }

        internal int HelloCmd() => Ok(At(bound));

        internal int GetSingleMeasure(ushort* value)
        {
            if (!Measuring(bound)) return 0;
            *value = SimulatedTarget;
            return 1;
        }

        internal int Register(SimRegister register, int value)
        {
            if (!At(bound)) return 0;
            registers[(int)register] = (byte)value;
            return 1;
        }

        /// <summary>Stores a setting of the sensor behind the bound address (RF603 CAN and Ethernet, RF656 limits).</summary>
        internal int Store(string key, long value)
        {
            if (!At(bound)) return 0;
            values[key] = value;
            return 1;
        }

        // ---- RF65x ----

        bool eth;

        internal int EthernetOpenPort() => Ok(eth = NetworkReady);

        internal int EthernetGetStreamMeasure() => Ok(eth && streaming && registers[(int)SimRegister.SensorEnabled] != 0);

        // ---- scanners: session, settings copies, identity ----

        bool connected, udp;
        ushort counter;
        Dictionary<string, long> work = new Dictionary<string, long>(FactorySettings), device = new Dictionary<string, long>(FactorySettings), flashed = new Dictionary<string, long>(FactorySettings);

        internal int Connect() => Ok(connected = NetworkReady);

        internal int Disconnect() { bool was = connected; connected = false; return Ok(was); }

        internal int PingTest() => Ok(connected);

        internal uint GetSocket() => connected ? (uint)(0x2000 + id) : 0u;

        internal long Get(string key) => work.TryGetValue(key, out long v) ? v : 0;

        internal int Set(string key, long value) { work[key] = value; return 1; }

        internal int ReadParams() { if (connected) work = new Dictionary<string, long>(device); return Ok(connected); }

        internal int WriteParams() { if (connected) device = new Dictionary<string, long>(work); return Ok(connected); }

        internal int FlushParams(bool factoryDefaults)
        {
            if (!connected) return 0;
            if (factoryDefaults) device = new Dictionary<string, long>(FactorySettings);
            flashed = new Dictionary<string, long>(device);
            return 1;
        }

        internal int Reboot()
        {
            if (!connected) return 0;
            device = new Dictionary<string, long>(flashed);
            connected = udp = false;
            return 1;
        }

        internal int PowerOff() { bool was = connected; connected = udp = false; return Ok(was); }

        internal int Caps(int bit) => (M.Caps >> bit) & 1;

        internal const uint HostIP = 0x7F000001u, NetworkMask = 0xFF000000u;

        internal uint DeviceIP => 0x7F000000u | (uint)(10 + id % 200);

        internal byte* GetDevBlock()
        {
            Model m = M;
            _UDP_DEVINFOBLOCK_PC* b = (_UDP_DEVINFOBLOCK_PC*)Block("DevBlock", sizeof(_UDP_DEVINFOBLOCK_PC));
            b->DeviceType = m.Type;
            PutAddress(b->IP, DeviceIP);
            for (int i = 0; i < 6; i++) b->MAC[i] = i == 0 ? (byte)2 : i == 5 ? (byte)id : (byte)0;
            string info = $"{modelName} SN {m.Serial}";
            for (int i = 0; i < info.Length; i++) b->Info[i] = (byte)info[i];
            return (byte*)b;
        }

        internal int GetAutoExposure(ushort* value)
        {
            if (!connected) return 0;
            *value = (ushort)Get("ExposureTime");
            return 1;
        }

        // ---- scanners: profiles ----

        internal int UDPConnect(ushort udpPort, sbyte* localAddress)
        {
            string[] parts = localAddress == null ? new string[0] : new string(localAddress).Split('.');
            udp = NetworkReady && parts.Length == 4 && Array.TrueForAll(parts, p => byte.TryParse(p, out _));
            return Ok(udp);
        }

        internal int UDPDisconnect() { bool was = udp; udp = false; return Ok(was); }

        ushort Scene(int i) => (ushort)Math.Max(0, Math.Min(ushort.MaxValue, SimulatedTarget + SimulatedSlope * (i - M.Samples / 2)));

        /// <summary>One profile packet: [counter][samples][checksum of counter and samples], all ushort.</summary>
        void Fill(ushort* packet)
        {
            int n = M.Samples;
            packet[0] = ++counter;
            for (int i = 0; i < n; i++) packet[i + 1] = Scene(i);
            packet[n + 1] = Checksum(packet, n);
        }

        static ushort Checksum(ushort* packet, int samples)
        {
            ushort sum = 0;
            for (int i = 0; i <= samples; i++) sum += packet[i];
            return sum;
        }

        internal static ushort PacketCounter(void* packet) => *(ushort*)packet;

        internal int GetResult(void* buffer) { if (connected) Fill((ushort*)buffer); return Ok(connected); }

        internal int UDPGetResult(void* buffer) { if (udp) Fill((ushort*)buffer); return Ok(udp); }

        float Millimetres(ushort raw) => M.BaseDistance + raw * (float)M.RangeZ / RawScale;

        /// <summary>Valid (non-zero) samples of a packet in millimetres, packed from the start of points.</summary>
        internal ushort ConvertResultToPoints(ushort* packet, float* points, ushort* count, ushort* measures, ushort* packetCount, int checksumCheck)
        {
            int n = M.Samples;
            *count = 0;
            if (measures != null) *measures = 0;
            if (packetCount != null) *packetCount = packet[0];
            if (checksumCheck != 0 && Checksum(packet, n) != packet[n + 1]) return 0;
            for (int i = 0; i < n; i++)
                if (packet[i + 1] != 0) points[(*count)++] = Millimetres(packet[i + 1]);
            if (measures != null) *measures = (ushort)n;
            return 1;
        }

        /// <summary>Millimetre points to micrometres; only positive points count.</summary>
        internal ushort ConvertResultToPoints(float* points, uint* micrometres, ushort* count)
        {
            *count = 0;
            for (int i = 0; i < M.Samples; i++)
                if (points[i] > 0) micrometres[(*count)++] = (uint)Math.Round(points[i] * 1000);
            return 1;
        }

        ushort Normalized(bool link, float* points, uint* micrometres, ushort* count)
        {
            *count = 0;
            if (!link) return 0;
            ushort* packet = stackalloc ushort[M.Samples + 2];
            Fill(packet);
            if (points != null) return ConvertResultToPoints(packet, points, count, null, null, 0);
            float* mm = stackalloc float[M.Samples];
            ConvertResultToPoints(packet, mm, count, null, null, 0);
            return ConvertResultToPoints(mm, micrometres, count);
        }

        internal ushort GetNormalizedResult(float* points, uint* micrometres, ushort* count) => Normalized(connected, points, micrometres, count);

        internal ushort UDPGetNormalizedResult(float* points, uint* micrometres, ushort* count) => Normalized(udp, points, micrometres, count);

        /// <summary>Whole degrees between the first and the last valid sample of the scene the scanner sees now.</summary>
        internal short GetResultInclinationAngle()
        {
            int first = 0, last = M.Samples - 1;
            while (first < M.Samples && Scene(first) == 0) first++;
            while (last > first && Scene(last) == 0) last--;
            if (first >= last) return 0;
            double dz = Millimetres(Scene(last)) - Millimetres(Scene(first));
            double dx = (last - first) * (double)M.Xsmr / M.Samples;
            return (short)Math.Round(Math.Atan2(dz, dx) * 180 / Math.PI);
        }

        /// <summary>The scene's profile drawn as a laser line: one lit pixel per column, its row from the raw height.</summary>
        internal int GetImage(void* buffer)
        {
            if (!connected) return 0;
            byte* image = (byte*)buffer;
            Zero(image, ImageWidth * ImageHeight);
            for (int x = 0; x < ImageWidth; x++)
            {
                ushort raw = Scene(x * M.Samples / ImageWidth);
                if (raw != 0) image[Math.Min(ImageHeight - 1, raw * ImageHeight / RawScale) * ImageWidth + x] = 255;
            }
            return 1;
        }
    }
}
