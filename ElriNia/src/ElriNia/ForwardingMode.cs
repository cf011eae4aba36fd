/*
 * Describes one call-forwarding mode with the codes to set and cancel it, a description and an
 * active flag. Both constructors leave codes and description null and the mode inactive; only the
 * mode value differs. All values are then changed through plain read-write properties.
 */
using System;

namespace ElriNia
{
   [Serializable]
   public class ForwardingMode
   {
      internal ForwardModes m_mode;
      internal string m_set;
      internal string m_cancel;
      internal string m_desc;
      internal bool m_active;

      /// <summary>
      /// Without an argument the mode defaults to Busy.
      /// </summary>
      public ForwardingMode()
      {
         this.m_mode = ForwardModes.Busy;
         this.m_set = null;
         this.m_cancel = null;
         this.m_desc = null;
         this.m_active = false;
      }

      public ForwardingMode(ForwardModes mode)
      {
         this.m_mode = mode;
         this.m_set = null;
         this.m_cancel = null;
         this.m_desc = null;
         this.m_active = false;
      }

      public ForwardModes Mode
      {
         get { return m_mode; }
         set { m_mode = value; }
      }

      public string SetCode
      {
         get { return m_set; }
         set { m_set = value; }
      }

      public string CancelCode
      {
         get { return m_cancel; }
         set { m_cancel = value; }
      }

      public string Description
      {
         get { return m_desc; }
         set { m_desc = value; }
      }

      public bool Active
      {
         get { return m_active; }
         set { m_active = value; }
      }
   }
}
