/*
 * Managed wrappers own native RF device objects and expose a few plain data holders.
 * RFDeviceObjectNet keeps the native pointer, builds it by raw allocation plus in-place
 * construction, and deletes it through the deleting destructor with flag 1 on Dispose.
 * RFSerialDeviceNet keeps a second, typed pointer to the same native object. Its methods forward
 * to native serial calls, moving strings and outputs through temporary native buffers, and its
 * Dispose clears its own pointer before the base deletes the object. The remaining classes hold
 * managed copies of device-info blocks, hello answers and stream packets, and
 * _UDP_DEVINFOBLOCK_PC_Net follows the native block list through GetNext.
 */
using System;
using System.Runtime.InteropServices;

namespace RFDeviceNet
{
    public partial class RFDeviceObjectNet : IDisposable
    {
        /// <summary>
        /// The owned native object; it is null after Dispose or when allocation returned null.
        /// </summary>
        protected unsafe RFDevice.RFDeviceObject* _rfDeviceObject;

        /// <summary>
        /// Takes an already constructed object; derived classes pass the same pointer they keep for
        /// themselves.
        /// </summary>
        protected unsafe RFDeviceObjectNet(RFDevice.RFDeviceObject* device)
        {
            _rfDeviceObject = device;
        }

        public unsafe RFDeviceObjectNet()
        {
            // Allocates 16 raw bytes and constructs in place. A null allocation leaves the pointer
            // null without throwing, and a throw from DeviceObject_Construct leaves constructed
            // false, so the finally block frees the raw memory.
            RFDevice.RFDeviceObject* pNative = (RFDevice.RFDeviceObject*)Module1.@new(16);
            RFDevice.RFDeviceObject* deviceObject;
            bool constructed = false;
            try
            {
                if (pNative != null)
                {
                    deviceObject = Module1.DeviceObject_Construct(pNative);
                    constructed = true;
                }
                else
                {
                    deviceObject = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(pNative);
                }
            }
            _rfDeviceObject = deviceObject;
        }

        /// <summary>
        /// Static forwarders to the module-level Initialize and Cleanup; they touch no instance
        /// state.
        /// </summary>
        public static int Initialize()
        {
            return Module1.Initialize();
        }

        public static void Cleanup()
        {
            Module1.Cleanup();
        }

