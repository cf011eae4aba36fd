/*
 * Declares a phone window holding an ICtiClient, with two add-on options and shutdown.
 */
using System.Windows.Forms;

namespace CtiClientCommon
{
	public interface IPhoneForm
	{
	    void SetAddOns( bool opt16, bool dss60 );

		ICtiClient Client
		{
			get;
			set;
		}
		
		void Shutdown();
	}
}
