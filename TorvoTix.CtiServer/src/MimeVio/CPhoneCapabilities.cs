/*
 * Wraps a phone-capabilities block from TAPI. The handle constructor reads the header into m_caps
 * and copies dwTotalSize bytes into m_data, keeping the native handle until the finalizer frees
 * it. Scalar properties are read-only views of m_caps fields. Variable parts are pulled from
 * m_data by offset and size: strings through TapiProvider.GetString, lists of 32-bit values by
 * stepping four bytes at a time, and device-specific data as a raw byte copy. The get methods look
 * up one 32-bit entry by index and return 0 when the index falls beyond the list.
 */
namespace MimeVio
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Unlike the call-info wrapper, nothing here can be set; every member only reads the captured
    /// block.
    /// </summary>
    public class CPhoneCapabilities : IPhoneCapabilities
    {
        /// <summary>
        /// for internal use only
        /// </summary>
        protected internal IntPtr m_Handle = IntPtr.Zero;
        /// <summary>
        /// for internal use only
        /// </summary>
        internal PhoneCaps m_caps;
        /// <summary>
        /// for internal use only
        /// </summary>
        internal byte[] m_data;

 

        public virtual int TotalSize
        {
            get { return this.m_caps.dwTotalSize; }
        }

        public virtual int NeededSize
        {
            get { return this.m_caps.dwNeededSize; }
        }

        public virtual int UsedSize
        {
            get { return this.m_caps.dwUsedSize; }
        }

        public virtual int ProviderInfoSize
        {
            get { return this.m_caps.dwProviderInfoSize; }
        }

        public virtual string ProviderInfo
        {
            get 
            {
                string result = string.Empty;
                // Returns an empty string, not null, when the size is zero, as every string
                // property in this class does.
                if (this.ProviderInfoSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_caps.dwProviderInfoOffset, this.ProviderInfoSize);
                }
                return result;
            }
        }

        public virtual int PhoneInfoSize
        {
            get { return this.m_caps.dwPhoneInfoSize; }
        }

        public virtual string PhoneInfo
        {
            get 
            {
                string result = string.Empty;
                if (this.PhoneInfoSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_caps.dwPhoneInfoOffset, this.PhoneInfoSize);
                }
                return result;
            }
        }

        public virtual int PermanentPhoneID
        {
            get { return this.m_caps.dwPermanentPhoneID; }
        }

        public virtual int PhoneNameSize
        {
            get { return this.m_caps.dwPhoneNameSize; }
        }

        public virtual string PhoneName
        {
            get 
            {
                string result = string.Empty;
                if (this.PhoneNameSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_caps.dwPhoneNameOffset, this.PhoneNameSize);
                }
                return result; 
            }
        }

        public virtual int StringFormat
        {
            get { return this.m_caps.dwStringFormat; }
        }

        public virtual int HookswitchDevices
        {
            get { return this.m_caps.dwHookswitchDevs; }
        }


        public virtual int PhoneStates
        {
            get { return this.m_caps.dwPhoneStates; }
        }

        public virtual int HandsetHookswitchModes
        {
            get { return this.m_caps.dwHandsetHookswitchModes; }
        }

        public virtual int SpeakerHookswitchModes
        {
            get { return this.m_caps.dwSpeakerHookswitchModes; }
        }

        public virtual int HeadsetHookswitchModes
        {
            get { return this.m_caps.dwHeadsetHookswitchModes; }
        }

        public virtual int VolumeFlags
        {
            get { return this.m_caps.dwVolumeFlags; }
        }

        public virtual int GainFlags
        {
            get { return this.m_caps.dwGainFlags; }
        }

        public virtual int DisplayNumRows
        {
            get { return this.m_caps.dwDisplayNumRows; }
        }

        public virtual int DisplayNumColumns
        {
            get { return this.m_caps.dwDisplayNumColumns; }
        }


        public virtual int NumRingModes
        {
            get { return this.m_caps.dwNumRingModes; }
        }

        public virtual int NumButtonLamps
        {
            get { return this.m_caps.dwNumButtonLamps; }
        }

        public virtual int ButtonModesSize
        {
            get { return this.m_caps.dwButtonModesSize; }
        }

        public virtual int[] ButtonModes
        {
            get 
            {
               // The byte size becomes a count of 32-bit entries by integer division, so a size of
               // 10 gives 2 entries and the last 2 bytes are ignored; a size of 0 gives an empty
               // array without touching m_data.
               int count = this.ButtonModesSize / 4;
               int[] result = new int[count];
               if (result.Length > 0)
               {
                   int offset = this.m_caps.dwButtonModesOffset;
                   for (int i = 0; i < result.Length; i++)
                   {
                       // BitConverter reads in the machine's byte order; each step moves four
                       // bytes, so three entries starting at offset 120 are read at 120, 124 and
                       // 128.
                       result[i] = BitConverter.ToInt32(this.m_data, offset);
                       offset += 4;
                   }
               }
               return result;
            }
        }

        public virtual int ButtonFunctionsSize
        {
            get { return this.m_caps.dwButtonFunctionsSize; }
        }

        public virtual int[] ButtonFunctions
        {
            get 
            {
                // Same conversion as ButtonModes, applied to the button-functions list.
                int count = this.ButtonFunctionsSize / 4;
                int[] result = new int[count];
                if (result.Length > 0)
                {
                    int offset = this.m_caps.dwButtonFunctionsOffset;
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = BitConverter.ToInt32(this.m_data, offset);
                        offset += 4;
                    }
                }
                return result;
            }
        }

        public virtual int LampModesSize
        {
            get { return this.m_caps.dwLampModesSize; }
        }

        public virtual int[] LampModes
        {
            get 
            {
                // Same conversion again; getLampMode reads a single entry from this same list.
                int count = this.LampModesSize / 4;
                int[] result = new int[count];
                if (result.Length > 0)
                {
                    int offset = this.m_caps.dwLampModesOffset;
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = BitConverter.ToInt32(this.m_data, offset);
                        offset += 4;
                    }
                }
                return result; 
            }
        }

        public virtual int NumSetData
        {
            get { return this.m_caps.dwNumSetData; }
        }

        public virtual int NumGetData
        {
            get { return this.m_caps.dwNumGetData; }
        }

        public virtual int DevSpecificSize
        {
            get { return this.m_caps.dwDevSpecificSize; }
        }

        public virtual byte[] DevSpecific
        {
            get 
            {
                // Returns a fresh copy on each call, so changes to the result never reach m_data;
                // a size of 0 gives an empty array.
                byte[] result = new byte[this.m_caps.dwDevSpecificSize];
                if (result.Length > 0)
                {
                    Array.Copy(this.m_data, this.m_caps.dwDevSpecificOffset, result, 0, result.Length);
                }
                return result;
            }
        }

        public virtual int DeviceClassesSize
        {
            get { return this.m_caps.dwDeviceClassesSize; }
        }

        public virtual string DeviceClasses
        {
            get 
            {
                string result = string.Empty;
                if (this.DeviceClassesSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_caps.dwDeviceClassesOffset, this.DeviceClassesSize);
                }
                return result;
            }
        }

        public virtual int PhoneFeatures
        {
            get { return this.m_caps.dwPhoneFeatures; }
        }

        public virtual int SettableHandsetHookswitchModes
        {
            get { return this.m_caps.dwSettableHandsetHookswitchModes; }
        }

        public virtual int SettableSpeakerHookswitchModes
        {
            get { return this.m_caps.dwSettableSpeakerHookswitchModes; }
        }

        public virtual int SettableHeadsetHookswitchModes
        {
            get { return this.m_caps.dwSettableHeadsetHookswitchModes; }
        }

        public virtual int MonitoredHandsetHookswitchModes
        {
            get { return this.m_caps.dwMonitoredHandsetHookswitchModes; }
        }

        public virtual int MonitoredSpeakerHookswitchModes
        {
            get { return this.m_caps.dwMonitoredSpeakerHookswitchModes; }
        }

        public virtual int MonitoredHeadsetHookswitchModes
        {
            get { return this.m_caps.dwMonitoredHeadsetHookswitchModes; }
        }

        public virtual string PermanentGUID
        {
            get { return null; }
        }

        public virtual int getLampMode(int lampNumber)
        {
            int result = 0;
            // The index becomes a byte offset within the list and is checked against the list's
            // size before the list's start is added. With dwLampModesSize 12, lamp 2 gives offset
            // 8 and is read at dwLampModesOffset + 8, while lamp 3 gives 12, fails the check and
            // returns 0.
            int offset = lampNumber * 4;
            if (offset < this.m_caps.dwLampModesSize)
            {
                offset += this.m_caps.dwLampModesOffset;
                result = BitConverter.ToInt32(this.m_data, offset);
            }
            return result;
        }

        public virtual int getSetDataSize(int area)
        {
            int result = 0;
            // The bound is dwSetDataSize, the list's byte size, not NumSetData; area 1 reads the
            // second 32-bit entry at dwSetDataOffset + 4.
            int offset = area * 4;
            if (offset < this.m_caps.dwSetDataSize)
            {
                offset += this.m_caps.dwSetDataOffset;
                result = BitConverter.ToInt32(this.m_data, offset);
            }
            return result; 
        }

        public virtual int getGetDataSize(int area)
        {
            int result = 0;
            // Mirrors getSetDataSize over the get-data list; an area past its end returns 0
            // instead of throwing.
            int offset = area * 4;
            if (offset < this.m_caps.dwGetDataSize)
            {
                offset += this.m_caps.dwGetDataOffset;
                result = BitConverter.ToInt32(this.m_data, offset);
            }
            return result;
        }

        #region Construction and Destruction
        internal CPhoneCapabilities() : this(IntPtr.Zero)
        { }

        internal CPhoneCapabilities(int handle): this(new IntPtr(handle))
        { }

        internal CPhoneCapabilities(IntPtr handle)
        {
            this.m_Handle = handle;
            this.m_caps = new PhoneCaps();
            // A zero handle skips reading, so the header keeps whatever a new PhoneCaps holds and
            // m_data becomes an empty array.
            if (this.m_Handle != IntPtr.Zero)
            {
                // The header is read first because its dwTotalSize decides how many bytes to copy;
                // the native block stays allocated and owned by this object.
                Marshal.PtrToStructure(this.m_Handle, this.m_caps);
                this.m_data = new byte[this.m_caps.dwTotalSize];
                Marshal.Copy(this.m_Handle, this.m_data, 0, this.m_data.Length);
            }
            else
            {
                this.m_data = new byte[0];
            }
        }

        /// <summary>
        /// Frees the block held since construction when the object is collected; unlike the
        /// call-info wrapper, no instance counter is kept here.
        /// </summary>
        ~CPhoneCapabilities()
        {
            if (this.m_Handle != IntPtr.Zero)
            {
                TapiProvider.FreeHGlobal(this.m_Handle);
                this.m_Handle = IntPtr.Zero;
            }
        }

        #endregion

    }
}
