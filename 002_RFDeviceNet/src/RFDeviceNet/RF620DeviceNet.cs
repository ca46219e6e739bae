/*
 * Wraps the native RF620 Ethernet scanner: connect and disconnect, UDP setup, capability queries,
 * and reading and writing of measurement, window, synchronization, analog-output and network
 * settings are each forwarded through a typed pointer to the native RF620 object. The constructor
 * chain shares one native address with RFEthernetDeviceNet and the levels below it. Getters return
 * native values unchanged, bool setters turn the flag into 1 or 0, and string getters copy native
 * char buffers into managed strings. CloneParameters is the one member that builds a second
 * wrapper over the same object, with its base-level pointer cleared.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace RFDeviceNet
{
    public partial class RF620DeviceNet : RFEthernetDeviceNet
    {
        public static unsafe RF620DeviceNet CreateRF620Device() 
        { 
            // The native RF620 object is created before the wrapper, and the protected constructor
            // then stores its address at every level.
            return new RF620DeviceNet(RFDevice.CreateRF620Device());
        }

        /// <summary>
        /// Holds the same address passed to the base as an RFEthernetDevice pointer; a C# pointer
        /// cast keeps the address unchanged.
        /// </summary>
        protected unsafe RFDevice.RF620Device *_rf620Device = null;  // pointer

        /// <summary>
        /// These are public static and not readonly, so any code can change the sizes for all
        /// instances; nothing in this class reads them.
        /// </summary>
        public static UInt64 ProfileBufferSize = 4100ul;
        public static UInt64 ImageBufferSize = 327680ul; 
        public static UInt64 ProfileValuesCount = 2048;   
        

        public unsafe int Connect()
        {
            // Returns the native int code unchanged; the wrapper does not track whether a
            // connection is open, so calling other methods before Connect is left to the native
            // layer.
            return _rf620Device->Connect();
        }

        public unsafe int Disconnect()
        {
            return _rf620Device->Disconnect();
        }

        public unsafe Int16 GetResultInclinationAngle()
        {
            return _rf620Device->GetResultInclinationAngle();
        }

        public unsafe int ReadParams()
        {
            return _rf620Device->ReadParams();
        }

        public unsafe int WriteParams()
        {
            return _rf620Device->WriteParams();
        }

        public unsafe int FlushParams([MarshalAs(UnmanagedType.U1)]Boolean bDefault)
        {
            // The flag is passed as 1 for true and 0 for false; what each value does is decided by
            // the native device.
            return _rf620Device->FlushParams(bDefault ? (sbyte)1 : (sbyte)0);
        }

        /// <summary>
        /// A null localIPAddress becomes a null native pointer, since StringToHGlobalAnsi returns
        /// IntPtr.Zero for null, and FreeHGlobal then does nothing.
        /// </summary>
        public unsafe int UDPConnect(UInt16 UDPPort, String localIPAddress)
        {
            // The native call takes a null-terminated ANSI char pointer, so the address string is
            // copied into unmanaged memory first, and freed after.
            sbyte* localIPAddressPtr = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(localIPAddress);
            int result = _rf620Device->UDPConnect(UDPPort, localIPAddressPtr);
            // Freed as soon as UDPConnect returns, so the native call must not keep
            // localIPAddressPtr.
            Marshal.FreeHGlobal((IntPtr)localIPAddressPtr);
            return result;
        }

        public unsafe int UDPDisconnect()
        {
            return _rf620Device->UDPDisconnect();
        }

        public unsafe int PingTest()
        {
            return _rf620Device->PingTest();
        }

        public static unsafe UInt16 UDPPacketCounter(IntPtr buffer)
        {
            // Static, so no device instance is needed; the raw buffer address goes to the native
            // counter with no length, so the caller must pass a buffer large enough for what the
            // native counter reads.
            return RFDevice.UDPPacketCounter(buffer.ToPointer());
        }
        
        public unsafe UInt32 GetSerialNumber()
        {
            return _rf620Device->GetSerialNumber();
        }

        public unsafe int GetCapsExternalResultSync()
        {
            // The capability getters return the native int unchanged; the wrapper does not turn it
            // into a bool.
            return _rf620Device->GetCapsExternalResultSync();
        }

        public unsafe int GetCapsExternalMeasurementSync()
        {
            return _rf620Device->GetCapsExternalMeasurementSync();
        }

        public unsafe int GetCapsAnalogueOutputByCurrent()
        {
            return _rf620Device->GetCapsAnalogueOutputByCurrent();
        }

        public unsafe int GetCapsAnalogueOutputByVoltage()
        {
            return _rf620Device->GetCapsAnalogueOutputByVoltage();
        }

        public unsafe int GetCapsLaserModulation()
        {
            return _rf620Device->GetCapsLaserModulation();
        }

        public unsafe UInt16 GetBaseDistance()
        {
            return _rf620Device->GetBaseDistance();
        }

        public unsafe UInt16 GetMeasurementRangeZ()
        {
            return _rf620Device->GetMeasurementRangeZ();
        }

        public unsafe UInt16 GetMeasurementRangeXSMR()
        {
            return _rf620Device->GetMeasurementRangeXSMR();
        }

        public unsafe UInt16 GetMeasurementRangeXEMR()
        {
            return _rf620Device->GetMeasurementRangeXEMR();
        }

        public unsafe UInt32 GetFirmwareVersion()
        {
            // Returned as the raw native UInt32, with no formatting into a version string.
            return _rf620Device->GetFirmwareVersion();
        }

        public unsafe Byte GetLaserLevel()
        {
            return _rf620Device->GetLaserLevel();
        }

        public unsafe UInt16 GetExposureTime()
        {
            return _rf620Device->GetExposureTime();
        }

        public unsafe UInt16 GetSignalProcessingTime()
        {
            return _rf620Device->GetSignalProcessingTime();
        }

        public unsafe Byte GetLeftBoundary()
        {
            return _rf620Device->GetLeftBoundary();
        }

        public unsafe Byte GetWindowWidth()
        {
            return _rf620Device->GetWindowWidth();
        }

        public unsafe Byte GetUpperBoundary()
        {
            return _rf620Device->GetUpperBoundary();
        }

        public unsafe Byte GetWindowHeight()
        {
            return _rf620Device->GetWindowHeight();
        }

        public unsafe int GetExternalResultSyncEnabled()
        {
            return _rf620Device->GetExternalResultSyncEnabled();
        }

        public unsafe int GetExternalResultSyncEdge()
        {
            return _rf620Device->GetExternalResultSyncEdge();
        }

        public unsafe int GetExternalMeasurementSyncEnabled()
        {
            return _rf620Device->GetExternalMeasurementSyncEnabled();
        }

        public unsafe int GetExternalMeasurementSyncEdge()
        {
            return _rf620Device->GetExternalMeasurementSyncEdge();
        }

        public unsafe int GetAnalogueOutputSyncEnabled()
        {
            return _rf620Device->GetAnalogueOutputSyncEnabled();
        }

        public unsafe int GetAnalogueOutputSyncEdge()
        {
            return _rf620Device->GetAnalogueOutputSyncEdge();
        }

        public unsafe int GetAnalogueOutputTTL_OUT0Level()
        {
            return _rf620Device->GetAnalogueOutputTTL_OUT0Level();
        }

        public unsafe Byte GetExternalSignalDivisor()
        {
            return _rf620Device->GetExternalSignalDivisor();
        }

        public unsafe Byte GetMeasurementDelay()
        {
            return _rf620Device->GetMeasurementDelay();
        }

        public unsafe Byte GetAnalogueOutputNumberOfPoints()
        {
            return _rf620Device->GetAnalogueOutputNumberOfPoints();
        }

        public unsafe Byte GetAnalogueOutputPointHoldupTime()
        {
            return _rf620Device->GetAnalogueOutputPointHoldupTime();
        }

        public unsafe String GetHumanReadableDeviceIPAddress()
        {
            // Copies the native null-terminated buffer into a new managed string; the host address
            // and network mask getters below do the same.
            return new String(_rf620Device->GetHumanReadableDeviceIPAddress());
        }

        public unsafe String GetHumanReadableHostIPAddress()
        {
            return new String(_rf620Device->GetHumanReadableHostIPAddress());
        }
     
        public unsafe String GetHumanReadableNetworkMask()
        {
            return new String(_rf620Device->GetHumanReadableNetworkMask());
        }

        public unsafe UInt16 GetHostPortNumber()
        {
            return _rf620Device->GetHostPortNumber();
        }
 
        public unsafe Byte GetFrequency()
        {
            return _rf620Device->GetFrequency();
        }

        public unsafe Int16 GetRotationAngle()
        {
            // Signed, so negative angles pass through; SetRotationAngle sends an Int16 in the same
            // form.
            return _rf620Device->GetRotationAngle();
        }

        public unsafe int SetLaserLevel(Byte value)
        {
            // The setters pass values straight through with no range checks here; any check is
            // left to the native side and its returned code.
            return _rf620Device->SetLaserLevel(value);
        }

        public unsafe int SetExposureTime(UInt16 value)
        {
            return _rf620Device->SetExposureTime(value);
        }

        public unsafe int SetSignalProcessingTime(UInt16 value)
        {
            return _rf620Device->SetSignalProcessingTime(value);
        }

        public unsafe int SetLeftBoundary(Byte value)
        {
            return _rf620Device->SetLeftBoundary(value);
        }

        public unsafe int SetWindowWidth(Byte value)
        {
            return _rf620Device->SetWindowWidth(value);
        }

        public unsafe int SetUpperBoundary(Byte value)
        {
            return _rf620Device->SetUpperBoundary(value);
        }

        public unsafe int SetWindowHeight(Byte value)
        {
            return _rf620Device->SetWindowHeight(value);
        }

        public unsafe int SetExternalResultSyncEnabled([MarshalAs(UnmanagedType.U1)]Boolean value)
        {
            // Each bool setter maps true to 1 and false to 0 for the native signed-byte argument,
            // including the edge and TTL level setters.
            return _rf620Device->SetExternalResultSyncEnabled(value ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetExternalResultSyncEdge([MarshalAs(UnmanagedType.U1)]Boolean value)
        {
            return _rf620Device->SetExternalResultSyncEdge(value ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetExternalMeasurementSyncEnabled([MarshalAs(UnmanagedType.U1)]Boolean value)
        {
            return _rf620Device->SetExternalMeasurementSyncEnabled(value ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetExternalMeasurementSyncEdge([MarshalAs(UnmanagedType.U1)]Boolean value)
        {
            return _rf620Device->SetExternalMeasurementSyncEdge(value ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetAnalogueOutputSyncEnabled([MarshalAs(UnmanagedType.U1)]Boolean value)
        {
            return _rf620Device->SetAnalogueOutputSyncEnabled(value ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetAnalogueOutputSyncEdge([MarshalAs(UnmanagedType.U1)]Boolean value)
        {
            return _rf620Device->SetAnalogueOutputSyncEdge(value ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetAnalogueOutputTTL_OUT0Level([MarshalAs(UnmanagedType.U1)]Boolean value)
        {
            return _rf620Device->SetAnalogueOutputTTL_OUT0Level(value ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetExternalSignalDivisor(Byte value)
        {
            return _rf620Device->SetExternalSignalDivisor(value);
        }

        public unsafe int SetMeasurementDelay(Byte value)
        {
            return _rf620Device->SetMeasurementDelay(value);
        }

        public unsafe int SetAnalogueOutputNumberOfPoints(Byte value)
        {
            return _rf620Device->SetAnalogueOutputNumberOfPoints(value);
        }

        public unsafe int SetAnalogueOutputPointHoldupTime(Byte value)
        {
            return _rf620Device->SetAnalogueOutputPointHoldupTime(value);
        }

        public unsafe int SetHostPortNumber(UInt16 value)
        {
            return _rf620Device->SetHostPortNumber(value);
        }

        public unsafe int SetUDPFrequency(Byte value)
        {
            return _rf620Device->SetUDPFrequency(value);
        }

        public unsafe int SetRotationAngle(Int16 value)
        {
            return _rf620Device->SetRotationAngle(value);
        }

        public unsafe _UDP_DEVINFOBLOCK_PC_Net GetDevBlock()
        {
            // The native block returned by GetDevBlock is handed to the _UDP_DEVINFOBLOCK_PC_Net
            // constructor, which builds the managed result from it.
            return new _UDP_DEVINFOBLOCK_PC_Net(_rf620Device->GetDevBlock());
        }

        /// <summary>
        /// dev is replaced with a new wrapper built on this instance's native pointer, and no new
        /// native device is created. Only this wrapper owns the device: disposing dev leaves it alive.
        /// </summary>
        public unsafe void CloneParameters(ref RF620DeviceNet dev)
        {
            // The new wrapper's constructor stores _rf620Device at every level, so dev and this
            // instance now point at one native object; the wrapper dev referred to before is not
            // disposed here, only replaced.
            dev = new RF620DeviceNet(_rf620Device);
            // Clears only the base-level pointer, after the constructor chain has set it; dev's
            // _rf620Device and _rfEthernetDevice still hold the shared address, so its forwarding
            // methods keep reaching the native object while it exists.
            dev._rfDeviceObject = null;
        }

        protected unsafe RF620DeviceNet(RFDevice.RF620Device *device)
            : base((RFDevice.RFEthernetDevice*)device)
        {
            try{
            // If this throws, base.Dispose(true) runs the base cleanup and the exception is
            // rethrown.
            _rf620Device = device;
            }catch{
                base.Dispose(true);
                throw;
            }
        }

        // default
        // The new native RF620 device is handed to every level, so they all share one object.
        protected unsafe RF620DeviceNet() : this(RFDevice.CreateRF620Device())
        {
        }

        // Drops this level's view; the base deletes the shared native object once.
        private unsafe void DestroyDevice()
        {
            _rf620Device = null;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            // Explicit disposal clears _rf620Device first; when disposing is false the pointer
            // stays set and only the base runs.
            if (disposing)
            {
                try
                {
                    DestroyDevice();
                } 
             
                finally
                {
                    // In a finally block so the base cleanup runs even if clearing the pointer
                    // throws.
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
