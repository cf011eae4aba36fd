/*
 * Serializable snapshot of one phone key and its lamp. Fields default to an ordinary, unlit key
 * numbered 0. ToString omits Code, GreenPattern and WillRing.
 */
using System;

namespace ElriNia
{
   [Serializable]
   public class KeyLamp
   {
      public DeviceTypes KeyType = DeviceTypes.Ordinary;
      public int KeyNumber = 0;
      public string Code = String.Empty;
      public LampPattern Pattern = LampPattern.Off;
      public LampColor Color = LampColor.None;
      public string Description = String.Empty;
      public LampPattern GreenPattern = LampPattern.Off;
      public bool WillRing = false;

      public override string ToString()
      {
         return string.Format("Type {0} Number: {1} Pattern: {2} Color: {3} Description: {4}",
            KeyType, KeyNumber, Pattern, Color, Description);
      }
   }
}
