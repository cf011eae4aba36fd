/*
 * Event sink for _ICygCmnEvents that holds only a public m_dwCookie value, set to zero on
 * creation.
 */
using System.Runtime.InteropServices;

namespace BraraRix;

[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _ICygCmnEvents_SinkHelper : _ICygCmnEvents
{
	public int m_dwCookie;

	internal _ICygCmnEvents_SinkHelper()
	{
		m_dwCookie = 0;
	}
}
