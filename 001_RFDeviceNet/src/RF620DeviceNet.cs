/*
 * Wraps a native RF620 device object in a managed class whose methods forward to the pointer
 * _rf620Device. Calls that return bulk data allocate a fresh fixed-size managed array, pin it with
 * fixed for the native call, and hand it (or a copy of it) back through a ref parameter along with
 * the native status. Scalar getters and setters pass values straight through, and the address
 * getters copy four bytes or a null-terminated string out of native memory. The native object
 * comes from the static factory or the protected constructors, is shared with the base class
 * through a cast pointer, and this level's pointer is cleared during Dispose before control passes
 * to the base.
 */
using System;

namespace RFDeviceNet
{
    public partial class RF620DeviceNet: RFEthernetDeviceNet
    {
        /// <summary>
        /// Byte size of one profile result. GetResult and UDPGetResult size their arrays with the
        /// literal 4100, not this field, so changing it does not resize them. 4100 bytes equals the
        /// 2050 ushort values used by the ushort ConvertResultToPoints overload.
        /// </summary>
        public static uint ProfileBufferSize = 4100;
        /// <summary>
        /// GetImage also allocates with the literal 327680, not with this field.
        /// </summary>
        public static uint ImageBufferSize = 327680; // base: 320kB
        /// <summary>
        /// Matches the 2048-element float arrays returned by the Single overloads of
        /// GetNormalizedResult and UDPGetNormalizedResult.
        /// </summary>
        public static uint ProfileValuesCount = 2048; // base: 2048

        // pointer for class
        unsafe protected RFDevice.RF620Device* _rf620Device;
        /// <summary>
        /// The native factory creates the device, and the protected pointer constructor takes it
        /// over, setting both this level's typed pointer and the base's pointer.
        /// </summary>
        unsafe public static RF620DeviceNet CreateRF620Device ()
        {
            {
                return new RF620DeviceNet (RFDevice.RF620Device.createRF620Device ()); 
            }
        }

        /// <summary>
        /// Returns the native int status unchanged. Disconnect, UDPConnect and UDPDisconnect behave
        /// the same way.
        /// </summary>
        unsafe public int Connect()
        {
            return _rf620Device->Connect();
        }

        unsafe public int Disconnect()
        {
            return _rf620Device->Disconnect();
        }
        
        /// <summary>
        /// Whatever buffer held before is replaced by a new 4100-byte array, not filled in place,
        /// so each call gives the caller a fresh array.
        /// </summary>
        unsafe public int  GetResult(ref byte [] buffer)
        {
            byte [] profileBuffer = new byte[4100];
            int status;
            fixed (byte* pProfile = profileBuffer)
            {
                // The native call gets only a pointer and no length, so the array must be at least
                // as large as what it writes. The pin lasts only for this call.
                status = _rf620Device->GetResult(pProfile);
            }
            // The array is assigned even when status reports a failure, so check status before
            // reading the bytes.
            buffer = profileBuffer;
            return status;
        }

        /// <summary>
        /// Same pattern as GetResult, but with a 327680-byte array handed to the native image read.
        /// </summary>
        unsafe public int  GetImage (ref byte[] buffer)
        {
            byte[] imageBuffer = new byte[327680];
            int status;
            fixed (byte* pImage = imageBuffer)
            {
                status = _rf620Device->GetImage(pImage);
            }
            buffer = imageBuffer;
            return status;
        }

        unsafe public short GetResultInclinationAngle ()
        {
            return _rf620Device->GetResultInclinationAngle();
        }

        unsafe public int ReadParams ()
        {
            return _rf620Device->ReadParams();
        }

        unsafe public int WriteParams ()
        {
            return _rf620Device->WriteParams();
        }

        /// <summary>
        /// bDefault is forwarded unchanged. Which parameter set gets flushed is decided on the
        /// native side.
        /// </summary>
        unsafe public int FlushParams(bool bDefault)
        {
            return _rf620Device->FlushParams(bDefault);
        }

