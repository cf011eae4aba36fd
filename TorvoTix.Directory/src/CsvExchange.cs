using System;
using System.IO;
using System.Text;
using System.Collections.Specialized;

using TorvoTix.UdpEvent;
#if COMPACTFRAMEWORK
using Constants;
#endif

namespace TorvoTix.Directory
{
	/// <summary>
	/// Imports and Exports a CSV Style file with Handling of commas inside of quotes.
	/// </summary>
	public class CsvExchange
	{
		#region Internal Data

		/// <summary>
		/// Fields in Header row
		/// </summary>
		internal static string[] Headers = {
												"",
												"First_Name", "Last_Name",
												"Primary_Number", "E_Mail", "Company_Name", "Title",
												"Street_Address", "City", "State_Province", "Postal_Code", "Country",
												"Notes",
												"Home_Phone", "Business_Phone","Mobile_Phone","Cellular_Phone",
												"Fax", "Data", "Car_Phone", "Lab", "Conf_Room_Phone",
												"Pager", "Home_Office", "Remote_Office", "Branch_Office", "Temporary_Phone"
		                                   };
		internal static string[] HeadersJP = {
												 "",
												 "Last_Name", "First_Name",
												 "Primary_Number", "E_Mail", "Company_Name", "Title",
												 "Postal_Code", "State_Province", "City", "Street_Address", "Country",
												 "Notes",
												 "Home_Phone", "Business_Phone","Mobile_Phone","Cellular_Phone",
												 "Fax", "Data", "Car_Phone", "Lab", "Conf_Room_Phone",
												 "Pager", "Home_Office", "Remote_Office", "Branch_Office", "Temporary_Phone"
		                                    };
		/// <summary>
		/// Order of Items in Japan Flavored Export columns.
		/// </summary>
		public static CsvColumns[] JapanOrder = {
			                                        CsvColumns.LastName,CsvColumns.FirstName,
			                                        CsvColumns.PrimaryNumber,CsvColumns.EMail,
			                                        CsvColumns.CompanyName,CsvColumns.Title,
			                                        CsvColumns.PostalCode,CsvColumns.State,
			                                        CsvColumns.City,CsvColumns.Address,CsvColumns.Country,
			                                        CsvColumns.Notes,
			                                        CsvColumns.HomePhone,CsvColumns.BusinessPhone,
			                                        CsvColumns.MobilePhone,CsvColumns.CellularPhone,
			                                        CsvColumns.FaxPhone,CsvColumns.DataPhone,CsvColumns.CarPhone,
			                                        CsvColumns.LabPhone,CsvColumns.ConferencePhone,CsvColumns.PagerPhone,CsvColumns.HomeOfficePhone,
			                                        CsvColumns.RemoteOfficePhone,CsvColumns.BranchOfficePhone, CsvColumns.TemporaryPhone
		                                        };
		/// <summary>
		/// Order of Items in Standard Export columns.
		/// </summary>
		public static CsvColumns[] ColumnOrder = {
			                                         CsvColumns.FirstName,CsvColumns.LastName,
			                                         CsvColumns.PrimaryNumber,CsvColumns.EMail,
			                                         CsvColumns.CompanyName,CsvColumns.Title,
			                                         CsvColumns.Address,CsvColumns.City,
			                                         CsvColumns.State,CsvColumns.PostalCode,CsvColumns.Country,
			                                         CsvColumns.Notes,
			                                         CsvColumns.HomePhone,CsvColumns.BusinessPhone,
			                                         CsvColumns.MobilePhone,CsvColumns.CellularPhone,
			                                         CsvColumns.FaxPhone,CsvColumns.DataPhone,CsvColumns.CarPhone,
			                                         CsvColumns.LabPhone,CsvColumns.ConferencePhone,CsvColumns.PagerPhone,CsvColumns.HomeOfficePhone,
			                                         CsvColumns.RemoteOfficePhone,CsvColumns.BranchOfficePhone, CsvColumns.TemporaryPhone
		                                         };

		internal static string[] sHeaderNames = null;
		internal static string[] sNeutralHeaders = null;
		#endregion

		#region Constructors

		/// <summary>
		/// Construct CsvExchange with standard seperator
		/// </summary>
		public CsvExchange() {
		}// method

