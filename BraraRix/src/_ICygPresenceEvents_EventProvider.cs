/*
 * Routes four events from a COM object to .NET handlers through the connection-point protocol. The
 * constructor only keeps the object as an IConnectionPointContainer; the first handler added
 * triggers Init, which fetches the connection point and creates the sink list. Each add advises a
 * new sink helper that carries one delegate and its cookie. Each remove finds the first matching
 * sink and unadvises it; when none remain, it releases the connection point. Dispose runs the
 * non-public Finalize method through reflection and then suppresses finalization.
 */
using Microsoft.Win32;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System;

namespace BraraRix
{
		internal sealed partial class _ICygPresenceEvents_EventProvider : _ICygPresenceEvents_Event, IDisposable
		{
				/// <summary>
				/// Kept for the life of the provider, so the connection point can be found again
				/// after the last handler is removed.
				/// </summary>
				private IConnectionPointContainer m_ConnectionPointContainer;
				/// <summary>
				/// Holds one sink helper per added handler across all four events; it exists only
				/// while the connection point does.
				/// </summary>
				private System.Collections.ArrayList m_aEventSinkHelpers;
				/// <summary>
				/// Shared by all four events; null between a final remove and the next add.
				/// </summary>
				private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
				/// <summary>
				/// Called only from add accessors while m_ConnectionPoint is null; asks the
				/// container for the connection point of the source interface whose ID is the GUID
				/// below.
				/// </summary>
				private void Init()
				{
						IConnectionPoint TConnectionPoint = null;
						Guid g = new Guid("c6647b86-dc76-4ba3-b499-bfb40e3c93b9");
						m_ConnectionPointContainer.FindConnectionPoint(ref g, out TConnectionPoint);
						m_ConnectionPoint = TConnectionPoint;
						m_aEventSinkHelpers = new ArrayList();
				}
				public event _ICygPresenceEvents_OnPresenceInformationEventEventHandler OnPresenceInformationEvent
				{
				add
				{
						// Locking the instance keeps a concurrent remove from releasing the
						// connection point while this add advises on it.
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								_ICygPresenceEvents_SinkHelper TCallback = new _ICygPresenceEvents_SinkHelper();
								int cookie;
								// Advise comes before the sink is stored: if it throws, the list
								// is left unchanged.
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								TCallback.m_OnPresenceInformationEventDelegate = value;
								m_aEventSinkHelpers.Add(TCallback);
						}
				}

				remove
				{
						lock (this)
						{
								if (null != m_aEventSinkHelpers)
								{
										// Size taken before any removal; both the loop bound and
										// the last-sink test use this value.
										int count = m_aEventSinkHelpers.Count;
										int index = 0;
										if (0 < count)
										{
												do
												{
														_ICygPresenceEvents_SinkHelper TCallback = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[index];
														// A sink matches only through this event's delegate
														// field, so a handler added to two events is removed
														// from this one alone.
														if (
														(TCallback.m_OnPresenceInformationEventDelegate != null) &&
														TCallback.m_OnPresenceInformationEventDelegate.Equals(value)
														)
														{
																m_aEventSinkHelpers.RemoveAt(index);
																m_ConnectionPoint.Unadvise(TCallback.m_dwCookie);
																// Example: handlers on two different events give a
																// count of 2; removing one leaves the other advised
																// and the connection point kept. Removing the second
																// then sees a count of 1 and releases the point.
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
				public event _ICygPresenceEvents_OnSubstatusInformationEventEventHandler OnSubstatusInformationEvent
				{
				add
				{
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								_ICygPresenceEvents_SinkHelper TCallback = new _ICygPresenceEvents_SinkHelper();
								int cookie;
								// Each add calls Advise once, so the source object holds one
								// advised sink per registered handler.
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								TCallback.m_OnSubstatusInformationEventDelegate = value;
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
														_ICygPresenceEvents_SinkHelper TCallback = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[index];
														if (
														(TCallback.m_OnSubstatusInformationEventDelegate != null) &&
														TCallback.m_OnSubstatusInformationEventDelegate.Equals(value)
														)
														{
																m_aEventSinkHelpers.RemoveAt(index);
																// The cookie recorded at add time identifies this
																// sink to the source.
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
				public event _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler OnPresenceUpDateResponceEvent
				{
				add
				{
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								_ICygPresenceEvents_SinkHelper TCallback = new _ICygPresenceEvents_SinkHelper();
								int cookie;
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								TCallback.m_OnPresenceUpDateResponceEventDelegate = value;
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
														_ICygPresenceEvents_SinkHelper TCallback = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[index];
														if (
														(TCallback.m_OnPresenceUpDateResponceEventDelegate != null) &&
														TCallback.m_OnPresenceUpDateResponceEventDelegate.Equals(value)
														)
														{
																m_aEventSinkHelpers.RemoveAt(index);
																m_ConnectionPoint.Unadvise(TCallback.m_dwCookie);
																if (1 >= count)
																{
																		// Release follows Unadvise, so the last sink is
																		// disconnected before the connection point is let
																		// go.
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
				public event _ICygPresenceEvents_OnPresenceResponceEventEventHandler OnPresenceResponceEvent
				{
				add
				{
						lock (this)
						{
								if (null == m_ConnectionPoint)
								{
										Init();
								}
								_ICygPresenceEvents_SinkHelper TCallback = new _ICygPresenceEvents_SinkHelper();
								int cookie;
								m_ConnectionPoint.Advise(TCallback, out cookie);
								TCallback.m_dwCookie = cookie;
								TCallback.m_OnPresenceResponceEventDelegate = value;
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
														_ICygPresenceEvents_SinkHelper TCallback = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[index];
														if (
														(TCallback.m_OnPresenceResponceEventDelegate != null) &&
														TCallback.m_OnPresenceResponceEventDelegate.Equals(value)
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
				public _ICygPresenceEvents_EventProvider(Object TheObject)
				{
						// A failed cast throws here; nothing else is queried until an event
						// handler is added.
						m_ConnectionPointContainer = (IConnectionPointContainer)TheObject;
				}
				public void Dispose()
				{
						// Reflection reaches the non-public Finalize method; SuppressFinalize
						// afterwards keeps the collector from calling it a second time.
						GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
						GC.SuppressFinalize(this);
				}
		}
}