        unsafe public int UDPConnect (UInt16 UDPPort, String localIPAddress)
        {
          // The string is copied to unmanaged ANSI memory with StringToHGlobalAnsi, which is released
          // after the call. A null localIPAddress becomes a null pointer.
          IntPtr localIPAddress2 = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(localIPAddress);
          try
          {
            return _rf620Device->UDPConnect(UDPPort, (sbyte*)localIPAddress2);
          }
          finally
          {
            // Freeing in finally releases the ANSI copy even if the native call throws, so the
            // pointer is valid only for the duration of that call.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(localIPAddress2);
          }
        }
        
        unsafe public int UDPDisconnect()
        {
          return _rf620Device->UDPDisconnect();
        }
        
        /// <summary>
        /// Same shape as GetResult, with a fresh 4100-byte array on every call, but it reads
        /// through the native UDP path.
        /// </summary>
        unsafe public int UDPGetResult (ref byte [] buffer)
        {
            byte[] profileBuffer = new byte[4100];
            int status;
            fixed (byte* pProfile = profileBuffer)
            {
                status = _rf620Device->UDPGetResult(pProfile);
            }
            buffer = profileBuffer;
            return status;
        }
       
        unsafe public int PingTest ()
        {
          return _rf620Device->PingTest();
        }
         
