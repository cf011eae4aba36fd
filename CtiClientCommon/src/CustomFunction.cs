using System;
using ElriNia;

namespace CtiClientCommon
{
	/// <summary>
	/// Only the non-ignored properties go into the saved XML profile. Lamp and device are excluded.
	/// </summary>
	[Serializable()]
	public class CustomFunction
	{
		private KeyLamp _buttonLamp;
		private string _contactID;
		private DeviceDescriptor _device;
		private int _group;
		private string _keyText;
		private string _typeName;
		private ButtonIds _typeValue;
		private string _functionText;
        private bool _isPhoneButton;

		public CustomFunction()
		{
            _buttonLamp = null;
			_contactID = String.Empty;
			_device = null;
			_group = 0;
			_keyText = String.Empty;
			_typeName = String.Empty;
			_typeValue = ButtonIds.BNT_APPEARANCE;
			_functionText = "-";
            _isPhoneButton = false;
		}

		/// <summary>
		/// Represents the name of the Contact that is ultimately calling the
		/// extension that is being buzzed.
		/// </summary>
		public string ContactID
		{
			get {return _contactID;}
			set {_contactID = value;}
		}

		/// <summary>
		/// Descripbes which type of button group the pit 
		/// should be assigned to
		/// Values  0 to Max Button groups on the phone HW
		/// </summary>
		public int Group
		{
			get {return _group;}
			set {_group = value;}
		}

		public string KeyText
		{
			get {return _keyText;}
			set 
			{
				// Labels longer than 12 characters are cut to their first 12, so a 15-character
				// label keeps only characters 0 to 11. A null label throws here.
				if (value.Length > 12)
					_keyText = value.Substring(0,12);
				else 
					_keyText = value;
			}
		}

		public string TypeName
		{
			get {return _typeName;}
			set {_typeName = value;}
		}

		public ButtonIds TypeValue
		{
			get {return _typeValue;}
			set {_typeValue = value;}
		}

		/// <summary>
		/// Serializable as we save a profile of the buttons
		/// to the phone.
		/// 
		/// This field is actually variable in nature, will only exist
		/// when actually updateing or saving the button to the phone.
		/// 
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public KeyLamp ButtonLamp
		{
			get {return _buttonLamp;}
			set {_buttonLamp = value;}
		}

		/// <summary>
		/// Serializable as we save a profile of the buttons
		/// to the phone.
		/// 
		/// This field is ontext aware, will only exist
		/// when actually updateing or saving the button to the phone.
		/// 
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public DeviceDescriptor Device
		{
			get {return _device;}
			set {_device = value;}
		}

		/// <summary>
		///	Represents the text filed from the MKey dialog box, which 
		///	is part of the Mkey Control.  
		///	
		///		This should be an index, but for user readability
		///		the display value has been used, since the business 
		///		object list is the indexed source   
		///		
		///		ie function index: 0 -> "No Function" 
		///
		/// </summary>
		public string FunctionText
		{
			get {return _functionText;}
			set {_functionText = value;}
		}

	    /// <summary>
        /// Phone button type and is referenced in the ProfileFunctionBar and
        /// is referenced when Updating phone buttons for functions which are not equal to the
        /// current button i.e. KEY_TYPE.
        /// </summary>
	    public bool IsPhoneButton
	    {
            get { return _isPhoneButton; }
            set { _isPhoneButton = value; }
	    }

        public override bool Equals(object obj)
        {
            try
            {
                // The exact runtime type must match, so a derived instance is never equal to a
                // base one.
                if (obj != null && obj.GetType() == this.GetType())
                {
                    // Only contact, group, label and type name count toward equality. TypeValue,
                    // FunctionText, lamp, device and IsPhoneButton are ignored, and the strings
                    // are compared ordinally and case-sensitively.
                    if (((CustomFunction)obj).ContactID == _contactID &&
                        ((CustomFunction)obj).Group == _group &&
                        ((CustomFunction)obj).KeyText == _keyText &&
                        ((CustomFunction)obj).TypeName == _typeName)
                    {
                        return true;
                    }
                }
            }
            catch (Exception oEx)
            {
                System.Console.WriteLine("CustomFunction.Equals: " + oEx.Message);
            }
            // Any exception during comparison is logged and treated as not equal.
            return false;
        }

        public override int GetHashCode()
        {
            int iHash = 0;
            try
            {
                // The hash XORs the same four fields that Equals compares, so equal keys always
                // get equal hashes. If any string field is null, the hash falls back to 0.
                iHash = _contactID.GetHashCode() ^ _group.GetHashCode() ^
                        _keyText.GetHashCode() ^ _typeName.GetHashCode();
            }
            catch (Exception oEx)
            {
                System.Console.WriteLine("CustomFunction.GetHashCode: " + oEx.Message);
            }
            return iHash;
        }
	}
}