		/// <summary>
		/// Construct CsvExchange with semicolon or standard seperator
		/// </summary>
		public CsvExchange(bool useSemi) {
			if(useSemi) {
				m_separator = ';';
			}else{
				m_separator = ',';
			}
		}// method

		#endregion

		#region GetHeaderNames / GetColumnOrder / HeaderNames (Columns desired)

		/// <summary>
		/// Get the Column Names in CSV File.
		/// </summary>
		/// <returns>Array of String Column Names.</returns>
		public static string[] GetHeaderNames(bool isJapan) {
			if(sHeaderNames==null) {
				string[] headers = new string[Headers.Length];
				headers[0] = String.Empty;
				for(int i=1;i<headers.Length;i++) {
					if(isJapan) {
						headers[i] = Constants.Strings.GetString(HeadersJP[i]);
					}else{
						headers[i] = Constants.Strings.GetString(Headers[i]);
					}
				}
				sHeaderNames = headers;
			}
			return sHeaderNames;
		}

		/// <summary>
		/// Get the Column Order based on east asian sorting or standard.
		/// </summary>
		/// <returns>Array of CsvColumns grouped by locale.</returns>
		public static CsvColumns[] GetColumnOrder(bool isJapan) {
			CsvColumns[] jpOrder = ColumnOrder;
			if(isJapan) jpOrder = JapanOrder;
			return jpOrder;
		}// method

		/// <summary>
		/// Get the Column Names in CSV File (Neutral).
		/// </summary>
		/// <returns>Array of String Column Names Composed of Neutral Header ONLY.</returns>
		public static string[] HeaderNames {
			get {
				if(sNeutralHeaders==null) {
					string[] headers = new string[Headers.Length];
					headers[0] = String.Empty;
					for(int i=1;i<headers.Length;i++) {
						headers[i] = Constants.Strings.GetString(Headers[i]);
					}//next
					sNeutralHeaders = headers;
				}
				return sNeutralHeaders;
			}
		} // property
		#endregion

		#region ImportFile using columns

		/// <summary>
		/// Import from a CSV file with the given Column order.
		/// </summary>
		/// <param name="path">File Path to Import.</param>
		/// <param name="ignoreFirstLine">True to ignore first line of import.</param>
		/// <param name="colMap">ColumnMap of indexes to assume.</param>
		/// <returns>ContactList of imported items.</returns>
		public ContactList ImportFile(string path, bool ignoreFirstLine, CsvColumns[] colMap) {
			return ImportFile(path, ignoreFirstLine, colMap, null);
		} // method

		/// <summary>
		/// Import from a CSV file with the given Column order.
		/// </summary>
		/// <param name="path">File Path to Import.</param>
		/// <param name="ignoreFirstLine">True to ignore first line of import.</param>
		/// <param name="colMap">ColumnMap of indexes to assume.</param>
		/// <param name="encode">File Encoding.</param>
		/// <returns>ContactList of imported items.</returns>
		public ContactList ImportFile(string path, bool ignoreFirstLine, CsvColumns[] colMap, Encoding encode) {
			ContactList items = new ContactList();
			try {
				if(File.Exists(path)) {
					StreamReader reader = null;
					if(encode == null) {
						reader = new StreamReader( path );
					}else{
						reader = new StreamReader( path, encode);
					}
					string[] result = null;
					string line = reader.ReadLine();
					if(ignoreFirstLine) if(line != null) line = reader.ReadLine();
					while(line != null) {
						StringCollection fullLine = new StringCollection();
						bool hasMore = true;
						while(hasMore) {
							hasMore = GetTokens(line, out result);

							for(int r = 0;r<result.Length;r++) {
								if(fullLine.Count>0 && r == 0) {
									fullLine[fullLine.Count-1] = fullLine[fullLine.Count-1] + " " + result[r];
								}else{
									fullLine.Add(result[r]);
								}// if
							}// loop
							if(hasMore) {
								line = reader.ReadLine();
								if(line == null) break;else line = "\"" + line;
							}// if
						}// loop

						if(fullLine.Count>0) {
							ContactItem newItem = new ContactItem();
							for(int i=0;i<fullLine.Count && i<colMap.Length; i++) {
								string cur = fullLine[i].Trim();
								switch(colMap[i]) {
									case CsvColumns.FirstName:newItem.Name.First += cur;break;
									case CsvColumns.LastName:newItem.Name.Last += cur;break;
									case CsvColumns.PrimaryNumber:newItem.Number += cur;break;
									case CsvColumns.EMail:newItem.EMail += cur;break;
									case CsvColumns.Title:newItem.Title += cur;break;
									case CsvColumns.CompanyName:newItem.Company += cur;break;
									case CsvColumns.Address:newItem.StreetAddress += cur;break;
									case CsvColumns.City:newItem.City += cur;break;
									case CsvColumns.State:newItem.StateProvince += cur;break;
									case CsvColumns.PostalCode:newItem.PostalCode += cur;break;
									case CsvColumns.Country:newItem.Country += cur;break;
									case CsvColumns.Notes:newItem.Notes += cur;break;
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
										if(cur.Length>0) {
											int typeIndex = (int)colMap[i]-13;
											int indx = cur.IndexOf('|');
											while(indx>0) {
												AlternateNumber an = new AlternateNumber(ContactDirectoryImpl.DefaultAlternateTypes[typeIndex],cur.Substring(0,indx));
												newItem.AlternateNumbers.Add(an);
												cur = cur.Substring(indx+1);
												indx = cur.IndexOf('|');
											}// loop
											AlternateNumber an1 = new AlternateNumber(ContactDirectoryImpl.DefaultAlternateTypes[typeIndex],cur);
											newItem.AlternateNumbers.Add(an1);
										}// if
										break;
								}// switch
							}// next column
							items.Add(newItem);
						}// if
						line = reader.ReadLine();
					}// loop
					reader.Close();
				}// if
			}catch(Exception e) {
				Console.WriteLine("CsvImport Error: "+e.Message);
			}// try catch
			return items;
		} // method