        /// <summary>
        /// Static, so it needs no device instance. The caller must keep the memory behind buffer
        /// valid, and pinned if it is managed, while the native code reads from it.
        /// </summary>
        unsafe public static UInt16 UDPPacketCounter(IntPtr buffer)
        {
          return RFDevice.RF620Device.UDPPacketCounter((void*)buffer);
        }

        
        /// <summary>
        /// The result comes back as a fresh 2050-float array through pointsBuffer. count holds what
        /// the native call wrote to tmpCount, or 0 if it wrote nothing.
        /// </summary>
        unsafe public UInt16 ConvertResultToPoints (ushort [] resultBuffer, ref Single [] pointsBuffer,ref ushort count) 
        {
            ushort[] profileBuffer = new ushort[2050]; // 4100 bytes
            // Longer input is truncated at 2050 values, and shorter input leaves the tail zero.
            // For example, a 2048-value result fills indices 0 to 2047, and indices 2048 and 2049
            // stay 0.
            for (int i=0; i < resultBuffer.Length && i < profileBuffer.Length; i++)
                profileBuffer[i] = resultBuffer[i]; 

            float[] tmpPoints = new float[2050];
            ushort tmpCount = 0;
            UInt16 status;
            fixed (ushort* pProfile = profileBuffer)
            fixed (float* pPoints = tmpPoints)
            {
                // The last argument is the constant 0 here and in every converter and
                // normalized-result call below. The count is written through the address of the
                // local tmpCount.
                status = this._rf620Device->ConvertResultToPoints( pProfile, pPoints, &tmpCount, 0);
            }
            count = tmpCount;
            // All 2050 floats are copied back regardless of count. Entries the native call did not
            // touch stay 0, because tmpPoints starts zeroed.
            pointsBuffer = new Single [2050];
            UInt16 i2 = 0;
            // i2 and i3 advance together, so this is a straight copy of indices 0 to 2049.
            for (int i3 = 0; i3 < 2050; ++i3)
            {
                pointsBuffer[i2] = tmpPoints[i2];
                i2++;
            } 
            return status;
        }
        /// <summary>
        /// Up to 2050 values of resultBuffer are copied into the buffer handed to the native
        /// converter; shorter input leaves the rest zero.
        /// </summary>
        unsafe public UInt16 ConvertResultToPoints (Single [] resultBuffer, ref UInt32 [] pointsBuffer, ref ushort count) 
        {
            float[] buffer = new float[2050];
            for (int i=0; i < resultBuffer.Length && i < buffer.Length; i++)
                buffer[i] = resultBuffer[i];
            // The output holds 2048 UInt32 values while the input buffer holds 2050 floats, so
            // this overload returns two fewer elements than the ushort one.
            UInt32[] mmBuffer1 = new UInt32[2048];
            ushort tmpCount = 0;
            UInt16 result;
            fixed (float* pBuffer = buffer)
            fixed (UInt32* pPoints = mmBuffer1)
            {
                // The float and UInt32 pointer types select a different native overload than the
                // ushort and float pair used above.
                result = this._rf620Device->ConvertResultToPoints(pBuffer, pPoints, &tmpCount, 0);
            }
            count = tmpCount;          
            // A fresh 2048-element array replaces pointsBuffer, and every element is copied
            // whatever count says.
            pointsBuffer = new UInt32 [2048];
            for (UInt32 i2=0; i2 < 2048; ++i2)
            {
                pointsBuffer[i2] = mmBuffer1[i2];
            }

            return result;
        }
        /// <summary>
        /// Returns a fresh 2048-float array, which is the ProfileValuesCount size. count is
        /// whatever the native call stores in tmpCount, or 0 if it stores nothing.
        /// </summary>
        unsafe public UInt16 GetNormalizedResult (ref Single [] pointsBuffer, ref UInt16 count) 
        {
            // Speicher reservieren
            float[] tmpPoints = new float[2048];
            UInt16 tmpCount = 0;
            UInt16 status;

            // set return values
            fixed (float* pPoints = tmpPoints)
            {
                status = this._rf620Device->GetNormalizedResult (pPoints, &tmpCount, 0);
            }
            count = tmpCount;
            pointsBuffer = new Single [2048];
            int i0 = 0;
            // The inclusive upper bound 2047 makes the loop copy exactly 2048 elements.
            int i1 = 2048 - 1;
  
            for (int i=i0; i <= i1; ++i)
            {
                pointsBuffer[i] = tmpPoints[i];
            }
            return status;
        } 
        /// <summary>
        /// This overload returns 2050 UInt32 values, not 2048, so callers that switch between
        /// overloads see different array lengths.
        /// </summary>
        unsafe public UInt16 GetNormalizedResult (ref UInt32 [] pointsBuffer, ref UInt16 count) 
        {
            UInt32 [] mmArray1 = new UInt32[2050];
            UInt16 tmpCount = 0;
            UInt16 result;

            // set return values
            fixed (UInt32* pPoints = mmArray1)
            {
                result = this._rf620Device->GetNormalizedResult (pPoints, &tmpCount, 0);
            }
            count = tmpCount;
            pointsBuffer = new UInt32[2050];
            int i0 = 0;
            // The inclusive bound 2049 copies all 2050 elements.
            int i1 = 2050 - 1;
            for (int i=i0; i <= i1; ++i)
            {
                pointsBuffer[i] = mmArray1[i];
            }

            return result;
        } 
        /// <summary>
        /// Same as the Single GetNormalizedResult, with 2048 floats, but it uses the native UDP
        /// read.
        /// </summary>
        unsafe public UInt16 UDPGetNormalizedResult (ref Single [] pointsBuffer, ref UInt16 count) 
        {
            // Speicher reservieren
            float[] tmpPoints = new float[2048];
            UInt16 tmpCount = 0;
            UInt16 status;

            // set return values
            fixed (float* pPoints = tmpPoints)
            {
                status = this._rf620Device->UDPGetNormalizedResult (pPoints, &tmpCount, 0);
            }
            count = tmpCount;
            pointsBuffer = new Single [2048];
            int i0 = 0;
            int i1 = 2048 - 1;
  
            for (int i=i0; i <= i1; ++i)
            {
                pointsBuffer[i] = tmpPoints[i];
            }
            return status;
        } 
        /// <summary>
        /// Same as the UInt32 GetNormalizedResult, with 2050 values, but it uses the native UDP
        /// read.
        /// </summary>
        unsafe public UInt16 UDPGetNormalizedResult (ref UInt32 [] pointsBuffer, ref UInt16 count) 
        {
            UInt32 [] mmArray1 = new UInt32[2050];
            UInt16 tmpCount = 0;
            UInt16 result;

            // set return values
            fixed (UInt32* pPoints = mmArray1)
            {
                result = this._rf620Device->UDPGetNormalizedResult (pPoints, &tmpCount, 0);
            }
            count = tmpCount;
            pointsBuffer = new UInt32[2050];
            int i0 = 0;
            int i1 = 2050 - 1;
            for (int i=i0; i <= i1; ++i)
            {
                pointsBuffer[i] = mmArray1[i];
            }

            return result;
        } 
        /// <summary>
        /// This and the getters that follow return the native value unchanged. Nothing is cached on
        /// the managed side, so each call reaches the native object again.
        /// </summary>
        unsafe public UInt32 GetSerialNumber()
        {
          return _rf620Device->GetSerialNumber();
        }

