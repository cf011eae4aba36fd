// Stand-in for the NDde library (Windows Dynamic Data Exchange), with the members that 054's
// TimeMatters connector calls. DDE is a Windows message protocol and no DDE server (here: the
// Time Matters program) exists on this machine, so it is plain: a conversation can't be opened,
// and Connect and Execute throw DdeException as NDde does when no server answers.
using System;

namespace NDde
{
	public class DdeException : Exception
	{
		public DdeException(string message) : base(message) { }
	}
}

namespace NDde.Client
{
	public class DdeAdviseEventArgs : EventArgs
	{
		public string Item { get; private set; }
		public string Text { get; private set; }
		public DdeAdviseEventArgs(string item, string text) { Item = item; Text = text; }
	}

	public class DdeDisconnectedEventArgs : EventArgs
	{
		public bool IsServerInitiated { get; private set; }
		public bool IsDisposed { get; private set; }
		public DdeDisconnectedEventArgs(bool serverInitiated, bool disposed) { IsServerInitiated = serverInitiated; IsDisposed = disposed; }
	}

	public class DdeClient : IDisposable
	{
		public DdeClient(string service, string topic)
		{
			Service = service;
			Topic = topic;
		}

		public string Service { get; private set; }
		public string Topic { get; private set; }
		public bool IsConnected { get; private set; }

		public event EventHandler<DdeAdviseEventArgs> Advise;
		public event EventHandler<DdeDisconnectedEventArgs> Disconnected;

		public void Connect()
		{
			throw new NDde.DdeException("The client failed to connect: no DDE server answers for service \"" + Service + "\" topic \"" + Topic + "\".");
		}

		public void Disconnect()
		{
			if (!IsConnected)
				throw new NDde.DdeException("The client is not connected.");
			IsConnected = false;
			if (Disconnected != null)
				Disconnected(this, new DdeDisconnectedEventArgs(false, false));
		}

		public void Execute(string command, int timeout)
		{
			if (!IsConnected)
				throw new NDde.DdeException("The client is not connected.");
		}

		public void Dispose()
		{
			IsConnected = false;
		}
	}
}
