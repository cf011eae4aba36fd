using System;
using System.Runtime.InteropServices;

using System.Text;            //for Encoding
using System.Collections;     //for arraylist
using System.Collections.Generic;  //for Dictionary and linked lists

namespace WaveLib
{
    /// <summary>
    /// Wrapper class for the ACM functions
    /// </summary>
   public  class AcmWrapper
   {
     /// <summary>
     /// Holds an 8000 Hz, 8-bit mono default until EnumCallback sees a TrueSpeech format and
     /// replaces it.
     /// </summary>
     WaveFormat m_trueSpeech;

    /// <summary>
    /// Maps a format tag to its ASCII name; the first name seen for a tag wins and later ones are
    /// only logged.
    /// </summary>
    Dictionary<short, string> m_formatList = new Dictionary<short, string>();
    ArrayList m_formatTags = new ArrayList();
    List<WaveFormat> m_formats = new List<WaveFormat>();
    private int maxExtra;

    /// <summary>
    /// Delegates are kept in fields so the collector cannot free them while native ACM code may
    /// still call back.
    /// </summary>
    private AcmNative.AcmFormatEnumCallback m_enumCallback;
    private AcmNative.AcmFormatTagEnumCallback m_tagCallback;



   public AcmWrapper()
      {   
        m_trueSpeech = new WaveFormat(8000, 8, 1);   
         m_tagCallback = new AcmNative.AcmFormatTagEnumCallback(TagCallback);

         // Largest cbSize seen across enumerated formats; only grows, never reset between calls.
         maxExtra = 0;
      }

   public WaveFormat TrueSpeech
   {
     get {return m_trueSpeech;}      
   }

    /// <summary>
    /// Enumerate the available ACM formats
    /// </summary>
    /// <returns>array of formats</returns>
   public WaveFormat[] EnumFormats()
      { 
         WaveFormat[] waveFormats = new WaveFormat[0];

         //step 1, enumerate the formats

         AcmFormatDetails afd = new AcmFormatDetails();
         WaveFormat wft = new WaveFormat();
         // 32 extra bytes so the buffer handed to ACM can hold formats with extension data beyond
         // the base header.
         wft.extension = new byte[32];
         wft.wFormatTag = 0; //WAV_FORMAT_UNKNOWN;

         /*Enumerate all formats to find truespeech */
         afd.cbStruct = Marshal.SizeOf(afd);
         afd.dwFormatTag = 0;//any tag;
         afd.szFormat = new byte[128];
         // cbwfx must match the allocation below, or ACM may write past the end of the unmanaged
         // buffer.
         afd.cbwfx = Marshal.SizeOf(wft);
         IntPtr ptr = Marshal.AllocHGlobal(
          Marshal.SizeOf(wft));
         Marshal.StructureToPtr(wft, ptr, false);
         afd.pwfx = ptr;
         
         // Assigned before the call so the delegate stays reachable for the whole synchronous
         // enumeration.
         m_enumCallback = new AcmNative.AcmFormatEnumCallback(EnumCallback);

         AcmNative.acmFormatEnum(IntPtr.Zero, ref afd,
                     this.m_enumCallback, IntPtr.Zero,0);
         

         //step 2, enumerate the tags
         AcmFormatTagDetails aftd = new AcmFormatTagDetails();
         // Fixed byte count for the tag details struct rather than a Marshal.SizeOf result, so it
         // must track that struct's layout.
         aftd.cbStruct = 72;

         aftd.dwFormatTag = 1;
         aftd.szFormatTag = new byte[48];
         AcmNative.acmFormatTagEnum(IntPtr.Zero,
             ref aftd, m_tagCallback, IntPtr.Zero,0);
         

         // Freed only after both enumerations return, since the format callback reads from this
         // pointer.
         Marshal.FreeHGlobal(ptr);

         // m_formats is never cleared, so repeated calls return earlier results again plus the new
         // ones.
         if (m_formats.Count > 0)
         {
            waveFormats = new WaveFormat[m_formats.Count];
            m_formats.CopyTo(waveFormats, 0);
         }

         return waveFormats;
      }

    /// <summary>
    /// Callback for ACM format enumeration
    /// </summary>
    /// <param name="hadid">Driver ID</param>
    /// <param name="pafd">Details</param>
    /// <param name="dwInstance">Not used</param>
    /// <param name="fdwSupport">Also not used</param>
    /// <returns>Stay alive and return 1</returns>
   private int EnumCallback(IntPtr hadid, ref  AcmFormatDetails pafd,
                 IntPtr dwInstance, int fdwSupport)
      {
         int n = 0;

         WaveFormat wf = new WaveFormat();
         wf.extension = new byte[32];
         wf = (WaveFormat) Marshal.PtrToStructure(pafd.pwfx, wf.GetType());

         // Scans for the NUL terminator; if szFormat has none, the index runs off the end and
         // throws.
         while(pafd.szFormat[n] != (char)0)
            n++;

         if (wf.wFormatTag == (int)AcmWaveFormatTag.TrueSpeech)
         {
            TorvoTix.UdpEvent.LogUtil.Log("AcmWrapper:  Got TrueSpeech");
            // If several TrueSpeech formats exist, the last one enumerated is kept.
            m_trueSpeech = wf;
         }

           if (!m_formatTags.Contains(wf.wFormatTag) )
               m_formatTags.Add(wf.wFormatTag);

         Encoding.ASCII.GetString(pafd.szFormat, 0, n);

         if (wf.cbSize > maxExtra)
            maxExtra = wf.cbSize;

         m_formats.Add(wf);
         
         // A nonzero return tells ACM to continue enumeration.
         return 1;
      }


    /// <summary>
    /// Call back for enumeration of the format tag
    /// </summary>
    /// <returns>Stay alive and return 1</returns>
   private int TagCallback(IntPtr hadid, ref  AcmFormatTagDetails paftd,
                 IntPtr dwInstance, int fdwSupport)
      {
         int n = 0;

         Int16 tag = (Int16) paftd.dwFormatTag;

         // Same terminator scan as the format callback; an unterminated name throws.
         while(paftd.szFormatTag[n] != (char)0)
            n++;

         string name = Encoding.ASCII.GetString(paftd.szFormatTag, 0, n);

         if (!m_formatList.ContainsKey(tag))
            m_formatList.Add(tag, name);
         else
         {
            System.Console.WriteLine("Duplicate Format: " + tag + " : " + name);
         }
         return 1;
      }

   }
}
