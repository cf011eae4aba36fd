using System.Collections.Generic;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>A transfer (ID and the other side's user ID) and the dialog shown for it (Tag).</summary>
	public class FTTransactionRecord
	{
		public long TransID;
		public string UserID;
		public object Tag;
	}

	/// <summary>The control's open transfers, one record per transfer ID and user.</summary>
	public class FTTransactionTable : System.IDisposable
	{
		private readonly List<FTTransactionRecord> records = new List<FTTransactionRecord>();

		/// <summary>Adds a record; null when one for the same transfer and user exists.</summary>
		public FTTransactionRecord Add( long transID, string userID )
		{
			lock( records ){
				if( Find( transID, userID ) != null ){
					return null;
				}
				FTTransactionRecord record = new FTTransactionRecord();
				record.TransID = transID;
				record.UserID = userID;
				records.Add( record );
				return record;
			}
		}

		public FTTransactionRecord GetRecord( long transID, string userID )
		{
			lock( records ){
				return Find( transID, userID );
			}
		}

		public bool Remove( long transID, string userID )
		{
			lock( records ){
				FTTransactionRecord record = Find( transID, userID );
				return record != null && records.Remove( record );
			}
		}

		public bool Remove( FTTransactionRecord record )
		{
			lock( records ){
				return records.Remove( record );
			}
		}

		public FTTransactionRecord[] GetRecordList()
		{
			lock( records ){
				return records.ToArray();
			}
		}

		public void Clear()
		{
			lock( records ){
				records.Clear();
			}
		}

		public void Dispose()
		{
			Clear();
		}

		private FTTransactionRecord Find( long transID, string userID )
		{
			foreach( FTTransactionRecord record in records ){
				if( record.TransID == transID && record.UserID == userID ){
					return record;
				}
			}
			return null;
		}
	}
}
