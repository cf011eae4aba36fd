/*
 * Bridges four events of a COM object to .NET handlers through the COM connection-point protocol.
 * The first handler added to any event runs Init, which finds one connection point through the
 * object's IConnectionPointContainer, and that connection point is shared by all four events. Each
 * added handler gets its own sink helper, which is advised on that point, and its cookie is kept
 * so the matching remove can unadvise it. Every add and remove locks the instance. When the last
 * sink goes, the connection point is released and both fields are reset, so a later add starts
 * again from Init.
 */
using Microsoft.Win32;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System;

namespace BraraRix
{
		internal sealed partial class _ICygLicenseEvents_EventProvider : _ICygLicenseEvents_Event, IDisposable
		{
				/// <summary>
				/// Set once by the constructor; Init queries it whenever the connection point has
				/// to be acquired again.
				/// </summary>
				private IConnectionPointContainer m_ConnectionPointContainer;
				/// <summary>
				/// Sink helpers currently advised for all four events, in add order; null before
				/// the first add and again after the last remove.
				/// </summary>
				private System.Collections.ArrayList m_aEventSinkHelpers;
				private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
				/// <summary>
				/// Looks up the connection point for the source interface whose ID is the GUID
				/// below, then starts an empty sink list. If the lookup throws, neither field is
				/// assigned, so the next add tries again.
				/// </summary>
				private void Init()
				{
						IConnectionPoint TConnectionPoint = null;
						Guid g = new Guid("b65e1adf-2694-40de-830c-1e2ebacd9839");
						m_ConnectionPointContainer.FindConnectionPoint(ref g, out TConnectionPoint);
						m_ConnectionPoint = TConnectionPoint;
						m_aEventSinkHelpers = new ArrayList();
				}
				public event _ICygLicenseEvents_OnLicenseInfoEventEventHandler OnLicenseInfoEvent
				{
				add
				{
						// One lock guards the shared list and connection point, so adds and
						// removes on different events also run one at a time.
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								// A new sink is made for each handler: adding the same delegate
								// twice advises twice and yields two cookies, and each one is
								// undone by a separate remove.
								_ICygLicenseEvents_SinkHelper TCallback = new _ICygLicenseEvents_SinkHelper();
								int cookie;
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								// Only this event's delegate field is set; the sink's other
								// delegate fields stay null.
								TCallback.m_OnLicenseInfoEventDelegate = value;
								m_aEventSinkHelpers.Add(TCallback);
						}
				}

				remove
				{
						lock (this)
						{
								// A null list means nothing is advised, so a remove before any
								// add, or after the last remove, does nothing.
								if (null != m_aEventSinkHelpers)
								{
										int count = m_aEventSinkHelpers.Count;
										int index = 0;
										if (0 < count)
										{
												do
												{
														_ICygLicenseEvents_SinkHelper TCallback = (_ICygLicenseEvents_SinkHelper)m_aEventSinkHelpers[index];
														// Sinks added for other events have a null field
														// here and are skipped. Only the first sink whose
														// delegate equals value is removed; if none matches,
														// the loop ends with no change.
														if (
														(TCallback.m_OnLicenseInfoEventDelegate != null) &&
														TCallback.m_OnLicenseInfoEventDelegate.Equals(value)
														)
														{
																m_aEventSinkHelpers.RemoveAt(index);
																m_ConnectionPoint.Unadvise(TCallback.m_dwCookie);
																// count was read before RemoveAt, so 1 means the
																// list is now empty. Example: with one handler,
																// count is 1 and the connection point is released;
																// with three, count is 3 and two sinks stay advised.
																if (1 >= count)
																{
																		System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
																		m_ConnectionPoint = null;
																		// Nulling both fields makes the next add call Init
																		// again instead of reusing a released object.
																		m_aEventSinkHelpers = null;
																}
																break;
														}
														++index;
												}
												while (index < count);
										}
								}
						}
				}
				}
				public event _ICygLicenseEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent
				{
				add
				{
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								_ICygLicenseEvents_SinkHelper TCallback = new _ICygLicenseEvents_SinkHelper();
								int cookie;
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								TCallback.m_OnLicenseActivateEventDelegate = value;
								m_aEventSinkHelpers.Add(TCallback);
						}
				}