        unsafe public  int GetCapsExternalResultSync()
        {
            return _rf620Device->GetCapsExternalResultSync();
        }

        unsafe public  int GetCapsExternalMeasurementSync()
        {
            return _rf620Device->GetCapsExternalMeasurementSync();
        }

        unsafe public  int GetCapsAnalogueOutputByCurrent()
        {
            return _rf620Device->GetCapsAnalogueOutputByCurrent();
        }

        unsafe public  int GetCapsAnalogueOutputByVoltage()
        {
            return _rf620Device->GetCapsAnalogueOutputByVoltage();
        }

        unsafe public  int GetCapsLaserModulation()
        {
            return _rf620Device->GetCapsLaserModulation();
        }

        unsafe public  UInt16 GetBaseDistance()
        {
            return _rf620Device->GetBaseDistance();
        }

        unsafe public  UInt16 GetMeasurementRangeZ()
        {
            return _rf620Device->GetMeasurementRangeZ();
        }

        unsafe public  UInt16 GetMeasurementRangeXSMR()
        {
            return _rf620Device->GetMeasurementRangeXSMR();
        } 
        
        unsafe public  UInt16 GetMeasurementRangeXEMR()
        {
            return _rf620Device->GetMeasurementRangeXEMR();
        } 

        unsafe public  UInt32 GetFirmwareVersion()
        {
            return _rf620Device->GetFirmwareVersion();
        } 

        unsafe public  Byte GetLaserLevel()
        {
            return _rf620Device->GetLaserLevel();
        }
        
        unsafe public  UInt16 GetExposureTime()
        {
            return _rf620Device->GetExposureTime();
        } 

        unsafe public  UInt16 GetSignalProcessingTime()
        {
            return _rf620Device->GetSignalProcessingTime();
        }

        unsafe public  Byte GetLeftBoundary()
        {
            return _rf620Device->GetLeftBoundary();
        }
                
        unsafe public  Byte GetWindowWidth()
        {
            return _rf620Device->GetWindowWidth();
        }
                
        unsafe public  Byte GetUpperBoundary()
        {
            return _rf620Device->GetUpperBoundary();
        }
                
        unsafe public  Byte GetWindowHeight()
        {
            return _rf620Device->GetWindowHeight();
        }
                
        unsafe public  int GetExternalResultSyncEnabled()
        {
            return _rf620Device->GetExternalResultSyncEnabled();
        }
                
        unsafe public  int GetExternalResultSyncEdge()
        {
            return _rf620Device->GetExternalResultSyncEdge();
        }
                
        unsafe public  int GetExternalMeasurementSyncEnabled()
        {
            return _rf620Device->GetExternalMeasurementSyncEnabled();
        }
                
        unsafe public  int GetExternalMeasurementSyncEdge()
        {
            return _rf620Device->GetExternalMeasurementSyncEdge();
        }
                
        unsafe public  int GetAnalogueOutputSyncEnabled()
        {
            return _rf620Device->GetAnalogueOutputSyncEnabled();
        }
                
        unsafe public  int GetAnalogueOutputSyncEdge()
        {
            return _rf620Device->GetAnalogueOutputSyncEdge();
        }
                
        unsafe public  int GetAnalogueOutputTTL_OUT0Level()
        {
            return _rf620Device->GetAnalogueOutputTTL_OUT0Level();
        }
                
        unsafe public  Byte GetExternalSignalDivisor()
        {
            return _rf620Device->GetExternalSignalDivisor();
        }
                
        unsafe public  Byte GetMeasurementDelay()
        {
            return _rf620Device->GetMeasurementDelay();
        }
                
        unsafe public  Byte GetAnalogueOutputNumberOfPoints()
        {
            return _rf620Device->GetAnalogueOutputNumberOfPoints();
        }
                
        unsafe public  Byte GetAnalogueOutputPointHoldupTime()
        {
            return _rf620Device->GetAnalogueOutputPointHoldupTime();
        }

