/*
 * Builds the telephony device lists and reads service options for the CtiManager class.
 * InitCaltetix reads filter values from the registry, walks every line device, and keeps the lines
 * whose provider text matches the first recognised switch. It then walks phone devices, opens a
 * CALTETIXDevice for each kept line, and records it in the shared static devList and
 * devDescriptorList. SyncDevices later copies stored BLF settings onto those descriptors, writes
 * them into settings, fills the predefined BLF groups and saves. The other helpers read ini files
 * and the registry, match descriptors by their bracketed station designation, and look up feature
 * codes and strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net.Configuration;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using TorvoTix.CtiServer;
using BELNETIA.Network;
using Constants;
using BraviRia;
using Localization;
using Microsoft.Win32;
using ElriNia;
using MimeVio;
using System.Reflection;

using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
	{
		/// <summary>
		/// Rebuilds the device lists from the line and phone services; ipk only sets BlfEnabled off
		/// for virtual lines and is passed to each new CALTETIXDevice. Devices already in devList
		/// are found by ID and reused rather than reopened, so calling this again refreshes the
		/// lists without duplicating them. Any exception is logged and ends the scan, leaving the
		/// lists as far as they got.
		/// </summary>
		internal static void InitCaltetix(bool ipk)
		{
			int deviceCount, apiVer, extVer, j;
			// Set to the first supported line's index but not read later in this method.
			int phoneIndex = -1;
			string dName;
			DeviceDescriptorList localDescs = new DeviceDescriptorList();
			DeviceDescriptorList phoneDescs = new DeviceDescriptorList();
			DeviceDescriptorList virtualDescs = new DeviceDescriptorList();
			DeviceDescriptor tempDev;
			ILineCapabilities lc;
			IPhoneCapabilities phoneCaps;
			bool ignoreVirtual = false;
			bool ignoreTrunks = false;
			// Always true here, so lines named TRUNK with no digit in their name are always given
			// a made-up number and kept.
			bool addTrunkLines = true;
			// Counts trunks seen in this scan, both numbered and unnumbered, so it sets the
			// made-up numbers below.
			int trunkIndex = 0;
			bool noPhones = false;
			// Stays null unless the Extensions registry value is set, in which case only the
			// listed numbers are kept.
			StringCollection allowedExtensions = null;
			try
			{
				// Belnetia entries are rebuilt from scratch on every scan.
				BelnetiaDevices.Clear();

				if(tapiLine!=null)
				{
					deviceCount = tapiLine.NumDevices;
					log("Number of Line Devices = "+deviceCount);
					// Dialing location details are read only when at least one line device exists.
					if(deviceCount>0)
						GetTranslateCaps();

					string target = string.Empty;
					bool supported = false;

					// CreateSubKey opens the key or creates it, so the writes below can succeed on
					// a first run.
					RegistryKey key = Registry.LocalMachine.CreateSubKey(SERVICE_KEY);
					if(key != null)
					{
						string str = key.GetValue("IgnoreVirtuals", string.Empty) as string;
						if(!string.IsNullOrEmpty(str))
						{
							// TryParse sets the flag to false when the text is not a valid
							// boolean, so bad values mean "do not ignore".
							bool.TryParse(str,out ignoreVirtual);
						}
						else
						{
							// A missing or empty value is written back with its default, so every
							// option appears in the registry after the first run.
							key.SetValue("IgnoreVirtuals", bool.FalseString);
						}
						str = key.GetValue("IgnoreTrunks", string.Empty) as string;
						if(!string.IsNullOrEmpty(str))
						{
							bool.TryParse(str,out ignoreTrunks);
						}
						else
						{
							key.SetValue("IgnoreTrunks", bool.FalseString);
						}
						str = key.GetValue("NoPhones", string.Empty) as string;
						if(!string.IsNullOrEmpty(str))
						{
							bool.TryParse(str,out noPhones);
						}
						else
						{
							key.SetValue("NoPhones", bool.FalseString);
						}
						str = key.GetValue("Extensions", string.Empty) as string;
						if(!string.IsNullOrEmpty(str))
						{
							// Entries are trimmed, so "101, 102" keeps both "101" and "102"; an
							// empty entry from a trailing comma is kept as an empty string.
							string[] names = str.Split(',');
							allowedExtensions = new StringCollection();

							for(int i=0;i<names.Length;i++)
							{
								allowedExtensions.Add(names[i].Trim());
							}
						}
						else
						{
							key.SetValue("Extensions", string.Empty);
						}
						key.Close();
					}

					for(int i=0;i<deviceCount;i++)
					{
						// try to open line without explicit API version negotiation
						//  i:    line device ID
						//  65536:    try to use highest supported API version
						// 196608:    lowest API version
						apiVer = tapiLine.negotiateAPIVersion(i,65536,196608);
						// negotiation was successful
						if (apiVer>0)
						{
							// try to open line without explicit extension version negotiation
							//  i:	  line device ID
							//  apiVer:   try to use API version negotiated above
							//  0:	  start with extension ID 0
							//  589824:   try to use the latest version of the SP extension
							extVer = tapiLine.negotiateExtVersion(i,apiVer,0,589824);
							lc = tapiLine.getDeviceCapabilities(i,apiVer,extVer);
							//  log device capabilities
							if(lc != null)
							{
								if(lc.LineName!=null)
								{
									string provInfo = lc.ProviderInfo;
									// Falls back to SwitchInfo and then to an empty string, so
									// provInfo is never null below.
									if(provInfo == null)
										provInfo = lc.SwitchInfo;
									if(provInfo == null)
										provInfo = string.Empty;
									// only for devices supported by this service
									dName = lc.LineName.ToUpper().Trim();
									// Lines are logged only until the first supported device is
									// added.
									if(localDescs.Count == 0)
									{
										LogUtil.Log("Checking line "+dName+" on "+provInfo);
									}
									provInfo = provInfo.ToLower();

									//  (*v7.0.3.1) Fixed unsupported switch message on CALTETIX PBX
									if(string.IsNullOrEmpty(target) && provInfo.IndexOf("client")<0)
									{
										//  CALTETIX (*v7.0.3.0) revised
										if(provInfo.IndexOf("caltetix")>=0)
										{
											target = provInfo;
										}

										//  sv8100 (*v7.0.3.1)
										else if(provInfo.IndexOf("sv8100")>=0)
										{
											target = provInfo;
										}

										//  Cygnus
										else if(provInfo.IndexOf("cygnus")>=0)
										{
											target = provInfo;
										}

										//  Look for determinant lines on unknown switches.
										//  (*v7.0.4.0) Added Virtual as determinant
										else
										{
											string tempName = lc.LineName.ToLower();
											if(tempName.StartsWith("extension"))
											{
												target = provInfo;
											}

											//	(*v7.0.4.8) Added virtual and trunk as determinants
											else if(tempName.StartsWith("virtual"))
											{
												target = provInfo;
											}
											else if(tempName.StartsWith("trunk"))
											{
												target = provInfo;
											}
										}
									}

									// A line is supported only when its provider text equals the
									// target, ignoring case, so lines from any other provider are
									// skipped.
									supported = false;
									if(!string.IsNullOrEmpty(target))
										supported = (string.Compare(target,provInfo,true)==0);

									if(supported)
									{
										if(phoneIndex<0)
											phoneIndex = i;

										tempDev = null;
										// The first space-separated word that starts with a digit
										// becomes the line's number, e.g. "EXTENSION 201" gives
										// "201". Every branch breaks after that word, so each line
										// yields at most one descriptor.
										foreach(string term in dName.Split(' '))
										{
											if(term.Length>0 && char.IsDigit(term[0]))
											{
												tempDev = new DeviceDescriptor();
												tempDev.Name = lc.LineName;
												tempDev.Number = term;
												tempDev.ID = i;
												tempDev.ApiVersion = apiVer;
												tempDev.ExtendedVersion = extVer;

												//	(*v7.0.1.0) Determine Type
												if(dName.IndexOf("TRUNK")>=0)
												{
													tempDev.DeviceType = DeviceTypes.Trunk;
													trunkIndex++;
												}
												else if(dName.IndexOf("VIRTUAL")>=0)
												{
													tempDev.DeviceType = DeviceTypes.Virtual;
													// Only virtual lines get this flag from ipk; a line
													// matching neither TRUNK nor VIRTUAL keeps its
													// default DeviceType.
													tempDev.BlfEnabled = !ipk;
												}
											
												//	(*v7.0.8.1) Remove any disallowed items
												if(tempDev.DeviceType == DeviceTypes.Trunk)
												{
													if(ignoreTrunks)
													{
														LogUtil.Log("CtiManager.InitTapi Skip trunk {0}",tempDev.Number);
														// tempDev is already set when a skip happens, so a
														// skipped line does not fall into the
														// unnumbered-trunk branch below.
														break;
													}
												}
												if(tempDev.DeviceType == DeviceTypes.Virtual)
												{
													if(ignoreVirtual)
													{
														LogUtil.Log("CtiManager.InitTapi Skip virtual extension {0}",tempDev.Number);
														break;
													}
												}
												if(allowedExtensions!=null)
												{
													// Matching is exact and case-sensitive against the
													// trimmed registry entries.
													if(allowedExtensions.IndexOf(tempDev.Number)<0)
													{
														LogUtil.Log("CtiManager.InitTapi Skip Extension {0}",tempDev.Number);
														break;
													}
												}

												localDescs.Add(tempDev);
												break;
											}
										}
										// Reached only when no word in the name starts with a
										// digit.
										if(tempDev == null)
										{
											if(addTrunkLines && dName.StartsWith("TRUNK"))
											{
												trunkIndex++;

												tempDev = new DeviceDescriptor();
												tempDev.Name = lc.LineName;
												// Unnumbered trunks get 9000 plus the running trunk
												// count. With a numbered "TRUNK 5" first and then a
												// plain "TRUNK", the count reaches 2 and the second
												// gets "9002".
												tempDev.Number = (trunkIndex+9000).ToString();
												tempDev.ID = i;
												tempDev.ApiVersion = apiVer;
												tempDev.ExtendedVersion = extVer;
												tempDev.DeviceType = DeviceTypes.Trunk;
												// Add to end of the list
												virtualDescs.Add(tempDev);
											}
										}
									}
								}
								else
								{
									log("Ignoring line with no name from provider "+currentProvider);
								}
							}
							else
								log("No capabilities for device #"+i);
						}
					}
				}

				// The NoPhones registry value turns off the whole phone scan, and then no line
				// gets a phone descriptor.
				if(tapiPhone!=null && noPhones == false)
				{
					deviceCount = tapiPhone.NumDevices;
					log("Phone Device Count = "+deviceCount);
					// try to open device
					for(int i=0;i<deviceCount;i++)
					{
						// try to open phone
						//  i:	  phone device ID
						apiVer = tapiPhone.negotiatePhoneAPIVersion(i,0x00000,0x30000);
						if (apiVer>0)
						{
							//  i:	  phone device ID
							//  apiVer:   use API version negotiated above
							//  0:	  start with extension ID 0
							extVer = tapiPhone.negotiateExtVersion(i,apiVer,0x0,0x30000);
							// A negative extension version is treated as 0 before capabilities are
							// read.
							if(extVer<0)
								extVer = 0;
							phoneCaps = tapiPhone.getDeviceCapabilities(i,apiVer,extVer);
							if(phoneCaps!=null)
							{
								// Phones are matched to the provider name. Under CALTETIX, phones are
								// kept by name alone and have no Number. Under Aspire, IPK and
								// Cygnus only "Extension" phones that carry a number are kept.
								if(currentProvider.StartsWith("CALTETIX"))
								{
									if(phoneCaps.PhoneName!=null && phoneCaps.PhoneName.StartsWith("CALTETIX"))
									{
										tempDev = new DeviceDescriptor();
										tempDev.Name = phoneCaps.PhoneName;
										tempDev.ID = i;
										tempDev.ApiVersion = apiVer;
										tempDev.ExtendedVersion = extVer;
										phoneDescs.Add(tempDev);
									}
								}
								else if(currentProvider.StartsWith("Aspire") || currentProvider.StartsWith("IPK") || currentProvider.StartsWith("Cygnus"))
								{
									if(phoneCaps.PhoneName!=null)
									{
										dName = phoneCaps.PhoneName.ToUpper().Trim();
										//	In the new Device Model, the provider returns [Emulation,...]
										//	for the phone, and [Extension NN NN] as the device item
										//	(line for the phone).
										if(dName.IndexOf("EXTENSION")>=0)
										{
											foreach(string term in dName.Split(' '))
											{
												if(term.Length>0 && char.IsDigit(term[0]))
												{
													tempDev = new DeviceDescriptor();
													tempDev.Name = phoneCaps.PhoneName;
													tempDev.ID = i;
													tempDev.Number = term;
													tempDev.ApiVersion = apiVer;
													tempDev.ExtendedVersion = extVer;
													phoneDescs.Add(tempDev);
													break;
												}
											}
										}
									}
								}
							}
						}
					}
				}

				//! This code exposes the trunks as BLF devices
				if(addTrunkLines)
				{
					// Unnumbered trunks are appended after all numbered devices, so they always
					// come last in localDescs.
					for(j=0;j<virtualDescs.Count;j++)
						localDescs.Add(virtualDescs[j]);
				}

				deviceCount = 0;
				for(;deviceCount<localDescs.Count;deviceCount++)
				{
					tempDev = localDescs[deviceCount];
					// The phone is looked up by the line's full name, and phoneDev is null when
					// none matches.
					DeviceDescriptor phoneDev = phoneDescs.Find(tempDev.Name);
					CALTETIXDevice device = (CALTETIXDevice)devList.Find(tempDev.ID);
					if(device==null)
						device = new CALTETIXDevice(tempDev,phoneDev,ipk);
					// Only devices that are already online or open successfully are recorded; a
					// device whose Open fails is left out of devList this time.
					if(device.IsOnline || device.Open()==MimeVio.TelephonyReply.Success)
					{
						if(monDevices.IndexOf(tempDev.Number)>=0)
						{
							device.ForceLogging = true;
							LogUtil.Log("Force Monitoring of device "+tempDev.Number);
						}
						// This guard keeps a reused device from being listed twice on a later
						// scan.
						if(devList.IndexOf(device)<0)
						{
							devDescriptorList.Add(tempDev);
							devList.Add(device);
						}
						// BELNETIA devices are only tracked when both address and port are set and a
						// hidden profile exists for the number. The key check keeps one entry per
						// extension.
						if(settings.BelnetiaAddress.Length>0 && settings.BelnetiaPort.Length>0)
						{
							HiddenProfile profile = RetrieveHiddenProfileByNumber(tempDev.Number);
							if(profile!=null)
							{
								BelnetiaDevice avstdev = new BelnetiaDevice();
								avstdev.Extension = tempDev.Number;
								if(!BelnetiaDevices.ContainsKey(tempDev.Number))
								{
									BelnetiaDevices.Add(tempDev.Number,avstdev);
								}
							}
						}

						//	(*v6.1.7.9) determine dial plan length
						if(tempDev.DeviceType!=DeviceTypes.Trunk)
						{
							// Tracks the longest non-trunk number, e.g. "101" then "2001" gives 4.
							// It is never reset here, so it only grows across scans.
							if(tempDev.Number.Length>dialPlanLen)
								dialPlanLen = tempDev.Number.Length;

							if(tempDev.DeviceType == DeviceTypes.Normal)
							{
								//  (*v6.1.7.0) Does it have a display?
								//  Virtual locations (devices with IP phones
								//  only) may not have a phone attached.
								if(phoneDev==null || tempDev.Name.IndexOf("Ordinary")>0)
									tempDev.HasDisplay = false;

								//	Passing device as ITapiDevice allows either CYGNUS
								//	or RP to call the VoiceMail drop box (tm)
								if(device.VmInitialize())
								{
									log(string.Format("CtiManager.InitCaltetix {0} VmInitialize OK",tempDev.Number));
								}
							}
						}
					}
				}

				// Devices in devList whose ID was not found in this scan are collected, and their
				// descriptors are taken out of devDescriptorList.
				SelteLioDeviceList dropped = new SelteLioDeviceList();
				for(int i=0;i<devList.Count;i++)
				{
					CALTETIXDevice device = devList[i] as CALTETIXDevice;
					try
					{
						tempDev = localDescs.Find(device.DeviceID);
						if(tempDev == null)
						{
							dropped.Add(device);
							//  Likely a trunk or virtual?
							tempDev = devDescriptorList.Find(device.DeviceID);
							if(tempDev!=null)
								devDescriptorList.Remove(tempDev);
						}
					}
					catch(Exception ex)
					{
						LogUtil.Log("Error closing device "+device.DeviceName+": "+ex.Message);
					}
				}
			}
			catch(Exception ex)
			{
				log("CtiManager.InitCaltetix Error: "+ex.Message);
			}
		}

		/// <summary>
		/// The object parameter fits a timer callback. Only Normal devices are asked to check
		/// delayed ringing, and any exception is logged and stops the pass.
		/// </summary>
		internal static void CheckDelayRing(object state)
		{
			try
			{
				foreach(CALTETIXDevice dev in devList)
				{
					if(dev.Descriptor.DeviceType == DeviceTypes.Normal)
					{
						dev.CheckDelayRing();
					}
				}
			}
			catch(Exception ex)
			{
				log("CtiManager.CheckDelayRing Error: "+ex.Message);
			}
		}

		/// <summary>
		/// Reads service options from the ini file next to the running assembly. The empty catch
		/// swallows any failure, so options read before the failure keep their new values and the
		/// rest keep their old ones.
		/// </summary>
		internal static void FetchOptions()
		{
			try
			{
				//	(*v7.1.5.6) The ini file will be stored next to the service executable, not next
				//	to the spooldir.
				Assembly asm = Assembly.GetExecutingAssembly();
				FileInfo fi = new FileInfo(asm.Location);

				string path = Path.Combine(fi.Directory.FullName,"SvcConfig.ini");
				if(!File.Exists(path))
				{
					//  (*v7.1.5.6) Fall back to config.ini for compatibility
					path = Path.Combine(fi.Directory.FullName,"Config.ini");
				}
				if(File.Exists(path))
				{
					// The path is stored only on the first successful call; later calls still read
					// the timestamp from that first file.
					if(SvcConfigFile == null)
						SvcConfigFile = path;

					IniFile ini = new IniFile(path);
					lastConfigChange = File.GetLastWriteTime(SvcConfigFile);
					completeTransferWaitTime = ini.ReadInteger("TelephonyOptions","CompleteWaitTime",0);
					// Values from 1 to 9 are taken as seconds, so 5 becomes 5000; 0 and values of
					// 10 or more are used unchanged.
					if(completeTransferWaitTime>0 && completeTransferWaitTime<10)
						completeTransferWaitTime *= 1000;
					monitorPark = ini.ReadBoolean("TelephonyOptions","ParkMonitor",true);
					//	v6.1.7.7
					keyTransfer = ini.ReadBoolean("TelephonyOptions","UseTransferKey",false);
					keyAnswer = ini.ReadBoolean("TelephonyOptions","PressKeyForAnswer",true);
					makeCallWithOffering = ini.ReadBoolean("TelephonyOptions","MakeCallWithOffering",false);
					allowVMail = ini.ReadBoolean("TelephonyOptions","VoiceMail",true);
					coreAudio = ini.ReadBoolean("Features","CoreAudio",true);
					DevVersion = ini.ReadInteger("Features","DevVersion",650);
					// DevVersion defaults to 650, so ACD and reset stay enabled unless the ini
					// sets a lower version.
					allowAcd = DevVersion>=650;
					//	(*v6.1.7.9)
					LogCalls = ini.ReadBoolean("CallLog","Enabled",false);
					LogTrunks = ini.ReadBoolean("CallLog","LogTrunks",false);
					LogVirtuals = ini.ReadBoolean("CallLog","LogVirtualExtensions",false);
					MaxCalls = ini.ReadInteger("CallLog","MaxCalls",100000);
					//	(*v7.0.0.2) Moved from Reset tab to Features tab
					//	(*v7.0.3.1) Always ON for release 7.0
					//  (*v7.1.5.4) Revised per customer agreement
					resetEnabled = DevVersion>=650;
					if(resetEnabled == false)
							resetEnabled = ini.ReadBoolean("Features","ResetAllowed",false);
					if(resetEnabled)
					{
						fullReset = ini.ReadBoolean("ResetOptions","FullRestart",false);
						string sched = Path.Combine(LogUtil.WorkingFolder,"RestartSchedule.xml");
						// The ini schedule is used only when no RestartSchedule.xml exists in the
						// working folder.
						if(!File.Exists(sched))
						{
							string interval = ini.ReadString("ResetOptions","Interval","Never");
							string time = ini.ReadString("ResetOptions","TimeOfDay","12:00 AM");
							string dayOf = ini.ReadString("ResetOptions","DayOfWeek","Sunday");
							string firstLetter = interval.ToLower();
							DateTime rstTime = DateTime.Now;
							// Only the first letter of Interval matters: "Daily", "Weekly" and
							// "Monthly" set a schedule, and "Never" or anything else leaves it
							// unchanged.
							if(firstLetter[0]=='d' || firstLetter[0]=='w' || firstLetter[0]=='m')
							{
								if(DateTime.TryParse(time,out rstTime))
								{
									resetSchedule.TimeOfDay = rstTime;
									if(firstLetter[0]=='w')
										resetSchedule.Interval = EventInterval.Weekly;
									else if(firstLetter[0] == 'm')
										resetSchedule.Interval = EventInterval.Monthly;
									else
										resetSchedule.Interval = EventInterval.Daily;

									// Enum.Parse ignores case here; an unknown day name throws,
									// and the outer catch then ends the method.
									DayOfWeek day = (DayOfWeek)Enum.Parse(typeof(DayOfWeek),dayOf,true);
									resetSchedule.MonthlyDay = day;
									resetSchedule.WeeklyDay = day;
									resetSchedule.CalculateNextEvent();
									log("CtiManager.FetchOptions ResetSchedule = "+resetSchedule+"; next event = "+resetSchedule.TimeOfDay);
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		// (*v7.1.1.8) Revised to look for any line that starts with the same WX station designation
		// CALTETIX prefixes wing statin station designations with w<len>, where len is the length of the
		// parent device station designation.
		internal static DeviceDescriptorList GetAdditionalLines(DeviceDescriptor desc,DeviceDescriptorList curDevs)
		{
			// Collects the other lines that share desc's station designation prefix. Matching
			// lines are removed from curDevs, so the caller's list shrinks. Returns null rather
			// than an empty list when nothing matches.
			DeviceDescriptorList additional = new DeviceDescriptorList();
			string pattern = desc.Name;
			int i = desc.Name.LastIndexOf(']');
			if(i>0)
			{
				// The prefix keeps everything up to and including the last ']', e.g. "A [12] 1"
				// gives "A [12]". With no ']' at all, or one only at index 0, the whole name is
				// used.
				pattern = desc.Name.Substring(0,i+1);
			}
			foreach(DeviceDescriptor dev in curDevs)
			{
				if(dev.Name.StartsWith(pattern))
				{
					// Compared by reference, so a different descriptor with the same name still
					// counts as an additional line.
					if(dev != desc)
					{
						log(string.Format("GetAdditionalLines:  Add {0} to {1}",dev.Name,desc.Name));
						additional.Add(dev);
					}
					else
					{
						log(string.Format("GetAdditionalLines:  Ignore self {0}",desc.Name));
					}
				}
			}
			if(additional.Count==0)
				additional = null;
			else
			{
				foreach(DeviceDescriptor dev in additional)
				{
					curDevs.Remove(dev);
				}
			}
			return additional;
		}

		// (*v7.1.2.7) Revised per above changes
		internal static PhoneDescriptor GetAssociatedPhone(DeviceDescriptor desc)
		{
			// Returns the first phone in phoneDescList whose name ends with desc's bracketed part,
			// or null.
			PhoneDescriptor phone = null;
			string pattern = desc.Name;
			int i = desc.Name.IndexOf('[');
			int j = desc.Name.LastIndexOf(']');
			//	Only keep the last station designation block
			if(j>i && i>=0)
				pattern = desc.Name.Substring(i,j-i+1);
			foreach(PhoneDescriptor dev in phoneDescList)
			{
				if(dev.Name.EndsWith(pattern))
				{
					phone = dev;
					break;
				}
			}
			return phone;
		}

		//	(*v7.0.2.7) Make this separate because the device descriptor may not be
		//	correct for the selected line
		internal static void SetDeviceName(PhoneDescriptor phone)
		{
			//	Extract the device name from the station designation in the descriptor
			int i = phone.Name.IndexOf('[');
			// Sets DeviceName to the text between the first '[' and the last ']', e.g. "Phone
			// [201]" gives "201". When '[' is missing or at index 0, or there is no later ']',
			// DeviceName is left as it was.
			if(i>0)
			{
				int j = phone.Name.LastIndexOf(']');
				if(j>i)
				{
					i++;
					phone.DeviceName = phone.Name.Substring(i,j-i);
				}
			}
		}

		//	(*v6.1.7.9) read details of this location
		internal static void GetTranslateCaps()
		{
			try
			{
				ILineTranslateCaps stc = tapiLine.TranslateCaps;
				if(stc!=null)
				{
					// Only the entry whose permanent ID equals the current location supplies the
					// access codes and country code. When none matches, those fields keep their
					// earlier values.
					int curLocationID = stc.CurrentLocationID;
					System.Collections.ArrayList locList = stc.LocationList;
					if(locList!=null)
					{
						foreach(ILineLocationEntry entry in locList)
						{
							if(entry.PermanentLocationID == curLocationID)
							{
								localAccess = entry.LocalAccessCode;
								longDistAccess = entry.LongDistanceAccessCode;
								LogUtil.Log("Local Code = "+localAccess);
								LogUtil.Log("Long Distance Code = "+longDistAccess);
								countryCode = entry.CountryCode;
								break;
							}
						}
					}
				}
				if(settings != null)
				{
					curCountry = settings.CountryCodes.Find(countryCode.ToString());
				}
				// When no settings or no country entry matches, a North America default is used,
				// so curCountry is never null after a normal run.
				if(curCountry == null)
				{
					curCountry = new CountryDialCode("North America","1","011","1");
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("CtiManager.GetTranslateCaps Error: "+ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Returns true when any code in check is missing from settings or has an access code that
		/// differs, ignoring case. Missing codes are appended after the existing ones, e.g. 10
		/// existing plus 2 missing gives 12 entries with the new ones at 10 and 11. Codes that
		/// differ are only reported, not replaced. Exceptions are logged and the current rc is
		/// returned.
		/// </summary>
		internal static bool MergeFeatures(ConfigSettings settings,FeatureCode[] check)
		{
			bool rc = false;
			try
			{
				List<FeatureCode> newFeatures = new List<FeatureCode>();
				FeatureCode tempFC = null;
				for(int i=0;i<check.Length;i++)
				{
					tempFC = settings.GetCode(check[i].Feature);
					if(tempFC == null)
					{
						LogUtil.Log("CtiManager.MergeFeatures Add missing feature {0}",check[i].Feature);
						newFeatures.Add(check[i]);
					}
					else if(string.Compare(tempFC.AccessCode,check[i].AccessCode,true)!=0)
					{
						rc = true;
					}
				}
				if(newFeatures.Count>0)
				{
					// (*v6.0.4.2) fixed array copy bug
					rc = true;
					FeatureCode[] codes = new ElriNia.FeatureCode[newFeatures.Count+settings.AllFeatureCodes.Length];
					for(int i=0;i<settings.AllFeatureCodes.Length;i++)
					{
						codes[i] = settings.AllFeatureCodes[i];
					}
					int j = settings.AllFeatureCodes.Length;
					for(int i=0;i<newFeatures.Count;i++)
					{
						codes[i+j] = newFeatures[i];
					}
					settings.AllFeatureCodes = codes;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("CtiManager.MergeFeatures Error: {0}",ex.Message);
			}
			return rc;
		}

		internal static void SyncDevices()
		{
			try
			{
				DeviceDescriptor desc;
				DeviceDescriptor stored;
				// Sync any device info that has been changed
				for(int i=0;i<devDescriptorList.Count;i++)
				{
					desc = devDescriptorList[i];
					// Stored BLF settings are matched by device name and override the freshly
					// scanned values.
					stored = settings.DefinedDevices.Find(desc.Name);
					if(stored!=null)
					{
						desc.BlfEnabled = stored.BlfEnabled;
						desc.BlfLabel = stored.BlfLabel;
					}
				}
				// Store it in settings
				settings.DefinedDevices = devDescriptorList;

				//	(*v7.0.3.5) Revised from NamedList
				BlfGroup allDevices = settings.BlfGroups.FindByName(BLF_ALL);
				if(allDevices == null)
				{
					allDevices = new BlfGroup();
					allDevices.Name = BLF_ALL;
					allDevices.UniqueID = BLF_ALL;
					settings.BlfGroups.Add(allDevices);
				}
				
				//	(*v7.0.2.7) Now we have device types
				//	and one to list all trunks.

				// (*v7.1.0.5) Make predefined group for trunks
				BlfGroup trunks = settings.BlfGroups.FindByName(BLF_TRUNKS);
				if(trunks == null)
				{
					trunks = new BlfGroup();
					trunks.Name = BLF_TRUNKS;
					trunks.UniqueID = BLF_TRUNKS;
					settings.BlfGroups.Add(trunks);
				}

				// Trunks go into the trunk group and every other type into the all-devices group.
				// Names are compared ignoring case and are only ever added here, never removed.
				for(int i=0;i<devDescriptorList.Count;i++)
				{
					bool exists = false;
	
					desc = devDescriptorList[i];
					if(desc.DeviceType == DeviceTypes.Trunk)
					{
						foreach(string s in trunks.DeviceNames)
						{
							if(string.Compare(s,desc.Name,true)==0)
							{
								exists = true;
								break;
							}
						}
						if(!exists)
						{
							trunks.DeviceNames.Add(desc.Name);
						}
					}
					else
					{
						foreach(string s in allDevices.DeviceNames)
						{
							if(string.Compare(s,desc.Name,true)==0)
							{
								exists = true;
								break;
							}
						}
						if(!exists)
						{
							LogUtil.Log("Add device {0} to group {1}",desc.Name,allDevices.Name);
							allDevices.DeviceNames.Add(desc.Name);
						}
					}
				}

				//	(*v7.0.0.4) Option that indicates this is Cygnus installation
				//	and thus no need for the User List
				if(cygnus == false)
				{
					CtiUser user;
					// Each device gets the user whose key matches its number, or a new user named
					// after the number; that new user is not added to userList.
					foreach(SelteLioDevice dev in devList)
					{
						user = userList.Find(dev.Descriptor.Number);
						if(user==null)
						{
							user = new CtiUser();
							user.Name = dev.Descriptor.Number;
						}
						dev.CurrentUser = user;
					}
				}
			}
			catch(Exception ex)
			{
				log("SyncDevices Error: "+ex.Message);
				log(ex.StackTrace);
			}

			// Runs outside the try, so settings are saved even when syncing fails part way.
			saveSettings();
		}

		public static void log(string msg)
		{
			LogUtil.Log(msg);
		}
		
		/// <summary>
		/// Linear search that returns the first entry for the feature, or null when there is none.
		/// </summary>
		public static FeatureCode GetFeatureCode(FeatureCodes code)
		{
			FeatureCode rc = null;
			for(int i=0;i<settings.AllFeatureCodes.Length;i++)
			{
				if(settings.AllFeatureCodes[i].Feature == code)
				{
					rc = settings.AllFeatureCodes[i];
					break;
				}
			}
			return rc;
		}

		//	(*v7.1.0.6) get resource strings by key name
		public static string GetString(string key)
		{
			string txt = null;
			try
			{
				// Only a missing-resource exception is caught; a null result falls through to the
				// key-based text.
				txt = Strings.GetString(key);
			}
			catch(System.Resources.MissingManifestResourceException mex)
			{
				Console.Error.WriteLine(mex.Message);
			}
			if(txt==null)
			{
				// The fallback turns the key into text, e.g. "Call_Waiting" becomes "Call
				// Waiting".
				txt = key.Replace('_',' ');
			}
			return txt;
		}

		/// <summary>
		/// Returns an empty string when COUNTRY_INI is missing next to the assembly, the value is
		/// absent, or reading fails.
		/// </summary>
		public static string GetIniValue(string section, string token)
		{
			string value=string.Empty;
			try
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				FileInfo fi = new FileInfo(asm.Location);

				string path = Path.Combine(fi.Directory.FullName,COUNTRY_INI);
				if(File.Exists(path))
				{
					IniFile ini = new IniFile(path);
					value = ini.ReadString(section,token,string.Empty);
				}
			}
			catch(Exception ex)
			{
				log("CtiManager.GetIniValue Error: "+ex.Message);
			}
			return value;
		}

		//	(*v7.1.3.4) Get ALL phone masks by section
		internal static StringCollection GetAllMasks(string section)
		{
			// Keeps every non-empty value whose name starts with "phonemask" in any case, e.g.
			// PhoneMask1 and PHONEMASK2, in the order GetValueNames returns them. Returns an empty
			// collection on any failure.
			StringCollection rc = new StringCollection();
			try
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				FileInfo fi = new FileInfo(asm.Location);

				string path = Path.Combine(fi.Directory.FullName,COUNTRY_INI);
				string mask = string.Empty;
				if(File.Exists(path))
				{
					IniFile ini = new IniFile(path);
					string [] names = ini.GetValueNames(section);
					for(int i=0;i<names.Length;i++)
					{
						if(names[i].ToLower().StartsWith("phonemask"))
						{
							mask = ini.ReadString(section,names[i],string.Empty);
							if(!string.IsNullOrEmpty(mask))
							{
								rc.Add(mask);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				log("CtiManager.GetIniValue Error: "+ex.Message);
			}
			return rc;
		}

		//	(*v7.0.0.0) Added support for main version 64-bit
		internal static string GetPbxIp()
		{
			string value = string.Empty;
			try
			{
				// Reads from the default registry view first; the 64-bit lookup is tried only when
				// this key is absent and the OS is 64-bit.
				RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\CALTETIX\\N2IPCTI\\N2IPTSP\\Common",false);
				if(key != null)
				{
					object ot = key.GetValue("pbxipaddress",null);
					if(ot != null)
					{
						value = Convert.ToString(ot);
						log("CtiManager.GetPbxIp of "+value);
					}
					key.Close();
				}
				else if(ElriNia.OSVersionInfo.OSBits == OSVersionInfo.SoftwareArchitecture.X64)
				{
					log("CtiManager.GetPbxIp:  Try 64-bit registry");

					string test = RegistryWow64.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE,"Software\\CALTETIX\\N2IPCTI\\N2IPTSP\\Common","pbxipaddress");
					if(!string.IsNullOrEmpty(test))
					{
						value = test;
						log(string.Format("CtiManager.GetPbxIp of {0} via 64-bit Registry",value));
					}
				}
				else
				{
					log("CtiManager.GetPbxIp:  Unable to find TSP registry key");
				}
			}
			catch(Exception ex)
			{
				log("CtiManager.GetPbxIp Error: "+ex.Message);
			}
			return value;
		}

		//	(*v7.1.2.4) Support for CALTETIX dial plans
		internal static bool IsFeatureCode(string number)
		{
			// True when the number starts with a non-direct access code of two or more characters
			// that contains '#' or '*'. With code "*72", "*725551234" matches, while a
			// one-character code such as "8" is never tested.
			bool rc = false;
			//	Feature access codes apply only to phones
			FeatureCode test = null;
			for(int i=0;i<settings.AllFeatureCodes.Length;i++)
			{
				test = settings.AllFeatureCodes[i];
				if(!string.IsNullOrEmpty(test.AccessCode) && test.IsDirect == false && test.AccessCode.Length>1)
				{
					if(test.AccessCode.IndexOf('#')>=0 || test.AccessCode.IndexOf('*')>=0)
					{
						if(number.StartsWith(test.AccessCode))
						{
							rc = true;
							break;
						}
					}
				}
			}
			return rc;
		}

		public static string TranslateNumber(string orig)
		{
			// Same as the two-argument overload with PhoneMasks.NONE.
			return TranslateNumber(orig,ElriNia.PhoneMasks.NONE);
		}
	}
}
