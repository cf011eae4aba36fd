/*
 * Pairs a feature number with its activation or deactivation code as two strings, both empty from
 * the parameterless constructor, and formats them as Feature=... Code=... for display.
 */
using System;

namespace ElriNia
{
	#region UcSvcCodeDef
	
	[Serializable]
	public class UcSvcCodeDef
	{
		public UcSvcCodeDef():this(string.Empty, string.Empty) {  }
		public UcSvcCodeDef(string mb, string code) {
			ProgNo = mb;
			ServiceCode = code;
		}
		
		public override string ToString() {
			return string.Format("Feature={0} Code={1}", ProgNo, ServiceCode);
		}
		
		#region Properties
	
		/// <summary>
		/// Feature number
		/// </summary>
		public string ProgNo { get; set; }
		
		/// <summary>
		/// Feature activation/deactivation code
		/// </summary>
		public string ServiceCode { get; set; }
		
		#endregion
	}
	
	#endregion
	
}
