/*
 * Exposes the RF603 sensor's CAN and Ethernet settings to managed code by forwarding each call
 * through a pointer to a native RF603 device object. The factory or the protected constructors
 * create the native object and pass its address down the constructor chain, so this class and each
 * base level keep their own typed pointer to the same object. Methods here only forward: return
 * codes, numbers and raw IP values pass through unchanged, bools become 1 or 0, and native strings
 * are copied into managed strings. Disposal clears this level's pointer before the base levels
 * run.
 */
using System;
using System.Runtime.InteropServices;

namespace RFDeviceNet
{
    public partial class RF603DeviceNet : RF605DeviceNet
    {
        public static unsafe RF603DeviceNet CreateRF603Device()
        {
            // The native object is created first, then the protected constructor stores its
            // address at every level of the wrapper.
            return new RF603DeviceNet(RFDevice.CreateRF603Device());
        }

        /// <summary>
        /// Holds the same address the base levels hold: a C# pointer cast does not shift the
        /// address, so this field and the base pointers refer to one native object.
        /// </summary>
        protected unsafe RFDevice.RF603Device* _rf603Device = null; // pointer

        private Boolean _initialized = false;
        
        public unsafe int SetCanSpeed(UInt32 value)
        {
            return _rf603Device->SetCanSpeed(value);
        }

        public unsafe int SetCanStdID(UInt32 value)
        {
            return _rf603Device->SetCanStdID(value);
        }

        public unsafe int SetCanExtID(UInt32 value)
        {
            return _rf603Device->SetCanExtID(value);
        }

        public unsafe int SetCanIdTypeToExt()
        {
            return _rf603Device->SetCanIdTypeToExt();
        }

        public unsafe int SetCanIdTypeToStd()
        {
            return _rf603Device->SetCanIdTypeToStd();
        }

        public unsafe int EnableCan([MarshalAs(UnmanagedType.U1)]Boolean enable)
        {
            // true becomes 1 and false becomes 0, because the native method takes a signed byte
            // rather than a bool.
            return _rf603Device->EnableCan(enable ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int SetDestinationIP(UInt32 value)
        {
            return _rf603Device->SetDestinationIP(value);
        }

        public unsafe int SetGatewayIP(UInt32 value)
        {
            return _rf603Device->SetGatewayIP(value);
        }

        public unsafe int SetSubnetMask(UInt32 value)
        {
            return _rf603Device->SetSubnetMask(value);
        }

        public unsafe int SetSourceIP(UInt32 value)
        {
            return _rf603Device->SetSourceIP(value);
        }

        public unsafe int EnableEth([MarshalAs(UnmanagedType.U1)]Boolean enable)
        {
            return _rf603Device->EnableEth(enable ? (sbyte)1 : (sbyte)0);
        }

        public unsafe UInt32 GetCanSpeed()
        {
            return _rf603Device->GetCanSpeed();
        }

        public unsafe UInt32 GetCanStdID()
        {
            return _rf603Device->GetCanStdID();
        }

        public unsafe UInt32 GetCanExtID()
        {
            return _rf603Device->GetCanExtID();
        }

        public unsafe int GetCanId()
        {
            return _rf603Device->GetCanId();
        }

        public unsafe int GetCanState()
        {
            return _rf603Device->GetCanState();
        }

        public unsafe String GetHumanReadableDestinationIP()
        {
            // new String reads the native null-terminated char buffer up to its terminator and
            // copies it, so the returned string does not depend on that buffer afterwards.
            return new String(_rf603Device->GetHumanReadableDestinationIP());
        }

        public unsafe String GetHumanReadableGatewayIP()
        {
            return new String(_rf603Device->GetHumanReadableGatewayIP());
        }

        public unsafe String GetHumanReadableSubnetMask()
        {
            return new String(_rf603Device->GetHumanReadableSubnetMask());
        }

        public unsafe String GetHumanReadableSourceIP()
        {
            return new String(_rf603Device->GetHumanReadableSourceIP());
        }

        public unsafe int GetEthState()
        {
            return _rf603Device->GetEthState();
        }

        protected unsafe RF603DeviceNet(RFDevice.RF603Device* device)
            : base((RFDevice.RF605Device*)device)
        {
            try{
            // If storing the pointer throws, base.Dispose(true) runs the base cleanup for what the
            // base constructors set up, and the same exception is rethrown to the caller.
            _rf603Device = device;
            }catch{
                base.Dispose(true);
                throw;
            }
        }

        // default
        // The new native device is handed to every level, so they all share one object.
        protected unsafe RF603DeviceNet() : this(RFDevice.CreateRF603Device())
        {
        }

        // Drops this level's view; the base deletes the shared native object once.
        private unsafe void DestroyDevice()
        {
            _rf603Device = null;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal clears this level's pointer; when disposing is false the
            // pointer is left as it is and only the base runs.
            if (disposing)
            {
                try
                {
                    DestroyDevice();
                } 
             
                finally
                {
                    // In a finally block so the base cleanup still runs if clearing this level's
                    // pointer throws.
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
