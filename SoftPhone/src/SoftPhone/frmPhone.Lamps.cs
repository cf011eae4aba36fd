/*
 * Handles lamp-change events by choosing images for phone buttons. It also turns mouse clicks on
 * line, option and DSS keys, the cursor jog key and the dialpad into PressKey calls, and clips the
 * phone's controls to the shapes of their bitmaps. When OnLampChange is called off the UI thread,
 * it only queues the event in m_lampEvents under m_evtLock. On the UI thread it updates the
 * KeyLamp entries in m_CurLamps, picks an image index and records the state of local keys in
 * m_FixedLamps. The click handlers read a numeric id from the control's Tag, either a string or an
 * int, and map it onto ButtonIds; a right click can also register the key with m_client's custom
 * window.
 */
namespace SoftPhone {
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using CtiClientCommon;
	using TorvoTix.Controls;
	using TorvoTix.UdpEvent;
	using ElriNia;
	using Constants;

	public partial class frmPhone : Form, IPhoneForm {
		/// <summary>
		/// Finds the target button from the key kind and number, then turns the lamp's state and
		/// color into an image index for it; message waiting number 515 is drawn on btnMW instead.
		/// </summary>
		private void OnLampChange(LampChangeArgs args ){
			if(InvokeRequired){
				// Off the UI thread nothing is drawn on this call; the event is only queued, and
				// the lock guards m_lampEvents because it is touched from more than one thread.
				lock(m_evtLock){ m_lampEvents.Enqueue(args); }
				return;
			}
			try{
				KeyLamp aKey = null;
				int imgIndex = 0;
				PicListButton b = null;
				bool bLked = false;
				LogUtil.Log("frmPhoneUSA.OnLampChange {0}",args);
				// Non-local keys are looked up by number in both m_CurLamps and m_BlfKeys; a
				// number found in neither leaves b null.
				if(args.KeyKind != DeviceTypes.LocalKey){
					if(m_CurLamps.ContainsKey(args.Number)){
						aKey = m_CurLamps[args.Number];
						// Keys numbered above 40 keep their stored color and pattern. A green
						// update only records GreenPattern, and the args are rewritten to the
						// stored pattern and color. bLked is set for every key above 40, not only
						// for green updates.
						if(aKey.KeyNumber > 40){
							bLked = true;
							//Override this incoming lamp light behavior
							if(args.Color == LampColor.Green){
								aKey.GreenPattern = args.State;
								args.State = aKey.Pattern;
								args.Color = aKey.Color;
							}
						}else{
							// Keys numbered 40 or below simply take the incoming color and pattern
							// as their new state.
							aKey.Color = args.Color;
							aKey.Pattern = args.State;
						}
					}
					if(m_BlfKeys.ContainsKey(args.Number)){
						b = m_BlfKeys[args.Number];
					}
				}else{
					// Local keys map by fixed number onto the function buttons; any other number
					// leaves b null and falls through to the message waiting check below.
					switch(args.Number){
						case 1:{
							b = btnTransfer;
							break;
						}
						case 6:{
							b = btnFeature;
							break;
						}
						case 7:{
							b = btnAnswer;
							break;
						}
						case 8:{
							b = btnSpeaker;
							break;
						}
						case 9:{
							b = btnCall;
							break;
						}
						case 10:{
							b = btnMic;
							break;
						}
					}
				}
				if(b != null){
					// Base index is 0 for off, 1 for green and 2 for any other color. A steady
					// lamp on a key above 40 always uses 2, whatever its color.
					if(args.State == LampPattern.Off){
						imgIndex = 0;
					}else if(args.State == LampPattern.Steady){
						if(bLked){
							imgIndex = 2;
						}else{
							//0x8000 is green - on new R3 phones idle lamps are green instead of red
							if(args.Color == LampColor.Green){
								imgIndex = 1;
							}else{
								imgIndex = 2;
							}
						}
					}else{
						//0x8000 is green - on new R3 phones idle lamps are green instead of red
						if(args.Color == LampColor.Green){
							imgIndex = 1;
						}else{
							imgIndex = 2;
						}
					}
					// Doubling gives each base state a pair of images. For example, a steady lamp
					// on key 45 whose GreenPattern is not Off gives 2 * 2 = 4, plus 2 = 6.
					imgIndex *= 2;
					if(bLked && aKey != null && aKey.GreenPattern != LampPattern.Off){
						imgIndex += 2;
					}
					// The modulo keeps the index inside the button's image list; with six images,
					// 6 wraps to 0. An empty list makes the modulo throw, and the catch below logs
					// it.
					imgIndex %= b.ImageList.Images.Count;
					b.ImageIndex = imgIndex;
					b.Refresh();
					LogUtil.Log("frmPhoneUsa.OnLampChange image index {0} for button {1}",imgIndex,args.Number);
					if(args.KeyKind == DeviceTypes.LocalKey){
						//Remember this FIXED (function) key lamp status
						m_FixedLamps[b] = args;
					}
				}else if(args.Number == 515){//Message Waiting System Key on these phones
					// The Tag keeps the latest args. Green selects image 2, red 1 and amber 4; any
					// other color leaves the current image in place.
					btnMW.Tag = args;
					if(args.Color == LampColor.Green){
						//MW Indicator
						btnMW.ImageIndex = 2;
					}else if(args.Color == LampColor.Red){
						btnMW.ImageIndex = 1;
					}else if(args.Color == LampColor.Amber){
						btnMW.ImageIndex = 4;
					}
					btnMW.Refresh();
				}
			}catch(Exception ex){
				// Only the message is logged and nothing is rethrown, so a failed update leaves
				// the button as it was.
				LogUtil.Log("frmPhone.OnLampChange Error: {0}",ex.Message);
			}
		}
		/// <summary>
		/// The Tag holds a 1-based key number. A Tag of any other type leaves id at -1, and the
		/// click is ignored. An unparsable string leaves id at 0, which passes the check and maps
		/// to the ButtonIds value just before LineKey1.
		/// </summary>
		private void Blf_Click(object sender, MouseEventArgs e) {
			try{
				int id = -1;
				Control btn = (Control)sender;
				//btn.Tag can be a string or an int... 
				if(btn.Tag is string){
					String sID = (string)btn.Tag;
					Int32.TryParse(sID,out id);
				}else if(btn.Tag is int){
					id = (int)btn.Tag;
				}
				if(id >= 0){
					// The Tag is converted to a 0-based offset from LineKey1, so a Tag of 1 gives
					// LineKey1 and a Tag of 5 gives LineKey1 + 4.
					id--;
					ButtonIds bId = (ButtonIds)(id + (int)ButtonIds.LineKey1);
					LogUtil.Log("frmPhone.Blf_Click Control {0} Key {1}",btn.Name,bId);
					// Left click to dial, and right click for custom window 
					if(e.Button == MouseButtons.Left){
						PressKey(bId);
					}else if(e.Button == MouseButtons.Right){
						// Custom Window 
						if(m_client.AllowCustomWindow && bId >= ButtonIds.LineKey1 && bId <= ButtonIds.DSSKey60){
							CustomFunction aFunc = new CustomFunction();
							int iFunc = 0;
							if(bId < ButtonIds.OptKey1){
								// Line keys number from 1, so LineKey3 gives 3, which is formatted
								// as "03".
								iFunc = (int)bId - (int)ButtonIds.LineKey1 + 1;
								aFunc.TypeName = string.Format(Strings.GetString("LKxx"),iFunc.ToString("D2"));
							}else if(bId < ButtonIds.DSSKey1){
								iFunc = (int)bId - (int)ButtonIds.OptKey1 + 1;
								// Keys from OptKey1 continue the line numbering: OptKey1
								// gives 1 + 24 = 25, shown as "25".
								iFunc += 24;
								aFunc.TypeName = string.Format(Strings.GetString("LKxx"),iFunc.ToString("D2"));
							}else{
								// DSS keys restart at 1 with three digits, so DSSKey1 gives
								// "001".
								iFunc = (int)bId - (int)ButtonIds.DSSKey1 + 1;
								aFunc.TypeName = string.Format(Strings.GetString("DSSxxx"),iFunc.ToString("D3"));
							}
							aFunc.TypeValue = bId;
							// The tooltip text of the clicked button becomes the key text. A
							// sender that is not a PicListButton throws here, and the catch below
							// logs it.
							aFunc.KeyText = tipPhone.GetToolTip((PicListButton)sender).Trim();
							aFunc.IsPhoneButton = true;
							// Left clicks press the key; right clicks only register it with the
							// client, and do so only when the client allows a custom window.
							m_client.RegisterToCustomWindow(aFunc);
						}
					}
				}
			}catch(Exception ex){
				LogUtil.Log("frmPhone.Blf_Click Error {0}",ex.Message);
			}
		}

