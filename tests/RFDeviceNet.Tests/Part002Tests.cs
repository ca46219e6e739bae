extern alias Part002;
using Part002::RFDeviceNet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Part002Tests
{
    [Fact]
    public void LibraryStartsAndStops()
    {
        Assert.Equal(1, RFDeviceObjectNet.Initialize());
        RFDeviceObjectNet.Cleanup();
    }
}
