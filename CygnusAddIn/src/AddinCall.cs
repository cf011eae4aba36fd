/*
 * Groups calls into table entries that carry contact details, and keeps those entries in a list.
 * CallTableEntry holds CallDescriptor objects matched by their Handle. addCall and replaceCall
 * overwrite a call with the same handle or append a new one, and removeCall returns how many calls
 * are left. ToString joins the calls' text and brackets each leg when the first call is a
 * conference or child call. replaceCall also clears the displayed and lookup-done flags when an
 * inbound caller ID arrives. CallEntryList wraps a synchronized ArrayList of entries and
 * range-checks its indexer and removals.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using ElriNia;

namespace CygnusAddIn
{

    /// <summary>
    /// Because of this attribute, the runtime serializer requires every field type,
    /// CallDescriptorList included, to be serializable.
    /// </summary>
    [Serializable]
    internal class CallTableEntry 
    {
        /// <summary>
        /// The calls in order. Index 0 is what FirstCall returns, and it alone decides whether
        /// ToString treats the entry as a conference.
        /// </summary>
        internal CallDescriptorList calls;
        /// <summary>
        /// replaceCall clears this when an inbound call brings a caller ID. It is set again only if
        /// that ID matches the previous one.
        /// </summary>
        internal bool m_entryDisplayed;
        internal string m_contactNumber = string.Empty;			// Number we will search on
        internal string m_contactName = string.Empty;			// Name associated with contact
        internal string m_note = string.Empty;
        internal bool m_isCall;
        /// <summary>
        /// May stay null. DisplayName turns null into an empty string.
        /// </summary>
        internal string display;
        /// <summary>
        /// replaceCall resets this to false whenever an inbound caller ID arrives for an entry that
        /// was displayed, even if the ID is unchanged.
        /// </summary>
        internal bool m_lookupDone;

        /// <summary>
        /// Goes through addCall, so passing a null call leaves the entry with an empty list and
        /// CallCount 0.
        /// </summary>
        internal CallTableEntry(CallDescriptor call)
        {
            m_entryDisplayed = false;
            m_isCall = true;
            calls = new CallDescriptorList();
            addCall(call);
        }
      
        /// <summary>
        /// Returns null when the list is null or empty, never throws.
        /// </summary>
        public virtual CallDescriptor FirstCall
        {
            get
            {
                CallDescriptor call = null;
                if (calls != null && calls.Count > 0)
                {
                    call = calls[0];
                }
                return call;
            }
        }

        public virtual int CallCount
        {
            get
            {
                int count = 0;
                if (calls != null)
                {
                    count = calls.Count;
                }
                return count;
            }
        }

        public virtual bool entryDisplayed
        {
            get
            {
                return m_entryDisplayed;
            }
            set
            {
                m_entryDisplayed = value;
            }
        }

        public virtual bool IsCall
        {
            get
            {
                return m_isCall;
            }

        }

        public virtual string DisplayName
        {
            get
            {
                if (display != null) return display;
                return "";
            }
            set
            {
                display = value;
            }
        }

        public virtual string ContactNumber
        {
            get { return m_contactNumber; }
            set { m_contactNumber = value; }
        }

        public virtual string ContactName
        {
            get { return m_contactName; }
            set { m_contactName = value; }
        }

        public virtual bool LookupComplete
        {
            get
            {
                return m_lookupDone;
            }
            set
            {
                m_lookupDone = value;
            }
        } 

        // Append call
        public virtual void addCall(CallDescriptor call)
        {
            // A null call is ignored. A call whose handle is already listed overwrites the old one
            // in place and keeps its position, so this path never adds duplicates.
            if (calls != null && call != null)
            {
                int idx = calls.IndexOf(call.Handle);
                if (idx < 0)
                {
                    calls.Add(call);
                }
                else
                {
                    calls[idx] = call;
                }
            }
        }

        // Remove call
        public virtual int removeCall(CallDescriptor call)
        {
            int cnt=0;
            if (calls != null)
            {
                // If no call has this handle, only a console line is written. The count returned
                // is read after any removal; for example, removing one of two calls returns 1.
                int idx=calls.IndexOf(call.Handle);
                if (idx >= 0)
                {
                    calls.RemoveAt(idx);
                }
                else
                {
                    System.Console.WriteLine("Cannot find call to remove");
                }
                cnt = calls.Count; // Don't cache this, 'cuz it could change
            }
            return cnt;
        }

        // Replace call
        public virtual void replaceCall(CallDescriptor call)
        {
            // Matches by comparing Handle with ==, unlike addCall and removeCall, which ask
            // calls.IndexOf.
            int idx = 0;
            bool found = false;
            for (idx = 0; idx < calls.Count; ++idx)
            {
                if (calls[idx].Handle == call.Handle)
                {
                    // Only inbound calls get caller-ID handling; any other call simply replaces
                    // the stored one.
                    if(call.Inbound)
                    {
                        CallDescriptor oldCall = calls[idx];
                        // If the new caller ID is non-empty and the entry was shown, both flags
                        // are cleared. displayed is restored when the old ID equals the new one,
                        // compared case-insensitively, so "ABC" then "abc" keeps it displayed but
                        // still needs a lookup.
                        if (call.CallerID != null && call.CallerID.Length > 0)
                        {
                            if(entryDisplayed)
                            {
                                entryDisplayed=false;
                                m_lookupDone=false;

                                if(oldCall.CallerID != null && oldCall.CallerID.Length > 0 &&
                                   string.Compare(call.CallerID, oldCall.CallerID, true) == 0)
                                {
                                    entryDisplayed=true;
                                }
                            }
                        }
                        else
                        {
                            // If the new caller ID is empty, the stored one is written onto the
                            // incoming descriptor object itself, so a later update without an ID
                            // keeps the known number.
                            if (oldCall.CallerID != null && oldCall.CallerID.Length > 0)
                            {
                                call.CallerID = oldCall.CallerID;
                            }
                        }
                    }
                    calls[idx] = call;
                    found = true;
                    break;
                }
            }
            // No call with this handle was found, so the call is appended as addCall would do.
            if (!found)
            {
                calls.Add(call);
            }
        }

        // Get specific call
        public virtual CallDescriptor getCallAt(int idx)
        {
            CallDescriptor call=null;
            // Returns null when idx is past the end.
            if (calls != null && idx < calls.Count)
            {
                call = calls[idx];
            }
            return call;
        }

        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            // Sets how many calls the output loop prints. It stays 1, so only the first call is
            // printed, unless a conference is detected.
            int last = 1;

            bool conference = false;

            if (m_isCall)
            {
                CallDescriptor call = FirstCall;
                if (CallCount > 1)
                {
                    // Since last is 1 here, only index 0 is examined; when it is a conference or
                    // child call, last becomes CallCount and the loop ends.
                    for (int i = 0; i < last; ++i)
                    {
                        call = getCallAt(i);

                        if (call.IsConferenceCall || call.IsChildCall)
                        {
                            conference = true;
                            last = CallCount;

                            break;
                        }
                    }
                }

                // Conference parents are skipped and each other leg is bracketed. For example, a
                // parent plus two children gives "[child1][child2]", while a lone conference call
                // gives an empty string.
                for (int i = 0; i < last; ++i)
                {
                    call = getCallAt(i);

                    if (call != null && !call.IsConferenceCall)
                    {
                        string tmp = call.ToString();

                        if (conference)
                        {
                            output.Append('[');
                        }
                        output.Append(tmp);
                        if (conference)
                        {
                            output.Append(']');
                        }
                    }
                }
            }
            
            // Empty when m_isCall is false or nothing was printable.
            return output.ToString();
        }
    }

    /////////////////////////////////////////
    // Class to manage CallTableEntries
    // 
    // Basically a structure/list wrapper
    // so that it can be enumerated.
    /////////////////////////////////////////
    [Serializable]
    internal class CallEntryList : System.Collections.ICollection
    {
        protected System.Collections.ArrayList m_list;
        internal CallEntryList() 
        {
            // Each single ArrayList call is locked by the synchronized wrapper. Enumerating
            // through GetEnumerator is not covered by that lock.
            m_list = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
        }

        // Property to get and set the list contents
        public System.Collections.ArrayList List
        {
            get { return m_list; }
            // Replaces the backing list as given, and the synchronized wrapper made in the
            // constructor is no longer used.
            set { m_list = value; }
        }


        #region public methods

        ///////////////////////////////////////////////////////
        // Clears the contents of the collection
        ///////////////////////////////////////////////////////
        public void Clear()
        {
            m_list.Clear();
        }


        ///////////////////////////////////////////////////////
        // Appends an entry to the collection
        ///////////////////////////////////////////////////////
        public void Add(CallTableEntry entry)
        {
            m_list.Add(entry);
        }


        ///////////////////////////////////////////////////////
        // Removes an entry from the collection at the given
        // index.
        ///////////////////////////////////////////////////////
        public void Remove(int index)
        {
            // Check to see if the user tried 
            // to remove an entry but the 
            // supplied index was out of range
            if (index >= Count || index < 0)
            {
                // The index check throws IndexOutOfRangeException itself, instead of the
                // ArgumentOutOfRangeException that ArrayList would throw.
                throw (new IndexOutOfRangeException("The supplied index is out of range"));
            }
            else
            {
                m_list.RemoveAt(index);
            }
        }

        /// <summary>
        /// Same check and removal as Remove(int).
        /// </summary>
        public void RemoveAt(int index)
        {
            // Check to see if the user tried 
            // to remove an entry but the 
            // supplied index was out of range
            if (index >= Count || index < 0)
            {
                throw (new IndexOutOfRangeException("The supplied index is out of range"));
            }
            else
            {
                m_list.RemoveAt(index);
            }
        }

        ///////////////////////////////////////////////////////
        // Removes the given entry from the collection.
        ///////////////////////////////////////////////////////
        public void Remove(CallTableEntry entry)
        {
            try 
            {				
                // ArrayList.Remove does nothing when the entry is absent, and the empty catch
                // swallows anything else, so this method never throws. Entries match by reference,
                // since CallTableEntry does not override Equals.
                m_list.Remove(entry);
            }
            catch { }
        }
        

        ///////////////////////////////////////////////////////
        // Returns the entry in the colleciton at the given
        // index
        ///////////////////////////////////////////////////////
        public CallTableEntry this[int index]
        {
            get 
            {	
                // Check to see if the user tried 
                // to access an entry but the 
                // supplied index was out of range
                if (index >= Count || index < 0)
                {
                    throw (new IndexOutOfRangeException("The supplied index is out of range"));
                }
                else
                {
                    // The cast assumes only CallTableEntry objects were stored. The List setter or
                    // ArrayList access could put other types in.
                    return (CallTableEntry)m_list[index]; 
                }
            }
            set
            {
                // Check to see if the user tried 
                // to access an entry but the 
                // supplied index was out of range
                if (index >= Count || index < 0)
                {
                    throw (new IndexOutOfRangeException("The supplied index is out of range"));
                }
                else
                {
                    m_list[index] = value; 
                }
            }
        }


        ///////////////////////////////////////////////////////
        // Inserts an entry at the given index in the collection
        // index
        ///////////////////////////////////////////////////////
        public void Insert(int index, CallTableEntry entry)
        {
            // No range check of its own. An index of Count appends, and an index outside 0..Count
            // gets ArrayList's ArgumentOutOfRangeException.
            m_list.Insert(index, entry);
        }

        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        // Index of the item in the array
        public int IndexOf(CallTableEntry entry)
        {
            // Returns -1 when the entry is absent. Matching is by reference.
            return m_list.IndexOf(entry);
        }


        #endregion public methods


        #region public properties


        ///////////////////////////////////////////////////////
        // Returns the number of entries in the collection.
        ///////////////////////////////////////////////////////
        public int Count
        {
            get {return m_list.Count;}
        }

        ///////////////////////////////////////////////////////
        // Returns the object ( in this case the collection itself ),
        // that maintains a thread safe lock on the colleciton
        ///////////////////////////////////////////////////////
        public Object SyncRoot
        {
            // Locking on this object does not take the lock the synchronized inner list uses for
            // each call.
            get {return this;}
        }


        ///////////////////////////////////////////////////////
        // Returns a boolean value indicating whether the 
        // calling object to the collection is working in 
        // a multi or single threaded enviroment.
        ///////////////////////////////////////////////////////
        public bool IsSynchronized
        {
            get {return false;}
        }

        #endregion public properties

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Hands out the inner list's enumerator, which throws InvalidOperationException if the
            // list changes during enumeration.
            return m_list.GetEnumerator();
        }
    }	
}
