/*
 * Internal int-backed state and option enums; the state sets number their members from 1, while
 * the alignment and scaling sets start at 0.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// XPTrackStates and XPTrackVertStates each hold only Normal, set to 1.
	/// </summary>
	internal enum XPTrackStates : int
	{
		Normal = 1,
	};
	
	internal enum XPTrackVertStates : int
	{
		Normal = 1,
	};
	
	/// <summary>
	/// The three tab item enums share identical members and values, Normal 1 through Focused 5.
	/// </summary>
	internal enum XPTopTabItemStates : int
	{
		Normal = 1,
		Hot = 2,
		Selected = 3,
		Disabled = 4,
		Focused = 5,
	};
	
	internal enum XPTopTabItemRightEdgeStates : int
	{
		Normal = 1,
		Hot = 2,
		Selected = 3,
		Disabled = 4,
		Focused = 5,
	};
	
	internal enum XPTopTabItemLeftEdgeStates : int
	{
		Normal = 1,
		Hot = 2,
		Selected = 3,
		Disabled = 4,
		Focused = 5,
	};
	
	/// <summary>
	/// The six track thumb enums, like the two tree enums, put Pressed at 3 and Focused at 4 before
	/// Disabled at 5.
	/// </summary>
	internal enum XPTrackThumbStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};
	
	internal enum XPTrackThumbBottomStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};
	
	internal enum XPTrackThumbTopStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};

	internal enum XPTrackThumbVertStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};
	
	internal enum XPTrackThumbLeftStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};
	
	internal enum XPTrackThumbRightStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};
	
	internal enum XPTreeItemStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};
	
	internal enum XPTreeGlyphStates : int
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Focused = 4,
		Disabled = 5,
	};

	/// <summary>
	/// These two have no Focused member, so Disabled is 4 here.
	/// </summary>
	internal enum XPVertThumbStates : int
	{
		Normal = 1,
		Hot = 2,
		Pushed = 3,
		Disabled = 4,
	};
	
	internal enum XPVertScrollStates : int
	{
		Normal = 1,
		Hot = 2,
		Pushed = 3,
		Disabled = 4,
	};
	
	/// <summary>
	/// Zero-based unlike the state enums, so Top is the default value.
	/// </summary>
	internal enum XPVAlign : int
	{
		Top    = 0,
		Center = 1,
		Bottom = 2,
	};
	
	/// <summary>
	/// None is 0, so a default-initialized value is None.
	/// </summary>
	internal enum XPTrueSizeScalingType: int
	{
		None = 0,
		Size = 1,
		DPI  = 2,
	};
}
