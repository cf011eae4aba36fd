/*
 * Lists eight numbered splitter states, from MIDDLE (0) to DISABLED (7).
 */
namespace CALTETIX.Softphone.DataMeeting
{
	public enum SplitterState{
		MIDDLE  =0,
		TERMINAL1 =1,
		TERMINAL2 =2,
		EXPAND1 = 3,
		EXPAND2 =4,
		RESTORE1=5,
		RESTORE2=6,
		DISABLED=7
	}
}
