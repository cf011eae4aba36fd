/*
 * Keeps remoting objects alive by sponsoring their leases. Register adds this sponsor to an
 * object's lease and remembers that lease. Each renewal request is answered with that lease's own
 * initial lease time. Unregister, UnregisterAll, OnExit and the finalizer withdraw sponsorship,
 * and the manager locks itself to guard the lease list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;

namespace ElriNia
{
	#region public class: SponsorshipManager

	public class SponsorshipManager : MarshalByRefObject, ISponsor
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

		public void OnExit( object sender, EventArgs e)
		{
			UnregisterAll();
		}

		#region interface ISponsor

		TimeSpan ISponsor.Renewal(ILease lease)
		{
			return lease.InitialLeaseTime;
		}

		#endregion

		public void Register( MarshalByRefObject obj )
		{
			ILease lease = (ILease)System.Runtime.Remoting.RemotingServices.GetLifetimeService( obj );
			lease.Register( this ) ;
			lock( this )
			{	
				m_LeaseList.Add( lease );
			}
		}

		public void Unregister( MarshalByRefObject obj )
		{
			ILease lease = (ILease)System.Runtime.Remoting.RemotingServices.GetLifetimeService( obj );
			lease.Unregister( this ) ;
			lock( this )
			{	
				m_LeaseList.Remove( lease );
			}
		}

		public void UnregisterAll()
		{
			lock( this )
			{
				while( m_LeaseList.Count > 0 )
				{
					// Takes leases from the end, so each RemoveAt shifts no other elements.
					ILease lease = m_LeaseList[ m_LeaseList.Count - 1 ];
					lease.Unregister( this );
					m_LeaseList.RemoveAt( m_LeaseList.Count - 1 );
				}
			}
		}
	}

	#endregion

}
