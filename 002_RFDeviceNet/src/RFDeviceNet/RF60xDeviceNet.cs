/*
 * Wraps the native RF60x serial sensor: opening a port, timeouts, single measurements and mode
 * commands are each forwarded through a typed pointer to the native device object. The constructor
 * chain hands one native address to every level, and the RF605 and RF603 wrappers extend this
 * class on that same object. Methods that need native strings or out values set them up locally,
 * make the call, then copy results back to the caller. Disposal clears this level's pointer and
 * then lets the base level finish.
 */
using System;
using System.Runtime.InteropServices;

namespace RFDeviceNet
{
    public partial class RF60xDeviceNet : RFSerialDeviceNet
    {
        public static unsafe RF60xDeviceNet CreateRF60xDevice()
        {
             return new RF60xDeviceNet(RFDevice.CreateRF60xDevice());
        }

        protected unsafe RFDevice.RF60xDevice* _rf60xDevice = null; // pointer

        /// <summary>
        /// With a null port_Name, StringToHGlobalAnsi returns IntPtr.Zero, so the native call
        /// receives a null pointer, and FreeHGlobal on zero does nothing.
        /// </summary>
        public unsafe int OpenPort(String port_Name, UInt32 speed)
        {
            // The native call takes a null-terminated ANSI char pointer, so the managed string is
            // first copied into unmanaged memory with Marshal.StringToHGlobalAnsi, and freed after.
            sbyte* port_NamePtr = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(port_Name);
            // OpenPort is reached through the RFSerialDevice view of the same native object, by
            // casting this level's pointer.
            int result = ((RFDevice.RFSerialDevice*)_rf60xDevice)->OpenPort(port_NamePtr, speed);
            // Freed right after the call, so the native side must not keep port_NamePtr once
            // OpenPort returns.
            Marshal.FreeHGlobal((IntPtr)port_NamePtr);
            return result;
        }

        public unsafe void BindNetworkAddress(Byte address)
        {
            // Returns nothing, so the wrapper gives no sign of whether the address took effect.
            _rf60xDevice->BindNetworkAddress(address);
        }

        public unsafe int GetTimeouts(ref UInt32 readIntervalTimeout, ref UInt32 readTotalTimeoutMultiplier, ref UInt32 readTotalTimeoutConstant, ref UInt32 writeTotalTimeoutMultiplier, ref UInt32 writeTotalTimeoutConstant)
        {
            // Each out value starts at 0 and lives on the stack, so its address can be passed
            // without pinning; a value the native call leaves unwritten reaches the caller as 0.
            UInt32 readIntervalTimeoutValue = 0;
            UInt32* readIntervalTimeoutPtr = &readIntervalTimeoutValue;
            UInt32 readTotalTimeoutMultiplierValue = 0;
            UInt32* readTotalTimeoutMultiplierPtr = &readTotalTimeoutMultiplierValue;
            UInt32 readTotalTimeoutConstantValue = 0;
            UInt32* readTotalTimeoutConstantPtr = &readTotalTimeoutConstantValue;
            UInt32 writeTotalTimeoutMultiplierValue = 0;
            UInt32* writeTotalTimeoutMultiplierPtr = &writeTotalTimeoutMultiplierValue;
            UInt32 writeTotalTimeoutConstantValue = 0;
            UInt32* writeTotalTimeoutConstantPtr = &writeTotalTimeoutConstantValue;
            int returnCode = _rf60xDevice->GetTimeouts(readIntervalTimeoutPtr, readTotalTimeoutMultiplierPtr, readTotalTimeoutConstantPtr, writeTotalTimeoutMultiplierPtr, writeTotalTimeoutConstantPtr);
            // All five ref parameters are overwritten whatever returnCode says, so after a failure
            // the caller holds whatever the native call left, 0 by default.
            readIntervalTimeout = *readIntervalTimeoutPtr;
            readTotalTimeoutMultiplier = *readTotalTimeoutMultiplierPtr;
            readTotalTimeoutConstant = *readTotalTimeoutConstantPtr;
            writeTotalTimeoutMultiplier = *writeTotalTimeoutMultiplierPtr;
            writeTotalTimeoutConstant = *writeTotalTimeoutConstantPtr;
            return returnCode;
        }