		#endregion

		#region ExportFile using Columns

		/// <summary>
		/// Export the ContactList to a file with a specified column order.
		/// </summary>
		/// <param name="items">Items to be exported.</param>
		/// <param name="path">File path to export to.</param>
		/// <param name="colMap">Column Order to use.</param>
		/// <returns>Number of rows exported.</returns>
		public int ExportFile(ContactList items, string path, CsvColumns[] colMap) {
			return ExportFile(items, path, colMap, null);
		}// method

		/// <summary>
		/// Export the ContactList to a file with a specified column order.
		/// </summary>
		/// <param name="items">Items to be exported.</param>
		/// <param name="path">File path to export to.</param>
		/// <param name="colMap">Column Order to use.</param>
		/// <param name="enc">File Encoding.</param>
		/// <returns>Number of rows exported.</returns>
		public int ExportFile(ContactList items, string path, CsvColumns[] colMap, Encoding enc) {
			int count = 0;
			try {
				FileInfo fInfo = new FileInfo(path);
				if(!(System.IO.Directory.Exists(fInfo.DirectoryName))) {
					System.IO.Directory.CreateDirectory(fInfo.DirectoryName);
				}// if
				StreamWriter writer = null;
				if(enc == null) {
					writer = new StreamWriter(path);
				}else{
					writer = new StreamWriter(path,false,enc);
				}
				StringBuilder line = new StringBuilder();
				for(int i = 0;i<colMap.Length;i++) {
					int val = (int)colMap[i];
					if(i>0) line.Append(this.m_separator);
					line.Append('"');
					line.Append(HeaderNames[val]);
					line.Append('"');
				}// next
				writer.WriteLine(line.ToString());
				foreach(ContactItem item in items) {
					line = new StringBuilder();
					for(int i=0;i<colMap.Length;i++) {
						if(i>0) line.Append(this.m_separator);
						line.Append('"');
						int start = line.Length;
						switch(colMap[i]) {
							case CsvColumns.FirstName: line.Append(item.Name.First);break;
							case CsvColumns.LastName: line.Append(item.Name.Last);break;
							case CsvColumns.PrimaryNumber: line.Append(item.Number);break;
							case CsvColumns.EMail: line.Append(item.EMail);break;
							case CsvColumns.Title: line.Append(item.Title);break;
							case CsvColumns.CompanyName: line.Append(item.Company);break;
							case CsvColumns.Address: line.Append(item.StreetAddress);break;
							case CsvColumns.City: line.Append(item.City);break;
							case CsvColumns.State: line.Append(item.StateProvince);break;
							case CsvColumns.PostalCode: line.Append(item.PostalCode);break;
							case CsvColumns.Country: line.Append(item.Country);break;
							case CsvColumns.Notes: line.Append(item.Notes);break;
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
								string value = String.Empty;
								int index = (int)colMap[i]-13;
								string type = ContactDirectoryImpl.DefaultAlternateTypes[index];
								for(int an=0;an<item.AlternateNumbers.Count;an++) {
									if(item.AlternateNumbers[an].Type.Equals(type)) {
										if(String.IsNullOrEmpty(value)) {
											value = item.AlternateNumbers[an].Number;
										}else{
											value = value+"|"+item.AlternateNumbers[an].Number;
										}// if
									}// if
								}// loop
								line.Append(value);
								break;
							default:
								LogUtil.Log("CsvExport:  Unknown column {0}",colMap[i]);
								break;
						}
						line.Replace("\"", "\"\"", start, line.Length - start);
						line.Append('"');
					}//next
					writer.WriteLine(line.ToString());
					count += 1;
				}// entry loop
				writer.Flush();
				writer.Close();
			}catch(Exception e) {
				LogUtil.Log("CsvExport Error: "+e.Message);
			}// try
			return count;
		}// method

