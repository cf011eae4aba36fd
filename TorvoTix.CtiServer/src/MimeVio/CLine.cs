/*
 * Wraps one open TAPI line handle and turns ILine calls into TapiProvider line functions. Each
 * asynchronous request stores its positive request ID in m_LastRequest. ProcessReply clears that
 * ID and frees any forwarding or device-specific buffer that had to stay alive until the reply;
 * createCall polls the same field while it waits. New, conference and consult call handles come
 * back through small reusable unmanaged buffers, which getConferenceCall, getConsultCall and
 * UpdateCallHandle read afterwards and Close frees. Calls built from those handles are added to
 * the shared call list of TapiProvider.TapiLine.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ElriNia;

namespace MimeVio
{
	public class CLine : ILine
	{
		#region tapiApi data members

		protected internal UInt32 m_Handle;
		protected internal Int32 m_DevID;
		protected internal UInt32 m_tapiLineHandle;

		/// <summary>
		/// Each of these three is a 4-byte unmanaged block, allocated on first use, that TAPI fills
		/// with a call handle after an asynchronous request. It is reused across requests and stays
		/// owned by this line until Close.
		/// </summary>
		protected internal IntPtr m_hNewCall;
		protected internal IntPtr m_hConsult;
		protected internal IntPtr m_hConf;
		/// <summary>
		/// Buffer passed to the last device-specific request; it is owned here until ProcessReply
		/// or the next SendDevSpecific frees it.
		/// </summary>
		protected internal IntPtr m_devSpecData;

		/// <summary>
		/// Request ID of the pending asynchronous request, or 0 when none is pending. createCall
		/// polls it, so ProcessReply must clear it when the reply arrives.
		/// </summary>
		protected internal Int32 m_LastRequest;
		protected internal Int32 m_apiVersion = 0x00020001;
		/// <summary>
		/// Forward list passed to the last successful lineForward, kept until ProcessReply frees
		/// it.
		/// </summary>
		protected internal IntPtr m_fwdPtr;
        #endregion tapiApi data members
        
        protected internal ILineListener m_listener = null;

		/// <summary>
		/// Builds a line with handle 0, device ID -1 and TAPI line handle 0.
		/// </summary>
		internal CLine() : this(0, -1, 0) { }

        #region properties

        public virtual UInt32 Handle { get { return m_Handle; } }
		public virtual Int32 DeviceID { get { return m_DevID; } }
		public virtual Int32 LastRequest { get { return m_LastRequest; } }
		public virtual Int32 NumRings
		{
			// Address ID 0 is passed to both the get and the set, so the ring count applies to
			// that address.
			get { int ret; TapiProvider.lineGetNumRings(m_Handle, 0, out ret); return ret; }
			set { TapiProvider.lineSetNumRings(m_Handle, 0, value); }
		}
		/// <summary>
		/// Both getters fetch the line and address state masks in one call, and each returns only
		/// its own half.
		/// </summary>
		public virtual Int32 MonitoredLineStates
		{
			get
			{
				LineAddressState as_ret = LineAddressState.Other;
				LineStates ls_ret;
				TapiProvider.lineGetStatusMessages(m_Handle, out ls_ret, out as_ret);
				return (Int32)ls_ret;
			}
		}
		public virtual Int32 MonitoredAddressStates
		{
			get
			{
				LineAddressState as_ret = LineAddressState.Other;
				LineStates ls_ret;
				TapiProvider.lineGetStatusMessages(m_Handle, out ls_ret, out as_ret);
				return (Int32)as_ret;
			}
		}
		/// <summary>
		/// Always 0; results are reported through the return values of the request methods.
		/// </summary>
		public virtual Int32 LastErrorCode { get { return 0; } }

        public virtual ILineDevStatus DeviceStatus
        {
            get
            {
                ILineDevStatus devStatus = null;
                // On success the buffer is handed to CLineDevStatus; on failure it is freed here
                // and null is returned.
                IntPtr data = TapiProvider.AllocHGlobal(1024);
                if (LineErrReturn.LINEERR_OK == TapiProvider.lineGetLineDevStatus(m_Handle, data))
                {
                    devStatus = new CLineDevStatus(data);
                }
                else
                {
                    TapiProvider.FreeHGlobal(data);
                }

                return devStatus;
            }
        }
        #endregion properties

		internal CLine(UInt32 handle, Int32 devID, UInt32 tapiLineHandle)
		{
			m_Handle = handle;
			m_DevID = devID;
			m_tapiLineHandle = tapiLineHandle;

			m_LastRequest = 0;
			m_listener = null;
			m_hNewCall = IntPtr.Zero;
			m_hConf = IntPtr.Zero;
			m_hConsult = IntPtr.Zero;
			m_devSpecData = IntPtr.Zero;
			m_fwdPtr = IntPtr.Zero;
		}

		/// <summary>
		/// Only the three call-handle buffers are released here, and m_fwdPtr and m_devSpecData are
		/// left to ProcessReply. Any exception is swallowed, so Close does not throw.
		/// </summary>
		internal void Close()
		{
			try
			{
				// free the handle buffers we allocated
				if (m_hNewCall != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(m_hNewCall);
					m_hNewCall = IntPtr.Zero;
				}
				if (m_hConf != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(m_hConf);
					m_hConf = IntPtr.Zero;
				}
				if (m_hConsult != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(m_hConsult);
					m_hConsult = IntPtr.Zero;
				}
			}
			catch
			{
				// just do what we can...
			}
		}

		/// <summary>
		/// Allocates the block on first use and zeroes it on every call, so a nonzero value read
		/// later was written after this pointer was handed out.
		/// </summary>
		internal IntPtr GetNewCallHandle()
		{
			if (m_hNewCall == IntPtr.Zero)
        	    m_hNewCall = Marshal.AllocHGlobal(4);
        	Marshal.WriteInt32(m_hNewCall, 0);
			return m_hNewCall;
		}
		/// <summary>
		/// Same scheme for the conference handle buffer used by setupConference and both transfer
		/// completions.
		/// </summary>
		internal IntPtr GetConfHandle()
		{
			if (m_hConf == IntPtr.Zero)
        	    m_hConf = Marshal.AllocHGlobal(4);
        	Marshal.WriteInt32(m_hConf, 0);
			return m_hConf;
		}
		/// <summary>
		/// Same scheme for the consult handle buffer used by setupConference, setupTransfer,
		/// prepareAddToConference and setForward.
		/// </summary>
		internal IntPtr GetConsultHandle()
		{
			if (m_hConsult == IntPtr.Zero)
        	    m_hConsult = Marshal.AllocHGlobal(4);
        	Marshal.WriteInt32(m_hConsult, 0);
			return m_hConsult;
		}

		/// <summary>
		/// reqID is not compared with LastRequest, so any reply clears the pending request and
		/// releases both request buffers.
		/// </summary>
		internal void ProcessReply(Int32 reqID)
		{
			clearLastRequest();
			if (m_fwdPtr != IntPtr.Zero)
			{
				TapiProvider.FreeHGlobal(m_fwdPtr);
				m_fwdPtr = IntPtr.Zero;
			}
			if (m_devSpecData != IntPtr.Zero)
			{
				TapiProvider.freeBlock(m_devSpecData);
				m_devSpecData = IntPtr.Zero;
			}

		}

		#region ILine interface

		public virtual void clearLastRequest()
		{
			m_LastRequest = 0;
		}

		public virtual ILineListener Listener
		{
			get { return m_listener; }
			set { m_listener = value; }
		}

		public virtual Int32 getID(String devClass)
		{
			Int32 nDevID = 0;
			IntPtr vSize = TapiProvider.AllocHGlobal(1024);
			// Queries at line level (address 0, no call) for the given device class; the result
			// lands as a VarString in the 1024-byte buffer.
			if (LineErrReturn.LINEERR_OK == TapiProvider.lineGetID(m_Handle, 0, 0, (Int32)LineCallSelect.LINECALLSELECT_LINE, vSize, devClass))
			{
				VarString vs = new VarString();
				Marshal.PtrToStructure(vSize, vs);
				// Reads the Int32 at the start of the string data; 0 is returned when lineGetID
				// fails.
				nDevID = Marshal.ReadInt32(vSize, vs.dwStringOffset);
			}
			TapiProvider.FreeHGlobal(vSize);
			return nDevID;
		}
		public virtual ICall newCall()
		{
			return createCall(false);
		}

		/// <summary>
		/// Only offhook true contacts TAPI; with false, as from newCall, null is returned.
		/// </summary>
		public virtual ICall createCall(bool offhook)
		{
			ICall newCall = null;
			if (offhook)
			{
				Int32 tapiReq = TapiProvider.lineMakeCall(m_Handle, GetNewCallHandle(), null, 1, IntPtr.Zero);
				if (tapiReq > 0)
				{
					m_LastRequest = tapiReq;
					// wait for the new call handle to be filled in
					int retries = 0;
					int newHCall = Marshal.ReadInt32(m_hNewCall);
					// Polls every 50 ms for at most 20 retries, about one second, and stops early
					// once the handle buffer is filled or the pending request is cleared. For
					// example, a handle written at 120 ms is seen by the read at 150 ms.
					while (0 != m_LastRequest && 0 == newHCall && retries++ < 20)
					{
						System.Threading.Thread.Sleep(50);
						newHCall = Marshal.ReadInt32(m_hNewCall);
					}

					// Only a positive handle becomes a call; after a timeout or a failed request,
					// newCall stays null.
					if (newHCall > 0)
					{
						newCall = new CCall(newHCall, false, this);
                        ((CTapiLine)TapiProvider.TapiLine).m_Calls.Add(newCall);
                        newCall.Outbound = true;
					}
				}
			}

			return newCall;
		}
		public virtual Int32 makeCall(String dest, Int32 countryCode)
		{
			// The new call's handle arrives later in m_hNewCall and is read with UpdateCallHandle.
			// A negative TAPI result is returned unchanged.
			Int32 tapiReq = TapiProvider.lineMakeCall(m_Handle, GetNewCallHandle(), dest, countryCode, IntPtr.Zero);
			if (tapiReq > 0)
			{
				m_LastRequest = tapiReq;
			}

			return tapiReq;
		}
		public virtual Int32 getAddressID(String dialAddress)
		{
			Int32 nAddressID = 0;

			// The size counts UTF-16 bytes, so "100" gives 6; a null address throws before TAPI is
			// called.
			TapiProvider.lineGetAddressID(m_Handle, out nAddressID, (int)LineAddressMode.LINEADDRESSMODE_DIALABLEADDR,
									      dialAddress, dialAddress.Length * 2);
			return nAddressID;
		}
		public virtual ILineAddressStatus getAddressStatus(Int32 addressID)
		{
			CLineAddressStatus status = null;

			IntPtr data = TapiProvider.AllocHGlobal(1024);
			// On success, ownership of the buffer passes to CLineAddressStatus; on failure the
			// buffer is freed and null is returned.
			if (LineErrReturn.LINEERR_OK == TapiProvider.lineGetAddressStatus(m_Handle, addressID, data))
			{
				status = new CLineAddressStatus(data);
			}
			else
			{
				TapiProvider.FreeHGlobal(data);
			}

			return status;
		}
		public virtual void setMonitorStates(Int32 lineStates, Int32 addrStates)
		{
			TapiProvider.lineSetStatusMessages(m_Handle, (LineStates)lineStates, (LineAddressState)addrStates);
		}

		/// <summary>
		/// Always wraps the handle in a new CCall and registers it in the shared call list.
		/// </summary>
		public virtual ICall getCall(Int32 hCall)
		{
			ICall retCall = null;

			retCall = new CCall(hCall, false, this);
            ((CTapiLine)TapiProvider.TapiLine).m_Calls.Add(retCall);

			return retCall;
		}
		public virtual ICall getConferenceCall()
		{
			CCall confCall = null;

			// Returns null when no request has allocated the buffer or TAPI has not yet written a
			// handle into it.
			if (m_hConf != IntPtr.Zero)
			{
				Int32 newHCall = Marshal.ReadInt32(m_hConf);
				if (newHCall != 0)
				{
					// A call already known by this handle is reused; only an unknown handle
					// creates and registers a new CCall. Either way the call is flagged as the
					// conference call.
					confCall = (CCall)TapiProvider.tapiLine.findCall(newHCall);
					if (confCall == null)
					{
						confCall = new CCall(newHCall, false, this);
                        ((CTapiLine)TapiProvider.TapiLine).m_Calls.Add(confCall);
					}
					confCall.setConferenceCall(true);
				}
			}

			return confCall;
		}
		/// <summary>
		/// Same lookup as getConferenceCall, but it reads the consult buffer and flags the result
		/// as the consult call.
		/// </summary>
		public virtual ICall getConsultCall()
		{
			CCall consCall = null;

			if (m_hConsult != IntPtr.Zero)
			{
				Int32 newHCall = Marshal.ReadInt32(m_hConsult);
				if (newHCall != 0)
				{
					consCall = (CCall)TapiProvider.tapiLine.findCall(newHCall);
					if (consCall == null)
					{
						consCall = new CCall(newHCall, false, this);
                        ((CTapiLine)TapiProvider.TapiLine).m_Calls.Add(consCall);
					}
					consCall.setConsultCall(true);
				}
			}

			return consCall;
		}
		public virtual Int32 completeTransfer(ICall original, ICall consult)
		{
			Int32 tapiReq = TapiProvider.lineCompleteTransfer(
				(UInt32)original.CallHandle, (uint) consult.CallHandle, GetConfHandle(), 
								LineTransferMode.Transfer);
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}
		public virtual Int32 prepareAddToConference(ICall conf)
		{
			Int32 tapiReq = TapiProvider.linePrepareAddToConference((uint)conf.CallHandle, GetConsultHandle(), IntPtr.Zero);
			// Unlike the other request methods, this one stores the result whatever its sign, so a
			// failed call leaves a negative value in LastRequest.
			m_LastRequest = tapiReq;
			return tapiReq;
		}
		public virtual Int32 setupConference(ICall curCall, Int32 numParties)
		{
			// Both the conference and consult buffers are zeroed before the call;
			// getConferenceCall and getConsultCall read them afterwards.
			Int32 tapiReq = TapiProvider.lineSetupConference((uint)curCall.CallHandle, m_Handle, GetConfHandle(), GetConsultHandle(), numParties, IntPtr.Zero);
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}
        public virtual Int32 setupTransfer(ICall curCall)
        {
            Int32 tapiReq = TapiProvider.lineSetupTransfer((uint)curCall.CallHandle, GetConsultHandle(), IntPtr.Zero); 
            if (tapiReq > 0) m_LastRequest = tapiReq;
            return tapiReq;
        }
		public virtual Int32 setDevSpecificFeature(Int32 feature)
		{
			Int32 tapiReq = TapiProvider.lineDevSpecificFeature(m_Handle, feature, IntPtr.Zero, 0);
			if (tapiReq > 0)
			{
				m_LastRequest = tapiReq;
			}
			return tapiReq;
		}
		/// <summary>
		/// A pending older buffer is released with freeBlock. The new buffer is kept until
		/// ProcessReply if the request succeeds; on a non-positive result it is dropped here and
		/// the caller still owns it.
		/// </summary>
		public virtual Int32 SendDevSpecific(IntPtr buffer, Int32 dwSize)
		{
			if (m_devSpecData != IntPtr.Zero)
			{
				// free the old buffer
				TapiProvider.freeBlock(m_devSpecData);
			}
			m_devSpecData = buffer;

			Int32 tapiReq = TapiProvider.lineDevSpecific(m_Handle, 0, 0, m_devSpecData, dwSize);
			if (tapiReq > 0)
			{
				// save the request
				m_LastRequest = tapiReq;
			}
			else
			{
				// something is busted - forget the buffer
				m_devSpecData = IntPtr.Zero;
			}

			return tapiReq;
		}
		public virtual Int32 SendDevSpecific(string data)
		{
			Int32 dwSize = 0;
			// Converts the string to an unmanaged block and returns its byte size in dwSize.
			IntPtr dataPtr = TapiProvider.StringToIntPtr(data, true, out dwSize);
			Int32 tapiReq = SendDevSpecific(dataPtr, dwSize);

			// if we failed to do the command...free the buffer
			if (tapiReq < 0)
			{
				TapiProvider.FreeStringPtr(dataPtr);
			}

			return tapiReq;
		}
        /// <summary>
		/// Completes the transfer in conference mode, so that the original call
		/// and the consult call are resolved into a conference call.
		/// </summary>
		/// <param name="original">the original call</param>
		/// <param name="consult">the consult call</param>
		/// <returns>the request id, or a negative error code</returns>
		public virtual Int32 completeTransferToConference(ICall original, ICall consult)
		{
			Int32 tapiReq = TapiProvider.lineCompleteTransfer(
				(UInt32)original.CallHandle, (uint) consult.CallHandle,  GetConfHandle(),
					LineTransferMode.Conference);
			
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}
		public virtual Int32 pickup(String destAddress, String group)
		{
			// Uses address 0; the picked-up call's handle arrives in m_hNewCall.
			Int32 tapiReq = TapiProvider.linePickup(m_Handle, 0, GetNewCallHandle(), destAddress, group);
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}
		public virtual void uncompleteCall()
		{
			// Nothing is returned, so a failure shows only in LastRequest staying unchanged.
			Int32 tapiReq = TapiProvider.lineUncompleteCall(m_Handle, 0);
			if (tapiReq > 0) m_LastRequest = tapiReq;
		}
		public virtual Int32 unpark(String destAddress)
		{
			Int32 tapiReq = TapiProvider.lineUnpark(m_Handle, 0, GetNewCallHandle(), destAddress);
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}

		/// <summary>
		/// Copies the handle last written into m_hNewCall (by makeCall, pickup, unpark or
		/// createCall) onto curCall. Returns false while that buffer is unallocated or still zero.
		/// </summary>
		public virtual bool UpdateCallHandle(ICall curCall)
		{
			bool retCode = false;
			if (m_hNewCall != IntPtr.Zero)
			{
				Int32 newHCall = Marshal.ReadInt32(m_hNewCall);
				if (newHCall != 0)
				{
					curCall.CallHandle = newHCall;
					retCode = true;
				}
			}
			return retCode;
		}
		public virtual void configDialog(String devClass)
		{
			// Uses the device ID rather than the open line handle, with no parent window.
			TapiProvider.lineConfigDialog(m_DevID, IntPtr.Zero, devClass);
		}
		public virtual Int32 forward(String destAddress)
		{
			// setForward has already stored a positive result in m_LastRequest, so this assignment
			// repeats it.
			Int32 tapiReq = setForward(destAddress, 0x01);
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}

		public virtual Int32 fwdBNA(String destAddress)
		{
			Int32 tapiReq = setForward(destAddress, 0x1000);
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}

		/// <summary>
		/// Builds a one-entry forward list in a 1024-byte block, with the destination bytes placed
		/// right after the fixed structure. The structure plus the address must fit in 1024 bytes.
		/// </summary>
		public virtual Int32 setForward(String destAddress, Int32 mode)
		{
			Int32 tapiReq = 0;
			Int32 offset = 0;
			IntPtr fwdData = TapiProvider.AllocHGlobal(1024);
			LineForwardSingle lfs = new LineForwardSingle();
			// A null destination gives an empty address; fwdCancel relies on this, passing mode
			// -1.
			byte[] addrBytes = destAddress == null ? new byte[0] : TapiProvider.DefaultEncoding.GetBytes(destAddress);

			// dwTotalSize covers the fixed structure and the destination address bytes.
			lfs.dwTotalSize = Marshal.SizeOf(lfs) + addrBytes.Length;
			lfs.dwNumEntries = 1;
			lfs.dwCallerAddressOffset = 0;
			lfs.dwCallerAddressSize = 0;
			lfs.dwForwardMode = mode;
			lfs.dwDestCountryCode = 0;
			lfs.dwDestAddressSize = addrBytes.Length;
			// For example, if the structure takes S bytes and the address encodes to 4 bytes,
			// dwTotalSize is S + 4 and bytes S to S + 3 hold the address.
			lfs.dwDestAddressOffset = Marshal.SizeOf(lfs);

			offset = lfs.dwDestAddressOffset;
			Marshal.StructureToPtr(lfs, fwdData, true);
			for (int i = 0; i < addrBytes.Length; i++)
			{
				Marshal.WriteByte(fwdData, offset + i, addrBytes[i]);
			}

			tapiReq = TapiProvider.lineForward(m_Handle, 1, 0, fwdData, 0, GetConsultHandle(), IntPtr.Zero);
			if (tapiReq > 0)
			{
				m_LastRequest = tapiReq;
				// The block must outlive the asynchronous request, so it is kept until
				// ProcessReply frees it; on failure it is freed at once.
				m_fwdPtr = fwdData;
			}
			else
			{
				TapiProvider.FreeHGlobal(fwdData);
			}

			return tapiReq;
		}

		public virtual Int32 fwdCancel()
		{
			// Sends an empty forward entry with mode -1 through the same path as forward.
			Int32 tapiReq = setForward(null, -1);
			if (tapiReq > 0) m_LastRequest = tapiReq;
			return tapiReq;
		}

		public virtual String translateAddress(String address)
		{
			String dialableAddress = null;
			ILineTranslateOutput output = TapiProvider.tapiLine.GetTranslateAddress(DeviceID, address);
			// Returns null when the translation yields no output.
			if (output != null)
			{
				dialableAddress = output.DialableString;
			}
			return dialableAddress;		
		}
		public virtual ILineTranslateOutput translateNumber(String number)
		{
			return TapiProvider.tapiLine.GetTranslateAddress(DeviceID, number);
		}
		public virtual void translateDialog(String number)
		{
			TapiProvider.tapiLine.ShowTranslateDialog(DeviceID, number);
		}
		/// <summary>
		/// Both lamp methods return -1 without calling TAPI.
		/// </summary>
		public virtual int refreshLamps()
		{
			return -1;
		}
		public virtual int getLamp(int lamp)
		{
			return -1;
		}
		
		#endregion
	}
}
