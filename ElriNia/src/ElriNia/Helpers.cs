using System;
using System.Runtime.InteropServices;

namespace ElriNia
{
   /// <summary>
   /// Internal helper used to get lamp display status
   /// </summary>
   [Serializable]
   public class LampControl
   {
      public LampModes Mode;
      public IntPtr Buffer;
      public int Length;
      public int RequestId;
      public ButtonIds Id;
      public LampPattern Pattern;
      
      /// <summary>
      /// Starts with no buffer and with Off mode and pattern. The caller fills Buffer before
      /// calling ProcessResponse.
      /// </summary>
      public LampControl(ButtonIds id)
      {
         Mode = ElriNia.LampModes.Off;
         Buffer = IntPtr.Zero;
         Length = 0;
         RequestId = 0;
         Id = id;
         Pattern = LampPattern.Off;
      }

      /// <summary>
      /// The response from NGettopology and GetDisplay is identical, so
      /// we can get away with some shared code to deal with the results.
      /// </summary>
      public void ProcessResponse()
      {
         // Without a buffer nothing is decoded, and Mode and Pattern keep their current values.
         if (Buffer.Equals(IntPtr.Zero))
         {
            return;
         }
         
         // NGettopology returns data in the format <label>=<pattern><attribute>.  We
         // only care about the pattern value.

         String s = Marshal.PtrToStringAnsi(Buffer);
         // Both stay 0 unless an '=' sits at index 1 or later with at least two characters after
         // it. That selects Off mode. Length is not read, because the string ends at the first
         // zero byte.
         int pLamp = 0;
         int pAttr = 0;
         int equal = s.IndexOf('=');
         if (equal > 0 && s.Length > (equal + 2))
         {
            // The characters' numeric codes are used directly, so the cases below expect raw
            // values 0 to 7, not the characters '0' to '7'.
            pLamp = s[equal + 1];
            pAttr = s[equal + 2];
         }

         // Although we probably work off the pattern value going forward, systems
         // are free to specify any value for the lamp state they want to display. 
         // So, the label may be correctly specified such that pLamp manifests the 
         // lamp state but, the specified value might be LampPattern.Dummy.

         Pattern = (LampPattern)pLamp;

         // An attribute of 2 marks a dual colour lamp and selects the Green modes. Any other
         // attribute uses the single colour modes. Values outside 0 to 7 leave Mode unchanged,
         // while Pattern still takes the cast value.
         if (pAttr == 2)
         {
            // Handle the dual color lamp device
            switch (pLamp)
            {
               case 0:  Mode = ElriNia.LampModes.Off; break;
               case 1:  Mode = ElriNia.LampModes.GreenFlash; break;
               case 2:  Mode = ElriNia.LampModes.GreenWink; break;
               case 3:  Mode = ElriNia.LampModes.GreenFlutter; break;
               case 4:  Mode = ElriNia.LampModes.GreenBrokenFlutter; break;
               case 5:  Mode = ElriNia.LampModes.GreenUnknown; break;
               case 6:  Mode = ElriNia.LampModes.GreenDummy; break;
               case 7:  Mode = ElriNia.LampModes.GreenSteady; break;
            }
         }
         else
         {
            switch (pLamp)
            {
               case 0:  Mode = ElriNia.LampModes.Off; break;
               case 1:  Mode = ElriNia.LampModes.Flash; break;
               case 2:  Mode = ElriNia.LampModes.Wink; break;
               case 3:  Mode = ElriNia.LampModes.Flutter; break;
               case 4:  Mode = ElriNia.LampModes.BrokenFlutter; break;
               case 5:  Mode = ElriNia.LampModes.Unknown; break;
               case 6:  Mode = ElriNia.LampModes.Dummy; break;
               case 7:  Mode = ElriNia.LampModes.Steady; break;
            }
         }
      }
   }

   /// <summary>
   /// NIC descriptor for use with ECS link type UDP and TCP.
   /// </summary>
   [Serializable]
   public class NicDescriptor
   {
      public string Caption;
      public string IPAddress;
      public string MACAddress;

      /// <summary>
      /// Fields start empty rather than null, so they can be displayed without null checks.
      /// </summary>
      public NicDescriptor()
      {
         Caption = string.Empty;
         IPAddress = string.Empty;
         MACAddress = string.Empty;
      }
   }
}