				remove
				{
						lock (this)
						{
								if (null != m_aEventSinkHelpers)
								{
										int count = m_aEventSinkHelpers.Count;
										int index = 0;
										if (0 < count)
										{
												do
												{
														_ICygLicenseEvents_SinkHelper TCallback = (_ICygLicenseEvents_SinkHelper)m_aEventSinkHelpers[index];
														if (
														(TCallback.m_OnLicenseActivateEventDelegate != null) &&
														TCallback.m_OnLicenseActivateEventDelegate.Equals(value)
														)
														{
																m_aEventSinkHelpers.RemoveAt(index);
																m_ConnectionPoint.Unadvise(TCallback.m_dwCookie);
																// Releasing here affects all four events, since they
																// share this one connection point.
																if (1 >= count)
																{
																		System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
																		m_ConnectionPoint = null;
																		m_aEventSinkHelpers = null;
																}
																break;
														}
														++index;
												}
												while (index < count);
										}
								}
						}
				}
				}
				public event _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent
				{
				add
				{
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								_ICygLicenseEvents_SinkHelper TCallback = new _ICygLicenseEvents_SinkHelper();
								int cookie;
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								TCallback.m_OnLicenseDeActivateEventDelegate = value;
								m_aEventSinkHelpers.Add(TCallback);
						}
				}

				remove
				{
						lock (this)
						{
								if (null != m_aEventSinkHelpers)
								{
										int count = m_aEventSinkHelpers.Count;
										int index = 0;
										if (0 < count)
										{
												do
												{
														_ICygLicenseEvents_SinkHelper TCallback = (_ICygLicenseEvents_SinkHelper)m_aEventSinkHelpers[index];
														if (
														(TCallback.m_OnLicenseDeActivateEventDelegate != null) &&
														TCallback.m_OnLicenseDeActivateEventDelegate.Equals(value)
														)
														{
																m_aEventSinkHelpers.RemoveAt(index);
																m_ConnectionPoint.Unadvise(TCallback.m_dwCookie);
																if (1 >= count)
																{
																		System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
																		m_ConnectionPoint = null;
																		m_aEventSinkHelpers = null;
																}
																break;
														}
														++index;
												}
												while (index < count);
										}
								}
						}
				}
				}
				public event _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler OnLicenseForcedDeActivateEvent
				{
				add
				{
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								_ICygLicenseEvents_SinkHelper TCallback = new _ICygLicenseEvents_SinkHelper();
								int cookie;
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								TCallback.m_OnLicenseForcedDeActivateEventDelegate = value;
								m_aEventSinkHelpers.Add(TCallback);
						}
				}

				remove
				{
						lock (this)
						{
								if (null != m_aEventSinkHelpers)
								{
										int count = m_aEventSinkHelpers.Count;
										int index = 0;
										if (0 < count)
										{
												do
												{
														_ICygLicenseEvents_SinkHelper TCallback = (_ICygLicenseEvents_SinkHelper)m_aEventSinkHelpers[index];
														if (
														(TCallback.m_OnLicenseForcedDeActivateEventDelegate != null) &&
														TCallback.m_OnLicenseForcedDeActivateEventDelegate.Equals(value)
														)
														{
																m_aEventSinkHelpers.RemoveAt(index);
																m_ConnectionPoint.Unadvise(TCallback.m_dwCookie);
																if (1 >= count)
																{
																		System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
																		m_ConnectionPoint = null;
																		m_aEventSinkHelpers = null;
																}
																break;
														}
														++index;
												}
												while (index < count);
										}
								}
						}
				}
				}
				public _ICygLicenseEvents_EventProvider(Object TheObject)
				{
						// Only stores the object. The cast queries the interface, so an object
						// without IConnectionPointContainer fails here, and no connection point is
						// looked up until the first add.
						m_ConnectionPointContainer = (IConnectionPointContainer)TheObject;
				}
				public void Dispose()
				{
						// Calls the non-public instance Finalize method, found by reflection on
						// this type, then suppresses finalization so the collector does not run it
						// again.
						GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
						GC.SuppressFinalize(this);
				}
		}
}