        public unsafe int SetTimeouts(UInt32 readIntervalTimeout, UInt32 readTotalTimeoutMultiplier, UInt32 readTotalTimeoutConstant, UInt32 writeTotalTimeoutMultiplier, UInt32 writeTotalTimeoutConstant)
        {
            // The five values go to the native device unchanged, with no range checks in this
            // wrapper.
            return _rf60xDevice->SetTimeouts(readIntervalTimeout, readTotalTimeoutMultiplier, readTotalTimeoutConstant, writeTotalTimeoutMultiplier, writeTotalTimeoutConstant);
        }

        public unsafe int HelloCmd()
        {
            return _rf60xDevice->HelloCmd();
        }

        public unsafe int SetLogicOutModeToResZeroing()
        {
            return _rf60xDevice->SetLogicOutModeToResZeroing();
        }

        public unsafe int GetSingleMeasure(ref UInt16 lpwValue)
        {
            UInt16 wValue = 0;
            UInt16* wValuePtr = &wValue;
            // Same stack-local pattern as GetTimeouts: the reading is copied to lpwValue even when
            // returnCode reports failure, and the second native argument is fixed at 0.
            int returnCode = _rf60xDevice->GetSingleMeasure(wValuePtr, 0);
            lpwValue = *wValuePtr;
            return returnCode;
        }

        public unsafe int EnableSensor([MarshalAs(UnmanagedType.U1)]Boolean enable)
        {
            // true maps to 1 and false to 0 for the native signed-byte flag; EnableAnalogOut uses
            // the same mapping.
            return _rf60xDevice->EnableSensor(enable ? (sbyte)1 : (sbyte)0);
        }

        public unsafe int EnableAnalogOut([MarshalAs(UnmanagedType.U1)]Boolean enable)
        {
            return _rf60xDevice->EnableAnalogOut(enable ? (sbyte)1 : (sbyte)0);
        }        

        public unsafe int SetSampleAveraging(Byte value)
        {
            return _rf60xDevice->SetSampleAveraging(value);
        }

        public unsafe int SetAverageModeByQuantity()
        {
            return _rf60xDevice->SetAverageModeByQuantity();
        }

        public unsafe int SetAverageModeByTime()
        {
            return _rf60xDevice->SetAverageModeByTime();
        }

        public unsafe int SetCANModeByRequest()
        {
            return _rf60xDevice->SetCANModeByRequest();
        }
        public unsafe int SetCANModeByClk()
        {
            return _rf60xDevice->SetCANModeByClk();
        }

        public unsafe int SetLogicOutModeToRangeOverflow()
        {
            return _rf60xDevice->SetLogicOutModeToRangeOverflow();
        }

        public unsafe int SetLogicOutModeToMutualSynchronization()
        {
            return _rf60xDevice->SetLogicOutModeToMutualSynchronization();
        }

        public unsafe int SetLogicOutModeToLaserPower()
        {
            return _rf60xDevice->SetLogicOutModeToLaserPower();
        }

        public unsafe int SetAnalogOutModeToFrameMode()
        {
            return _rf60xDevice->SetAnalogOutModeToFrameMode();
        }

        protected unsafe RF60xDeviceNet(RFDevice.RF60xDevice *device)
            : base((RFDevice.RFSerialDevice*)device)
        {
            try{
                // Runs after the base constructor has already stored its own view of the same
                // device address.
                _rf60xDevice = device;
            }catch{
                base.Dispose(true);
                throw;
            }
        }

        // default
        // The new native device is handed to every level, so they all share one object.
        protected unsafe RF60xDeviceNet() : this(RFDevice.CreateRF60xDevice())
        {
        }

        // Drops this level's view; the base deletes the shared native object once.
        private unsafe void DestroyDevice()
        {
            _rf60xDevice = null;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, _rf60xDevice is left set and only the base runs.
            if (disposing)
            {
                try
                {
                    DestroyDevice();
                } 
             
                finally
                {
                    // The finally block keeps the base cleanup running even if clearing the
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
