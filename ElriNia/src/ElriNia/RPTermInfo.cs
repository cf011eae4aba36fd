/*
 * Serializable records of a terminal's addresses and signal ports and of a calling party's
 * identity, each with a ToString that prints every field.
 */
using System;

namespace ElriNia
{
	[Serializable]
	public class TerminalInfo
	{
		public string Extension = string.Empty;
		public string Nickname = string.Empty;
		public TerminalType TerminalKind;
		public string IPAddress = string.Empty;
		public int SignalPort = 0;
		public string MyIPAddress = string.Empty;
		public int MySignalPort = 0;

		public override string ToString()
		{
			// Fields start as string.Empty and 0 instead of null, so unset values print as blanks
			// and 0.
			return string.Format( "Extension: {0} Nickname: {1} TerminalKind: {2} IP: {3} Signal: {4} MyIP: {5} MySignal {6}", Extension, Nickname, TerminalKind, IPAddress, SignalPort, MyIPAddress, MySignalPort );
		}
	}


	[Serializable]
	public class CallingPartyInfo
	{
		public string Extension = string.Empty;
		public string Nickname = string.Empty;
		public TerminalType TerminalKind;
		public string Name = string.Empty;
		public string JapanSyllabary = string.Empty;

		public override string ToString()
		{
			return string.Format( "Extension: {0} Nickname: {1} TerminalKind: {2} Name: {3} Japan: {4}", Extension, Nickname, TerminalKind, Name, JapanSyllabary );
		}
	}
}
