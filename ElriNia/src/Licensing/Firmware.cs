/*
 * Sends one miniport control request to the first SCSI port device and keeps the 560-byte block it
 * returns, from which the constructor cuts three character ranges for the read-only properties.
 * Init must run before GetData; if the open or the request fails, buffer stays null and each
 * property is an empty string.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
	public class Firmware
	{
		public string SerialNumber
		{
			get {return m_serial;}
		}

		public string ModelNumber
		{
			get {return m_model;}
		}

		public string ControllerRevision
		{
			get {return m_controller;}
		}
		
		string m_serial;
		string m_model;
		string m_controller;
		
		private byte[] buffer=null; //Disk Parameters Buffer
		public Firmware()
		{
			Init();
			m_serial = GetData(64,83);
			m_model = GetData(98,137);
			m_controller = GetData(90,97);
		}

		private void Init()
		{
			int lpBytesReturned = 0;
			IntPtr pControl = Marshal.AllocCoTaskMem(560);
			IntPtr nHandle = System.IntPtr.Zero;
			byte[] ControlBlock = new byte[560];

			try
			{
				nHandle = APIWrap.CreateFile("\\\\.\\SCSI0:", 0xc0000000, APIWrap.FILE_SHARE_READ | APIWrap.FILE_SHARE_WRITE,
					IntPtr.Zero, APIWrap.OPEN_EXISTING,0,IntPtr.Zero);
				// CreateFile returns -1 for an invalid handle, so the request is skipped and
				// buffer stays null.
				if(!(nHandle.ToInt32()==-1))
				{
					//Format of the input buffer
					ControlBlock[0]=0x1C;
					ControlBlock[4]=0x53;	//S
					ControlBlock[5]=0x43;	//C
					ControlBlock[6]=0x53;	//S
					ControlBlock[7]=0x49;	//I
					ControlBlock[8]=0x44;	//D
					ControlBlock[9]=0x49;	//I
					ControlBlock[10]=0x53;	//S
					ControlBlock[11]=0x4B;	//K
							
					ControlBlock[12]=0x10;
					ControlBlock[13]=0x27;	//10000 ms =10 sec

					ControlBlock[16]=0x01;

					ControlBlock[17]=0x05;

					ControlBlock[18]=0x1B;

					ControlBlock[24]=0x14;

					ControlBlock[25]=0x02;

					ControlBlock[38]=0xEC;
					Marshal.Copy(ControlBlock,0,pControl,560);
					bool Status = APIWrap.DeviceIoControl(nHandle, APIWrap.IOCTL_SCSI_MINIPORT, pControl, 63, 
						pControl, 560, ref lpBytesReturned, IntPtr.Zero);
					// The same unmanaged block is both input and output, so it is copied back only
					// on success.
					if(Status==true)
					{
						Marshal.Copy(pControl, ControlBlock,0,560);
						buffer=ControlBlock;
					}
				}
			}
			catch{}

			try
			{
				Marshal.FreeCoTaskMem(pControl);
				APIWrap.CloseHandle(nHandle);
			}
			catch{}

		}

		public string GetData(int nFrom, int nTo)
		{
			int i=0;
			string strData="";

			if(buffer != null)
			{
				// Both bounds are inclusive, so 64..83 yields 20 characters.
				for(i=nFrom;i<=nTo;i++)
					strData += Convert.ToString(Convert.ToChar(buffer[i]));

				strData = Swap(strData);
			}
			return strData;
		}

		private string Swap(string os)
		{
			int i;
			string out_Renamed="";
			string out1="";
			string out2="";

			// Each adjacent pair is swapped, so "BADC" becomes "ABCD"; an odd last character is
			// dropped.
			for (i=0;i<os.Length/2;i++)
			{
				out1=os.Substring(2*i,1);
				out2=os.Substring((2*i)+1,1);
				out_Renamed=out_Renamed + out2 + out1;
			}
			return out_Renamed.Trim();
		}


	}

	
}
