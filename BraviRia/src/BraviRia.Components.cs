// The COM types of the softphone engine that 053 names under BraviRia and only 041 (the fuller copy
// of this interop, namespace BraraRix) declares: each one here is that same COM type, reached under
// this namespace, with the IID of the 041 interface where 041 has one.
namespace BraviRia
{
	using System.Runtime.InteropServices;

	/// <summary>Kind of call a key's call-state event reports (the callKind argument).</summary>
	public enum CTI_SERVICE_CALL_KIND
	{
		CTI_SERVICE_CALL_KIND_OUTGOING = 0,
		CTI_SERVICE_CALL_KIND_ON_HOOK = 1,
		CTI_SERVICE_CALL_KIND_OFF_HOOK = 2,
	}

	[ComImport, Guid("42247FB1-8387-4CC4-A1B5-265B370A29F6")]
	public interface ITellaViaBasic : BraraRix.ITellaViaBasic { }
	[ComImport, Guid("4708E605-CFF6-4F61-ABDE-EA0A4209D1C1")]
	public interface ITellaViaExpand : BraraRix.ITellaViaExpand { }
	[ComImport, Guid("E23A0ACB-DD6D-4308-B5CB-0A9BC3AEC041")]
	public interface ICygUsbDevCtrl : BraraRix.ICygUsbDevCtrl { }
	public interface ICygCmn : BraraRix.ICygCmn { }
	public interface ICygRecord : BraraRix.ICygRecord { }
	public interface ICygDataConference : BraraRix.ICygDataConference { }

	public interface TellaViaBasic : BraraRix.TellaViaBasic { }
	public interface TellaViaExpand : BraraRix.TellaViaExpand { }
	public interface TellaViaExpSystemVm : BraraRix.TellaViaExpSystemVm { }
	public interface TellaViaExpAcd : BraraRix.TellaViaExpAcd { }
	public interface CygUsbDevCtrl : BraraRix.CygUsbDevCtrl { }
	public interface CygCmn : BraraRix.CygCmn { }
	public interface CygRecord : BraraRix.CygRecord { }
	public interface CygVideo : BraraRix.CygVideo { }
	public interface CygDataConference : BraraRix.CygDataConference { }
	public interface CygLicense : BraraRix.CygLicense { }
	public interface CygLcsCollabo : BraraRix.CygLcsCollabo { }

	public class CygCmnClass : BraraRix.CygCmnClass, CygCmn, ICygCmn { }
	public class CygUsbDevCtrlClass : BraraRix.CygUsbDevCtrlClass, CygUsbDevCtrl, ICygUsbDevCtrl { }
}