		#endregion

		#region CSV Methods - GetTokens, m_separator

		/// <summary>
		/// Separator between columns.
		/// </summary>
		internal char m_separator = ',';

		/// <summary>
		/// Parse out a row into individual tags.
		/// </summary>
		/// <param name="row">The row to parse.</param>
		/// <param name="result">Result.</param>
		/// <returns>Result.</returns>
		internal virtual bool GetTokens(string row, out string[] result) {
			result = new string[0];
			row = row.Trim();
			int s=0,e=0,n=0;
			string item;
			bool hasMore = false;
			StringCollection rs = new StringCollection();
			try {
				string[] test = row.Split(m_separator);
				Console.WriteLine("Split count = "+test.Length);
				if(row.Length>0) {
					while(s<row.Length) {
						while(s<row.Length && row[s] == ' ') s++;
						if(s == row.Length) break;
						e = s;
						if(row[s] == '"') { // need to handle quotes
							s +=1; // start after quote
							e = row.IndexOf('"',s); // go to next
							n = e+1; // next item marker is after closing quote
							if(e<s) {
								Console.WriteLine("Bad end index");
								// not proper csv, grab the entire rest of string (rather than nothing)
								n = row.Length;
								hasMore = true;
							}else{
								// need to handle embedded quotes!
								while(n<row.Length) {
									if(row[n] == m_separator) {
										// done - normal exit!
										break;
									}// if
									e = row.IndexOf('"', (row[n] == '"') ? n+1 : e+1);
									if(e>0) {
										n = e+1;
									}else{
										// no more quotes...
										e = n-1;
										break;
									}//if
								}// loop
							}// if
						}else{
							// just get next sep
							e = row.IndexOf(m_separator,s);
							n = e;
						}// if
						item = String.Empty;
						// no seperator, take the whole
						if(e<0) {
							e = row.Length;
							n = e;
						}// if
						if(e-s>0) {
							item = row.Substring(s, e-s);
							if(item.IndexOf('"')>=0) {
								Console.WriteLine("Embedded Quote: "+item);
								// a doubled quote stands for one quote character.
								item = item.Replace("\"\"", "\"");
							}//if
						}// if
						if(n<s) {
							Console.WriteLine("Bad state");
							// should be a bug! bad row!
						}//if
						s = n+1;
						rs.Add(item);
					}// loop
					result = new string[rs.Count];
					for(int i=0;i<rs.Count;i++) {
						result[i] = rs[i];
					}// nexxt
				}// if
				if(test.Length != result.Length) {
					for(int i=0;i<test.Length;i++) {
						if(i < result.Length) {
							Console.WriteLine(test[i]+" : "+result[i]);
						}else{
							Console.WriteLine(test[i]);
						}// if
					}// next
					if(test.Length > result.Length+1) {
						Console.WriteLine("Way off");
					}
				}// if
			}catch(Exception e2) {
				Console.WriteLine(e2.Message);
				Console.WriteLine(e2.StackTrace);
			}// try catch
			return hasMore;
		} // method

		#endregion

	} // class
} // namespace
