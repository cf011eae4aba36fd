/*
 * Holds a COM object's connection-point container, looks up the connection point for one fixed
 * event interface ID, and keeps a list of sink helpers alongside it.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace BraraRix;

internal sealed partial class _ICygCmnEvents_EventProvider : _ICygCmnEvents_Event, IDisposable
{
	private IConnectionPointContainer m_ConnectionPointContainer;

	private ArrayList m_aEventSinkHelpers;

	private IConnectionPoint m_ConnectionPoint;

	private void Init()
	{
		IConnectionPoint ppCP = null;
		Guid riid = new Guid(new byte[16]
		{
			18, 235, 102, 38, 6, 101, 19, 66, 178, 23,
			26, 132, 215, 167, 227, 254
		});
		// FindConnectionPoint fills ppCP; until Init runs, both the connection point and the
		// helper list stay null.
		m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
		m_ConnectionPoint = ppCP;
		m_aEventSinkHelpers = new ArrayList();
	}

	public _ICygCmnEvents_EventProvider(object RCWObj)
	{
		m_ConnectionPointContainer = (IConnectionPointContainer)RCWObj;
	}

	public void Dispose()
	{
		// Runs Finalize through reflection, then suppresses the finalizer so it does not run a
		// second time.
		GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
		GC.SuppressFinalize(this);
	}
}
