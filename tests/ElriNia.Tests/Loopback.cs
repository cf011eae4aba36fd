using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

// The parts share process-wide state (remoting channel, registry keys, 051 LogUtil's first start),
// as one program does: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ElriNia.Tests
{
	/// <summary>
	/// One remoting TCP channel on 127.0.0.1 for the tests of the process, as the programs register
	/// theirs at start.
	/// </summary>
	static class Loopback
	{
		static TcpChannel channel;

		public static int Port
		{
			get
			{
				lock (typeof(Loopback))
				{
					if (channel == null)
					{
						var props = new Hashtable { { "port", 0 }, { "bindTo", "127.0.0.1" }, { "name", "tests" } };
						channel = new TcpChannel(props, new BinaryClientFormatterSinkProvider(),
							new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full });
						ChannelServices.RegisterChannel(channel, false);
					}
					string url = channel.GetUrlsForUri("x")[0];
					return int.Parse(url.Substring(url.LastIndexOf(':') + 1).Split('/')[0]);
				}
			}
		}
	}
}
