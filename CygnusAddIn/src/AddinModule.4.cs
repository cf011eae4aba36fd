/*
 * Builds the add-in's Outlook command bars, context menu and ribbon tabs, loading captions and
 * images from resources and attaching click handlers.
 */
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Drawing;

using CygnusAddIn;
using SysDebug = System.Diagnostics.Debug;

using SrvRemoting = Constants.Remoting;
using Constants.Common;
using Constants.Phone;
using Constants.Ribbon;
using Constants.Presence;

namespace CygnusAddIn
{
	/// <summary>
	/// Add-in Express Ribbon Add-in module
	/// </summary>
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		/// <summary>
		/// All twenty-four numbered dial, transfer and conference context-menu buttons share
		/// DoClick, and the eight ribbon dial buttons share OnRBtnClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
			this.adxOlExplorerStandard = new AddinExpress.MSO.ADXOlExplorerCommandBar(this.components);
			this.adxBtnMainCaltetix = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.adxBtnMainDial = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnMainTransfer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnMainConf = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxOutlookEvents = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
			this.adxCmdBarTools = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.adxCmdBarCygnus = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxBtnPops = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConfig = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxOlInspectorStandard = new AddinExpress.MSO.ADXOlInspectorCommandBar(this.components);
			this.adxBtnInspectorDial = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnInspectorTransfer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnInspectorConf = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxInspBarPresence = new AddinExpress.MSO.ADXOlInspectorCommandBar(this.components);
			this.btnPresenceCaltetix = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.btnSetPresence = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.ilPresence = new System.Windows.Forms.ImageList(this.components);
			this.btnPresenceState = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxRTPresence = new AddinExpress.MSO.ADXRibbonTab(this.components);
			this.adxRGPresence = new AddinExpress.MSO.ADXRibbonGroup(this.components);
			this.adxRBPresence = new AddinExpress.MSO.ADXRibbonBox(this.components);
			this.RBtnCaltetix = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.ilLarge = new System.Windows.Forms.ImageList(this.components);
			this.RBtnSetPresence = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.RBtnPresenceState = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxExpContext = new AddinExpress.MSO.ADXContextMenu(this.components);
			this.adxCMCaltetix = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxCMDial = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxBtnDial1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnDial2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnDial3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnDial4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnDial5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnDial6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnDial7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnDial8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCMTransfer = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxCMSuper = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxBtnSuper1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSuper2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSuper3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSuper4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSuper5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSuper6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSuper7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSuper8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCMBlind = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxBtnBlind1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBlind2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBlind3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBlind4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBlind5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBlind6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBlind7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBlind8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCMConf = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxBtnConf1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConf2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConf3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConf4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConf5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConf6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConf7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnConf8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnSpeed = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxRTCaltetix = new AddinExpress.MSO.ADXRibbonTab(this.components);
			this.adxRGCaltetix = new AddinExpress.MSO.ADXRibbonGroup(this.components);
			this.adxRMDial = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.adxRBDial1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDial2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDial3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDial4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDial5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDial6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDial7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDial8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBDrop = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRMTransfer = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.adxRMSuper = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.adxRBSuper1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSuper2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSuper3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSuper4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSuper5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSuper6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSuper7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSuper8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRMBlind = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.adxRBBlind1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBBlind2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBBlind3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBBlind4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBBlind5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBBlind6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBBlind7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBBlind8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRMConf = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.adxRBConf1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBConf2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBConf3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBConf4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBConf5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBConf6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBConf7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBConf8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRBSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
			// 
			// adxOlExplorerStandard
			// 
			resources.ApplyResources(this.adxOlExplorerStandard, "adxOlExplorerStandard");
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).CommandBarTag = "aecbf2a5-3d10-43fe-8a27-00bf8851aeab";
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainCaltetix)));
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)));
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)));
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)));
			this.adxOlExplorerStandard.ItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).Position = AddinExpress.MSO.ADXMsoBarPosition.msoBarLeft;
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlExplorerStandard)).UpdateCounter = 11;
			// 
			// adxBtnMainCaltetix
			// 
			resources.ApplyResources(this.adxBtnMainCaltetix, "adxBtnMainCaltetix");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainCaltetix)).ControlTag = "7aedfc4e-0f95-4745-b3fd-92ad5148819d";
			this.adxBtnMainCaltetix.Image = 9;
			this.adxBtnMainCaltetix.ImageList = this.imageList1;
			this.adxBtnMainCaltetix.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainCaltetix)).OlExplorerItemTypes = ((AddinExpress.MSO.ADXOlExplorerItemTypes)((((((((AddinExpress.MSO.ADXOlExplorerItemTypes.olMail | AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olContact) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olTask) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olNote) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olJournal) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olDiscussion) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olPost)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainCaltetix)).OlInspectorItemTypes = ((AddinExpress.MSO.ADXOlInspectorItemTypes)(0));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainCaltetix)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpDisable;
			this.adxBtnMainCaltetix.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaptionBelow;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainCaltetix)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainCaltetix)).UpdateCounter = 10;
			this.adxBtnMainCaltetix.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainCaltetix_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList1.Images.SetKeyName(0, "Tech Configuration.ico");
			this.imageList1.Images.SetKeyName(1, "Phone.ico");
			this.imageList1.Images.SetKeyName(2, "Dial.gif");
			this.imageList1.Images.SetKeyName(3, "Image7.gif");
			this.imageList1.Images.SetKeyName(4, "Image8.gif");
			this.imageList1.Images.SetKeyName(5, "transfer.PNG");
			this.imageList1.Images.SetKeyName(6, "B_Dial.bmp");
			this.imageList1.Images.SetKeyName(7, "B_Conf.bmp");
			this.imageList1.Images.SetKeyName(8, "B_Transfer.bmp");
			this.imageList1.Images.SetKeyName(9, "icon_CALTETIX16.gif");
			this.imageList1.Images.SetKeyName(10, "phone_pick_up16x16.gif");
			this.imageList1.Images.SetKeyName(11, "phone_conference16x16.gif");
			this.imageList1.Images.SetKeyName(12, "Phone_Transfer16x16.gif");
			this.imageList1.Images.SetKeyName(13, "Phone_Dial.png");
			this.imageList1.Images.SetKeyName(14, "phone_conference.png");
			this.imageList1.Images.SetKeyName(15, "Phone_Transfer.png");
			// 
			// adxBtnMainDial
			// 
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).BeginGroup = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).ControlTag = "3ff086ef-d6c8-4007-a65d-7f2424967155";
			this.adxBtnMainDial.Image = 2;
			this.adxBtnMainDial.ImageList = this.imageList1;
			this.adxBtnMainDial.ImageTransparentColor = System.Drawing.Color.Magenta;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpDisable;
			this.adxBtnMainDial.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).Tag = "0";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainDial)).UpdateCounter = 13;
			this.adxBtnMainDial.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainDial_Click);
			// 
			// adxBtnMainTransfer
			// 
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).ControlTag = "7492a483-c171-4682-9ccc-da96567a9f93";
			this.adxBtnMainTransfer.Image = 4;
			this.adxBtnMainTransfer.ImageList = this.imageList1;
			this.adxBtnMainTransfer.ImageTransparentColor = System.Drawing.Color.Magenta;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpDisable;
			this.adxBtnMainTransfer.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).Tag = "1";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).Temporary = true;
			resources.ApplyResources(this.adxBtnMainTransfer, "adxBtnMainTransfer");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).UpdateCounter = 21;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainTransfer)).Visible = false;
			this.adxBtnMainTransfer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainTransfer_Click);
			// 
			// adxBtnMainConf
			// 
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).ControlTag = "38eef174-a71e-4b77-8369-dd0f1e4bffaf";
			this.adxBtnMainConf.Image = 3;
			this.adxBtnMainConf.ImageList = this.imageList1;
			this.adxBtnMainConf.ImageTransparentColor = System.Drawing.Color.Magenta;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpDisable;
			this.adxBtnMainConf.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).Tag = "2";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).Temporary = true;
			resources.ApplyResources(this.adxBtnMainConf, "adxBtnMainConf");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).UpdateCounter = 20;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnMainConf)).Visible = false;
			this.adxBtnMainConf.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainConf_Click);
			// 
			// adxCmdBarTools
			// 
			resources.ApplyResources(this.adxCmdBarTools, "adxCmdBarTools");
			this.adxCmdBarTools.CommandBarTag = "c9472f32-7ce2-4cc6-8efb-a57364b57438";
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCmdBarTools.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxCmdBarCygnus)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCmdBarTools.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConfig)));
			this.adxCmdBarTools.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
			this.adxCmdBarTools.Temporary = true;
			this.adxCmdBarTools.UpdateCounter = 10;
			// 
			// adxCmdBarCygnus
			// 
			resources.ApplyResources(this.adxCmdBarCygnus, "adxCmdBarCygnus");
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCmdBarCygnus.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnPops)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCmdBarCygnus)).ControlTag = "74774dbe-8394-4505-9ef1-aba4ceac129b";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCmdBarCygnus)).OlExplorerItemTypes = ((AddinExpress.MSO.ADXOlExplorerItemTypes)((((((((AddinExpress.MSO.ADXOlExplorerItemTypes.olMail | AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olContact) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olTask) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olNote) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olJournal) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olDiscussion) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olPost)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCmdBarCygnus)).OlInspectorItemTypes = ((AddinExpress.MSO.ADXOlInspectorItemTypes)(0));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCmdBarCygnus)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCmdBarCygnus)).UpdateCounter = 11;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCmdBarCygnus)).Visible = false;
			// 
			// adxBtnPops
			// 
			resources.ApplyResources(this.adxBtnPops, "adxBtnPops");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnPops)).ControlTag = "dd2993aa-285e-49e6-bc83-47919e5927c5";
			this.adxBtnPops.Image = 0;
			this.adxBtnPops.ImageList = this.imageList1;
			this.adxBtnPops.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnPops)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnPops)).UpdateCounter = 5;
			this.adxBtnPops.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnPops_Click);
			// 
			// adxBtnConfig
			// 
			resources.ApplyResources(this.adxBtnConfig, "adxBtnConfig");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConfig)).ControlTag = "cdbf1fb8-95fa-435e-84d9-19e6f71cbda4";
			this.adxBtnConfig.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConfig)).OlExplorerItemTypes = ((AddinExpress.MSO.ADXOlExplorerItemTypes)((((((((AddinExpress.MSO.ADXOlExplorerItemTypes.olMail | AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olContact) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olTask) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olNote) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olJournal) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olDiscussion) 
			| AddinExpress.MSO.ADXOlExplorerItemTypes.olPost)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConfig)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConfig)).UpdateCounter = 7;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConfig)).Visible = false;
			this.adxBtnConfig.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnPops_Click);
			// 
			// adxOlInspectorStandard
			// 
			resources.ApplyResources(this.adxOlInspectorStandard, "adxOlInspectorStandard");
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlInspectorStandard)).CommandBarTag = "38e655d3-7ef4-4ba2-b4b7-896cc0cf3c00";
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxOlInspectorStandard)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)));
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxOlInspectorStandard)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)));
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxOlInspectorStandard)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)));
			this.adxOlInspectorStandard.ItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlInspectorStandard)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlInspectorStandard)).UpdateCounter = 14;
			((AddinExpress.MSO.ADXCommandBar)(this.adxOlInspectorStandard)).UseForRibbon = true;
			// 
			// adxBtnInspectorDial
			// 
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).BeginGroup = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).ControlTag = "b3f2ebe9-29cb-4888-b615-d4929da6d176";
			this.adxBtnInspectorDial.Image = 2;
			this.adxBtnInspectorDial.ImageList = this.imageList1;
			this.adxBtnInspectorDial.ImageTransparentColor = System.Drawing.Color.Magenta;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpDisable;
			this.adxBtnInspectorDial.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).Tag = "0";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).Temporary = true;
			resources.ApplyResources(this.adxBtnInspectorDial, "adxBtnInspectorDial");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorDial)).UpdateCounter = 17;
			this.adxBtnInspectorDial.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnInspectorDial_Click);
			// 
			// adxBtnInspectorTransfer
			// 
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).ControlTag = "5edfcf3e-56c5-4d58-9583-ba51c1f63409";
			this.adxBtnInspectorTransfer.Image = 4;
			this.adxBtnInspectorTransfer.ImageList = this.imageList1;
			this.adxBtnInspectorTransfer.ImageTransparentColor = System.Drawing.Color.Magenta;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpDisable;
			this.adxBtnInspectorTransfer.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).Tag = "1";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).Temporary = true;
			resources.ApplyResources(this.adxBtnInspectorTransfer, "adxBtnInspectorTransfer");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).UpdateCounter = 15;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorTransfer)).Visible = false;
			this.adxBtnInspectorTransfer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnInspectorTransfer_Click);
			// 
			// adxBtnInspectorConf
			// 
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).ControlTag = "a5461031-9c53-48c6-a940-937c9fee2a06";
			this.adxBtnInspectorConf.Image = 3;
			this.adxBtnInspectorConf.ImageList = this.imageList1;
			this.adxBtnInspectorConf.ImageTransparentColor = System.Drawing.Color.Magenta;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpDisable;
			this.adxBtnInspectorConf.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).Tag = "2";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).Temporary = true;
			resources.ApplyResources(this.adxBtnInspectorConf, "adxBtnInspectorConf");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).UpdateCounter = 15;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnInspectorConf)).Visible = false;
			this.adxBtnInspectorConf.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnInspectorConf_Click);
			// 
			// adxInspBarPresence
			// 
			resources.ApplyResources(this.adxInspBarPresence, "adxInspBarPresence");
			((AddinExpress.MSO.ADXCommandBar)(this.adxInspBarPresence)).CommandBarTag = "24355005-5fed-4fb3-8674-094e41a7f515";
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxInspBarPresence)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceCaltetix)));
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxInspBarPresence)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.btnSetPresence)));
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxInspBarPresence)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceState)));
			this.adxInspBarPresence.ItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olContact;
			((AddinExpress.MSO.ADXCommandBar)(this.adxInspBarPresence)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBar)(this.adxInspBarPresence)).UpdateCounter = 16;
			// 
			// btnPresenceCaltetix
			// 
			resources.ApplyResources(this.btnPresenceCaltetix, "btnPresenceCaltetix");
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceCaltetix)).ControlTag = "3e07eee1-1ea5-4725-b2d4-ec642699693c";
			this.btnPresenceCaltetix.Image = 9;
			this.btnPresenceCaltetix.ImageList = this.imageList1;
			this.btnPresenceCaltetix.ImageTransparentColor = System.Drawing.Color.Magenta;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceCaltetix)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olContact;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceCaltetix)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olContact;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceCaltetix)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpHide;
			this.btnPresenceCaltetix.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceCaltetix)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceCaltetix)).UpdateCounter = 16;
			this.btnPresenceCaltetix.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnPresenceCaltetix_Click);
			// 
			// btnSetPresence
			// 
			resources.ApplyResources(this.btnSetPresence, "btnSetPresence");
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnSetPresence)).ControlTag = "7908567a-6bfe-4cf0-8c12-abeefcd67335";
			this.btnSetPresence.ImageList = this.ilPresence;
			this.btnSetPresence.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnSetPresence)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olContact;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnSetPresence)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olContact;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnSetPresence)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpHide;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnSetPresence)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnSetPresence)).UpdateCounter = 13;
			this.btnSetPresence.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnSetPresence_Click);
			// 
			// ilPresence
			// 
			this.ilPresence.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.ilPresence, "ilPresence");
			this.ilPresence.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnPresenceState
			// 
			resources.ApplyResources(this.btnPresenceState, "btnPresenceState");
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceState)).ControlTag = "0f28eb8a-a505-483d-9e54-e0f3fcdde680";
			this.btnPresenceState.ImageList = this.ilPresence;
			this.btnPresenceState.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceState)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olContact;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceState)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olContact;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceState)).OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.olpHide;
			this.btnPresenceState.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceState)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.btnPresenceState)).UpdateCounter = 16;
			// 
			// adxRTPresence
			// 
			resources.ApplyResources(this.adxRTPresence, "adxRTPresence");
			this.adxRTPresence.Controls.Add(this.adxRGPresence);
			this.adxRTPresence.Id = "adxRibbonTab_f6947da64c84499bb5467865c0985231";
			this.adxRTPresence.IdMso = "TabAppointment";
			this.adxRTPresence.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonContact;
			resources.ApplyResources(this.adxRGPresence, "adxRGPresence");
			this.adxRGPresence.Controls.Add(this.adxRBPresence);
			this.adxRGPresence.Id = "adxRGPresence_2aa96bc224944651a1983828faa1bac7";
			this.adxRGPresence.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRGPresence.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonContact;
			this.adxRBPresence.BoxStyle = AddinExpress.MSO.ADXRibbonXBoxStyle.adxrbxHorizontal;
			this.adxRBPresence.Controls.Add(this.RBtnCaltetix);
			this.adxRBPresence.Controls.Add(this.RBtnSetPresence);
			this.adxRBPresence.Controls.Add(this.RBtnPresenceState);
			this.adxRBPresence.Id = "adxRBPresence_2c8462d2a513414197a2d67cbe6955f4";
			this.adxRBPresence.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonContact;
			this.RBtnCaltetix.Id = "adxRBtnCaltetix_f9c0c5a6a21d4fb985ed8b12bd7d816a";
			this.RBtnCaltetix.Image = 0;
			this.RBtnCaltetix.ImageList = this.ilLarge;
			this.RBtnCaltetix.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.RBtnCaltetix.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonContact;
			resources.ApplyResources(this.RBtnCaltetix, "RBtnCaltetix");
			this.RBtnCaltetix.ShowCaption = false;
			this.RBtnCaltetix.Size = AddinExpress.MSO.ADXRibbonXControlSize.adxrcsLarge;
			this.RBtnCaltetix.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.RBtnCaltetix_OnClick);
			// 
			// ilLarge
			// 
			this.ilLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLarge.ImageStream")));
			this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
			this.ilLarge.Images.SetKeyName(0, "icon_CALTETIX48.gif");
			// 
			// RBtnSetPresence
			// 
			resources.ApplyResources(this.RBtnSetPresence, "RBtnSetPresence");
			this.RBtnSetPresence.Id = "adxRBtnSetPresence_db68be7239db4fc7af3f59b49fda72d5";
			this.RBtnSetPresence.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.RBtnSetPresence.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonContact;
			this.RBtnSetPresence.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.RBtnSetPresence_OnClick);
			// 
			// RBtnPresenceState
			// 
			resources.ApplyResources(this.RBtnPresenceState, "RBtnPresenceState");
			this.RBtnPresenceState.Id = "adxRBtnCurPresence_db68be7239db4fc7af3f59b49fda72d5";
			this.RBtnPresenceState.ImageList = this.ilPresence;
			this.RBtnPresenceState.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.RBtnPresenceState.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonContact;
			// 
			// adxExpContext
			// 
			resources.ApplyResources(this.adxExpContext, "adxExpContext");
			((AddinExpress.MSO.ADXCommandBar)(this.adxExpContext)).CommandBarTag = "5080b4f2-ed87-49a8-b484-b1c8c6fbf212";
			((AddinExpress.MSO.ADXBaseControlCollection)(((AddinExpress.MSO.ADXCommandBar)(this.adxExpContext)).Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)));
			this.adxExpContext.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
			((AddinExpress.MSO.ADXCommandBar)(this.adxExpContext)).SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
			((AddinExpress.MSO.ADXCommandBar)(this.adxExpContext)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBar)(this.adxExpContext)).UpdateCounter = 10;
			// 
			// adxCMCaltetix
			// 
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)).AfterID = CALL_CONTACT_ID;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)).BeginGroup = true;
			resources.ApplyResources(this.adxCMCaltetix, "adxCMCaltetix");
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMCaltetix.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMDial)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMCaltetix.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMTransfer)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMCaltetix.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMConf)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMCaltetix.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSpeed)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)).ControlTag = "ae1c0897-b43f-4cb3-97e8-0508b26cfb8d";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMCaltetix)).UpdateCounter = 7;
			// 
			// adxCMDial
			// 
			resources.ApplyResources(this.adxCMDial, "adxCMDial");
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial1)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial2)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial3)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial4)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial5)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial6)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial7)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMDial.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial8)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMDial)).ControlTag = "f40056dc-4d41-42ad-a9fb-ded66ebdac3c";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMDial)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMDial)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMDial)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMDial)).UpdateCounter = 4;
			// 
			// adxBtnDial1
			// 
			resources.ApplyResources(this.adxBtnDial1, "adxBtnDial1");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial1)).ControlTag = "86ca7613-95fa-44b7-b85e-abf8d4a684f1";
			this.adxBtnDial1.Image = 2;
			this.adxBtnDial1.ImageList = this.imageList1;
			this.adxBtnDial1.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial1)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial1)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial1)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial1)).UpdateCounter = 7;
			this.adxBtnDial1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnDial2
			// 
			resources.ApplyResources(this.adxBtnDial2, "adxBtnDial2");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial2)).ControlTag = "0f625b06-f52b-452c-966e-e365e1759ace";
			this.adxBtnDial2.Image = 2;
			this.adxBtnDial2.ImageList = this.imageList1;
			this.adxBtnDial2.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial2)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial2)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial2)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial2)).UpdateCounter = 4;
			this.adxBtnDial2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnDial3
			// 
			resources.ApplyResources(this.adxBtnDial3, "adxBtnDial3");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial3)).ControlTag = "c7bbc296-d39c-4ca3-b905-497db9c5a969";
			this.adxBtnDial3.Image = 2;
			this.adxBtnDial3.ImageList = this.imageList1;
			this.adxBtnDial3.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial3)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial3)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial3)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial3)).UpdateCounter = 4;
			this.adxBtnDial3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnDial4
			// 
			resources.ApplyResources(this.adxBtnDial4, "adxBtnDial4");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial4)).ControlTag = "8d704855-1f00-4626-964d-278639bc4571";
			this.adxBtnDial4.Image = 2;
			this.adxBtnDial4.ImageList = this.imageList1;
			this.adxBtnDial4.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial4)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial4)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial4)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial4)).UpdateCounter = 5;
			this.adxBtnDial4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnDial5
			// 
			resources.ApplyResources(this.adxBtnDial5, "adxBtnDial5");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial5)).ControlTag = "1040f344-a091-4f76-b1e2-3a60a00c292c";
			this.adxBtnDial5.Image = 2;
			this.adxBtnDial5.ImageList = this.imageList1;
			this.adxBtnDial5.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial5)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial5)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial5)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial5)).UpdateCounter = 5;
			this.adxBtnDial5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnDial6
			// 
			resources.ApplyResources(this.adxBtnDial6, "adxBtnDial6");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial6)).ControlTag = "4185a99e-6332-4d26-9111-1d556b059bbf";
			this.adxBtnDial6.Image = 2;
			this.adxBtnDial6.ImageList = this.imageList1;
			this.adxBtnDial6.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial6)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial6)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial6)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial6)).UpdateCounter = 5;
			this.adxBtnDial6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnDial7
			// 
			resources.ApplyResources(this.adxBtnDial7, "adxBtnDial7");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial7)).ControlTag = "f0aaf998-dcf1-4701-bb40-e6020121a737";
			this.adxBtnDial7.Image = 2;
			this.adxBtnDial7.ImageList = this.imageList1;
			this.adxBtnDial7.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial7)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial7)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial7)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial7)).UpdateCounter = 5;
			this.adxBtnDial7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnDial8
			// 
			resources.ApplyResources(this.adxBtnDial8, "adxBtnDial8");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial8)).ControlTag = "b43b611b-d019-4472-ac3a-ac63749ec9b9";
			this.adxBtnDial8.Image = 2;
			this.adxBtnDial8.ImageList = this.imageList1;
			this.adxBtnDial8.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial8)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial8)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnDial8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial8)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnDial8)).UpdateCounter = 5;
			this.adxBtnDial8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxCMTransfer
			// 
			resources.ApplyResources(this.adxCMTransfer, "adxCMTransfer");
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMTransfer.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMSuper)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMTransfer.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMBlind)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMTransfer)).ControlTag = "f062c8c6-298b-49f6-ac95-9eaf533ceefb";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMTransfer)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMTransfer)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMTransfer)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMTransfer)).UpdateCounter = 4;
			// 
			// adxCMSuper
			// 
			resources.ApplyResources(this.adxCMSuper, "adxCMSuper");
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper1)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper2)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper3)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper4)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper5)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper6)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper7)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMSuper.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper8)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMSuper)).ControlTag = "490378ca-ffba-472d-849a-77a161807044";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMSuper)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMSuper)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMSuper)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMSuper)).UpdateCounter = 4;
			// 
			// adxBtnSuper1
			// 
			resources.ApplyResources(this.adxBtnSuper1, "adxBtnSuper1");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper1)).ControlTag = "1707892f-0de3-4969-beeb-5302e29585ef";
			this.adxBtnSuper1.Image = 4;
			this.adxBtnSuper1.ImageList = this.imageList1;
			this.adxBtnSuper1.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper1)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper1)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper1)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper1)).UpdateCounter = 9;
			this.adxBtnSuper1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSuper2
			// 
			resources.ApplyResources(this.adxBtnSuper2, "adxBtnSuper2");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper2)).ControlTag = "7f44f97a-e885-4eb5-9bf0-8b85c17d0be5";
			this.adxBtnSuper2.Image = 4;
			this.adxBtnSuper2.ImageList = this.imageList1;
			this.adxBtnSuper2.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper2)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper2)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper2)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper2)).UpdateCounter = 5;
			this.adxBtnSuper2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSuper3
			// 
			resources.ApplyResources(this.adxBtnSuper3, "adxBtnSuper3");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper3)).ControlTag = "d16f5040-98e2-49af-8d8f-191b4b89af31";
			this.adxBtnSuper3.Image = 4;
			this.adxBtnSuper3.ImageList = this.imageList1;
			this.adxBtnSuper3.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper3)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper3)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper3)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper3)).UpdateCounter = 5;
			this.adxBtnSuper3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSuper4
			// 
			resources.ApplyResources(this.adxBtnSuper4, "adxBtnSuper4");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper4)).ControlTag = "217db32c-476a-4e93-bc3f-0b0bf921a4d9";
			this.adxBtnSuper4.Image = 4;
			this.adxBtnSuper4.ImageList = this.imageList1;
			this.adxBtnSuper4.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper4)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper4)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper4)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper4)).UpdateCounter = 5;
			this.adxBtnSuper4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSuper5
			// 
			resources.ApplyResources(this.adxBtnSuper5, "adxBtnSuper5");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper5)).ControlTag = "ae2fda5f-77bf-4b27-a265-e83d2febccea";
			this.adxBtnSuper5.Image = 4;
			this.adxBtnSuper5.ImageList = this.imageList1;
			this.adxBtnSuper5.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper5)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper5)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper5)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper5)).UpdateCounter = 5;
			this.adxBtnSuper5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSuper6
			// 
			resources.ApplyResources(this.adxBtnSuper6, "adxBtnSuper6");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper6)).ControlTag = "9317f53c-bfe4-42fb-8d9e-f4fd0179da5f";
			this.adxBtnSuper6.Image = 4;
			this.adxBtnSuper6.ImageList = this.imageList1;
			this.adxBtnSuper6.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper6)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper6)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper6)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper6)).UpdateCounter = 5;
			this.adxBtnSuper6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSuper7
			// 
			resources.ApplyResources(this.adxBtnSuper7, "adxBtnSuper7");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper7)).ControlTag = "b557daf4-bf69-4833-8d2e-18c44b1b414e";
			this.adxBtnSuper7.Image = 4;
			this.adxBtnSuper7.ImageList = this.imageList1;
			this.adxBtnSuper7.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper7)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper7)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper7)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper7)).UpdateCounter = 5;
			this.adxBtnSuper7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSuper8
			// 
			resources.ApplyResources(this.adxBtnSuper8, "adxBtnSuper8");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper8)).ControlTag = "6efcbd12-8e90-4445-b5fc-777f3a2ff0ae";
			this.adxBtnSuper8.Image = 4;
			this.adxBtnSuper8.ImageList = this.imageList1;
			this.adxBtnSuper8.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper8)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper8)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnSuper8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper8)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSuper8)).UpdateCounter = 5;
			this.adxBtnSuper8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxCMBlind
			// 
			resources.ApplyResources(this.adxCMBlind, "adxCMBlind");
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind1)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind2)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind3)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind4)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind5)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind6)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind7)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMBlind.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind8)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMBlind)).ControlTag = "6c484974-addf-4f5b-881b-f115d4bc0f5b";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMBlind)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMBlind)).UpdateCounter = 2;
			// 
			// adxBtnBlind1
			// 
			resources.ApplyResources(this.adxBtnBlind1, "adxBtnBlind1");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind1)).ControlTag = "21962ad3-bb1a-4f6b-8607-854f8d41de7e";
			this.adxBtnBlind1.Image = 4;
			this.adxBtnBlind1.ImageList = this.imageList1;
			this.adxBtnBlind1.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind1)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind1)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind1)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind1)).UpdateCounter = 5;
			this.adxBtnBlind1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnBlind2
			// 
			resources.ApplyResources(this.adxBtnBlind2, "adxBtnBlind2");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind2)).ControlTag = "4e980358-c362-46ec-af9e-8c50212ac582";
			this.adxBtnBlind2.Image = 4;
			this.adxBtnBlind2.ImageList = this.imageList1;
			this.adxBtnBlind2.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind2)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind2)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind2)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind2)).UpdateCounter = 5;
			this.adxBtnBlind2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnBlind3
			// 
			resources.ApplyResources(this.adxBtnBlind3, "adxBtnBlind3");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind3)).ControlTag = "5b493079-dbb7-4216-b5fe-1667f903d7f4";
			this.adxBtnBlind3.Image = 4;
			this.adxBtnBlind3.ImageList = this.imageList1;
			this.adxBtnBlind3.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind3)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind3)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind3)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind3)).UpdateCounter = 5;
			this.adxBtnBlind3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnBlind4
			// 
			resources.ApplyResources(this.adxBtnBlind4, "adxBtnBlind4");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind4)).ControlTag = "95a85c10-f835-4892-9f83-8a5ec28f3b79";
			this.adxBtnBlind4.Image = 4;
			this.adxBtnBlind4.ImageList = this.imageList1;
			this.adxBtnBlind4.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind4)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind4)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind4)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind4)).UpdateCounter = 5;
			this.adxBtnBlind4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnBlind5
			// 
			resources.ApplyResources(this.adxBtnBlind5, "adxBtnBlind5");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind5)).ControlTag = "3a0ea13e-3437-47df-a5a9-dac401fab42f";
			this.adxBtnBlind5.Image = 4;
			this.adxBtnBlind5.ImageList = this.imageList1;
			this.adxBtnBlind5.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind5)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind5)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind5)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind5)).UpdateCounter = 5;
			this.adxBtnBlind5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnBlind6
			// 
			resources.ApplyResources(this.adxBtnBlind6, "adxBtnBlind6");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind6)).ControlTag = "ad832673-c6b2-44c9-97f6-1e95aa8ca30c";
			this.adxBtnBlind6.Image = 4;
			this.adxBtnBlind6.ImageList = this.imageList1;
			this.adxBtnBlind6.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind6)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind6)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind6)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind6)).UpdateCounter = 5;
			this.adxBtnBlind6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnBlind7
			// 
			resources.ApplyResources(this.adxBtnBlind7, "adxBtnBlind7");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind7)).ControlTag = "d89b21d9-d476-4f82-afd4-e25b6d58a433";
			this.adxBtnBlind7.Image = 4;
			this.adxBtnBlind7.ImageList = this.imageList1;
			this.adxBtnBlind7.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind7)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind7)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind7)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind7)).UpdateCounter = 5;
			this.adxBtnBlind7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnBlind8
			// 
			resources.ApplyResources(this.adxBtnBlind8, "adxBtnBlind8");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind8)).ControlTag = "e5197655-acc7-4ad1-8451-04c018cc8d7b";
			this.adxBtnBlind8.Image = 4;
			this.adxBtnBlind8.ImageList = this.imageList1;
			this.adxBtnBlind8.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind8)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind8)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnBlind8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind8)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnBlind8)).UpdateCounter = 5;
			this.adxBtnBlind8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxCMConf
			// 
			resources.ApplyResources(this.adxCMConf, "adxCMConf");
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf1)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf2)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf3)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf4)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf5)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf6)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf7)));
			((AddinExpress.MSO.ADXBaseControlCollection)(this.adxCMConf.Controls)).Add(((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf8)));
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMConf)).ControlTag = "466e6f7a-387a-45fb-9d8b-063b9642f113";
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMConf)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMConf)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMConf)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxCMConf)).UpdateCounter = 4;
			// 
			// adxBtnConf1
			// 
			resources.ApplyResources(this.adxBtnConf1, "adxBtnConf1");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf1)).ControlTag = "429734c5-8b93-4c43-b8d4-922ee6b5e880";
			this.adxBtnConf1.Image = 3;
			this.adxBtnConf1.ImageList = this.imageList1;
			this.adxBtnConf1.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf1)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf1)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf1)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf1)).UpdateCounter = 8;
			this.adxBtnConf1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnConf2
			// 
			resources.ApplyResources(this.adxBtnConf2, "adxBtnConf2");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf2)).ControlTag = "774582fd-6f1f-48cf-8c39-cfbe6c9ca19b";
			this.adxBtnConf2.Image = 3;
			this.adxBtnConf2.ImageList = this.imageList1;
			this.adxBtnConf2.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf2)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf2)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf2)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf2)).UpdateCounter = 5;
			this.adxBtnConf2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnConf3
			// 
			resources.ApplyResources(this.adxBtnConf3, "adxBtnConf3");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf3)).ControlTag = "f02a7d18-dc8c-4736-ae6d-6d6f30f45b28";
			this.adxBtnConf3.Image = 3;
			this.adxBtnConf3.ImageList = this.imageList1;
			this.adxBtnConf3.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf3)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf3)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf3)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf3)).UpdateCounter = 5;
			this.adxBtnConf3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnConf4
			// 
			resources.ApplyResources(this.adxBtnConf4, "adxBtnConf4");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf4)).ControlTag = "4a1ad30d-842e-4114-a608-a6d3e3a69d1e";
			this.adxBtnConf4.Image = 3;
			this.adxBtnConf4.ImageList = this.imageList1;
			this.adxBtnConf4.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf4)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf4)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf4)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf4)).UpdateCounter = 5;
			this.adxBtnConf4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnConf5
			// 
			resources.ApplyResources(this.adxBtnConf5, "adxBtnConf5");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf5)).ControlTag = "4a6caf14-e562-4ea2-92db-6ae0ad867d77";
			this.adxBtnConf5.Image = 3;
			this.adxBtnConf5.ImageList = this.imageList1;
			this.adxBtnConf5.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf5)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf5)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf5)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf5)).UpdateCounter = 5;
			this.adxBtnConf5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnConf6
			// 
			resources.ApplyResources(this.adxBtnConf6, "adxBtnConf6");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf6)).ControlTag = "35d3483f-24d5-4701-9322-985c0b59045f";
			this.adxBtnConf6.Image = 3;
			this.adxBtnConf6.ImageList = this.imageList1;
			this.adxBtnConf6.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf6)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf6)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf6)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf6)).UpdateCounter = 5;
			this.adxBtnConf6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnConf7
			// 
			resources.ApplyResources(this.adxBtnConf7, "adxBtnConf7");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf7)).ControlTag = "4571f9f0-863e-4a3e-b0b1-7b61fed8e681";
			this.adxBtnConf7.Image = 3;
			this.adxBtnConf7.ImageList = this.imageList1;
			this.adxBtnConf7.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf7)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf7)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf7)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf7)).UpdateCounter = 5;
			this.adxBtnConf7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnConf8
			// 
			resources.ApplyResources(this.adxBtnConf8, "adxBtnConf8");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf8)).ControlTag = "d0d26301-ea96-4036-950c-d4d2c62f3115";
			this.adxBtnConf8.Image = 3;
			this.adxBtnConf8.ImageList = this.imageList1;
			this.adxBtnConf8.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf8)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf8)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			this.adxBtnConf8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf8)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnConf8)).UpdateCounter = 5;
			this.adxBtnConf8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
			// 
			// adxBtnSpeed
			// 
			resources.ApplyResources(this.adxBtnSpeed, "adxBtnSpeed");
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSpeed)).ControlTag = "4e41d249-493c-4fd7-8da5-4f21561f0045";
			this.adxBtnSpeed.ImageTransparentColor = System.Drawing.Color.Transparent;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSpeed)).OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSpeed)).OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olAppointment;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSpeed)).Temporary = true;
			((AddinExpress.MSO.ADXCommandBarControl)(this.adxBtnSpeed)).UpdateCounter = 4;
			this.adxBtnSpeed.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnSpeed_Click);
			// 
			// adxRTCaltetix
			// 
			resources.ApplyResources(this.adxRTCaltetix, "adxRTCaltetix");
			this.adxRTCaltetix.Controls.Add(this.adxRGCaltetix);
			this.adxRTCaltetix.Id = "adxRibbonTab_3aa8a9e76f624ef986d67d96b8a18084";
			this.adxRTCaltetix.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRGCaltetix.Controls.Add(this.adxRMDial);
			this.adxRGCaltetix.Controls.Add(this.adxRMTransfer);
			this.adxRGCaltetix.Controls.Add(this.adxRMConf);
			this.adxRGCaltetix.Controls.Add(this.adxRBAbout);
			this.adxRGCaltetix.Controls.Add(this.adxRBSettings);
			this.adxRGCaltetix.Id = "adxRibbonGroup_c706b39a4d444a83b732ae5501abb08d";
			this.adxRGCaltetix.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRGCaltetix.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRMDial.Controls.Add(this.adxRBDial1);
			this.adxRMDial.Controls.Add(this.adxRBDial2);
			this.adxRMDial.Controls.Add(this.adxRBDial3);
			this.adxRMDial.Controls.Add(this.adxRBDial4);
			this.adxRMDial.Controls.Add(this.adxRBDial5);
			this.adxRMDial.Controls.Add(this.adxRBDial6);
			this.adxRMDial.Controls.Add(this.adxRBDial7);
			this.adxRMDial.Controls.Add(this.adxRBDial8);
			this.adxRMDial.Controls.Add(this.adxRBDrop);
			this.adxRMDial.Id = "adxRibbonMenu_f8de8bf80c5a4d12a84186c414b03e3d";
			this.adxRMDial.Image = 2;
			this.adxRMDial.ImageList = this.imageList1;
			this.adxRMDial.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRMDial.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRMDial.ShowCaption = false;
			this.adxRBDial1.Id = "adxRBDial_84aed0d9298941719e362ecae327f5d7";
			this.adxRBDial1.Image = 2;
			this.adxRBDial1.ImageList = this.imageList1;
			this.adxRBDial1.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial1.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDial2.Id = "adxRBDial_8979b1b205ba473c83ff95d6704922d0";
			this.adxRBDial2.Image = 2;
			this.adxRBDial2.ImageList = this.imageList1;
			this.adxRBDial2.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial2.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDial3.Id = "adxRBDial_2aa35d29a9ae4fb6bdacc33ff17f90f4";
			this.adxRBDial3.Image = 2;
			this.adxRBDial3.ImageList = this.imageList1;
			this.adxRBDial3.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial3.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDial4.Id = "adxRBDial_591177135451459fb41e308010e3381e";
			this.adxRBDial4.Image = 2;
			this.adxRBDial4.ImageList = this.imageList1;
			this.adxRBDial4.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial4.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDial5.Id = "adxRBDial_d7c2cfd1e8e5452892fe16555516334d";
			this.adxRBDial5.Image = 2;
			this.adxRBDial5.ImageList = this.imageList1;
			this.adxRBDial5.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial5.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDial6.Id = "adxRBDial_03bd582024a64c978edb9ac673b9a762";
			this.adxRBDial6.Image = 2;
			this.adxRBDial6.ImageList = this.imageList1;
			this.adxRBDial6.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial6.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDial7.Id = "adxRBDial_acae4202032c4df5b6f26915c1357a8e";
			this.adxRBDial7.Image = 2;
			this.adxRBDial7.ImageList = this.imageList1;
			this.adxRBDial7.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial7.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDial8.Id = "adxRBDial_a462afc3381e4b23bd1ebcdeb5973e63";
			this.adxRBDial8.Image = 2;
			this.adxRBDial8.ImageList = this.imageList1;
			this.adxRBDial8.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDial8.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDial8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
			this.adxRBDrop.Id = "adxRibbonButton_0ccee17f516d4af0b93d91e559a4fefe";
			this.adxRBDrop.Image = 9;
			this.adxRBDrop.ImageList = this.imageList1;
			this.adxRBDrop.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBDrop.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBDrop.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRBDrop_OnClick);
			this.adxRMTransfer.Controls.Add(this.adxRMSuper);
			this.adxRMTransfer.Controls.Add(this.adxRMBlind);
			this.adxRMTransfer.Id = "adxRibbonMenu_3277ea116cd34710924d7b9191385a61";
			this.adxRMTransfer.Image = 4;
			this.adxRMTransfer.ImageList = this.imageList1;
			this.adxRMTransfer.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRMTransfer.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRMTransfer.ShowCaption = false;
			this.adxRMSuper.Controls.Add(this.adxRBSuper1);
			this.adxRMSuper.Controls.Add(this.adxRBSuper2);
			this.adxRMSuper.Controls.Add(this.adxRBSuper3);
			this.adxRMSuper.Controls.Add(this.adxRBSuper4);
			this.adxRMSuper.Controls.Add(this.adxRBSuper5);
			this.adxRMSuper.Controls.Add(this.adxRBSuper6);
			this.adxRMSuper.Controls.Add(this.adxRBSuper7);
			this.adxRMSuper.Controls.Add(this.adxRBSuper8);
			this.adxRMSuper.Id = "adxRibbonMenu_c29a983760ae4a19b2c386877b65755c";
			this.adxRMSuper.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRMSuper.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper1.Id = "adxRibbonButton_b675acd9694b41de8a11328b008b5271";
			this.adxRBSuper1.Image = 4;
			this.adxRBSuper1.ImageList = this.imageList1;
			this.adxRBSuper1.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper1.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper2.Id = "adxRibbonButton_96438ca966e0496e8924a4b4fbfc9f98";
			this.adxRBSuper2.Image = 4;
			this.adxRBSuper2.ImageList = this.imageList1;
			this.adxRBSuper2.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper2.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper3.Id = "adxRibbonButton_06d0192ad5684cdf902228912ecf2a95";
			this.adxRBSuper3.Image = 4;
			this.adxRBSuper3.ImageList = this.imageList1;
			this.adxRBSuper3.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper3.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper4.Id = "adxRibbonButton_f701692e9819474ebc6c6a4d4d468c3d";
			this.adxRBSuper4.Image = 4;
			this.adxRBSuper4.ImageList = this.imageList1;
			this.adxRBSuper4.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper4.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper5.Id = "adxRibbonButton_c8f3ba9deeb54ba6829488c0dbe1c95f";
			this.adxRBSuper5.Image = 4;
			this.adxRBSuper5.ImageList = this.imageList1;
			this.adxRBSuper5.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper5.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper6.Id = "adxRibbonButton_2415af8fd6994261bbbbc85d520dc8d8";
			this.adxRBSuper6.Image = 4;
			this.adxRBSuper6.ImageList = this.imageList1;
			this.adxRBSuper6.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper6.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper7.Id = "adxRibbonButton_09e2d81eecdf4f7494df5719b8ca02b8";
			this.adxRBSuper7.Image = 4;
			this.adxRBSuper7.ImageList = this.imageList1;
			this.adxRBSuper7.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper7.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSuper8.Id = "adxRibbonButton_670d005258294f91ac7450616fe54a7e";
			this.adxRBSuper8.Image = 4;
			this.adxRBSuper8.ImageList = this.imageList1;
			this.adxRBSuper8.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSuper8.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRMBlind.Controls.Add(this.adxRBBlind1);
			this.adxRMBlind.Controls.Add(this.adxRBBlind2);
			this.adxRMBlind.Controls.Add(this.adxRBBlind3);
			this.adxRMBlind.Controls.Add(this.adxRBBlind4);
			this.adxRMBlind.Controls.Add(this.adxRBBlind5);
			this.adxRMBlind.Controls.Add(this.adxRBBlind6);
			this.adxRMBlind.Controls.Add(this.adxRBBlind7);
			this.adxRMBlind.Controls.Add(this.adxRBBlind8);
			this.adxRMBlind.Id = "adxRibbonMenu_aabffcbeeae943a18d8b378994d0e857";
			this.adxRMBlind.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRMBlind.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind1.Id = "adxRibbonButton_506c6a9f245c4e368d2b341f81f1f0dd";
			this.adxRBBlind1.Image = 4;
			this.adxRBBlind1.ImageList = this.imageList1;
			this.adxRBBlind1.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind1.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind2.Id = "adxRibbonButton_6cd9794c26954601acae7f74ded4bf9d";
			this.adxRBBlind2.Image = 4;
			this.adxRBBlind2.ImageList = this.imageList1;
			this.adxRBBlind2.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind2.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind3.Id = "adxRibbonButton_bbfb30fb47e34386b2980e48f170f0b5";
			this.adxRBBlind3.Image = 4;
			this.adxRBBlind3.ImageList = this.imageList1;
			this.adxRBBlind3.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind3.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind4.Id = "adxRibbonButton_3eaf03efc1744a0f9e7cfa68fb062dbc";
			this.adxRBBlind4.Image = 4;
			this.adxRBBlind4.ImageList = this.imageList1;
			this.adxRBBlind4.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind4.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind5.Id = "adxRibbonButton_221cccf0f3914f9fb8d0bcad492fe9ff";
			this.adxRBBlind5.Image = 4;
			this.adxRBBlind5.ImageList = this.imageList1;
			this.adxRBBlind5.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind5.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind6.Id = "adxRibbonButton_116ee852488045af89dfdad8872db593";
			this.adxRBBlind6.Image = 4;
			this.adxRBBlind6.ImageList = this.imageList1;
			this.adxRBBlind6.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind6.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind7.Id = "adxRibbonButton_eaff703713bf402aabb99287f83565c9";
			this.adxRBBlind7.Image = 4;
			this.adxRBBlind7.ImageList = this.imageList1;
			this.adxRBBlind7.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind7.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBBlind8.Id = "adxRibbonButton_7e31a7ab8ad04da580cfc70efc3fccfd";
			this.adxRBBlind8.Image = 4;
			this.adxRBBlind8.ImageList = this.imageList1;
			this.adxRBBlind8.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBBlind8.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRMConf.Controls.Add(this.adxRBConf1);
			this.adxRMConf.Controls.Add(this.adxRBConf2);
			this.adxRMConf.Controls.Add(this.adxRBConf3);
			this.adxRMConf.Controls.Add(this.adxRBConf4);
			this.adxRMConf.Controls.Add(this.adxRBConf5);
			this.adxRMConf.Controls.Add(this.adxRBConf6);
			this.adxRMConf.Controls.Add(this.adxRBConf7);
			this.adxRMConf.Controls.Add(this.adxRBConf8);
			this.adxRMConf.Id = "adxRibbonMenu_20d2eabe5780434abc98027e206ec3e9";
			this.adxRMConf.Image = 3;
			this.adxRMConf.ImageList = this.imageList1;
			this.adxRMConf.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRMConf.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRMConf.ShowCaption = false;
			this.adxRBConf1.Id = "adxRibbonButton_3833357bc474425e8ddf2a329e5e4823";
			this.adxRBConf1.Image = 3;
			this.adxRBConf1.ImageList = this.imageList1;
			this.adxRBConf1.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf1.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBConf2.Id = "adxRibbonButton_5179ce7ea6b14bba94d3b06b0a494768";
			this.adxRBConf2.Image = 3;
			this.adxRBConf2.ImageList = this.imageList1;
			this.adxRBConf2.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf2.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBConf3.Id = "adxRibbonButton_2972517e963a4212abb8ebbf3cf35b04";
			this.adxRBConf3.Image = 3;
			this.adxRBConf3.ImageList = this.imageList1;
			this.adxRBConf3.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf3.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBConf4.Id = "adxRibbonButton_2235026241c04250974bc4d80772718a";
			this.adxRBConf4.Image = 3;
			this.adxRBConf4.ImageList = this.imageList1;
			this.adxRBConf4.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf4.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBConf5.Id = "adxRibbonButton_0a329c8f1abf41a7aee19047074d98c2";
			this.adxRBConf5.Image = 3;
			this.adxRBConf5.ImageList = this.imageList1;
			this.adxRBConf5.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf5.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBConf6.Id = "adxRibbonButton_f1bc80c2f68e4936a0127ddfdd1522e6";
			this.adxRBConf6.Image = 3;
			this.adxRBConf6.ImageList = this.imageList1;
			this.adxRBConf6.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf6.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBConf7.Id = "adxRibbonButton_d3b5f87412e14202ad013e5c2ea70e13";
			this.adxRBConf7.Image = 3;
			this.adxRBConf7.ImageList = this.imageList1;
			this.adxRBConf7.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf7.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBConf8.Id = "adxRibbonButton_d6d6d1fda119401fa07815e30a851de0";
			this.adxRBConf8.Image = 3;
			this.adxRBConf8.ImageList = this.imageList1;
			this.adxRBConf8.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBConf8.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBAbout.Id = "adxRibbonButton_a915ed28e83c438e842423e2ec903249";
			this.adxRBAbout.Image = 8;
			this.adxRBAbout.ImageList = this.imageList1;
			this.adxRBAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBAbout.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBAbout.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnAboutClick);
			// 
			// adxRBSettings
			// 
			resources.ApplyResources(this.adxRBSettings, "adxRBSettings");
			this.adxRBSettings.Id = "adxRibbonButton_23116ef6bcbc4b5593d926ffdf6628b9";
			this.adxRBSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRBSettings.Ribbons = AddinExpress.MSO.ADXRibbons.adxRibbonMail;
			this.adxRBSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRBSettings_OnClick);
			// 
			// AddinModule
			// 
			resources.ApplyResources(this, "$this");
			this.RegisterForAllUsers = true;
			this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
		}
	}
}
