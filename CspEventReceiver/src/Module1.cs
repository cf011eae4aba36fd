// Module1 of the bridge program that relays the engine's events to its COM clients (the program
// itself is not in the tree): the callbacks its receivers call, written from those calls.
/// <summary>
/// Hands each event on to the COM side of the bridge: every Callback raises EventToCom with the
/// callback's name and arguments, in the order the receiver passed them.
/// </summary>
static class Module1
{
	public delegate void EventToComHandler(string callback, object[] args);
	public static event EventToComHandler EventToCom;

	static void Raise(string callback, params object[] args)
	{
		EventToComHandler handler = EventToCom;
		if (handler != null) handler(callback, args);
	}

	public static void CallbackOnNotifyReadedFromWrapperToCom(int id, string Message) { Raise("CallbackOnNotifyReadedFromWrapperToCom", id, Message); }
	public static void CallbackOnReceiveReadFinishedFromWrapperToCom(int totalReadedCount) { Raise("CallbackOnReceiveReadFinishedFromWrapperToCom", totalReadedCount); }
	public static void CallbackOnNotifySearchedFromWrapperToCom(int id, string Message) { Raise("CallbackOnNotifySearchedFromWrapperToCom", id, Message); }
	public static void CallbackOnReceiveSearchFinishedFromWrapperToCom(int totalReadedCount) { Raise("CallbackOnReceiveSearchFinishedFromWrapperToCom", totalReadedCount); }
}