		private void btnCursor_Click(object sender, System.EventArgs e) {
			Console.WriteLine("Cursor Click Behavior {0}",btnCursor.CurrentCursor);
			int iKey = 0;
			// CurrentCursor is 1-based: 1 (the centre) maps to Enter and each later value to the next
			// ButtonIds after it, so both enums must list directions in the same order.
			iKey = (int)btnCursor.CurrentCursor - 1;
			// For example, a CurrentCursor of 3 gives iKey 2, which maps to the ButtonIds value
			// two places after Enter.
			ButtonIds bId = (ButtonIds)(iKey + (int)ButtonIds.Enter);
			LogUtil.Log("frmPhone KeyPress {0} via Jog Key (Cursor)",bId);
			PressKey(bId);
		}
		/// <summary>
		/// Unlike Blf_Click, the Tag value is cast straight to ButtonIds with no offset. The key is
		/// pressed only when a client exists, and this handler has no exception handling of its
		/// own.
		/// </summary>
		private void dialpad_Click(object sender, System.EventArgs e) {
			int id = -1;
			Control btn = (Control)sender;
			//btn.Tag can be a string or an int... 
			if(btn.Tag is string){
				String sID = (string)btn.Tag;
				Int32.TryParse(sID,out id);
			}else if(btn.Tag is int){
				id = (int)btn.Tag;
			}
			if(id >= 0){
				ButtonIds bId = (ButtonIds)id;
				Console.WriteLine("Dial {0}",bId);
				if(m_client != null){
					PressKey(bId);
				}
			}
		}

