namespace RFDeviceNet
{
    public partial class RF605DeviceNet : RF60xDeviceNet
    {
        /// <summary>
        /// Factory that wraps a newly created native RF605 device. The pointer is passed down the
        /// chain cast to RF60xDevice.
        /// </summary>
        public static unsafe RF605DeviceNet CreateRF605Device()
        {
            return new RF605DeviceNet(RFDevice.CreateRF605Device());
        }
 
        protected unsafe RFDevice.RF605Device* _rf605Device = null; // pointer

        /// <summary>
        /// The base constructor runs with the same object. If the assignment throws, the base part
        /// is disposed before the exception is rethrown.
        /// </summary>
        protected unsafe RF605DeviceNet(RFDevice.RF605Device *device)
            : base((RFDevice.RF60xDevice*)device)
        {
            try{
            _rf605Device = device;
            }catch{
                base.Dispose(true);
                throw;
            }
        }

        // default
        // The new native device is handed to every level, so they all share one object.
        protected unsafe RF605DeviceNet() : this(RFDevice.CreateRF605Device())
        {
        }

        // Drops this level's view; the base deletes the shared native object once.
        private unsafe void DestroyDevice()
        {
            _rf605Device = null;
        }

        /// <summary>
        /// The attribute lets the finally block run even when native cleanup raises a
        /// corrupted-state exception.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // DestroyDevice runs before the base dispose, and the base dispose runs in finally
                // even if DestroyDevice throws.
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
