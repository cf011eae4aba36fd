/*
 * Holds one feature's access code, description and flags as a serializable record. The code starts
 * as null in every constructor, so IsValid stays false until AccessCode is set to a non-empty
 * string. ReadOnly is stored inverted as m_canUpdate.
 */
using System;

namespace ElriNia
{
   [Serializable]
   public class FeatureCode
   {
      internal string m_code;
      internal string m_desc;
      internal bool m_canUpdate;
      internal FeatureCodes m_feature;
      internal bool m_pickup;
      internal bool m_direct;

      /// <summary>
      /// Defaults to BackgroundMusic with no code or description, writable flag off, so ReadOnly
      /// reports true.
      /// </summary>
      public FeatureCode()
      {
         m_feature = FeatureCodes.BackgroundMusic;
         m_code = null;
         m_desc = null;
         m_canUpdate = false;
         m_pickup = false;
         m_direct = false;
      }

      public FeatureCode(FeatureCodes fc, string desc, bool writeable)
      {
         this.m_feature = fc;
         this.m_code = null;
         this.m_desc = desc;
         this.m_canUpdate = writeable;
         this.m_pickup = false;
         this.m_direct = false;
      }

      /// <summary>
      /// The pickup and direct flags can only be set at construction here or later through IsPickup
      /// and IsDirect.
      /// </summary>
      public FeatureCode(FeatureCodes fc, string desc, bool writeable, bool pickup, bool direct)
      {
         this.m_feature = fc;
         this.m_code = null;
         this.m_desc = desc;
         this.m_canUpdate = writeable;
         this.m_pickup = pickup;
         this.m_direct = direct;
      }

      public FeatureCodes Feature
      {
         get { return m_feature; }
         set { m_feature = value; }
      }

      public string AccessCode
      {
         get { return m_code; }
         set { m_code = value; }
      }

      public string Description
      {
         get { return m_desc; }
         set { m_desc = value; }
      }

      /// <summary>
      /// Setting ReadOnly to true stores m_canUpdate as false, and the reverse.
      /// </summary>
      public bool ReadOnly
      {
         get { return !m_canUpdate; }
         set { m_canUpdate = !value; }
      }

      public bool IsPickup
      {
         get { return m_pickup; }
         set { m_pickup = value; }
      }

      public bool IsDirect
      {
         get { return m_direct; }
         set { m_direct = value; }
      }

      /// <summary>
      /// True only when a code has been assigned and is not empty.
      /// </summary>
      public bool IsValid
      {
         get { return (m_code != null && m_code.Length > 0); }
      }
   }
}