        /// <summary>
        /// Only the disposing path frees the native object; with false, nothing is released.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DestroyDeviceObject();
            }
        }

        /// <summary>
        /// Deletes the shared native object once, through its deleting destructor, and forgets it.
        /// </summary>
        private unsafe void DestroyDeviceObject()
        {
            // The null check and the reset make repeated Dispose calls harmless.
            if (_rfDeviceObject != null)
            {
                Module1.DeleteRFDeviceObject(_rfDeviceObject, 1);
                _rfDeviceObject = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


    public partial class RFSerialDeviceNet : RFDeviceObjectNet
    {
        /// <summary>
        /// Points at the same native object as the base pointer, typed as a serial device.
        /// </summary>
        protected unsafe RFDevice.RFSerialDevice* _rfSerialDevice;

        /// <summary>
        /// Allocates 0x58 bytes and uses the same construct-or-free guard as the base constructor,
        /// so a null allocation produces a wrapper with null pointers.
        /// </summary>
        public static unsafe RFSerialDeviceNet CreateRFSerialDevice()
        {
            RFDevice.RFSerialDevice* pNative = (RFDevice.RFSerialDevice*)Module1.@new(0x58);
            RFDevice.RFSerialDevice* serialDevice;
            bool constructed = false;
            try
            {
                if (pNative != null)
                {
                    serialDevice = Module1.Serial_Construct(pNative);
                    constructed = true;
                }
                else
                {
                    serialDevice = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(pNative);
                }
            }
            return new RFSerialDeviceNet(serialDevice);
        }

        public unsafe int OpenPort(string port_name, uint speed)
        {
            // The port name is copied into unmanaged ANSI memory because the native call takes a
            // char pointer. This buffer is released with Marshal.FreeHGlobal after the call.
            IntPtr ptr = Marshal.StringToHGlobalAnsi(port_name);
            sbyte* portName = (sbyte*)ptr.ToPointer();
            int num = Module1.Serial_OpenPort(_rfSerialDevice, portName, speed);
            Marshal.FreeHGlobal(ptr);
            return num;
        }

        public unsafe int ClosePort()
        {
            return Module1.Serial_ClosePort(_rfSerialDevice);
        }

        public unsafe int ReadParameter(byte address, ushort parameter, ref uint value)
        {
            // The 4-byte native buffer receives one uint. value is written only when the buffer is
            // non-null, otherwise the ref argument keeps its previous value.
            uint* buffer = (uint*)Module1.@new(4);
            int num = Module1.Serial_ReadParameter(_rfSerialDevice, address, parameter, buffer);
            if (buffer != null)
            {
                value = *buffer;
            }
            Module1.delete(buffer);
            return num;
        }

        public unsafe int WriteParameter(byte address, ushort parameter, uint value)
        {
            return Module1.Serial_WriteParameter(_rfSerialDevice, address, parameter, value);
        }

        public unsafe int FlushToFlash(byte address)
        {
            return Module1.Serial_FlushToFlash(_rfSerialDevice, address);
        }

        public unsafe int RestoreFromFlash(byte address)
        {
            return Module1.Serial_RestoreFromFlash(_rfSerialDevice, address);
        }

        public unsafe int LockResult(byte address)
        {
            return Module1.Serial_LockResult(_rfSerialDevice, address);
        }

        /// <summary>
        /// nBufLengt is ignored. The native call is always given a 2-byte buffer and a length of 2,
        /// and only the first byte is returned.
        /// </summary>
        public unsafe int GetMeasure(byte address, ref byte value, int nBufLengt)
        {
            byte* buffer = (byte*)Module1.@new(2);
            int num = Module1.Serial_GetMeasure(_rfSerialDevice, address, buffer, 2);
            // Only the first of the two bytes is copied out.
            value = *buffer;
            Module1.delete(buffer);
            return num;
        }

        public unsafe int StartStream(byte address)
        {
            return Module1.Serial_StartStream(_rfSerialDevice, address);
        }

        public unsafe int StopStream(byte address)
        {
            return Module1.Serial_StopStream(_rfSerialDevice, address);
        }

        public unsafe int GetStreamMeasure(ref ushort value)
        {
            // Allocates a 2-byte native buffer sized for one ushort, which is copied into value
            // before being freed.
            ushort* buffer = (ushort*)Module1.@new(2);
            int num = Module1.Serial_GetStreamMeasure(_rfSerialDevice, buffer);
            value = *buffer;
            Module1.delete(buffer);
            return num;
        }

        public unsafe IntPtr GetPortHandle()
        {
            // Wraps the native port handle so callers can hold it as an IntPtr.
            return new IntPtr(Module1.Serial_GetPortHandle(_rfSerialDevice));
        }

        protected unsafe RFSerialDeviceNet(RFDevice.RFSerialDevice* device) : base((RFDevice.RFDeviceObject*)device)
        {
            // If the field assignment did not complete, the base is disposed so the native object
            // it now holds is deleted.
            bool initialized = false;
            try
            {
                _rfSerialDevice = device;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Builds its own native serial device and hands it to every level, so they all share one
        /// object.
        /// </summary>
        protected unsafe RFSerialDeviceNet() : this(ConstructNative())
        {
        }

        /// <summary>
        /// The try/finally frees the raw memory if the in-place constructor throws.
        /// </summary>
        private static unsafe RFDevice.RFSerialDevice* ConstructNative()
        {
            RFDevice.RFSerialDevice* pNative = (RFDevice.RFSerialDevice*)Module1.@new(0x58);
            RFDevice.RFSerialDevice* serialDevice;
            bool constructed = false;
            try
            {
                if (pNative != null)
                {
                    serialDevice = Module1.Serial_Construct(pNative);
                    constructed = true;
                }
                else
                {
                    serialDevice = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(pNative);
                }
            }
            return serialDevice;
        }

        /// <summary>
        /// Drops this level's view; the base deletes the shared native object.
        /// </summary>
        private unsafe void DestroySerialDevice()
        {
            _rfSerialDevice = null;
        }

        /// <summary>
        /// Clears this level's pointer first, and the finally block makes the base delete the
        /// native object even if clearing throws.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DestroySerialDevice();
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


    public class RFdeviceDefsNet
    {
        public RFdeviceDefsNet()
        {
        }
    }


    public partial class _UDP_DEVINFOBLOCK_PC_Net
    {
        public ushort DeviceType;
        public byte[] IP;
        public byte[] MAC;
        public byte[] Info;
        /// <summary>
        /// Copied from the native block; it is null at the end of the list.
        /// </summary>
        public unsafe RFDevice._UDP_DEVINFOBLOCK_PC* pNextDevBlock;

        /// <summary>
        /// The native block this object was copied from; it is null for an object built from a null
        /// block.
        /// </summary>
        public unsafe RFDevice._UDP_DEVINFOBLOCK_PC* _pDevBlock;

        public _UDP_DEVINFOBLOCK_PC_Net()
        {
            // The array sizes match the copy loops in the pointer constructor: 4, 6 and 256 bytes.
            IP = new byte[4];
            MAC = new byte[6];
            Info = new byte[256];
        }

        /// <summary>
        /// Copies a native block. A null block leaves the arrays zeroed and both pointers null.
        /// </summary>
        public unsafe _UDP_DEVINFOBLOCK_PC_Net(RFDevice._UDP_DEVINFOBLOCK_PC* pDevBlock) : this()
        {
            if (pDevBlock != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    IP[i] = pDevBlock->IP[i];
                }
                for (int i = 0; i < 6; i++)
                {
                    MAC[i] = pDevBlock->MAC[i];
                }
                for (int i = 0; i < 256; i++)
                {
                    Info[i] = pDevBlock->Info[i];
                }
                DeviceType = pDevBlock->DeviceType;
                pNextDevBlock = pDevBlock->pNextDevBlock;
                _pDevBlock = pDevBlock;
            }
        }

        /// <summary>
        /// Always returns a new object. At the end of the list that object has null pointers and
        /// zeroed arrays, so callers detect the end through its null _pDevBlock rather than a null
        /// return.
        /// </summary>
        public unsafe _UDP_DEVINFOBLOCK_PC_Net GetNext()
        {
            return (new _UDP_DEVINFOBLOCK_PC_Net(pNextDevBlock));
        }
    }

    public class _RFCOM_HELLO_ANSWER_Net
    {
        public byte DeviceType;
        public byte DeviceModificaton;
        public ushort DeviceSerial;
        public ushort DeviceMaxDistance;
        public ushort DeviceRange;

        public _RFCOM_HELLO_ANSWER_Net()
        {
        }
    }

    public class _RF60x_STREAM_VALUE_Net
    {
        public ushort Measure;
        public byte Status;

        public _RF60x_STREAM_VALUE_Net()
        {
        }
    }

    public class _RF60x_UDP_PACKET_Net
    {
        public _RF60x_STREAM_VALUE_Net[] rf60xValArray;
        public ushort DeviceSerial;
        public ushort DeviceBaseDistance;
        public ushort DeviceMeasureRange;
        public byte PackCount;
        public byte PacketControlSumm;

        public _RF60x_UDP_PACKET_Net()
        {
            // Creates 168 empty slots; each stays null until a value object is assigned.
            rf60xValArray = new _RF60x_STREAM_VALUE_Net[168];
        }
    }
}
