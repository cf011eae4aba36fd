/*
 * Models one programmable button as a number, a function code, extra data and a label, plus two
 * eight-slot flag arrays that only matter when the function equals the VE code. Equals and
 * ToString consult IsVEKey, so the ring arrays take part in comparison and display only for that
 * function, and ToXml never writes them.
 */
using System;
using System.Collections;
using System.Text;

namespace ElriNia
{
	#region UcButtonDef
	
	[Serializable]
	public class UcButtonDef
	{
		#region Constants
		/// <summary>
		/// Function value that turns IsVEKey on; the comparison is ordinal, so case and spacing
		/// must match exactly.
		/// </summary>
		private const string VE_FUNCTION = "*03";
		#endregion
		
		public UcButtonDef():this(0, String.Empty, String.Empty) {  }
		public UcButtonDef(int num, string func, string data) {
			ButtonNo = num;
			Function = func;
			ExtraData = data;
			Label = string.Empty;
			// Both ring arrays start with eight false slots; ToString reads DelayRing at VERing's
			// positions, so the two must stay the same length.
			VERing = new bool[8];
			DelayRing = new bool[8];
			Array.Clear(VERing, 0, VERing.Length);
			Array.Clear(DelayRing, 0, DelayRing.Length);
		}
		
		public bool IsVEKey {
			get {
				return VE_FUNCTION.Equals(Function);
			}
		}
		
		
		public override bool Equals(object obj) {
			if (Object.ReferenceEquals(obj, this))
				return true;
				
			if (obj == null)
				return false;
			
			if (obj.GetType() != this.GetType())			
				return false;
			
			bool bret = false;
			UcButtonDef btn = obj as UcButtonDef;
			// Label is ignored, so two buttons with equal number, function and extra data but
			// different labels compare equal.
			if (this.ButtonNo == btn.ButtonNo && this.Function == btn.Function && this.ExtraData == btn.ExtraData) {
				if (this.IsVEKey) {
					// Structural comparison checks length and each element, so two separately
					// built arrays holding the same flags match.
					if (((IStructuralEquatable)VERing).Equals(btn.VERing, StructuralComparisons.StructuralEqualityComparer) && ((IStructuralEquatable)DelayRing).Equals(btn.DelayRing, StructuralComparisons.StructuralEqualityComparer))
						bret = true;
				}
				else
					bret = true;
			}
			
			return bret;
		}
		
		public override string ToString() {
			String str = String.Format("{0} Function={1} ExtraData={2}; Label={3}; ", ButtonNo, Function, ExtraData, Label);
			if (this.IsVEKey) {
				StringBuilder fmt = new StringBuilder();
				string tmp = String.Empty;
				fmt.AppendFormat("{0}; RingMode: ", str);
				// Each slot prints None when its VERing flag is off, otherwise Delay or Ring by
				// DelayRing; e.g. VERing [true, false, ...] with DelayRing [true, ...] gives
				// "Delay, None, ...", with a trailing comma after the last slot.
				for (int i = 0; i < this.VERing.Length; i++) {
					if (this.VERing[i]) {
						if (this.DelayRing[i])
							tmp = "Delay";
						else
							tmp = "Ring";
					}
					else
						tmp = "None";

					fmt.AppendFormat("{0}, ", tmp);
				}
				str = fmt.ToString();
			}
			return str;
		}
		
		public string ToXml() {
			return string.Format("<j j='{0}'><k k='0'>{1}</k><k k='1'>{2}</k></j>", this.ButtonNo, this.Function, this.ExtraData);
		}
		#region Properties
		
		/// <summary>
		/// the button itself
		/// </summary>
		public int ButtonNo { get; set; }		
		
		/// <summary>
		/// the function index 
		/// </summary>
		public string Function { get; set; }
		
		/// <summary>
		/// extra data for the function
		/// </summary>
		public string ExtraData { get; set; }
		
		/// <summary>
		/// the real label on the key
		/// </summary>
		public string Label { get; set; }
				
		/// <summary>
		/// VE ring setting
		/// </summary>
		public bool[] VERing { get; set; }
				
		/// <summary>
		/// VE delay setting
		/// </summary>
		public bool[] DelayRing { get; set; }
		
		#endregion
	}

	#endregion
	
}
