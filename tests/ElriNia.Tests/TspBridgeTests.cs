/*
 * FakeDevice is a RealProxy whose transparent proxy is handed to TspStub as the device. It records
 * each method call as text, answers ProcessTspCommand, and keeps the event handlers the stub
 * subscribes so a test can raise them. TspBridgeTests start a stub on a free port pair and send it
 * STX/ETX-framed text over UDP or TCP. They then read the UDP status frames back and wait for the
 * expected call to appear in the record.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// A phone device as the CTI server hands it to the client: it records the calls made on it,
	/// answers the TSP commands with request ids and raises its TSP events on demand.
	/// </summary>
	class FakeDevice : RealProxy
	{
		/// <summary>
		/// Written from the stub's threads and read by the tests, so both sides lock the list.
		/// </summary>
		public readonly List<string> Calls = new List<string>();
		/// <summary>
		/// Subscribed handlers, keyed by event name without the add_ prefix.
		/// </summary>
		public readonly Dictionary<string, Delegate> Events = new Dictionary<string, Delegate>();
		/// <summary>
		/// Set after each recorded call so WaitForCall can stop waiting early.
		/// </summary>
		public readonly AutoResetEvent Called = new AutoResetEvent(false);

		public FakeDevice() : base(typeof(SelteLioDevice)) { }

		public SelteLioDevice Device { get { return (SelteLioDevice)GetTransparentProxy(); } }

		public override IMessage Invoke(IMessage msg)
		{
			var call = (IMethodCallMessage)msg;
			object ret = null;
			string name = call.MethodName;
			// A subscription combines the new handler with any earlier one under the same name, so
			// raising Events["X"] calls all of them.
			if (name.StartsWith("add_"))
				Events[name.Substring(4)] = Delegate.Combine(Events.ContainsKey(name.Substring(4)) ? Events[name.Substring(4)] : null, (Delegate)call.Args[0]);
			else if (name == "get_FeatureMask")
				ret = TelephonyFeatures.Dial | TelephonyFeatures.Drop;
			else if (!name.StartsWith("get_") && !name.StartsWith("remove_"))
			{
				// Getters other than FeatureMask, and unsubscriptions, return null and are not
				// recorded. ProcessTspCommand returns -3 for Drop and 42 otherwise; these show up
				// as ERROR=-3 and ID=42 in the TCP replies.
				if (name == "ProcessTspCommand")
					ret = (TspCommands)call.Args[0] == TspCommands.Drop ? -3 : 42;
				// Arguments are joined with commas, so a dial with "2125551234" is recorded as
				// "dial(2125551234)".
				lock (Calls) Calls.Add(name + "(" + string.Join(",", call.Args) + ")");
				Called.Set();
			}
			return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
		}
	}

	/// <summary>
	/// The local TSP bridge: UDP DIAL/DROP/PING with status frames, and TSP commands over TCP.
	/// </summary>
	public class TspBridgeTests : IDisposable
	{
		const byte STX = 1, ETX = 2;
		readonly FakeDevice fake = new FakeDevice();
		readonly UdpClient status;
		readonly TspStub stub;

		public TspBridgeTests()
		{
			// The stub listens on a port and sends its status to the port above it.
			for (int attempt = 0; ; attempt++)
			{
				// The receiver takes a free port P, and the stub is asked for P - 1, such as 50001
				// and 50000. If Start fails, that pair is dropped and a new one tried, giving up
				// after 22 attempts.
				var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
				int port = ((IPEndPoint)receiver.Client.LocalEndPoint).Port - 1;
				var candidate = new TspStub(fake.Device, port);
				if (candidate.Start())
				{
					status = receiver;
					stub = candidate;
					break;
				}
				receiver.Close();
				if (attempt > 20) throw new InvalidOperationException("no free port pair");
			}
			// A status that never comes fails the test with a socket timeout after 5 seconds
			// instead of hanging.
			status.Client.ReceiveTimeout = 5000;
		}

		public void Dispose()
		{
			stub.Stop();
			status.Close();
		}

		/// <summary>
		/// Wraps ASCII text in one STX and one ETX byte, so "PING" becomes 1, P, I, N, G, 2.
		/// </summary>
		static byte[] Frame(string text)
		{
			var b = new List<byte> { STX };
			b.AddRange(Encoding.ASCII.GetBytes(text));
			b.Add(ETX);
			return b.ToArray();
		}

		void SendUdp(string text)
		{
			using (var u = new UdpClient())
			{
				byte[] f = Frame(text);
				u.Send(f, f.Length, new IPEndPoint(IPAddress.Loopback, stub.LocalPort));
			}
		}

		string ReceiveStatus()
		{
			var from = new IPEndPoint(IPAddress.Any, 0);
			// Each status is one datagram; the framing bytes are checked and stripped.
			byte[] b = status.Receive(ref from);
			Assert.Equal(STX, b[0]);
			Assert.Equal(ETX, b[b.Length - 1]);
			return Encoding.ASCII.GetString(b, 1, b.Length - 2);
		}

		void WaitForCall(string expected)
		{
			// Polls up to 50 times, waking early when Called is set. The set may happen before the
			// wait, so the list is checked first each time. The final Assert.Contains reports the
			// whole list on failure.
			for (int i = 0; i < 50; i++)
			{
				lock (fake.Calls) if (fake.Calls.Contains(expected)) return;
				fake.Called.WaitOne(100);
			}
			Assert.Contains(expected, fake.Calls);
		}

		[Fact]
		public void DialAndDropOverUdpAndStatusIsReported()
		{
			SendUdp("PING");
			// A fresh stub answers PING with IDLE.
			Assert.Equal("IDLE", ReceiveStatus());

			SendUdp("DIAL 2125551234");
			WaitForCall("dial(2125551234)");
			SendUdp("PING");
			Assert.Equal("DT", ReceiveStatus());   // just dialed, no call reported yet

			SendUdp("DROP");
			WaitForCall("drop()");
		}

		[Fact]
		public void UdpListeningGoesOnAfterADialWithoutNumberOrAnEmptyDatagram()
		{
			// A DIAL without a number and an empty datagram must not stop the listener; the dial
			// that follows still reaches the device.
			SendUdp("DIAL");
			using (var u = new UdpClient())
				u.Send(new byte[0], 0, new IPEndPoint(IPAddress.Loopback, stub.LocalPort));
			SendUdp("DIAL 2125551234");
			WaitForCall("dial(2125551234)");
		}

		[Fact]
		public void TspCommandsOverTcpAreAnsweredAndCallStatesSent()
		{
			using (var tcp = new TcpClient())
			{
				tcp.Connect(IPAddress.Loopback, stub.LocalPort);
				var s = tcp.GetStream();
				s.ReadTimeout = 5000;
				// Collects bytes up to ETX and skips STX, so one call reads exactly one reply
				// frame.
				Func<string> read = () =>
				{
					var text = new StringBuilder();
					int b;
					while ((b = s.ReadByte()) != ETX)
						if (b != STX) text.Append((char)b);
					return text.ToString();
				};
				byte[] f = Frame("[Dial]\r\nNumber=+1 (212) 555-1234\r\nCall=7");
				s.Write(f, 0, f.Length);
				// The ACK carries the 42 the device returned. The number reaches the device as
				// digits only, so "+1 (212) 555-1234" becomes "12125551234".
				Assert.Equal("[ACK]\r\nERROR=0\r\nID=42\r\n", read());
				WaitForCall("ProcessTspCommand(Dial,7,12125551234)");

				f = Frame("[Drop]\r\nCall=7");
				s.Write(f, 0, f.Length);
				// The device's -3 for Drop comes back as a NACK with that error and ID 0.
				Assert.Equal("[NACK]\r\nERROR=-3\r\nID=0\r\n", read());

				// Raising the handler the stub subscribed to OnTspCallState makes it send a
				// CallState frame over the same connection.
				var call = new CallDescriptor { Handle = 7, CalledID = "2125551234", State = CallStates.Connected };
				((CallStateEvent)fake.Events["OnTspCallState"])(call);
				Assert.StartsWith("[CallState]\r\n", read());
			}
		}
	}
}
