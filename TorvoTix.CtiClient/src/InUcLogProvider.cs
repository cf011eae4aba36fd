/*
 * Presents the handler's inUC call history as an ElriNia call log. load clears a single cached
 * CallLog, refills it from GetCallHistory and returns it, and Reload goes through load. The
 * remaining members leave the log untouched and return fixed values.
 */
using System;
using System.Collections.Generic;
using ElriNia;
using TorvoTix.UdpEvent;
using LorveTroLibrary.Common;

namespace TorvoTix.CtiClient {
    internal class InUcLogProvider : ElriNia.LogProvider {

        private InUcHandler m_handler;
        /// <summary>
        /// Created on the first load and reused afterwards, so every load returns the same CallLog
        /// instance with rebuilt entries.
        /// </summary>
        private ElriNia.CallLog m_log;

        internal InUcLogProvider( InUcHandler handler ) {
            m_handler = handler;
        }

        public int BulkInsert( CallLog log, List<ElriNia.LogEntry> entries ) {
            return 0;
        }

        public bool CreateDB( string path ) {
            return true;
        }

        public CallLog newCallLog( string moniker ) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The url argument is not read. Clearing first keeps repeated loads from piling up
        /// duplicate entries.
        /// </summary>
        public CallLog load( string url ) {
            if(m_log == null) {
                m_log = new CallLog( this, "inUC" );
            }
            m_log.LogEntries.Clear();
            CallHistory history = m_handler.GetCallHistory();
            if(history.InboundCalls != null) {
                LogEntry entry;
                foreach(HistoryInfo call in history.InboundCalls) {
                    // Calls with a null or empty number are skipped rather than logged as blank
                    // entries.
                    if ( !string.IsNullOrEmpty( call.PhoneNumber ) ) {
                        entry = new LogEntry();
                        entry.Date = call.CallTime;
                        entry.Outbound = false;
                        entry.Number = m_handler.GetDisplayableNumber( call.PhoneNumber );
                        // Duration marks answering, not length: it stays 0 and becomes 1 when
                        // AnswerIncomingFlag is positive, e.g. a flag of 2 gives 1.
                        entry.Duration = 0;
                        if ( call.AnswerIncomingFlag > 0 ) {
                            entry.Duration = 1;
                        }
                        m_log.LogEntries.Add( entry );
                    }
                }
            }
            if(history.OutboundCalls != null) {
                LogEntry entry;
                foreach ( OutGoingCallHistoryInfo call in history.OutboundCalls ) {
                    // Outbound entries set only direction and number.
                    if ( !string.IsNullOrEmpty( call.PhoneNumber ) ) {
                        entry = new LogEntry();
                        entry.Outbound = true;
                        entry.Number = m_handler.GetDisplayableNumber( call.PhoneNumber );
                        m_log.LogEntries.Add( entry );
                    }
                }
            }
            return m_log;
        }

        public void save( CallLog log, string url ) {
            
        }

        public bool addEntry( CallLog log, LogEntry entry ) {
            return false;
        }

        public bool removeEntry( CallLog log, LogEntry entry ) {
            return false;
        }

        public bool updateEntry( CallLog log, LogEntry entry ) {
            return false;
        }

        /// <summary>
        /// Returns true whether or not any entries were loaded.
        /// </summary>
        public bool Reload( string url ) {
            load( url );
            return true;
        }
    }
}
