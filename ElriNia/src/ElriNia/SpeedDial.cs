/*
 * Serializable pair of a speed-dial number and its label, both read-write. The parameterless
 * constructor sets both to empty strings, while the other stores the given values as passed.
 */
using System;

namespace ElriNia
{
   [Serializable]
   public class SpeedDial
   {
      internal string m_num;
      internal string m_label;

      public SpeedDial()
      {
         this.m_num = string.Empty;
         this.m_label = string.Empty;
      }

      public SpeedDial(string number, string label)
      {
         this.m_num = number;
         this.m_label = label;
      }

      public string Number
      {
         get { return m_num; }
         set { m_num = value; }
      }

      public string Label
      {
         get { return m_label; }
         set { m_label = value; }
      }
   }
}
