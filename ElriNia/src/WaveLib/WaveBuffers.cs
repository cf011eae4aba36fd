using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace WaveLib
{
	/// <summary>
	/// A pinned data buffer with its header in native memory, prepared on one wave device. The
	/// header's dwUser holds an id that GetBuffer maps back to the buffer in the driver's callback.
	/// Buffers are linked into a ring through NextBuffer by their owner.
	/// </summary>
	public abstract class WaveBuffer : IDisposable
	{
		private static Dictionary<IntPtr, WaveBuffer> s_Buffers = new Dictionary<IntPtr, WaveBuffer>( );
		private static int s_NextId;

		protected IntPtr m_Device;
		protected IntPtr m_HeaderPtr;
		private WaveNative.WaveHdr m_Header;
		private byte [] m_Data;
		private GCHandle m_DataHandle;
		private IntPtr m_Id;
		/// <summary>
		/// Set while the buffer is free; reset while the device holds it.
		/// </summary>
		private ManualResetEvent m_Done = new ManualResetEvent( true );

		protected static readonly int HeaderSize = Marshal.SizeOf( typeof( WaveNative.WaveHdr ) );

		protected WaveBuffer( IntPtr device, int size )
		{
			m_Device = device;
			m_Data = new byte[ size ];
			m_DataHandle = GCHandle.Alloc( m_Data, GCHandleType.Pinned );

			lock( s_Buffers )
			{
				m_Id = new IntPtr( ++s_NextId );
				s_Buffers[ m_Id ] = this;
			}

			m_Header = new WaveNative.WaveHdr( );
			m_Header.lpData = m_DataHandle.AddrOfPinnedObject( );
			m_Header.dwBufferLength = size;
			m_Header.dwUser = m_Id;
			m_HeaderPtr = Marshal.AllocHGlobal( HeaderSize );
			Marshal.StructureToPtr( m_Header, m_HeaderPtr, false );
			try
			{
				WaveOutHelper.Try( Prepare( ) );
			}
			catch
			{
				Dispose( );
				throw;
			}
		}

		~WaveBuffer( )
		{
			Dispose( );
		}

		protected abstract int Prepare( );
		protected abstract int Unprepare( );

		protected static WaveBuffer Find( IntPtr id )
		{
			lock( s_Buffers )
			{
				WaveBuffer buffer;
				return s_Buffers.TryGetValue( id, out buffer ) ? buffer : null;
			}
		}

		/// <summary>
		/// The managed header. dwBufferLength set here is handed to the device by the next queue.
		/// </summary>
		public WaveNative.WaveHdr Header
		{
			get { return m_Header; }
		}

		public byte [] DataBuffer
		{
			get { return m_Data; }
		}

		public IntPtr Data
		{
			get { return m_Header.lpData; }
		}

		public int Size
		{
			get { return m_Data.Length; }
		}

		public int BytesRecorded
		{
			get { return Marshal.ReadInt32( m_HeaderPtr, ( int )Marshal.OffsetOf( typeof( WaveNative.WaveHdr ), "dwBytesRecorded" ) ); }
		}

		/// <summary>
		/// Hands the buffer to the device with the header's current length.
		/// </summary>
		protected void Queue( Func<int> submit )
		{
			Marshal.WriteInt32( m_HeaderPtr, ( int )Marshal.OffsetOf( typeof( WaveNative.WaveHdr ), "dwBufferLength" ), m_Header.dwBufferLength );
			m_Done.Reset( );
			int err = submit( );
			if( err != WaveNative.MMSYSERR_NOERROR )
			{
				m_Done.Set( );
				WaveOutHelper.Try( err );
			}
		}

		/// <summary>
		/// Called from the driver's callback when the device returns the buffer.
		/// </summary>
		public void OnCompleted( )
		{
			m_Done.Set( );
		}

		/// <summary>
		/// Blocks until the device has returned the buffer; returns at once for a free buffer.
		/// </summary>
		public bool WaitFor( )
		{
			return m_Done.WaitOne( );
		}

		public void Dispose( )
		{
			if( m_HeaderPtr != IntPtr.Zero )
			{
				Unprepare( );
				Marshal.FreeHGlobal( m_HeaderPtr );
				m_HeaderPtr = IntPtr.Zero;
			}
			if( m_DataHandle.IsAllocated )
			{
				m_DataHandle.Free( );
			}
			lock( s_Buffers )
			{
				s_Buffers.Remove( m_Id );
			}
			GC.SuppressFinalize( this );
		}
	}

	/// <summary>
	/// A playback buffer of a waveOut device.
	/// </summary>
	public class WaveOutBuffer : WaveBuffer
	{
		public WaveOutBuffer( IntPtr waveOut, int size ) : base( waveOut, size )
		{
		}

		public WaveOutBuffer NextBuffer;

		public static WaveOutBuffer GetBuffer( IntPtr id )
		{
			return Find( id ) as WaveOutBuffer;
		}

		protected override int Prepare( )
		{
			return WaveNative.waveOutPrepareHeader( m_Device, m_HeaderPtr, HeaderSize );
		}

		protected override int Unprepare( )
		{
			return WaveNative.waveOutUnprepareHeader( m_Device, m_HeaderPtr, HeaderSize );
		}

		/// <summary>
		/// Queues the buffer for playback.
		/// </summary>
		public void Play( )
		{
			Queue( ( ) => WaveNative.waveOutWrite( m_Device, m_HeaderPtr, HeaderSize ) );
		}
	}

	/// <summary>
	/// A recording buffer of a waveIn device.
	/// </summary>
	public class WaveInBuffer : WaveBuffer
	{
		public WaveInBuffer( IntPtr waveIn, int size ) : base( waveIn, size )
		{
		}

		public WaveInBuffer NextBuffer;

		public static WaveInBuffer GetBuffer( IntPtr id )
		{
			return Find( id ) as WaveInBuffer;
		}

		protected override int Prepare( )
		{
			return WaveNative.waveInPrepareHeader( m_Device, m_HeaderPtr, HeaderSize );
		}

		protected override int Unprepare( )
		{
			return WaveNative.waveInUnprepareHeader( m_Device, m_HeaderPtr, HeaderSize );
		}

		/// <summary>
		/// Queues the buffer to be filled by the device.
		/// </summary>
		public void Record( )
		{
			Queue( ( ) => WaveNative.waveInAddBuffer( m_Device, m_HeaderPtr, HeaderSize ) );
		}
	}
}
