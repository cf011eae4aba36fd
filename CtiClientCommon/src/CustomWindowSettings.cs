/*
 * Keeps the user's custom function keys and the names of the groups they are shown in, plus
 * paging, origin and current-group state for that window. All functions sit in one ArrayList; each
 * item carries its own Group number, and GetFunctions filters it per group while keeping list
 * order. The add, insert, remove and update methods take a lock on the list's SyncRoot before
 * changing it. The constructor leaves both lists null, so Reset, the property setters or
 * deserialization must supply them before any function method is used. Every method catches its
 * own exceptions and writes them to the console instead of throwing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml.Serialization;

using CtiClientCommon;
using Constants;

namespace CtiClientCommon
{
	[Serializable]
	public class CustomWindowSettings
	{
		/// <summary>
		/// Both lists hold untyped objects: _functions holds CustomFunction items and _GroupNames
		/// holds strings.
		/// </summary>
		private ArrayList 
			_functions,
			_GroupNames;
		private bool
			_paged;
		private Point
			_origin;
		private int
			_currentGroup;

		public CustomWindowSettings()
		{
			_paged = true;
			_origin = new Point(0, 0);
			_currentGroup = 1;
		}

		/// <summary>
		/// The XmlArrayItem type tells XmlSerializer what element type to read back into the
		/// untyped ArrayList; IsNullable lets null entries round-trip.
		/// </summary>
		[XmlArrayItem(Type=typeof(CustomFunction), IsNullable=true), XmlArray]
		public System.Collections.ArrayList Functions
		{
			get { return _functions; }
			set { _functions = value; }
		}

		[XmlArray, XmlArrayItem(Type=typeof(String), IsNullable=true)]
		public ArrayList GroupNames
		{
			get { return _GroupNames; }
			set { _GroupNames = value; }
		}

		public bool Paged
		{
			get { return _paged; }
			set { _paged = value; }
		}

		public Point Origin
		{
			get { return _origin; }
			set { _origin = value; }
		}

		public int CurrentGroup
		{
			get { return _currentGroup; }
			set { _currentGroup = value; }
		}

		/// <summary>
		/// An item that Contains already finds in the list is skipped, so calling this twice with
		/// the same function adds it once.
		/// </summary>
		public void AddFunction(CustomFunction f)
		{
            try
            {
                lock (_functions.SyncRoot)
                {
                    if (!_functions.Contains(f))
                    {
                        _functions.Add(f);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.AddFunction: " + e.Message);
            }
		}

        /// <summary>
        /// Counts by building the filtered list through GetFunctions. That method catches its own
        /// errors, so a failure gives the count of what it collected, or 0.
        /// </summary>
        public int GetFunctionCount(int group)
        {
            int int_return = 0;

            try
            {
                ArrayList functions = GetFunctions(group);
                int_return = functions.Count;
            }
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.GetFunctionCount: " + e.Message);
            }

            return int_return;
        }

		/// <summary>
		/// Returns a new list, so changes the caller makes to it leave _functions untouched. It
		/// reads _functions without taking the SyncRoot lock. If the loop fails, it returns
		/// whatever was collected up to that point.
		/// </summary>
		public ArrayList GetFunctions(int group)
		{
			ArrayList ret = new ArrayList();

			try
			{
			    foreach (CustomFunction c in _functions)
				{
					if (c.Group == group)
					{
						ret.Add(c);
					}
				}
			}
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.GetFunctions: " + e.Message);
            }

			return ret;
		}

		/// <summary>
		/// Index counts positions within f's group, not within the whole list. Index 0 puts f at
		/// the very front of the list whatever its group. Any other index puts f right after the
		/// index-th member of its group. Example: list [A(g1), B(g2), C(g1)], insert f(g1) at 2: A
		/// is member 1 and C is member 2, so f goes after C at position 3.
		/// </summary>
		public void InsertFunction(int index, CustomFunction f)
		{
            try
            {
                lock (_functions.SyncRoot)
                {
                    if (!_functions.Contains(f))
                    {
                        if (index == 0)
                        {
                            _functions.Insert(0, f);
                        }
                        else
                        {
                            bool b = false;
                            int fIndex = 1;

                            foreach (CustomFunction cf in _functions)
                            {
                                if (cf.Group == f.Group)
                                {
                                    if (fIndex == index)
                                    {
                                        // The list is changed inside the foreach, which is only
                                        // allowed because the break follows at once; going on to
                                        // the next item would throw.
                                        _functions.Insert(_functions.IndexOf(cf) + 1, f);

                                        b = true;
                                        break;
                                    }

                                    fIndex++;
                                }
                            }

                            //can't find place?
                            if (!b)
                            {
                                // When the group has fewer members than index, for example an
                                // index of 5 with two members, f is appended at the end of the
                                // list.
                                _functions.Add(f);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.InsertFunction: " + e.Message);
            }
		}

		public void RemoveFunction(CustomFunction f)
		{
            try
            {
                lock (_functions.SyncRoot)
                {
                    _functions.Remove(f);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.RemoveFunction: " + e.Message);
            }
		}

        /// <summary>
        /// Matches are gathered into a separate list first because removing items from an ArrayList
        /// while a foreach is walking it throws. Every function with the given ContactID is
        /// removed, not just the first.
        /// </summary>
        public void RemoveFunction(string ID)
        {
            ArrayList removers = null;

            try
            {
                lock (_functions.SyncRoot)
                {
                    removers = new ArrayList();

                    if (_functions.Count > 0)
                    {
                        foreach (CustomFunction f in _functions)
                        {
                            if (f.ContactID == ID)
                            {
                                removers.Add(f);
                            }
                        }

                        if (removers.Count > 0)
                        {
                            foreach (CustomFunction f in removers)
                            {
                                _functions.Remove(f);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.RemoveFunction: " + e.Message);
            }
        }

		/// <summary>
		/// Replaces both lists with new ones and writes four group names, numbered 1 to 4, from the
		/// CUSTOM_GROUP_NAME_DEFAULT resource format. Paging ends up off here, while the
		/// constructor turns it on.
		/// </summary>
		public void Reset()
		{
            try
            {
			    _functions = new ArrayList();
			    _GroupNames = new ArrayList();
			    _paged = false;
    			
			    for (int i = 1; i < 5; i++)
			    {
				    _GroupNames.Add(string.Format(Strings.GetString("CUSTOM_GROUP_NAME_DEFAULT"), i.ToString())); 
			    }
			    _origin = new Point(0, 0);
			    _currentGroup = 1;
            }
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.Reset: " + e.Message);
            }
		}

        /// <summary>
        /// Refreshes the key label of every function tied to the contact, not just the first one.
        /// It returns true if any matched. The label is the number, a space, and then the first
        /// name, the last name or the full name, depending on the sort mode. Trim removes the extra
        /// space when a part is empty; for example, an empty number and the last name Smith give
        /// "Smith".
        /// </summary>
        public bool UpdateFunction(TorvoTix.Directory.ContactItem item, BlfSortModes sort)
        {
            bool b_return = false;

            try
            {
                lock (_functions.SyncRoot)
                {
                    if (_functions.Count > 0)
                    {
                        foreach (CustomFunction f in _functions)
                        {
                            if (f.ContactID == item.UniqueID)
                            {
                                string keytext = string.Empty;

                                switch (sort)
                                {
                                    case BlfSortModes.FirstName:
                                        {
                                            keytext = item.Number + " " + item.Name.First;
                                            f.KeyText = keytext.Trim();
                                            break;
                                        }

                                    case BlfSortModes.LastName:
                                        {
                                            keytext = item.Number + " " + item.Name.Last;
                                            f.KeyText = keytext.Trim();
                                            break;
                                        }

                                    default:
                                        {
                                            keytext = item.Number + " " + item.Name.ToString();
                                            f.KeyText = keytext.Trim();
                                            break;
                                        }

                                }

                                b_return = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CustomWindowSettings.UpdateFunction: " + e.Message);
            }

            return b_return;
        }

	}
}