        /// <summary>
        /// Exactly four bytes are copied out of the native pointer into a new managed array. The
        /// returned array does not alias native memory, so it stays usable after the device is
        /// disposed.
        /// </summary>
        unsafe public byte[] GetDeviceIPAddress()
        {
            byte* ipAdr = _rf620Device->GetDeviceIPAddress();
            byte[] ipArray = new byte[4];
            ipArray[0] = ipAdr[0];
            ipArray[1] = ipAdr[1];
            ipArray[2] = ipAdr[2];
            ipArray[3] = ipAdr[3];
            return ipArray;
        }

        /// <summary>
        /// Same four-byte copy as GetDeviceIPAddress, taken from the native host address.
        /// </summary>
        unsafe public byte[] GetHostIPAddress()
        {
            byte* ipAdr = _rf620Device->GetHostIPAddress();
            byte[] ipArray = new byte[4];
            ipArray[0] = ipAdr[0];
            ipArray[1] = ipAdr[1];
            ipArray[2] = ipAdr[2];
            ipArray[3] = ipAdr[3];
            return ipArray;
        }

        /// <summary>
        /// Same four-byte copy, taken from the native network mask.
        /// </summary>
        unsafe public byte[] GetNetworkMask()
        {
            byte* ipAdr = _rf620Device->GetNetworkMask();
            byte[] ipArray = new byte[4];
            ipArray[0] = ipAdr[0];
            ipArray[1] = ipAdr[1];
            ipArray[2] = ipAdr[2];
            ipArray[3] = ipAdr[3];
            return ipArray;
        }

        unsafe public string GetHumanReadableDeviceIPAddress()
        {
            // The string constructor reads the native text up to its null terminator and copies
            // it, so the result is independent of the native buffer.
            return new string(_rf620Device->GetHumanReadableDeviceIPAddress());
        }

        /// <summary>
        /// Same null-terminated copy, for the host address text.
        /// </summary>
        unsafe public string GetHumanReadableHostIPAddress()
        {
            return new string(_rf620Device->GetHumanReadableHostIPAddress());
        }

        /// <summary>
        /// Same null-terminated copy, for the network mask text.
        /// </summary>
        unsafe public string GetHumanReadableNetworkMask()
        {
            return new string(_rf620Device->GetHumanReadableNetworkMask());
        }

        unsafe public  UInt16 GetHostPortNumber()
        {
            return _rf620Device->GetHostPortNumber();
        }
                
        unsafe public  Byte GetFrequency()
        {
            return _rf620Device->GetFrequency();
        }
                
        unsafe public  Int16 GetRotationAngle()
        {
            return _rf620Device->GetRotationAngle();
        }

        /// <summary>
        /// This and the setters below return the native int status. The value is not range-checked
        /// here, so the Byte, UInt16, Int16 and bool parameter types are the only limits applied
        /// before the native call.
        /// </summary>
        unsafe public  int SetLaserLevel(Byte value)
        {
            return _rf620Device->SetLaserLevel(value);
        }

        unsafe public  int SetExposureTime(UInt16 value)
        {
            return _rf620Device->SetExposureTime(value);
        }

        unsafe public  int SetSignalProcessingTime(UInt16 value)
        {
            return _rf620Device->SetSignalProcessingTime(value);
        }

        unsafe public  int SetLeftBoundary(Byte value)
        {
            return _rf620Device->SetLeftBoundary(value);
        }

        unsafe public  int SetWindowWidth(Byte value)
        {
            return _rf620Device->SetWindowWidth(value);
        }

        unsafe public  int SetUpperBoundary(Byte value)
        {
            return _rf620Device->SetUpperBoundary(value);
        }

        unsafe public  int SetWindowHeight(Byte value)
        {
            return _rf620Device->SetWindowHeight(value);
        }

        unsafe public  int SetExternalResultSyncEnabled(bool value)
        {
            return _rf620Device->SetExternalResultSyncEnabled(value);
        }

        unsafe public  int SetExternalResultSyncEdge(bool value)
        {
            return _rf620Device->SetExternalResultSyncEdge(value);
        }

        unsafe public  int SetExternalMeasurementSyncEnabled(bool value)
        {
            return _rf620Device->SetExternalMeasurementSyncEnabled(value);
        }

        unsafe public  int SetExternalMeasurementSyncEdge(bool value)
        {
            return _rf620Device->SetExternalMeasurementSyncEdge(value);
        }

