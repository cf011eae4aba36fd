/*
 * Supplies the RFW service's greeting collection, whose item type and factory method both yield
 * RfwUserGreeting, so items the base collection builds are of that subclass.
 */
using System;
namespace PelraVio.ViewCall.RFW.RFWService.BusinessObjects
{
	using System;

	[Serializable]
	public class RfwUserGreetingCollection : PelraVio.ViewCall.BusinessLayer.Objects.UserGreetingCollection
	{
		internal RfwUserGreetingCollection()
		{
			this.ItemType = typeof(RfwUserGreeting);
		}

		public override PelraVio.ViewCall.BusinessLayer.Objects.UserGreeting CreateBusinessObject()
		{
			return new RfwUserGreeting();
		}
	}

	[Serializable]
	public class RfwUserGreeting : PelraVio.ViewCall.BusinessLayer.Objects.UserGreeting
	{
		internal RfwUserGreeting() : base()
		{
		}
	}
}
