// The README's example: a serial RF603 sensor and an RF620 scanner of part 001 and an RF625
// legacy scanner of part 003, answered by the simulated devices of stubs/RFDevice.
extern alias Part001;
extern alias Part003;
using System;
using P001 = Part001::RFDeviceNet;
using P003 = Part003::RFDeviceNet;

static class Program
{
    static int Main()
    {
        try
        {
            // Step throws on a zero result, so the first failing call jumps to the catch block and
            // skips every later step, including the Dispose calls and Cleanup.
            Step("Initialize", P003.RFDeviceObjectNet.Initialize());
            RFDevice.SimulatedTarget = 10000;

            var sensor = P001.RF603DeviceNet.CreateRF603Device();
            Step("RF603 OpenPort", sensor.OpenPort("COM1", 9600));
            Step("RF603 HelloCmd", sensor.HelloCmd());
            // It starts at 0 only because a ref argument must be definitely assigned. Each call
            // below overwrites it, so every streamed reading replaces the one before.
            ushort value = 0;
            Step("RF603 GetSingleMeasure", sensor.GetSingleMeasure(ref value));
            Console.WriteLine($"RF603 single measure: {value}");
            Step("RF603 StartStream", sensor.StartStream(1));
            for (int i = 1; i <= 3; i++)
            {
                Step("RF603 GetStreamMeasure", sensor.GetStreamMeasure(ref value));
                Console.WriteLine($"RF603 streamed value {i}: {value}");
            }
            sensor.Dispose();

            var scanner = P001.RF620DeviceNet.CreateRF620Device();
            Step("RF620 Connect", scanner.Connect());
            // GetNormalizedResult fills both through ref. The next line reads points[0] to
            // points[2], so it relies on the call returning at least three floats.
            float[] points = null;
            ushort count = 0;
            Step("RF620 GetNormalizedResult", scanner.GetNormalizedResult(ref points, ref count));
            Console.WriteLine($"RF620 points: {count}, first: {points[0]:F2} mm, {points[1]:F2} mm, {points[2]:F2} mm");
            scanner.Dispose();

            var legacy = P003.RF625DeviceNet_Legacy.CreateRF625Device_Legacy();
            Step("RF625 Connect", legacy.Connect());
            Step("RF625 ReadParams", legacy.ReadParams());
            Console.WriteLine($"RF625 serial number: {legacy.GetSerialNumber()}, address: {legacy.GetHumanReadableDeviceIPAddress()}");
            legacy.Dispose();

            P003.RFDeviceObjectNet.Cleanup();
            return 0;
        }
        catch (InvalidOperationException failed)
        {
            // Only InvalidOperationException, the type Step throws, is caught here; any other
            // exception propagates out of Main.
            Console.WriteLine($"failed: {failed.Message}");
            return 1;
        }
    }

    /// <summary>
    /// Any nonzero result passes. A 0 throws with the step's name as the message, so Step("RF620
    /// Connect", 0) prints "failed: RF620 Connect" and Main returns 1.
    /// </summary>
    static void Step(string name, int result)
    {
        if (result == 0) throw new InvalidOperationException(name);
    }
}
