/*
 * Wraps the native Ethernet device base type, adding socket access and storing its own typed
 * pointer to the shared native object before handing it on to RFDeviceObjectNet. Disposal clears
 * that pointer, then runs the base.
 */
using System;

namespace RFDeviceNet
{
    public partial class RFEthernetDeviceNet : RFDeviceObjectNet
    {
        public static unsafe RFEthernetDeviceNet CreateRFEthernetDevice()
        {
            return new RFEthernetDeviceNet(RFDevice.CreateRFEthernetDevice());
        }

        /// <summary>
        /// Has no initializer, but as a field it starts null until the constructor stores device.
        /// </summary>
        protected unsafe RFDevice.RFEthernetDevice* _rfEthernetDevice;

        public unsafe UInt64 GetSocket()
        {
            // Returns the native socket value unchanged as a UInt64; the wrapper does not open or
            // close it.
            return _rfEthernetDevice->GetSocket();
        }

        protected unsafe RFEthernetDeviceNet(RFDevice.RFEthernetDevice *device)
            : base((RFDevice.RFDeviceObject*)device)
        {
            try{
            _rfEthernetDevice = device;
            }catch{
                base.Dispose(true);
                throw;
            }
        }

        // default
        // The new native device is handed to every level, so they all share one object.
        protected unsafe RFEthernetDeviceNet() : this(RFDevice.CreateRFEthernetDevice())
        {
        }

        // Drops this level's view; the base deletes the shared native object once.
        private unsafe void DestroyDevice()
        {
            _rfEthernetDevice = null;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, _rfEthernetDevice is left set and only the base runs.
            if (disposing)
            {
                try
                {
                    DestroyDevice();
                } 
             
                finally
                {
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
