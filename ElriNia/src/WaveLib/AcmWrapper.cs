/*
 * Lists the audio formats installed in the Windows ACM through acmFormatEnum and acmFormatTagEnum.
 * EnumFormats runs the format enumeration, and EnumCallback collects each format, notes TrueSpeech
 * and tracks the largest extra-data size. The tag enumeration then runs, and TagCallback stores
 * each tag's name. Results build up in instance lists, so calling EnumFormats again appends to
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using TorvoTix.UdpEvent;

namespace WaveLib
{
	#region ACM wrapper

	public class AcmWrapper
	{
		WaveFormat	m_trueSpeech;
		Dictionary<short, string>	m_formatList;
		
		List<WaveFormat> m_formats;
		private ArrayList m_formatTags;
		private int maxExtra;
		/// <summary>
		/// The delegates are kept in fields so they stay referenced while native code may call
		/// them.
		/// </summary>
		private AcmNative.AcmFormatEnumCallback m_enumCallback;
		private AcmNative.AcmFormatTagEnumCallback m_tagCallback;

		public AcmWrapper()
		{
			m_trueSpeech = new WaveFormat( 8000,8,1 );
			m_formatList = new Dictionary<short,string>();
			m_formatTags = new ArrayList();
			m_formats = new List<WaveFormat>();
			m_tagCallback = new AcmNative.AcmFormatTagEnumCallback(TagCallback);

			maxExtra = 0;
		}

		public WaveFormat TrueSpeech { get { return m_trueSpeech; } }

		public WaveFormat[] EnumFormats()
		{
			WaveFormat[]		formats = new WaveFormat[0];
			AcmFormatDetails	formatDetails = new AcmFormatDetails();
			WaveFormat			populater = new WaveFormat();
			int result;

			populater.extension = new byte[0x20];
			populater.wFormatTag = 0;

			formatDetails.cbStruct = Marshal.SizeOf(formatDetails);
			formatDetails.dwFormatTag = 0;
			formatDetails.szFormat = new Byte[128];
			formatDetails.cbwfx = Marshal.SizeOf(populater);
			// The format buffer lives in unmanaged memory sized to WaveFormat and is freed only
			// after both enumerations return.
			IntPtr intPtrPopulater = Marshal.AllocHGlobal(Marshal.SizeOf(populater));
			Marshal.StructureToPtr(populater, intPtrPopulater, false);
			formatDetails.pwfx = intPtrPopulater;
			
			m_enumCallback = new AcmNative.AcmFormatEnumCallback(EnumCallback);
			result = AcmNative.acmFormatEnum(IntPtr.Zero, ref formatDetails, m_enumCallback, IntPtr.Zero, 0);

			AcmFormatTagDetails tagDetails = new AcmFormatTagDetails();
			tagDetails.cbStruct = 72;
			tagDetails.dwFormatTag = (int) (WaveFormats.WAVE_FORMAT_PCM);
			tagDetails.szFormatTag = new byte[0x30];
			result = AcmNative.acmFormatTagEnum(IntPtr.Zero, ref tagDetails, m_tagCallback, IntPtr.Zero, 0);
			
			Marshal.FreeHGlobal(intPtrPopulater);

			if( m_formats.Count > 0 )
			{
				formats = new WaveFormat[m_formats.Count];
				m_formats.CopyTo(formats, 0);
			}

			return formats;
		}

		private int EnumCallback(IntPtr hadid, ref AcmFormatDetails pafd, IntPtr dwInstance, int fdwSupport)
		{
			int i = 0;
			WaveFormat newWaveFormat = new WaveFormat();
			newWaveFormat.extension = new byte[0x20];

			// Reads the format from the buffer that ACM filled, replacing the object created just
			// above.
			newWaveFormat = (WaveFormat) Marshal.PtrToStructure(pafd.pwfx, newWaveFormat.GetType());
			while(pafd.szFormat[i] != 0) i++;

			if(newWaveFormat.wFormatTag == (int)WaveFormats.WAVE_FORMAT_TRUESPEECH)
			{
				LogUtil.Log("AcmWrapper:  Got TrueSpeech");
				m_trueSpeech = newWaveFormat;
			}
				
			// ArrayList.Contains compares boxed shorts by value, so each tag is stored once.
			if(m_formatTags.Contains(newWaveFormat.wFormatTag) != true)
			{
				m_formatTags.Add(newWaveFormat.wFormatTag);
			}

			string str = Encoding.ASCII.GetString(pafd.szFormat, 0, i);
	
			if(newWaveFormat.cbSize > maxExtra)
				maxExtra = newWaveFormat.cbSize;

			m_formats.Add( newWaveFormat );
			
			// Returning nonzero tells ACM to continue enumerating.
			return 1;
		}

		private int TagCallback(IntPtr hadid, ref 
			AcmFormatTagDetails paftd, IntPtr dwInstance, int fdwSupport)
		{
			int i = 0;

			short key = (short) paftd.dwFormatTag;

			while (paftd.szFormatTag[i] != 0) i++;
			// The tag name is the bytes before the first zero in szFormatTag, read as ASCII.
			string str = Encoding.ASCII.GetString(paftd.szFormatTag,0, i);
			
			// The first name seen for a tag is kept; later ones are only written to the console.
			if(m_formatList.ContainsKey(key) == false)
				m_formatList.Add(key, str);
			else
				Console.WriteLine("Duplicate Format: " + key + " : " + str);
			return 1;
		}

	}
	#endregion
}