        unsafe public  int SetAnalogueOutputSyncEnabled(bool value)
        {
            return _rf620Device->SetAnalogueOutputSyncEnabled(value);
        }

        unsafe public  int SetAnalogueOutputSyncEdge(bool value)
        {
            return _rf620Device->SetAnalogueOutputSyncEdge(value);
        }

        unsafe public  int SetAnalogueOutputTTL_OUT0Level(bool value)
        {
            return _rf620Device->SetAnalogueOutputTTL_OUT0Level(value);
        }

        unsafe public  int SetExternalSignalDivisor(Byte value)
        {
            return _rf620Device->SetExternalSignalDivisor(value);
        }
                
        unsafe public  int SetMeasurementDelay(Byte value)
        {
            return _rf620Device->SetMeasurementDelay(value);
        }
                
        unsafe public  int SetAnalogueOutputNumberOfPoints(Byte value)
        {
            return _rf620Device->SetAnalogueOutputNumberOfPoints(value);
        }
                
        unsafe public  int SetAnalogueOutputPointHoldupTime(Byte value)
        {
            return _rf620Device->SetAnalogueOutputPointHoldupTime(value);
        }

        /// <summary>
        /// The port is forwarded as a ushort, so the range is limited to 0 through 65535 before it
        /// reaches the native side.
        /// </summary>
        unsafe public  int SetHostPortNumber(ushort value)
        {
            return _rf620Device->SetHostPortNumber(value);
        }

        unsafe public  int SetUDPFrequency(Byte value)
        {
            return _rf620Device->SetUDPFrequency(value);
        }

        /// <summary>
        /// Signed Int16, which matches the type returned by GetRotationAngle.
        /// </summary>
        unsafe public  int SetRotationAngle(Int16 value)
        {
            return _rf620Device->SetRotationAngle(value);
        }

        unsafe  public  _UDP_DEVINFOBLOCK_PC_Net GetDevBlock ()
        {        
            // The native block is passed directly to the _UDP_DEVINFOBLOCK_PC_Net constructor, and
            // a new wrapper is returned on every call.
            return new _UDP_DEVINFOBLOCK_PC_Net( _rf620Device->GetDevBlock() );
        }

        /// <summary>
        /// The new wrapper shares the same native device pointer as this one, so both refer to one
        /// device. Only this wrapper owns it: disposing the clone leaves the device alive.
        /// </summary>
        unsafe public void CloneParameters(ref RF620DeviceNet dev)
        {
          // The protected pointer constructor is reused, so the clone's typed pointer and its base
          // pointer both hold this instance's native address.
          dev = new RF620DeviceNet(_rf620Device);
          // Only the clone's field is cleared, and this instance keeps its own reference. Because
          // both point at one native device, the clone should not be used after this instance is
          // disposed.
          dev._rfDeviceObject = null;
        }        
        
        /// <summary>
        /// The pointer is cast to the Ethernet base type for the base constructor and also kept
        /// under its own type here, so RF620-specific calls can be made without casting back.
        /// </summary>
        unsafe   protected RF620DeviceNet (RFDevice.RF620Device* device) :base((RFDevice.RFEthernetDevice*)device)
        {
            this._rf620Device = device;
        }

        /// <summary>
        /// This path creates its own native device and hands it to the base too, so every level
        /// holds one object.
        /// </summary>
        unsafe protected RF620DeviceNet ():this(RFDevice.RF620Device.createRF620Device())
        {
        }

        // Drops this level's view; the RFDeviceObjectNet base deletes the shared native object once.
        unsafe private void DestroyDevice()
        {
            _rf620Device = null;
        }

        /// <summary>
        /// With includeManaged false, _rf620Device is left unchanged and only the base Dispose
        /// runs.
        /// </summary>
        unsafe protected override void Dispose ( Boolean includeManaged )
        {
            if ( includeManaged )
            {
                try
                {
                    // Runs inside try so that base.Dispose(true) in finally still executes if
                    // clearing this level's pointer throws.
                    DestroyDevice();
                }
                finally
                {
                    // call base
                    base.Dispose ( true );
                }
            }
            else
            {
                // call base
                base.Dispose ( false );
            }
        }
        
    }
}