		#region Silly Irregular Phone

		/// <summary>
		/// Sets each listed control's region from the control's Image as it is at the time of the
		/// call, so each control takes the outline of its bitmap.
		/// </summary>
		private void drawIrregularShapes(){
			BitmapRegion.BitmapRegion.CreateControlRegion(dss60,dss60.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss59,dss59.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss58,dss58.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss57,dss57.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss56,dss56.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss55,dss55.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss54,dss54.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss53,dss53.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss52,dss52.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss51,dss51.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss50,dss50.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss49,dss49.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss48,dss48.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss47,dss47.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss46,dss46.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss45,dss45.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss44,dss44.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss43,dss43.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss42,dss42.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss41,dss41.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss40,dss40.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss39,dss39.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss38,dss38.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss37,dss37.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss36,dss36.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss35,dss35.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss34,dss34.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss33,dss33.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss32,dss32.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss31,dss31.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss30,dss30.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss29,dss29.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss28,dss28.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss27,dss27.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss26,dss26.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss25,dss25.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss24,dss24.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss23,dss23.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss22,dss22.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss21,dss21.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss20,dss20.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss19,dss19.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss18,dss18.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss17,dss17.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss16,dss16.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss15,dss15.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss14,dss14.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss13,dss13.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss12,dss12.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss11,dss11.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss10,dss10.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss9,dss9.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss8,dss8.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss7,dss7.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss6,dss6.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss5,dss5.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss4,dss4.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss3,dss3.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss2,dss2.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(dss1,dss1.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt16,opt16.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt8,opt8.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt15,opt15.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt7,opt7.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt14,opt14.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt6,opt6.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt13,opt13.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt5,opt5.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt12,opt12.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt4,opt4.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt11,opt11.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt3,opt3.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt10,opt10.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt2,opt2.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt9,opt9.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(opt1,opt1.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk24,lk24.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk23,lk23.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk22,lk22.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk21,lk21.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk20,lk20.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk19,lk19.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk18,lk18.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk17,lk17.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk16,lk16.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk15,lk15.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk14,lk14.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk13,lk13.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk12,lk12.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk11,lk11.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk10,lk10.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk9,lk9.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk8,lk8.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk7,lk7.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk6,lk6.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk5,lk5.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk4,lk4.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk3,lk3.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk2,lk2.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(lk1,lk1.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnSoftKey3,btnSoftKey3.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnMenu,btnMenu.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnFeature,btnFeature.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnHold,btnHold.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnClear,btnClear.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnHook2,btnHook2.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnCursor,btnCursor.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnSoftKey4,btnSoftKey4.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnSoftKey2,btnSoftKey2.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnSoftKey1,btnSoftKey1.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnHelp,btnHelp.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnExit,btnExit.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnSecurity2,btnSecurity2.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnMW,btnMW.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnSecurity,btnSecurity.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnTransfer,btnTransfer.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnCall,btnCall.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnAnswer,btnAnswer.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnSpeaker,btnSpeaker.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnMic,btnMic.Image);
			BitmapRegion.BitmapRegion.CreateControlRegion(btnHook,btnHook.Image);
		}
		#endregion
		
		/// <summary>
		/// Closing the form goes through the normal WinForms close path, so any FormClosing
		/// handlers still run.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e) {
			Close();
		}
	}
}
