/*
 * Wraps an EntityInfo record for an RMI object bound to a session, either given ready-made or read
 * from an RPC byte stream. CreateEntityArgsStream builds call arguments by writing the entity's
 * bytes after the session arguments. ID and Bytes both read through the held entity. Free disposes
 * the entity only on user disposal, then clears it and calls the base Free.
 */
using System;

using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI {
	///<summary>An abstract base class for entity objects.</summary>
	public abstract class EntityObjectBase : SessionObjectBase, IStreamable {
        private static Logger _log = LogManager.GetCurrentClassLogger();

		private EntityInfo _entityInfo;

		/// <summary>
		/// The base constructor has already run with the session and helper before a null
		/// entityInfo throws ArgumentNullException.
		/// </summary>
		internal EntityObjectBase(EntityInfo entityInfo, RmiSession session, RPC.RpcHelper rpcHelper) : base(session, rpcHelper) {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : EntityObjectBase.EntityObjectBase");
            }
            
            if (entityInfo == null) {
				throw new ArgumentNullException();
			}

			_entityInfo = entityInfo;

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : EntityObjectBase.EntityObjectBase");
            }
		}

		internal EntityObjectBase(RPC.RpcBytestream entityStream, RmiSession session, RPC.RpcHelper rpcHelper) : base(session, rpcHelper) {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : EntityObjectBase.EntityObjectBase");
            }

			if (entityStream == null) {
				throw new ArgumentNullException();
			}
            
			// EntityInfo reads the entity from the stream, using the same session and helper this
			// object keeps.
			_entityInfo = new EntityInfo(entityStream, session, rpcHelper);

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : EntityObjectBase.EntityObjectBase");
            }
		}

		protected override void Free(bool disposedByUser) {
            // The field is cleared even when the entity is not disposed, so Entity returns null
            // after Free.
            if (disposedByUser && (_entityInfo != null)) {
				_entityInfo.Dispose();
            }

			_entityInfo = null;

			base.Free(disposedByUser);
		}

		protected RPC.RpcBytestream CreateEntityArgsStream() {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : EntityObjectBase.CreateEntityArgsStream");
            }


			// The session arguments come first and the entity bytes follow.
			RPC.RpcBytestream stream = CreateSessionArgsStream();
			stream.Write(_entityInfo.Bytes);

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : EntityObjectBase.CreateEntityArgsStream");
            }

			return stream;
		}

		#region Properties

		protected EntityInfo Entity {
			get {return _entityInfo;}
		}

		public ObjectID ID {
			get {return Entity.ID;}
		}

		#endregion

        #region IStreamable Members

        public virtual byte[] Bytes {
            get {
                return _entityInfo.Bytes;
            }
        }

        #endregion
    }
}
