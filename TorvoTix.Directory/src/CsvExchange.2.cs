/*
 * Converts between ContactList objects and delimited text, using a caller-supplied CsvColumns map
 * that assigns each position in a row to a contact field. ImportFile reads physical lines and
 * splits each with GetTokens, joining continuation lines when a quoted value spans a newline, and
 * fills one ContactItem per record. ExportFile writes a quoted header row from HeaderNames, then
 * one fully quoted row per contact. Phone columns carry several numbers joined by '|', typed
 * through ContactDirectoryImpl.DefaultAlternateTypes by their offset from HomePhone. The separator
 * is fixed per instance, while the header tables and column orders are static and shared.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Reads and writes contact lists as delimited text files.
	/// </summary>
	public class CsvExchange
	{
		/// <summary>
		/// ExportFile indexes HeaderNames by the integer value of a CsvColumns member, so slot 0 is
		/// a placeholder and the remaining 26 keys have to follow the enum's numbering.
		/// </summary>
		internal static string[] Headers=
		{
			"", // a place holder
			"First_Name",	"Last_Name",	"Primary_Number",	"E_Mail",	"Company_Name",	"Title",	"Street_Address",
			"City",	"State_Province",	"Postal_Code",	"Country",	"Notes",	"Home_Phone",	"Business_Phone",
			"Mobile_Phone",	"Cellular_Phone",	"Fax",	"Data",	"Car_Phone",	"Lab",	"Conf_Room_Phone",	"Pager",	"Home_Office",
			"Remote_Office",	"Branch_Office",	"Temporary_Phone"
		};

		/// <summary>
		/// Holds the same 27 slots in JapanOrder sequence instead of enum order; GetHeaderNames
		/// sizes its result from Headers, so both tables must keep the same length.
		/// </summary>
		internal static string[] HeadersJP=
		{
			"", // a place holder
			"Last_Name", "First_Name", "Primary_Number", "E_Mail", "Company_Name", "Title", "Postal_Code", "State_Province", 
			"City", "Street_Address", "Country", "Notes", "Home_Phone", "Business_Phone", "Mobile_Phone",	"Cellular_Phone",
			"Fax",	"Data",	"Car_Phone",	"Lab",	"Conf_Room_Phone",	"Pager",	"Home_Office", "Remote_Office", "Branch_Office",
			"Temporary_Phone"
		};
		
		/// <summary>
		/// Column order used when isJapan is true; it matches HeadersJP after its placeholder, with
		/// family name first and postal code, state and city ahead of the street address.
		/// </summary>
		public static CsvColumns[] JapanOrder = { CsvColumns.LastName, CsvColumns.FirstName, CsvColumns.PrimaryNumber, CsvColumns.EMail, 
													  CsvColumns.CompanyName, CsvColumns.Title, CsvColumns.PostalCode, CsvColumns.State, 
													  CsvColumns.City, CsvColumns.Address, CsvColumns.Country,
													  CsvColumns.Notes, CsvColumns.HomePhone, CsvColumns.BusinessPhone, CsvColumns.MobilePhone, 
													  CsvColumns.CellularPhone, CsvColumns.FaxPhone, CsvColumns.DataPhone, CsvColumns.CarPhone,	
													  CsvColumns.LabPhone,	CsvColumns.ConferencePhone,	CsvColumns.PagerPhone,	CsvColumns.HomeOfficePhone,	
													  CsvColumns.RemoteOfficePhone,	CsvColumns.BranchOfficePhone,	CsvColumns.TemporaryPhone };

		public CsvExchange() {}
			
		/// <summary>
		/// Field initializers run before this body, so useSemi false still yields ','; both parsing
		/// and export on this instance use the chosen separator.
		/// </summary>
		public CsvExchange( bool useSemi )
		{
			if( useSemi ) m_separator = ';';
			else m_separator = ',';
		}
			
		internal char m_separator = ',';

		/// <summary>
		/// Single-slot cache for GetHeaderNames, holding the localized names for whichever flag was
		/// requested last.
		/// </summary>
		internal static string[] sHeaderNames = null;
		internal static bool sHeaderNamesJapan = false;
		public static string[] GetHeaderNames(bool isJapan)
		{
			// Rebuilt on first use and whenever the flag differs from the cached one, so
			// alternating true and false rebuilds every time; all callers share the returned
			// array.
			if( sHeaderNames == null || sHeaderNamesJapan != isJapan )
			{
				string[] names = new string[Headers.Length];
				names[0] = string.Empty;
				for( int i=1; i<names.Length; i++ )
				{
					if( isJapan )
						names[i] = Constants.Strings.GetString(HeadersJP[i]);
					else
						names[i] = Constants.Strings.GetString(Headers[i]);
				}
				sHeaderNames = names;
				sHeaderNamesJapan = isJapan;
			}
			return sHeaderNames;
		}


		internal static string[] sNeutralHeaders = null;
		/// <summary>
		/// Localized header names in enum order, built once and independent of the Japan flag;
		/// ExportFile takes its header text from here whatever order colMap has.
		/// </summary>
		public static string[] HeaderNames
		{
			get
			{
				if( sNeutralHeaders == null )
				{
					string[] names = new string[Headers.Length];
					names[0] = string.Empty;
					for( int i=1; i<names.Length; i++ )
					{
						names[i] = Constants.Strings.GetString(Headers[i]);
					}
					sNeutralHeaders = names;
				}
				return sNeutralHeaders;
			}
		}

		/// <summary>
		/// Default order, matching the Headers sequence after its placeholder.
		/// </summary>
		public static CsvColumns[] ColumnOrder = {	CsvColumns.FirstName, CsvColumns.LastName, CsvColumns.PrimaryNumber, CsvColumns.EMail, 
														CsvColumns.CompanyName, CsvColumns.Title, CsvColumns.Address, CsvColumns.City, CsvColumns.State,
														CsvColumns.PostalCode, CsvColumns.Country, 
														CsvColumns.Notes, CsvColumns.HomePhone, CsvColumns.BusinessPhone, CsvColumns.MobilePhone, 
														CsvColumns.CellularPhone, CsvColumns.FaxPhone, CsvColumns.DataPhone, CsvColumns.CarPhone,
														CsvColumns.LabPhone, CsvColumns.ConferencePhone,
														CsvColumns.PagerPhone,	CsvColumns.HomeOfficePhone,	CsvColumns.RemoteOfficePhone,	CsvColumns.BranchOfficePhone,	
														CsvColumns.TemporaryPhone
													 };

		/// <summary>
		/// Returns the shared static array itself, so a caller that edits it changes the order for
		/// everyone.
		/// </summary>
		public static CsvColumns[] GetColumnOrder(bool isJapan)
		{
			CsvColumns[] colorder = ColumnOrder;
			if( isJapan )
				colorder = JapanOrder;
			return colorder;
		}

		public ContactList ImportFile( string path, bool ignoreFirstLine, CsvColumns[] colMap )
		{
			return ImportFile( path, ignoreFirstLine, colMap, null );
		}
		
		/// <summary>
		/// Returns an empty list when the file does not exist. On any exception the message goes to
		/// the console and the contacts read so far are returned. A null encoding lets StreamReader
		/// use its default.
		/// </summary>
		public ContactList ImportFile( string path, bool ignoreFirstLine, CsvColumns[] colMap, Encoding encode )
		{
			ContactList list = new ContactList();
			
			try
			{
				if( System.IO.File.Exists( path ) )
				{			
					StreamReader st = null;
					if( encode == null )
						st = new StreamReader( path );
					else
						st = new StreamReader( path, encode );
					
					ContactItem item;
					AlternateNumber alt;

					// With ignoreFirstLine the header row is read and dropped; an empty file
					// leaves line null and skips the loop.
					string line = st.ReadLine();
					if( ignoreFirstLine && line != null )
						line = st.ReadLine();
					
					while( line != null )
					{
						StringCollection cols = new StringCollection();
						string[] result = null;
						bool foundEndQuote = true ;
						// Starts true so each line is tokenized at least once. When GetTokens
						// reports an open quoted value, the next line is read and prefixed with a
						// quote so it parses as the rest of that value, and its first token is
						// appended to the last column after a space. Example: lines Ann,"note one
						// and two",555 give the columns Ann, note one two and 555.
						while( foundEndQuote )
						{
							foundEndQuote = GetTokens( line, out result );
							for( int i=0; i<result.Length; i++ )
							{
								// embedded newlines, merge lines
								if( cols.Count > 0 && i == 0 )
									cols[cols.Count-1] = cols[cols.Count-1] + " " + result[i];
								else
									cols.Add( result[i] );
							}

							if( foundEndQuote )
							{
								line = st.ReadLine();
								// End of file inside a quoted value stops the joining and keeps
								// the columns gathered so far.
								if( line == null ) break;
								line = "\"" + line;
							}
						}
						// A blank line yields no tokens and therefore no contact.
						if( cols.Count > 0 )
						{
							item = new ContactItem();
							for( int i=0; i<cols.Count; i++ )
							{
								// Columns beyond the map are ignored; a map longer than the row
								// leaves the remaining fields untouched.
								if( i >= colMap.Length )
									break;
								
								string val = cols[i].Trim();
								
								// Text fields are appended with +=, so several columns mapped to
								// the same field are concatenated without a separator; columns
								// mapped to any other value are dropped.
								switch( colMap[i] )
								{
									case CsvColumns.FirstName:
										item.Name.First += val;
										break;
									case CsvColumns.LastName:
										item.Name.Last += val;
										break;
									case CsvColumns.PrimaryNumber:
										item.Number += val;
										break;
									case CsvColumns.EMail:
										item.EMail += val;
										break;
									case CsvColumns.Title:
										item.Title += val;
										break;
									case CsvColumns.CompanyName:
										item.Company += val;
										break;
									case CsvColumns.Address:
										item.StreetAddress += val;
										break;
									case CsvColumns.City:
										item.City += val;
										break;
									case CsvColumns.State:
										item.StateProvince += val;
										break;
									case CsvColumns.PostalCode:
										item.PostalCode += val;
										break;
									case CsvColumns.Country:
										item.Country += val;
										break;
									case CsvColumns.Notes:
										item.Notes += val;
										break;
									case CsvColumns.HomePhone:
									case CsvColumns.BusinessPhone:
									case CsvColumns.MobilePhone:
									case CsvColumns.CellularPhone:
									case CsvColumns.FaxPhone:
									case CsvColumns.DataPhone:
									case CsvColumns.CarPhone:
									case CsvColumns.LabPhone:
									case CsvColumns.ConferencePhone:
									case CsvColumns.PagerPhone:
									case CsvColumns.HomeOfficePhone:
									case CsvColumns.RemoteOfficePhone:
									case CsvColumns.BranchOfficePhone:
									case CsvColumns.TemporaryPhone:
										if( val.Length > 0 )
										{
											// The phone column's offset from HomePhone picks its
											// type in DefaultAlternateTypes, so the phone members
											// must keep the same relative order as that table.
											int colOffset = (int)(colMap[i]) - (int)CsvColumns.HomePhone;
											int breakPos = val.IndexOf( '|');
											// Each '|' closes one number; for example 555-1|555-2
											// adds two AlternateNumbers of the same type, and the
											// part after the last '|' is added below.
											while( breakPos > 0 )
											{
												alt = new AlternateNumber( ContactDirectoryImpl.DefaultAlternateTypes[colOffset], 
																		   val.Substring(0, breakPos) );
												item.AlternateNumbers.Add( alt );
												val = val.Substring( breakPos + 1);
												breakPos = val.IndexOf( '|');
											}

											alt = new AlternateNumber( ContactDirectoryImpl.DefaultAlternateTypes[colOffset], val);
											item.AlternateNumbers.Add( alt );
										}
										break;
								}
							}
							list.Add( item );
						}
						
						line = st.ReadLine();
					}
					st.Close();
				}
			}
			catch( Exception e )
			{
				System.Console.WriteLine( "CsvImport Error: " + e.Message);
			}
			
			return list;
		}
		
		
		
		
		public int ExportFile( ContactList items, string path, CsvColumns[] colMap )
		{
			return ExportFile( items, path, colMap, null );
		}
		
		/// <summary>
		/// Overwrites path, creating its folder if missing, and returns the number of contact rows
		/// written, not counting the header. After an exception the error is logged and the count
		/// so far is returned.
		/// </summary>
		public int ExportFile( ContactList items, string path, CsvColumns[] colMap, Encoding enc )
		{
			int result = 0;
			try
			{
				FileInfo fi = new FileInfo(path);
				if( !System.IO.Directory.Exists(fi.DirectoryName) )
					System.IO.Directory.CreateDirectory( fi.DirectoryName );
					
				StreamWriter wr = null;
				if( enc == null )
					wr = new StreamWriter( path );
				else
					wr = new StreamWriter( path, false, enc );
				
				StringBuilder line = new StringBuilder( );
				int i = 0;
			
				int colIndex ;
				// Header text comes from HeaderNames by enum value, so each label names its own
				// column regardless of colMap order.
				for( i=0; i<colMap.Length; i++ )
				{
					colIndex = (int) colMap[i];
					
					if( i > 0)
						line.Append( this.m_separator );
					line.Append( '"' );
					line.Append( HeaderNames[colIndex] );
					line.Append( '"' );
				}
				wr.WriteLine( line.ToString() );

				string alts ; 
				string altType ;
				int index;
				foreach( ContactItem item in items )
				{
					line = new StringBuilder();
					
					for( i=0; i<colMap.Length; i++ )
					{
						if( i > 0)
							line.Append( this.m_separator );
						
						// Every field is quoted, and a quote inside a value is doubled.
						line.Append( '"' );
						// start marks the first character after the opening quote, so the Replace
						// below doubles quotes only inside this value; for example, He said "hi"
						// is written as "He said ""hi""".
						int start = line.Length;
						switch( colMap[i] )
						{
							case CsvColumns.FirstName:
								line.Append( item.Name.First );
								break;
							case CsvColumns.LastName:
								line.Append( item.Name.Last );
								break;
							case CsvColumns.PrimaryNumber:
								line.Append( item.Number );
								break;
							case CsvColumns.EMail:
								line.Append( item.EMail );
								break;
							case CsvColumns.Title:
								line.Append( item.Title );
								break;
							case CsvColumns.CompanyName:
								line.Append( item.Company);
								break;
							case CsvColumns.Address:
								line.Append( item.StreetAddress );
								break;
							case CsvColumns.City:
								line.Append( item.City );
								break;
							case CsvColumns.State:
								line.Append( item.StateProvince );
								break;
							case CsvColumns.PostalCode:
								line.Append( item.PostalCode );
								break;
							case CsvColumns.Country:
								line.Append( item.Country );
								break;
							case CsvColumns.Notes:
								line.Append( item.Notes );
								break;
							case CsvColumns.HomePhone:
							case CsvColumns.BusinessPhone:
							case CsvColumns.MobilePhone:
							case CsvColumns.CellularPhone:
							case CsvColumns.FaxPhone:
							case CsvColumns.DataPhone:
							case CsvColumns.CarPhone:
							case CsvColumns.LabPhone:
							case CsvColumns.ConferencePhone:
							case CsvColumns.PagerPhone:
							case CsvColumns.HomeOfficePhone:
							case CsvColumns.RemoteOfficePhone:
							case CsvColumns.BranchOfficePhone:
							case CsvColumns.TemporaryPhone:
								alts = string.Empty;
								// Gathers every alternate number whose Type equals this column's
								// default type and joins them with '|', the form ImportFile splits
								// apart again; a contact with none gets an empty quoted field.
								colIndex = (int)(colMap[i]) - (int)CsvColumns.HomePhone;
								altType = ContactDirectoryImpl.DefaultAlternateTypes[colIndex];
								for( index = 0; index<item.AlternateNumbers.Count; index++ )
								{
									if( item.AlternateNumbers[index].Type.Equals(altType) )
									{
										if( string.IsNullOrEmpty(alts))
											alts = item.AlternateNumbers[index].Number;
										else alts = alts + '|' + item.AlternateNumbers[index].Number;
									}
								}
								line.Append( alts);
								
								break;
							
							default:
								// An unmapped column is logged and written as an empty quoted
								// field, which keeps later columns in place.
								LogUtil.Log("CsvExport:  Unknown column {0}", colMap[i] );
								break;
						}
						line.Replace( "\"", "\"\"", start, line.Length - start );
						line.Append( '"' );

					}
					
					wr.WriteLine( line.ToString() );
					result += 1;
				}
				wr.Flush();
				wr.Close();
			}
			catch( Exception e )
			{
				LogUtil.Log( "CsvExport Error: " + e.Message);
			}
			
			return result;
		}
		
		
	/// <summary>
	/// Retrieves an array of parsed strings from a delimited string format
	/// </summary>
	/// <param name="row">Row to parse</param>
	/// <param name="result">String[] array of parsed values</param>
	/// <returns>true if a quoted value is not closed on this row</returns>
		internal virtual bool GetTokens(string row,out string[] result)
		{
			// result starts empty, so the caller gets an empty array if parsing throws.
			result=new string[]{};
	
			row=row.Trim(); // Ensure we have no leading & trailing white space
	
			int currentPos=0,endPos,nextEndQuote;
	
			string tmp_str="";
			bool foundEndQuote = false ;
			StringCollection tmp_col=new StringCollection();
			try
			{
				// This plain split ignores quotes and feeds only the console diagnostics below,
				// which compare its count with the quote-aware result.
				string[] tokens = row.Split(this.m_separator);
				Console.WriteLine( "Split count = " + tokens.Length );
				
				if(row.Length>0)
				{
					// A trailing separator adds no empty field, because the loop stops once
					// currentPos reaches the row length.
					while(currentPos<row.Length) // parse till the end of string is found
					{
						// Skip over spaces
						for(;
							(currentPos<row.Length && 
							row[currentPos]==' ')
							;currentPos++);

						if(currentPos==row.Length)
							break;

						endPos=currentPos;							

						// A quoted value runs from after the opening quote to the quote that is
						// followed by the separator or the row end. A quote followed by another
						// quote counts as an escaped pair, and scanning continues after it; for
						// example "a""b",c yields a"b and c.
						if(row[currentPos] =='"' ) // Handle quoted column, find matching quote
						{
							// Adjust end delimiter to quoted location
							// Write out the quoted document's value
							currentPos++;
							endPos=row.IndexOf('"',currentPos);
							nextEndQuote=endPos+1;
							// No closing quote on this row
							if(endPos<currentPos)
							{
								Console.WriteLine( "Bad end index" );
								// With no closing quote, the field takes the rest of the row, and
								// the true return tells ImportFile to append the next line.
								nextEndQuote = row.Length;
								foundEndQuote = true ;
							}
							// handle scenario of embedded quotes
							while( nextEndQuote < row.Length )
							{
								if( row[nextEndQuote] == this.m_separator ) break;
								// After a doubled quote the search starts past the second quote;
								// otherwise it starts just past the current quote.
								endPos = row.IndexOf('"', (row[nextEndQuote] == '"') ? nextEndQuote+1 : endPos+1);
								if( endPos > 0 )
								{
									nextEndQuote = endPos+1;
								}
								else
								{
									// embeded newline ... END QUOTE
									endPos = nextEndQuote-1;
									break;
								}
							} ;
						}
						else
						{
							// Write out the non-quoted, terminated proper-comma contents
							endPos=row.IndexOf(this.m_separator,currentPos);
							nextEndQuote = endPos ;
						}

						tmp_str = string.Empty;
						// No separator or closing quote was found, so the field extends to the end
						// of the row.
						if(endPos<0)
						{
							endPos=row.Length;
							nextEndQuote = endPos ;
						}
						// A zero-length span, such as the middle field of a,,b, adds an empty
						// string, which keeps later fields in position.
						if( (endPos-currentPos)>0)
						{
							// The value excludes the surrounding quotes; a doubled quote stands
							// for one quote character.
							tmp_str=row.Substring(currentPos,endPos-currentPos);
							if( tmp_str.IndexOf('"') >= 0)
							{
								Console.WriteLine( "Embedded Quote: " + tmp_str );
								tmp_str = tmp_str.Replace( "\"\"", "\"" );
							}
						}
						if( nextEndQuote < currentPos )
						{
							Console.WriteLine( "Bad state" );
						}
						currentPos=nextEndQuote+1; // +1 due to delimiter peek reading
						tmp_col.Add(tmp_str);
					}			
				}
				// ensure only return quote aware length
				result=new string[tmp_col.Count];
				for( int i=0; i<tmp_col.Count; i++ )
					result[i] = tmp_col[i];

				// Diagnostics only: when the naive split count differs, because of quoted
				// separators or doubled quotes, both token lists are printed and the result is
				// unaffected.
				if(tokens.Length != result.Length )
				{
					for( int i=0; i<tokens.Length; i++ )
					{
						if( i < result.Length)
							Console.WriteLine( tokens[i] + " : " + result[i] );
						else
							Console.WriteLine( tokens[i] );
					}
					if( tokens.Length > result.Length+1 )
						Console.WriteLine( "Way off");
				}
			}
			catch(Exception e)
			{
				// Parse exceptions are only printed; result keeps whatever was last assigned.
				Console.WriteLine( e.Message);
				Console.WriteLine( e.StackTrace );
			}
			return foundEndQuote;
		}//Gettokens

	}
}
