/*
 * Holds a fixed list of 20 fax IDs, each serialized at width 6, after the fax type-info header.
 * Objects are built blank, from a caller's list, or from a stream. Bytes always writes a count of
 * 20 followed by all 20 slots, empty strings included, and InitializePrivateData reads that same
 * layout back, blanking slots at or past the count it reads.
 */
using System;
using System.Collections.Generic;
using NLog;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface.RMI {
	public class Faxes : FaxObjectBase {
		private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Always 20 slots; unused ones hold empty strings.
		/// </summary>
		private string[] _faxIDs = new string[20];

		/// <summary>
		/// Chains to the blank constructor, so the header is built and every slot is empty before
		/// the list is copied in.
		/// </summary>
		internal Faxes(List<string> faxIDs, RmiSession session, RpcHelper rpcHelper)
			: this(session, rpcHelper) {
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : Faxes.Faxes");
			}

			if (faxIDs == null) {
				throw new ArgumentNullException();
			}

			if (faxIDs.Count > 20) {
				throw new VmException("Cannot have more than " + 20 + " fax IDs in a single ID list");
			}

			int i = 0;
			foreach (string faxID in faxIDs) {
				// Null entries are skipped and later IDs move up; for example the list "A", null,
				// "B" fills slots 0 and 1 and leaves 2 to 19 empty.
				if (faxID != null) {
					if (faxID.Length >= 6) {
						throw new VmException("Fax IDs must be less than " + 6 + " characters in length");
					}

					_faxIDs[i] = faxID;
					++i;
				}
			}

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : Faxes.Faxes");
			}
		}

		internal Faxes(RpcBytestream faxesStream, RmiSession session, RpcHelper rpcHelper)
			: base(faxesStream, session, rpcHelper) {
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : Faxes.Faxes");
			}

			// Parse the data from the stream.
			InitializePrivateData(faxesStream);

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : Faxes.Faxes");
			}
		}

		internal Faxes(RmiSession session, RpcHelper rpcHelper)
			: base(session, rpcHelper) {
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : Faxes.Faxes");
			}

			// Initialize the ID list to empty strings.
			for (int i = 0; i < _faxIDs.Length; i++) {
				_faxIDs[i] = String.Empty;
			}

			// Initialize the type information, once the IDs that its size serializes are set.
			InitTypeInfo();

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : Faxes.Faxes");
			}
		}

		protected override void Free(bool disposedByUser) {
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : Faxes.Free");
			}

			_faxIDs = null;
			base.Free(disposedByUser);

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : Faxes.Free");
			}
		}

		/// <summary>
		/// Base first, because the type-info header precedes the ID data in the stream.
		/// </summary>
		protected override void InitializeFromStream(RpcBytestream faxesStream) {
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : Faxes.InitializeFromStream");
			}

			// Parse and save the base data from the stream.
			base.InitializeFromStream(faxesStream);

			// Parse the data from the stream.
			InitializePrivateData(faxesStream);

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : Faxes.InitializeFromStream");
			}
		}

		/// <summary>
		/// Initializes the fax type info.
		/// </summary>
		private void InitTypeInfo() {
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : Faxes.InitTypeInfo");
			}

			// SizeInBytes serialises the object, which needs type info, so the header is set up
			// first and then given the size.
			InitTypeInfo(2110226458u, 1u, 0u);
			InitTypeInfo(2110226458u, 1u, SizeInBytes);

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : Faxes.InitTypeInfo");
			}
		}


		protected void InitializePrivateData(RpcBytestream faxesStream) {
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : Faxes.InitializePrivateData");
			}

			if (faxesStream == null) {
				throw new ArgumentNullException();
			}

			short retFaxIDCount;
			faxesStream.Read(out retFaxIDCount);

			if (retFaxIDCount > _faxIDs.Length) {
				throw new VmException("Cannot have more than " + 20 + " fax IDs in a stream");
			}

			// All 20 slots are read whatever the count, so the stream must always carry 20
			// entries.
			for (int i = 0; i < _faxIDs.Length; i++) {
				faxesStream.Read(out _faxIDs[i], 6, true);
			}

			// For example a count of 3 keeps slots 0 to 2 and sets slots 3 to 19 to empty.
			for (; retFaxIDCount < _faxIDs.Length; retFaxIDCount++) {
				_faxIDs[retFaxIDCount] = String.Empty;
			}

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : Faxes.InitializePrivateData");
			}
		}

		public override byte[] Bytes {
			get {
				RpcBytestream stream = new RpcBytestream(base.Bytes);

				// The array length, not the number of non-empty IDs.
				short count = (short)_faxIDs.Length;
				stream.Write(count);

				foreach (string faxID in _faxIDs) {
					stream.Write(faxID, 6, true);
				}

				return stream.Bytes;
			}
		}

		/// <summary>
		/// Measured by serializing the header and all 20 slots.
		/// </summary>
		internal uint SizeInBytes {
			get {
				return (uint)(this.Bytes.Length);
			}
		}
	}
}
