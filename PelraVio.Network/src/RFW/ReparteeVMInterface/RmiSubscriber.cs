/*
 * An RmiGroupMember built from an RmiEntityInfo that adds no state or behaviour of its own. Its
 * constructor only passes the entity info to the base class and writes debug traces.
 */
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;
#pragma warning disable 1591

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	public class RmiSubscriber : RmiGroupMember
	{
    	internal RmiSubscriber(RmiEntityInfo entityInfo)
			: base(entityInfo)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		#region Private Variables
		private static Logger _log = LogManager.GetCurrentClassLogger();
		#endregion
	}
}
