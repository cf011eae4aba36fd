/*
 * Keeps the remoting leases of registered MarshalByRefObject instances alive by acting as their
 * sponsor. Register and Unregister attach or detach this sponsor and track each lease in a list
 * guarded by lock(this). UnregisterAll, called from OnExit or the finalizer, detaches every lease
 * still tracked.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Collections.Generic;

namespace ElriNia
{
	public class SponsorshipManager : MarshalByRefObject , ISponsor
	{
		private List<ILease> m_LeaseList;

		public SponsorshipManager()
		{
			m_LeaseList = new List<ILease>();
		}

		~SponsorshipManager()
		{
			UnregisterAll();
		}

		public void OnExit(object sender, EventArgs e)
		{
			UnregisterAll();
		}

		#region ISponsor Members

		TimeSpan ISponsor.Renewal(ILease lease)
		{
			// Each renewal request extends the lease by its own initial lease time, so a
			// registered object stays alive until it is unregistered.
			return lease.InitialLeaseTime;
		}

		#endregion

		public void Register(MarshalByRefObject obj)
		{
			ILease lease = (ILease) RemotingServices.GetLifetimeService(obj);
			lease.Register(this);

			lock(this)
			{
				m_LeaseList.Add(lease);
			}
		}

		public void Unregister(MarshalByRefObject obj)
		{
			ILease lease = (ILease) RemotingServices.GetLifetimeService(obj);
			lease.Unregister(this);
			lock(this)
			{
				m_LeaseList.Remove(lease);
			}
		}

		public void UnregisterAll()
		{
			ILease lease;

			lock(this)
			{
				while( m_LeaseList.Count > 0 )
				{
					// Taking leases from the end means each RemoveAt drops the last element
					// without shifting the rest.
					lease = m_LeaseList[m_LeaseList.Count - 1];
					lease.Unregister(this);
					m_LeaseList.RemoveAt(m_LeaseList.Count - 1);
				}
			}
		}
	}
}
