/*
 * Holds one directory contact: a name, a unique ID, a primary number with its stripped form,
 * alternate numbers, organization keys, and office and address text. The constructors set every
 * text field to an empty string except the number. Each new contact gets a fresh GUID string as
 * its ID. Setting Number recomputes the internal Digits field through GetDigits, so
 * ContactList.SearchAllPhoneNumbers can match a stripped dialed string against Digits without
 * stripping the stored numbers again.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Text;
using System.Xml.Serialization;

namespace TorvoTix.Directory
{
  [Serializable]
  public class ContactItem
  {
    //-------------------------------
    // Constructor
    public ContactItem()
      : this(new FullName(), null)
    {
    }

    //-------------------------------
    // Constructor
    public ContactItem(FullName name, string number)
    {
      m_name = name;
      // Each instance gets a new GUID string, and ContactList.Add swaps in another GUID when the
      // list already holds this ID.
      m_id = Guid.NewGuid().ToString();
      m_title = String.Empty;
      m_number = number;
      // Digits is only set for a non-null number, so the default constructor leaves Digits null.
      // Assigning Number = null later stores an empty string instead, because GetDigits maps null
      // to empty.
      if (m_number != null)
      {
        Digits = GetDigits(m_number);
      }
      m_email = String.Empty;
      m_loc = String.Empty;
      m_superName = String.Empty;
      m_superNumber = String.Empty;
      m_asstName = String.Empty; 
      m_asstNumber = String.Empty;
      m_host = string.Empty;
      // The alternate list and group collection are created once here. Their properties have no
      // setters, so callers fill these same instances.
      m_altNums = new AlternateList();
      m_curAlt = String.Empty;
      m_groups = new StringCollection();
      m_dept = String.Empty;
      m_company = String.Empty;
      m_street = String.Empty;
      m_city = String.Empty;
      m_state = String.Empty;
      m_postalCode = String.Empty;
      m_country = String.Empty;
      m_notes = String.Empty;
      m_hide = false;
      m_blf = false;
      m_extName = String.Empty;

    }

    //-------------------------------
    // GetDigits
    // Strip any non numeric characters out of a number
    //
    // Parameters:
    //	phone : the string to strip
    //
    // Returns:
    //	a new string containing only numbers
    //
    public static string GetDigits(string phone)
    {
      // Null input yields an empty string rather than an exception.
      if (phone == null)
      {
        return string.Empty;
      }

      // If phone has no characters the loop never runs and phone itself is returned. Otherwise
      // retVal ends as the builder's contents after the last character.
      string retVal = phone;

      StringBuilder sb = new StringBuilder(phone.Length);

      for (int i = 0; i < phone.Length; i++)
      {
        // Keeps decimal digits plus the '#' and '*' keypad symbols and drops everything else, so
        // "(555) 12-3#" becomes "555123#". Char.IsDigit also accepts non-ASCII decimal digits.
        if (Char.IsDigit(phone[i]))
        {
          sb.Append(phone[i]);
        }
        else if (phone[i] == '#')
        {
          sb.Append(phone[i]);
        }
        else if (phone[i] == '*')
        {
          sb.Append(phone[i]);
        }
        retVal = sb.ToString();
      }

      return retVal;
    }

    #region Properties

    /// <summary>
    /// ContactList.Find matches against Name.ToString() ignoring case, and ContactList.Sort keys on
    /// the name followed by UniqueID, so equal names still get distinct sort keys.
    /// </summary>
    public FullName Name
    {
      get { return m_name; }
      set { m_name = value;}
    }

    public string UniqueID
    {
      get { return m_id; }
      set { m_id = value; }
    }

    public virtual string Title
    {
      get { return m_title; }
      set { m_title = value; }
    }

    public virtual string Number
    {
      get { return m_number; }
      set
      {
        m_number = value;
        // Digits is recomputed on every assignment so it stays in step with the stored number.
        Digits = GetDigits(m_number);
      }
    }

    public virtual string ExtensionName
    {
      get { return m_extName; }
      set { m_extName = value; }
    }

    public virtual string EMail
    {
      get { return m_email; }
      set { m_email = value; }
    }

    public virtual StringCollection OrganizationKeys
    {
      get { return m_groups; }
    }

    public virtual string Location
    {
      get { return m_loc; }
      set { m_loc = value; }
    }

    public virtual string SupervisorName
    {
      get { return m_superName; }
      set { m_superName = value; }
    }

    public virtual string SupervisorNumber
    {
      get { return m_superNumber; }
      set { m_superNumber = value; }
    }

    public virtual string AssistantName
    {
      get { return m_asstName; }
      set { m_asstName = value; }
    }

    public virtual string AssistantNumber
    {
      get { return m_asstNumber; }
      set { m_asstNumber = value; }
    }

    public virtual AlternateList AlternateNumbers
    {
      get { return m_altNums; }
    }

    public virtual string CurrentAlternate
    {
      get
      {
        // A null stored by the setter reads back as an empty string, so callers never see null
        // here.
        string alt = string.Empty;
        if (m_curAlt != null)
        {
          alt = m_curAlt;
        }

        return alt;
      }
      set { m_curAlt = value; }
    }

    public virtual string Host
    {
      get { return m_host; }
      set { m_host = value; }
    }

    public virtual string Department
    {
      get { return m_dept; }
      set { m_dept = value; }
    }

    public virtual string Company
    {
      get { return m_company; }
      set { m_company = value; }
    }

    public virtual string StreetAddress
    {
      get { return m_street; }
      set { m_street = value; }
    }
    
    public virtual string City
    {
      get { return m_city; }
      set { m_city = value; }
    }
    
    public virtual string StateProvince
    {
      get { return m_state; }
      set { m_state = value; }
    }
    
    public virtual string PostalCode
    {
      get { return m_postalCode; }
      set { m_postalCode = value; }
    }
    
    public virtual string Country
    {
      get { return m_country; }
      set { m_country = value; }
    }
    
    public virtual string Notes
    {
      get { return m_notes; }
      set { m_notes = value; }
    }

    public virtual bool IsHidden
    {
      get { return m_hide; }
      set { m_hide = value; }
    }

    public virtual bool HasBlf
    {
      get { return m_blf; }
      set { m_blf = value; }
    }

    #endregion

    #region ContactItem member variables

    private FullName m_name;
    private string m_id;
    private string m_title;
    private string m_number;
    /// <summary>
    /// Stripped copy of m_number that ContactList compares against. It is internal, so a direct
    /// write bypasses the Number setter; keep it in step with m_number.
    /// </summary>
    internal string Digits;
    private string m_email;
    private string m_loc;
    private string m_superName;
    private string m_superNumber;
    private string m_asstName;
    private string m_asstNumber;
    private string m_host;
    private AlternateList m_altNums;
    private string m_curAlt;
    private string m_dept;
    private string m_company;
    private string m_street;
    private string m_city;
    private string m_state;
    private string m_postalCode;
    private string m_country;
    private string m_notes;
    private StringCollection m_groups;
    private bool m_hide;
    private bool m_blf;
    private string m_extName;

    #endregion

  }

}
