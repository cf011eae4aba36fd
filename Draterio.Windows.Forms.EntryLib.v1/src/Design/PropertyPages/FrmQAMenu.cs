/*
 * Shows a quick-access menu as a tabbed panel with four pages: predefined style names, editing
 * actions (cut, copy, paste, delete, ordering, locking), style actions, and help links. Every item
 * label shares one set of handlers. Hovering underlines a label, and a click goes to ItemsClick,
 * which either opens a shell target itself or passes the label on through the ItemClick event.
 * Dragging the outer panel's header moves the whole form. ELRpActions_MouseDown records the grab
 * point in MyMousePosition and ELRpActions_MouseMove reads it. The form hides itself when it loses
 * activation or when the header button is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Diagnostics;



using System.Security.Cryptography;
using System.Reflection;

using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages {
    /// <summary>
    /// Borderless quick-access menu at 90% opacity, kept out of the taskbar. The start position is
    /// manual, so the caller must set Location before showing it.
    /// </summary>
    public class FrmQAMenu : System.Windows.Forms.Form {
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel ELRpPreDefinedStyles;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel ELRPStyleActions;
        private Draterio.Windows.Forms.EntryLib.v1.ELLabel ELLblEditStyle;
        private Draterio.Windows.Forms.EntryLib.v1.ELLabel ELLblLoadStyle;
        private Draterio.Windows.Forms.EntryLib.v1.ELLabel ELLblSaveStyle;
        private Draterio.Windows.Forms.EntryLib.v1.ELLabel ELLblDefaultStyle;
        /// <summary>
        /// Grab point in the outer panel's client coordinates. ELRpActions_MouseDown writes it and
        /// ELRpActions_MouseMove reads it; Point.Empty means no drag is active.
        /// </summary>
        private System.Drawing.Point MyMousePosition = System.Drawing.Point.Empty;
        private EntryLib.v1.ELRichPanel ELRPHelpAbout;
        private System.Windows.Forms.ImageList ImgLstButtons;
        private EntryLib.v1.ELLabel ELLblLiveGreenStyle;
        private EntryLib.v1.ELLabel ELLblBurningRedStyle;
        private EntryLib.v1.ELLabel ELLblSoftXPStyle;
        private EntryLib.v1.ELLabel ELLblIceBlueStyle;
        private EntryLib.v1.ELLabel ELLblOffice2003Style;
        private EntryLib.v1.ELLabel ELLblRequestMoreInfo;
        private EntryLib.v1.ELLabel ELLblVisitSupportForum;
        private EntryLib.v1.ELLabel ELLblVisitWebSite;
        private EntryLib.v1.ELRichPanel ELRpActions;
        private EntryLib.v1.ELRichPanel ELRpCommonActions;
        private EntryLib.v1.ELDivider elDivider1;
        private EntryLib.v1.ELDivider elDivider2;
        private EntryLib.v1.ELDivider elDivider3;
        private EntryLib.v1.ELLabel ELLblCut;
        private EntryLib.v1.ELLabel ELLblSendToBack;
        private EntryLib.v1.ELLabel ELLblBringToFront;
        private EntryLib.v1.ELLabel ELLblCopy;
        private EntryLib.v1.ELLabel ELLblPaste;
        private EntryLib.v1.ELLabel ELLblDelete;
        private EntryLib.v1.ELLabel ELLblLockControls;
        private EntryLib.v1.ELTab elTab1;
        private EntryLib.v1.ELTabPage elTabPage1;
        private EntryLib.v1.ELTabPage elTabPage2;
        private EntryLib.v1.ELTabPage elTabPage3;
        private EntryLib.v1.ELTabPage elTabPage4;
        private Draterio.Windows.Forms.EntryLib.v1.ELLabel ELLblWindowsClassicStyle;
        private EntryLib.v1.ELDivider elDivider4;
        private EntryLib.v1.ELLabel ELLblJellyBlueStyle;
        /// <summary>
        /// Passed to the ImageList constructor, so disposing this container in Dispose also
        /// releases the image list.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Every control field stays null until InitializeComponent returns, so no member may touch
        /// them before this call completes.
        /// </summary>
        public FrmQAMenu() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // components is assigned on the first line of InitializeComponent, so it is null
                // only if construction stopped before that line.
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all style objects first, then the controls. It opens BeginInit and SuspendLayout
        /// on each one, sets properties and nests each inner panel inside a tab page. It then
        /// closes EndInit and ResumeLayout in the same order. Only ELRpActions gets the drag and
        /// header-button handlers, and the form-level Deactivate handler is attached last.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQAMenu));
            Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle1 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle1 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle1 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle2 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle2 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent9 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape9 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent10 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle2 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle3 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle3 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent11 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle4 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle4 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent12 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape11 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent13 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent14 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape13 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent15 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle3 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape14 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle5 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle5 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent16 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle6 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle25 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle6 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle26 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent17 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle27 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape15 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent18 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle28 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape16 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent19 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle29 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent20 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle4 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle30 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle7 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle25 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle31 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle7 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle32 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent21 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle8 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle26 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle33 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle8 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton elHeaderButton1 = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle34 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles editorButtonStateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent22 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle35 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent23 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle36 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            ELTabButtonStyle elTabButtonStyle1 = new ELTabButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle37 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            ELTabButtonStateStyles elTabButtonStateStyles1 = new ELTabButtonStateStyles();
            ELTabButtonStateStyle elTabButtonStateStyle1 = new ELTabButtonStateStyle();
            ELTabButtonStateStyle elTabButtonStateStyle2 = new ELTabButtonStateStyle();
            ELTabButtonStateStyle elTabButtonStateStyle3 = new ELTabButtonStateStyle();
            ELTabCaptionStyle elTabCaptionStyle1 = new ELTabCaptionStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle38 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            ELTabCaptionStateStyles elTabCaptionStateStyles1 = new ELTabCaptionStateStyles();
            ELTabCaptionStateStyle elTabCaptionStateStyle1 = new ELTabCaptionStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle27 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle39 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent24 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle25 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle28 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle40 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle26 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle25 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent25 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle27 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle5 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle29 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle41 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle9 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle30 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle42 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle9 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle43 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle28 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle26 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent26 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle10 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle31 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle44 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle10 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle45 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle29 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle27 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent27 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle32 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle46 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle30 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle28 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent28 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle33 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle47 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle31 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle29 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent29 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle34 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle48 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape22 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle32 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle30 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent30 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle35 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle49 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape23 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle33 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle31 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent31 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle36 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle50 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape24 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle34 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle32 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent32 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle37 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle51 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle25 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape25 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle35 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle33 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent33 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle38 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle52 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle26 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape26 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle36 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle34 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent34 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle39 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle53 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle37 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle35 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent35 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle38 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle40 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle54 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle39 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle36 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent36 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle40 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            this.ImgLstButtons = new System.Windows.Forms.ImageList(this.components);
            this.ELRpPreDefinedStyles = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.ELLblLiveGreenStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblBurningRedStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblIceBlueStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblSoftXPStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblJellyBlueStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblWindowsClassicStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblOffice2003Style = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblDefaultStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.elDivider4 = new Draterio.Windows.Forms.EntryLib.v1.ELDivider();
            this.ELRPStyleActions = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.ELLblSaveStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblLoadStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblEditStyle = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELRPHelpAbout = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.ELLblRequestMoreInfo = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblVisitSupportForum = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblVisitWebSite = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELRpActions = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.elTab1 = new Draterio.Windows.Forms.EntryLib.v1.ELTab();
            this.elTabPage1 = new Draterio.Windows.Forms.EntryLib.v1.ELTabPage();
            this.elTabPage2 = new Draterio.Windows.Forms.EntryLib.v1.ELTabPage();
            this.ELRpCommonActions = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.ELLblLockControls = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblDelete = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblPaste = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblCopy = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblCut = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblSendToBack = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.ELLblBringToFront = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
            this.elDivider1 = new Draterio.Windows.Forms.EntryLib.v1.ELDivider();
            this.elDivider2 = new Draterio.Windows.Forms.EntryLib.v1.ELDivider();
            this.elDivider3 = new Draterio.Windows.Forms.EntryLib.v1.ELDivider();
            this.elTabPage3 = new Draterio.Windows.Forms.EntryLib.v1.ELTabPage();
            this.elTabPage4 = new Draterio.Windows.Forms.EntryLib.v1.ELTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.ELRpPreDefinedStyles)).BeginInit();
            this.ELRpPreDefinedStyles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblLiveGreenStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblBurningRedStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblIceBlueStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblSoftXPStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblJellyBlueStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblWindowsClassicStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblOffice2003Style)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblDefaultStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELRPStyleActions)).BeginInit();
            this.ELRPStyleActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblSaveStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblLoadStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblEditStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELRPHelpAbout)).BeginInit();
            this.ELRPHelpAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblRequestMoreInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblVisitSupportForum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblVisitWebSite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELRpActions)).BeginInit();
            this.ELRpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elTab1)).BeginInit();
            this.elTab1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage1)).BeginInit();
            this.elTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage2)).BeginInit();
            this.elTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ELRpCommonActions)).BeginInit();
            this.ELRpCommonActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblLockControls)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblPaste)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblCopy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblCut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblSendToBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblBringToFront)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage3)).BeginInit();
            this.elTabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage4)).BeginInit();
            this.elTabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImgLstButtons
            // 
            this.ImgLstButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgLstButtons.ImageStream")));
            this.ImgLstButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgLstButtons.Images.SetKeyName(0, "");
            this.ImgLstButtons.Images.SetKeyName(1, "");
            // 
            // ELRpPreDefinedStyles
            // 
            this.ELRpPreDefinedStyles.BackColor = System.Drawing.Color.Transparent;
            backgroundImageStyle1.Image = ((System.Drawing.Image)(resources.GetObject("backgroundImageStyle1.Image")));
            containerStyle1.BackgroundImageStyle = backgroundImageStyle1;
            paintStyle1.GradientAngle = 45F;
            containerStyle1.BackgroundStyle = paintStyle1;
            borderStyle1.BorderShape = borderShape1;
            borderStyle1.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            containerStyle1.BorderStyle = borderStyle1;
            ELRpPreDefinedStyles.ContainerStyle = containerStyle1;
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblLiveGreenStyle);
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblBurningRedStyle);
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblIceBlueStyle);
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblSoftXPStyle);
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblJellyBlueStyle);
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblWindowsClassicStyle);
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblOffice2003Style);
            this.ELRpPreDefinedStyles.Controls.Add(this.ELLblDefaultStyle);
            this.ELRpPreDefinedStyles.Controls.Add(this.elDivider4);
            this.ELRpPreDefinedStyles.Expanded = true;
            headerStyle1.BackgroundImageStyle = backgroundImageStyle2;
            paintStyle2.GradientAngle = 45F;
            headerStyle1.BackgroundStyle = paintStyle2;
            headerStyle1.ButtonStyle = headerButtonStyle1;
            paintStyle3.GradientAngle = 0F;
            paintStyle3.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle3.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle1.FlashStyle = paintStyle3;
            foregroundImageStyle1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle1.ForegroundImageStyle = foregroundImageStyle1;
            textStyle1.ForeColor = System.Drawing.SystemColors.Window;
            textStyle1.Text = "Footer of elRichPanel1";
            textStyle1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle1.TextIndent = textIndent1;
            headerStyle1.TextStyle = textStyle1;
            headerStyle1.Visible = false;
            ELRpPreDefinedStyles.FooterStyle = headerStyle1;
            headerStyle2.BackgroundImageStyle = backgroundImageStyle3;
            headerStyle2.BackgroundStyle = paintStyle4;
            headerStyle2.ButtonStyle = headerButtonStyle2;
            paintStyle5.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle5.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle2.FlashStyle = paintStyle5;
            foregroundImageStyle2.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle10.Image")));
            foregroundImageStyle2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle2.ForegroundImageStyle = foregroundImageStyle2;
            headerStyle2.Height = 24;
            textStyle2.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle2.ForeColor = System.Drawing.SystemColors.Window;
            textStyle2.Text = "PreDefined Styles";
            textStyle2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent2.Left = 18;
            textStyle2.TextIndent = textIndent2;
            textStyle2.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            headerStyle2.TextStyle = textStyle2;
            ELRpPreDefinedStyles.HeaderStyle = headerStyle2;
            this.ELRpPreDefinedStyles.Location = new System.Drawing.Point(0, 0);
            this.ELRpPreDefinedStyles.Name = "ELRpPreDefinedStyles";
            this.ELRpPreDefinedStyles.Size = new System.Drawing.Size(129, 224);
            this.ELRpPreDefinedStyles.TabIndex = 0;
            // 
            // ELLblLiveGreenStyle
            // 
            this.ELLblLiveGreenStyle.BackgroundImageStyle = backgroundImageStyle4;
            paintStyle6.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblLiveGreenStyle.BackgroundStyle = paintStyle6;
            borderStyle2.BorderShape = borderShape2;
            borderStyle2.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblLiveGreenStyle.BorderStyle = borderStyle2;
            this.ELLblLiveGreenStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle3.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle1.Image")));
            foregroundImageStyle3.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblLiveGreenStyle.ForegroundImageStyle = foregroundImageStyle3;
            this.ELLblLiveGreenStyle.Location = new System.Drawing.Point(0, 200);
            this.ELLblLiveGreenStyle.Name = "ELLblLiveGreenStyle";
            this.ELLblLiveGreenStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblLiveGreenStyle.TabIndex = 6;
            textStyle3.Text = "LiveGreen";
            textStyle3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent3.Left = 18;
            textStyle3.TextIndent = textIndent3;
            this.ELLblLiveGreenStyle.TextStyle = textStyle3;
            this.ELLblLiveGreenStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblLiveGreenStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblLiveGreenStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblBurningRedStyle
            // 
            this.ELLblBurningRedStyle.BackgroundImageStyle = backgroundImageStyle5;
            paintStyle7.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblBurningRedStyle.BackgroundStyle = paintStyle7;
            borderStyle3.BorderShape = borderShape3;
            borderStyle3.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblBurningRedStyle.BorderStyle = borderStyle3;
            this.ELLblBurningRedStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle4.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle2.Image")));
            foregroundImageStyle4.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblBurningRedStyle.ForegroundImageStyle = foregroundImageStyle4;
            this.ELLblBurningRedStyle.Location = new System.Drawing.Point(0, 176);
            this.ELLblBurningRedStyle.Name = "ELLblBurningRedStyle";
            this.ELLblBurningRedStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblBurningRedStyle.TabIndex = 5;
            textStyle4.Text = "BurningRed";
            textStyle4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent4.Left = 18;
            textStyle4.TextIndent = textIndent4;
            this.ELLblBurningRedStyle.TextStyle = textStyle4;
            this.ELLblBurningRedStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblBurningRedStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblBurningRedStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblIceBlueStyle
            // 
            this.ELLblIceBlueStyle.BackgroundImageStyle = backgroundImageStyle6;
            paintStyle8.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblIceBlueStyle.BackgroundStyle = paintStyle8;
            borderStyle4.BorderShape = borderShape4;
            borderStyle4.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblIceBlueStyle.BorderStyle = borderStyle4;
            this.ELLblIceBlueStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle5.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle3.Image")));
            foregroundImageStyle5.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblIceBlueStyle.ForegroundImageStyle = foregroundImageStyle5;
            this.ELLblIceBlueStyle.Location = new System.Drawing.Point(0, 152);
            this.ELLblIceBlueStyle.Name = "ELLblIceBlueStyle";
            this.ELLblIceBlueStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblIceBlueStyle.TabIndex = 3;
            textStyle5.Text = "IceBlue";
            textStyle5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent5.Left = 18;
            textStyle5.TextIndent = textIndent5;
            this.ELLblIceBlueStyle.TextStyle = textStyle5;
            this.ELLblIceBlueStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblIceBlueStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblIceBlueStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblSoftXPStyle
            // 
            this.ELLblSoftXPStyle.BackgroundImageStyle = backgroundImageStyle7;
            paintStyle9.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblSoftXPStyle.BackgroundStyle = paintStyle9;
            borderStyle5.BorderShape = borderShape5;
            borderStyle5.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblSoftXPStyle.BorderStyle = borderStyle5;
            this.ELLblSoftXPStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle6.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle4.Image")));
            foregroundImageStyle6.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblSoftXPStyle.ForegroundImageStyle = foregroundImageStyle6;
            this.ELLblSoftXPStyle.Location = new System.Drawing.Point(0, 128);
            this.ELLblSoftXPStyle.Name = "ELLblSoftXPStyle";
            this.ELLblSoftXPStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblSoftXPStyle.TabIndex = 4;
            textStyle6.Text = "SoftXP";
            textStyle6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent6.Left = 18;
            textStyle6.TextIndent = textIndent6;
            this.ELLblSoftXPStyle.TextStyle = textStyle6;
            this.ELLblSoftXPStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblSoftXPStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblSoftXPStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblJellyBlueStyle
            // 
            this.ELLblJellyBlueStyle.BackgroundImageStyle = backgroundImageStyle8;
            paintStyle10.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblJellyBlueStyle.BackgroundStyle = paintStyle10;
            borderStyle6.BorderShape = borderShape6;
            borderStyle6.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblJellyBlueStyle.BorderStyle = borderStyle6;
            this.ELLblJellyBlueStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle7.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle5.Image")));
            foregroundImageStyle7.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblJellyBlueStyle.ForegroundImageStyle = foregroundImageStyle7;
            this.ELLblJellyBlueStyle.Location = new System.Drawing.Point(0, 104);
            this.ELLblJellyBlueStyle.Name = "ELLblJellyBlueStyle";
            this.ELLblJellyBlueStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblJellyBlueStyle.TabIndex = 10;
            textStyle7.Text = "JellyBlue";
            textStyle7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent7.Left = 18;
            textStyle7.TextIndent = textIndent7;
            this.ELLblJellyBlueStyle.TextStyle = textStyle7;
            this.ELLblJellyBlueStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblJellyBlueStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblJellyBlueStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblWindowsClassicStyle
            // 
            this.ELLblWindowsClassicStyle.BackgroundImageStyle = backgroundImageStyle9;
            paintStyle11.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblWindowsClassicStyle.BackgroundStyle = paintStyle11;
            borderStyle7.BorderShape = borderShape7;
            borderStyle7.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblWindowsClassicStyle.BorderStyle = borderStyle7;
            this.ELLblWindowsClassicStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle8.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle6.Image")));
            foregroundImageStyle8.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblWindowsClassicStyle.ForegroundImageStyle = foregroundImageStyle8;
            this.ELLblWindowsClassicStyle.Location = new System.Drawing.Point(0, 80);
            this.ELLblWindowsClassicStyle.Name = "ELLblWindowsClassicStyle";
            this.ELLblWindowsClassicStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblWindowsClassicStyle.TabIndex = 8;
            textStyle8.Text = "WindowsClassic";
            textStyle8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent8.Left = 18;
            textStyle8.TextIndent = textIndent8;
            this.ELLblWindowsClassicStyle.TextStyle = textStyle8;
            this.ELLblWindowsClassicStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblWindowsClassicStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblWindowsClassicStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblOffice2003Style
            // 
            this.ELLblOffice2003Style.BackgroundImageStyle = backgroundImageStyle10;
            paintStyle12.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblOffice2003Style.BackgroundStyle = paintStyle12;
            borderStyle8.BorderShape = borderShape8;
            borderStyle8.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblOffice2003Style.BorderStyle = borderStyle8;
            this.ELLblOffice2003Style.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle9.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle7.Image")));
            foregroundImageStyle9.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblOffice2003Style.ForegroundImageStyle = foregroundImageStyle9;
            this.ELLblOffice2003Style.Location = new System.Drawing.Point(0, 56);
            this.ELLblOffice2003Style.Name = "ELLblOffice2003Style";
            this.ELLblOffice2003Style.Size = new System.Drawing.Size(152, 24);
            this.ELLblOffice2003Style.TabIndex = 2;
            textStyle9.Text = "Office2003";
            textStyle9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent9.Left = 18;
            textStyle9.TextIndent = textIndent9;
            this.ELLblOffice2003Style.TextStyle = textStyle9;
            this.ELLblOffice2003Style.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblOffice2003Style.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblOffice2003Style.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblDefaultStyle
            // 
            this.ELLblDefaultStyle.BackgroundImageStyle = backgroundImageStyle11;
            paintStyle13.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblDefaultStyle.BackgroundStyle = paintStyle13;
            borderStyle9.BorderShape = borderShape9;
            borderStyle9.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblDefaultStyle.BorderStyle = borderStyle9;
            this.ELLblDefaultStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle10.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle8.Image")));
            foregroundImageStyle10.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblDefaultStyle.ForegroundImageStyle = foregroundImageStyle10;
            this.ELLblDefaultStyle.Location = new System.Drawing.Point(0, 24);
            this.ELLblDefaultStyle.Name = "ELLblDefaultStyle";
            this.ELLblDefaultStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblDefaultStyle.TabIndex = 1;
            textStyle10.Text = "Default";
            textStyle10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent10.Left = 18;
            textStyle10.TextIndent = textIndent10;
            this.ELLblDefaultStyle.TextStyle = textStyle10;
            this.ELLblDefaultStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblDefaultStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblDefaultStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // elDivider4
            // 
            this.elDivider4.FadeStyle = Draterio.Windows.Forms.EntryLib.v1.DividerFadeStyles.Center;
            this.elDivider4.Location = new System.Drawing.Point(8, 40);
            this.elDivider4.Name = "elDivider4";
            this.elDivider4.Size = new System.Drawing.Size(112, 16);
            this.elDivider4.TabIndex = 9;
            // 
            // ELRPStyleActions
            // 
            this.ELRPStyleActions.BackColor = System.Drawing.Color.Transparent;
            backgroundImageStyle12.Image = ((System.Drawing.Image)(resources.GetObject("backgroundImageStyle12.Image")));
            containerStyle2.BackgroundImageStyle = backgroundImageStyle12;
            paintStyle14.GradientAngle = 45F;
            containerStyle2.BackgroundStyle = paintStyle14;
            borderStyle10.BorderShape = borderShape10;
            borderStyle10.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            containerStyle2.BorderStyle = borderStyle10;
            ELRPStyleActions.ContainerStyle = containerStyle2;
            this.ELRPStyleActions.Controls.Add(this.ELLblSaveStyle);
            this.ELRPStyleActions.Controls.Add(this.ELLblLoadStyle);
            this.ELRPStyleActions.Controls.Add(this.ELLblEditStyle);
            this.ELRPStyleActions.Expanded = true;
            headerStyle3.BackgroundImageStyle = backgroundImageStyle13;
            paintStyle15.GradientAngle = 45F;
            headerStyle3.BackgroundStyle = paintStyle15;
            headerStyle3.ButtonStyle = headerButtonStyle3;
            paintStyle16.GradientAngle = 0F;
            paintStyle16.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle16.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle3.FlashStyle = paintStyle16;
            foregroundImageStyle11.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle3.ForegroundImageStyle = foregroundImageStyle11;
            textStyle11.ForeColor = System.Drawing.SystemColors.Window;
            textStyle11.Text = "Footer of elRichPanel1";
            textStyle11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle11.TextIndent = textIndent11;
            headerStyle3.TextStyle = textStyle11;
            headerStyle3.Visible = false;
            ELRPStyleActions.FooterStyle = headerStyle3;
            headerStyle4.BackgroundImageStyle = backgroundImageStyle14;
            headerStyle4.BackgroundStyle = paintStyle17;
            headerStyle4.ButtonStyle = headerButtonStyle4;
            paintStyle18.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle18.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle4.FlashStyle = paintStyle18;
            foregroundImageStyle12.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle15.Image")));
            foregroundImageStyle12.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle4.ForegroundImageStyle = foregroundImageStyle12;
            headerStyle4.Height = 24;
            textStyle12.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle12.ForeColor = System.Drawing.SystemColors.Window;
            textStyle12.Text = "Style Actions";
            textStyle12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent12.Left = 18;
            textStyle12.TextIndent = textIndent12;
            textStyle12.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            headerStyle4.TextStyle = textStyle12;
            ELRPStyleActions.HeaderStyle = headerStyle4;
            this.ELRPStyleActions.Location = new System.Drawing.Point(0, 0);
            this.ELRPStyleActions.Name = "ELRPStyleActions";
            this.ELRPStyleActions.Size = new System.Drawing.Size(129, 224);
            this.ELRPStyleActions.TabIndex = 2;
            // 
            // ELLblSaveStyle
            // 
            this.ELLblSaveStyle.BackgroundImageStyle = backgroundImageStyle15;
            paintStyle19.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblSaveStyle.BackgroundStyle = paintStyle19;
            borderStyle11.BorderShape = borderShape11;
            borderStyle11.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblSaveStyle.BorderStyle = borderStyle11;
            this.ELLblSaveStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle13.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle11.Image")));
            foregroundImageStyle13.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblSaveStyle.ForegroundImageStyle = foregroundImageStyle13;
            this.ELLblSaveStyle.Location = new System.Drawing.Point(0, 72);
            this.ELLblSaveStyle.Name = "ELLblSaveStyle";
            this.ELLblSaveStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblSaveStyle.TabIndex = 2;
            textStyle13.Text = "Save Style";
            textStyle13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent13.Left = 18;
            textStyle13.TextIndent = textIndent13;
            this.ELLblSaveStyle.TextStyle = textStyle13;
            this.ELLblSaveStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblSaveStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblSaveStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblLoadStyle
            // 
            this.ELLblLoadStyle.BackgroundImageStyle = backgroundImageStyle16;
            paintStyle20.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblLoadStyle.BackgroundStyle = paintStyle20;
            borderStyle12.BorderShape = borderShape12;
            borderStyle12.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblLoadStyle.BorderStyle = borderStyle12;
            this.ELLblLoadStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle14.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle12.Image")));
            foregroundImageStyle14.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblLoadStyle.ForegroundImageStyle = foregroundImageStyle14;
            this.ELLblLoadStyle.Location = new System.Drawing.Point(0, 48);
            this.ELLblLoadStyle.Name = "ELLblLoadStyle";
            this.ELLblLoadStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblLoadStyle.TabIndex = 1;
            textStyle14.Text = "Load Style";
            textStyle14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent14.Left = 18;
            textStyle14.TextIndent = textIndent14;
            this.ELLblLoadStyle.TextStyle = textStyle14;
            this.ELLblLoadStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblLoadStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblLoadStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblEditStyle
            // 
            this.ELLblEditStyle.BackgroundImageStyle = backgroundImageStyle17;
            paintStyle21.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblEditStyle.BackgroundStyle = paintStyle21;
            borderStyle13.BorderShape = borderShape13;
            borderStyle13.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblEditStyle.BorderStyle = borderStyle13;
            this.ELLblEditStyle.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle15.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle13.Image")));
            foregroundImageStyle15.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblEditStyle.ForegroundImageStyle = foregroundImageStyle15;
            this.ELLblEditStyle.Location = new System.Drawing.Point(0, 24);
            this.ELLblEditStyle.Name = "ELLblEditStyle";
            this.ELLblEditStyle.Size = new System.Drawing.Size(152, 24);
            this.ELLblEditStyle.TabIndex = 0;
            textStyle15.Text = "Edit Style";
            textStyle15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent15.Left = 18;
            textStyle15.TextIndent = textIndent15;
            this.ELLblEditStyle.TextStyle = textStyle15;
            this.ELLblEditStyle.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblEditStyle.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblEditStyle.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELRPHelpAbout
            // 
            this.ELRPHelpAbout.BackColor = System.Drawing.Color.Transparent;
            backgroundImageStyle18.Image = ((System.Drawing.Image)(resources.GetObject("backgroundImageStyle18.Image")));
            containerStyle3.BackgroundImageStyle = backgroundImageStyle18;
            paintStyle22.GradientAngle = 45F;
            containerStyle3.BackgroundStyle = paintStyle22;
            borderStyle14.BorderShape = borderShape14;
            borderStyle14.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            containerStyle3.BorderStyle = borderStyle14;
            ELRPHelpAbout.ContainerStyle = containerStyle3;
            this.ELRPHelpAbout.Controls.Add(this.ELLblRequestMoreInfo);
            this.ELRPHelpAbout.Controls.Add(this.ELLblVisitSupportForum);
            this.ELRPHelpAbout.Controls.Add(this.ELLblVisitWebSite);
            this.ELRPHelpAbout.Expanded = true;
            headerStyle5.BackgroundImageStyle = backgroundImageStyle19;
            paintStyle23.GradientAngle = 45F;
            headerStyle5.BackgroundStyle = paintStyle23;
            headerStyle5.ButtonStyle = headerButtonStyle5;
            paintStyle24.GradientAngle = 0F;
            paintStyle24.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle24.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle5.FlashStyle = paintStyle24;
            foregroundImageStyle16.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle5.ForegroundImageStyle = foregroundImageStyle16;
            textStyle16.ForeColor = System.Drawing.SystemColors.Window;
            textStyle16.Text = "Footer of elRichPanel1";
            textStyle16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle16.TextIndent = textIndent16;
            headerStyle5.TextStyle = textStyle16;
            headerStyle5.Visible = false;
            ELRPHelpAbout.FooterStyle = headerStyle5;
            headerStyle6.BackgroundImageStyle = backgroundImageStyle20;
            headerStyle6.BackgroundStyle = paintStyle25;
            headerStyle6.ButtonStyle = headerButtonStyle6;
            paintStyle26.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle26.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle6.FlashStyle = paintStyle26;
            foregroundImageStyle17.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle20.Image")));
            foregroundImageStyle17.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle6.ForegroundImageStyle = foregroundImageStyle17;
            headerStyle6.Height = 24;
            textStyle17.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle17.ForeColor = System.Drawing.SystemColors.Window;
            textStyle17.Text = "Help / About";
            textStyle17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent17.Left = 18;
            textStyle17.TextIndent = textIndent17;
            textStyle17.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            headerStyle6.TextStyle = textStyle17;
            ELRPHelpAbout.HeaderStyle = headerStyle6;
            this.ELRPHelpAbout.Location = new System.Drawing.Point(0, 0);
            this.ELRPHelpAbout.Name = "ELRPHelpAbout";
            this.ELRPHelpAbout.Size = new System.Drawing.Size(129, 224);
            this.ELRPHelpAbout.TabIndex = 4;
            // 
            // ELLblRequestMoreInfo
            // 
            this.ELLblRequestMoreInfo.BackgroundImageStyle = backgroundImageStyle21;
            paintStyle27.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblRequestMoreInfo.BackgroundStyle = paintStyle27;
            borderStyle15.BorderShape = borderShape15;
            borderStyle15.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblRequestMoreInfo.BorderStyle = borderStyle15;
            this.ELLblRequestMoreInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle18.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle16.Image")));
            foregroundImageStyle18.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblRequestMoreInfo.ForegroundImageStyle = foregroundImageStyle18;
            this.ELLblRequestMoreInfo.Location = new System.Drawing.Point(0, 72);
            this.ELLblRequestMoreInfo.Name = "ELLblRequestMoreInfo";
            this.ELLblRequestMoreInfo.Size = new System.Drawing.Size(152, 24);
            this.ELLblRequestMoreInfo.TabIndex = 2;
            textStyle18.Text = "Request More Info";
            textStyle18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent18.Left = 18;
            textStyle18.TextIndent = textIndent18;
            this.ELLblRequestMoreInfo.TextStyle = textStyle18;
            this.ELLblRequestMoreInfo.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblRequestMoreInfo.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblRequestMoreInfo.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblVisitSupportForum
            // 
            this.ELLblVisitSupportForum.BackgroundImageStyle = backgroundImageStyle22;
            paintStyle28.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblVisitSupportForum.BackgroundStyle = paintStyle28;
            borderStyle16.BorderShape = borderShape16;
            borderStyle16.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblVisitSupportForum.BorderStyle = borderStyle16;
            this.ELLblVisitSupportForum.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle19.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle17.Image")));
            foregroundImageStyle19.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblVisitSupportForum.ForegroundImageStyle = foregroundImageStyle19;
            this.ELLblVisitSupportForum.Location = new System.Drawing.Point(0, 48);
            this.ELLblVisitSupportForum.Name = "ELLblVisitSupportForum";
            this.ELLblVisitSupportForum.Size = new System.Drawing.Size(152, 24);
            this.ELLblVisitSupportForum.TabIndex = 1;
            textStyle19.Text = "Visit Support Forum";
            textStyle19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent19.Left = 18;
            textStyle19.TextIndent = textIndent19;
            this.ELLblVisitSupportForum.TextStyle = textStyle19;
            this.ELLblVisitSupportForum.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblVisitSupportForum.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblVisitSupportForum.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblVisitWebSite
            // 
            this.ELLblVisitWebSite.BackgroundImageStyle = backgroundImageStyle23;
            paintStyle29.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblVisitWebSite.BackgroundStyle = paintStyle29;
            borderStyle17.BorderShape = borderShape17;
            borderStyle17.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblVisitWebSite.BorderStyle = borderStyle17;
            this.ELLblVisitWebSite.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle20.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle18.Image")));
            foregroundImageStyle20.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblVisitWebSite.ForegroundImageStyle = foregroundImageStyle20;
            this.ELLblVisitWebSite.Location = new System.Drawing.Point(0, 24);
            this.ELLblVisitWebSite.Name = "ELLblVisitWebSite";
            this.ELLblVisitWebSite.Size = new System.Drawing.Size(152, 24);
            this.ELLblVisitWebSite.TabIndex = 0;
            textStyle20.Text = "Visit WebSite";
            textStyle20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent20.Left = 18;
            textStyle20.TextIndent = textIndent20;
            this.ELLblVisitWebSite.TextStyle = textStyle20;
            this.ELLblVisitWebSite.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblVisitWebSite.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblVisitWebSite.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELRpActions
            // 
            this.ELRpActions.BackColor = System.Drawing.Color.Transparent;
            containerStyle4.BackgroundImageStyle = backgroundImageStyle24;
            paintStyle30.GradientAngle = 45F;
            containerStyle4.BackgroundStyle = paintStyle30;
            borderStyle18.BorderShape = borderShape18;
            containerStyle4.BorderStyle = borderStyle18;
            ELRpActions.ContainerStyle = containerStyle4;
            this.ELRpActions.Controls.Add(this.elTab1);
            this.ELRpActions.Expanded = true;
            headerStyle7.BackgroundImageStyle = backgroundImageStyle25;
            paintStyle31.GradientAngle = 45F;
            headerStyle7.BackgroundStyle = paintStyle31;
            headerStyle7.ButtonStyle = headerButtonStyle7;
            paintStyle32.GradientAngle = 0F;
            paintStyle32.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle32.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle7.FlashStyle = paintStyle32;
            foregroundImageStyle21.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle7.ForegroundImageStyle = foregroundImageStyle21;
            textStyle21.ForeColor = System.Drawing.SystemColors.Window;
            textStyle21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle21.TextIndent = textIndent21;
            headerStyle7.TextStyle = textStyle21;
            headerStyle7.Visible = false;
            ELRpActions.FooterStyle = headerStyle7;
            headerStyle8.BackgroundImageStyle = backgroundImageStyle26;
            headerStyle8.BackgroundStyle = paintStyle33;
            paintStyle34.GradientAngle = 45F;
            elHeaderButton1.BackgroundStyle = paintStyle34;
            elHeaderButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle22.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle39.Image")));
            foregroundImageStyle22.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            foregroundImageStyle22.ImageSize = new System.Drawing.Size(12, 12);
            elHeaderButton1.ForegroundImageStyle = foregroundImageStyle22;
            editorButtonStateStyles1.DisabledStyle = editorButtonStateStyle1;
            editorButtonStateStyles1.HoverStyle = editorButtonStateStyle2;
            editorButtonStateStyles1.PressedStyle = editorButtonStateStyle3;
            elHeaderButton1.StateStyles = editorButtonStateStyles1;
            textStyle22.TextIndent = textIndent22;
            elHeaderButton1.TextStyle = textStyle22;
            headerButtonStyle8.Buttons.Add(elHeaderButton1);
            headerStyle8.ButtonStyle = headerButtonStyle8;
            paintStyle35.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle35.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle8.FlashStyle = paintStyle35;
            headerStyle8.ForegroundImageStyle = foregroundImageStyle23;
            headerStyle8.Height = 24;
            textStyle23.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle23.ForeColor = System.Drawing.SystemColors.Window;
            textStyle23.Text = "Quick Access Menu";
            textStyle23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle23.TextIndent = textIndent23;
            textStyle23.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            headerStyle8.TextStyle = textStyle23;
            ELRpActions.HeaderStyle = headerStyle8;
            this.ELRpActions.Location = new System.Drawing.Point(0, 0);
            this.ELRpActions.Name = "ELRpActions";
            this.ELRpActions.Size = new System.Drawing.Size(157, 248);
            this.ELRpActions.TabIndex = 5;
            this.ELRpActions.HeaderButtonClick += new ELPanelControlBase.ELHeaderButtonClickEventHandler(this.ELRpActions_HeaderButtonClick);
            this.ELRpActions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ELRpActions_MouseDown);
            this.ELRpActions.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ELRpActions_MouseMove);
            // 
            // elTab1
            // 
            paintStyle36.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.elTab1.BackgroundStyle = paintStyle36;
            this.elTab1.Location = new System.Drawing.Point(0, 24);
            this.elTab1.Name = "elTab1";
            this.elTab1.Size = new System.Drawing.Size(155, 224);
            elTabButtonStyle1.BackgroundStyle = paintStyle37;
            elTabButtonStateStyles1.DisabledStyle = elTabButtonStateStyle1;
            elTabButtonStateStyles1.HoverStyle = elTabButtonStateStyle2;
            elTabButtonStateStyles1.PressedStyle = elTabButtonStateStyle3;
            elTabButtonStyle1.StateStyles = elTabButtonStateStyles1;
            this.elTab1.TabButtonStyle = elTabButtonStyle1;
            elTabCaptionStyle1.BackgroundStyle = paintStyle38;
            elTabCaptionStyle1.CaptionAlignment = System.Windows.Forms.TabAlignment.Right;
            elTabCaptionStyle1.CaptionSize = new System.Drawing.Size(16, 16);
            elTabCaptionStateStyles1.FocusStyle = elTabCaptionStateStyle1;
            elTabCaptionStyle1.StateStyles = elTabCaptionStateStyles1;
            this.elTab1.TabCaptionStyle = elTabCaptionStyle1;
            this.elTab1.TabIndex = 7;
            this.elTab1.TabPages.Add(this.elTabPage1);
            this.elTab1.TabPages.Add(this.elTabPage2);
            this.elTab1.TabPages.Add(this.elTabPage3);
            this.elTab1.TabPages.Add(this.elTabPage4);
            // 
            // elTabPage1
            // 
            this.elTabPage1.BackgroundImageStyle = backgroundImageStyle27;
            paintStyle39.GradientAngle = 45F;
            this.elTabPage1.BackgroundStyle = paintStyle39;
            foregroundImageStyle24.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle21.Image")));
            foregroundImageStyle24.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.elTabPage1.CaptionImageStyle = foregroundImageStyle24;
            textStyle24.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle24.ForeColor = System.Drawing.SystemColors.Window;
            textStyle24.TextIndent = textIndent24;
            textStyle24.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            this.elTabPage1.CaptionTextStyle = textStyle24;
            this.elTabPage1.Controls.Add(this.ELRpPreDefinedStyles);
            this.elTabPage1.ForegroundImageStyle = foregroundImageStyle25;
            this.elTabPage1.Location = new System.Drawing.Point(1, 1);
            this.elTabPage1.Name = "elTabPage1";
            this.elTabPage1.Size = new System.Drawing.Size(129, 222);
            // 
            // elTabPage2
            // 
            this.elTabPage2.BackgroundImageStyle = backgroundImageStyle28;
            paintStyle40.GradientAngle = 45F;
            this.elTabPage2.BackgroundStyle = paintStyle40;
            foregroundImageStyle26.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle23.Image")));
            foregroundImageStyle26.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.elTabPage2.CaptionImageStyle = foregroundImageStyle26;
            textStyle25.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle25.ForeColor = System.Drawing.SystemColors.Window;
            textStyle25.TextIndent = textIndent25;
            textStyle25.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            this.elTabPage2.CaptionTextStyle = textStyle25;
            this.elTabPage2.Controls.Add(this.ELRpCommonActions);
            this.elTabPage2.ForegroundImageStyle = foregroundImageStyle27;
            this.elTabPage2.Location = new System.Drawing.Point(1, 1);
            this.elTabPage2.Name = "elTabPage2";
            this.elTabPage2.Size = new System.Drawing.Size(129, 222);
            // 
            // ELRpCommonActions
            // 
            this.ELRpCommonActions.BackColor = System.Drawing.Color.Transparent;
            backgroundImageStyle29.Image = ((System.Drawing.Image)(resources.GetObject("backgroundImageStyle27.Image")));
            backgroundImageStyle29.ImageSize = new System.Drawing.Size(64, 64);
            containerStyle5.BackgroundImageStyle = backgroundImageStyle29;
            paintStyle41.GradientAngle = 45F;
            containerStyle5.BackgroundStyle = paintStyle41;
            borderStyle19.BorderShape = borderShape19;
            borderStyle19.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            containerStyle5.BorderStyle = borderStyle19;
            ELRpCommonActions.ContainerStyle = containerStyle5;
            this.ELRpCommonActions.Controls.Add(this.ELLblLockControls);
            this.ELRpCommonActions.Controls.Add(this.ELLblDelete);
            this.ELRpCommonActions.Controls.Add(this.ELLblPaste);
            this.ELRpCommonActions.Controls.Add(this.ELLblCopy);
            this.ELRpCommonActions.Controls.Add(this.ELLblCut);
            this.ELRpCommonActions.Controls.Add(this.ELLblSendToBack);
            this.ELRpCommonActions.Controls.Add(this.ELLblBringToFront);
            this.ELRpCommonActions.Controls.Add(this.elDivider1);
            this.ELRpCommonActions.Controls.Add(this.elDivider2);
            this.ELRpCommonActions.Controls.Add(this.elDivider3);
            this.ELRpCommonActions.Expanded = true;
            headerStyle9.BackgroundImageStyle = backgroundImageStyle30;
            paintStyle42.GradientAngle = 45F;
            headerStyle9.BackgroundStyle = paintStyle42;
            headerStyle9.ButtonStyle = headerButtonStyle9;
            paintStyle43.GradientAngle = 0F;
            paintStyle43.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle43.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle9.FlashStyle = paintStyle43;
            foregroundImageStyle28.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle9.ForegroundImageStyle = foregroundImageStyle28;
            textStyle26.ForeColor = System.Drawing.SystemColors.Window;
            textStyle26.Text = "Footer of elRichPanel1";
            textStyle26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle26.TextIndent = textIndent26;
            headerStyle9.TextStyle = textStyle26;
            headerStyle9.Visible = false;
            ELRpCommonActions.FooterStyle = headerStyle9;
            headerStyle10.BackgroundImageStyle = backgroundImageStyle31;
            headerStyle10.BackgroundStyle = paintStyle44;
            headerStyle10.ButtonStyle = headerButtonStyle10;
            paintStyle45.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle45.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            headerStyle10.FlashStyle = paintStyle45;
            foregroundImageStyle29.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle32.Image")));
            foregroundImageStyle29.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            headerStyle10.ForegroundImageStyle = foregroundImageStyle29;
            headerStyle10.Height = 24;
            textStyle27.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle27.ForeColor = System.Drawing.SystemColors.Window;
            textStyle27.Text = "Common Actions";
            textStyle27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent27.Left = 18;
            textStyle27.TextIndent = textIndent27;
            textStyle27.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            headerStyle10.TextStyle = textStyle27;
            ELRpCommonActions.HeaderStyle = headerStyle10;
            this.ELRpCommonActions.Location = new System.Drawing.Point(0, 0);
            this.ELRpCommonActions.Name = "ELRpCommonActions";
            this.ELRpCommonActions.Size = new System.Drawing.Size(129, 224);
            this.ELRpCommonActions.TabIndex = 6;
            // 
            // ELLblLockControls
            // 
            this.ELLblLockControls.BackgroundImageStyle = backgroundImageStyle32;
            paintStyle46.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblLockControls.BackgroundStyle = paintStyle46;
            borderStyle20.BorderShape = borderShape20;
            borderStyle20.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblLockControls.BorderStyle = borderStyle20;
            this.ELLblLockControls.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle30.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle24.Image")));
            foregroundImageStyle30.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblLockControls.ForegroundImageStyle = foregroundImageStyle30;
            this.ELLblLockControls.Location = new System.Drawing.Point(0, 192);
            this.ELLblLockControls.Name = "ELLblLockControls";
            this.ELLblLockControls.Size = new System.Drawing.Size(152, 24);
            this.ELLblLockControls.TabIndex = 12;
            textStyle28.Text = "Lock Controls";
            textStyle28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent28.Left = 18;
            textStyle28.TextIndent = textIndent28;
            this.ELLblLockControls.TextStyle = textStyle28;
            this.ELLblLockControls.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblLockControls.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblLockControls.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblDelete
            // 
            this.ELLblDelete.BackgroundImageStyle = backgroundImageStyle33;
            paintStyle47.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblDelete.BackgroundStyle = paintStyle47;
            borderStyle21.BorderShape = borderShape21;
            borderStyle21.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblDelete.BorderStyle = borderStyle21;
            this.ELLblDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle31.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle25.Image")));
            foregroundImageStyle31.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblDelete.ForegroundImageStyle = foregroundImageStyle31;
            this.ELLblDelete.Location = new System.Drawing.Point(0, 160);
            this.ELLblDelete.Name = "ELLblDelete";
            this.ELLblDelete.Size = new System.Drawing.Size(152, 24);
            this.ELLblDelete.TabIndex = 10;
            textStyle29.Text = "Delete";
            textStyle29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent29.Left = 18;
            textStyle29.TextIndent = textIndent29;
            this.ELLblDelete.TextStyle = textStyle29;
            this.ELLblDelete.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblDelete.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblDelete.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblPaste
            // 
            this.ELLblPaste.BackgroundImageStyle = backgroundImageStyle34;
            paintStyle48.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblPaste.BackgroundStyle = paintStyle48;
            borderStyle22.BorderShape = borderShape22;
            borderStyle22.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblPaste.BorderStyle = borderStyle22;
            this.ELLblPaste.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle32.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle26.Image")));
            foregroundImageStyle32.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblPaste.ForegroundImageStyle = foregroundImageStyle32;
            this.ELLblPaste.Location = new System.Drawing.Point(0, 128);
            this.ELLblPaste.Name = "ELLblPaste";
            this.ELLblPaste.Size = new System.Drawing.Size(152, 24);
            this.ELLblPaste.TabIndex = 9;
            textStyle30.Text = "Paste";
            textStyle30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent30.Left = 18;
            textStyle30.TextIndent = textIndent30;
            this.ELLblPaste.TextStyle = textStyle30;
            this.ELLblPaste.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblPaste.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblPaste.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblCopy
            // 
            this.ELLblCopy.BackgroundImageStyle = backgroundImageStyle35;
            paintStyle49.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblCopy.BackgroundStyle = paintStyle49;
            borderStyle23.BorderShape = borderShape23;
            borderStyle23.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblCopy.BorderStyle = borderStyle23;
            this.ELLblCopy.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle33.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle27.Image")));
            foregroundImageStyle33.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblCopy.ForegroundImageStyle = foregroundImageStyle33;
            this.ELLblCopy.Location = new System.Drawing.Point(0, 104);
            this.ELLblCopy.Name = "ELLblCopy";
            this.ELLblCopy.Size = new System.Drawing.Size(152, 24);
            this.ELLblCopy.TabIndex = 8;
            textStyle31.Text = "Copy";
            textStyle31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent31.Left = 18;
            textStyle31.TextIndent = textIndent31;
            this.ELLblCopy.TextStyle = textStyle31;
            this.ELLblCopy.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblCopy.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblCopy.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblCut
            // 
            this.ELLblCut.BackgroundImageStyle = backgroundImageStyle36;
            paintStyle50.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblCut.BackgroundStyle = paintStyle50;
            borderStyle24.BorderShape = borderShape24;
            borderStyle24.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblCut.BorderStyle = borderStyle24;
            this.ELLblCut.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle34.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle28.Image")));
            foregroundImageStyle34.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblCut.ForegroundImageStyle = foregroundImageStyle34;
            this.ELLblCut.Location = new System.Drawing.Point(0, 80);
            this.ELLblCut.Name = "ELLblCut";
            this.ELLblCut.Size = new System.Drawing.Size(152, 24);
            this.ELLblCut.TabIndex = 2;
            textStyle32.Text = "Cut";
            textStyle32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent32.Left = 18;
            textStyle32.TextIndent = textIndent32;
            this.ELLblCut.TextStyle = textStyle32;
            this.ELLblCut.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblCut.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblCut.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblSendToBack
            // 
            this.ELLblSendToBack.BackgroundImageStyle = backgroundImageStyle37;
            paintStyle51.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblSendToBack.BackgroundStyle = paintStyle51;
            borderStyle25.BorderShape = borderShape25;
            borderStyle25.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblSendToBack.BorderStyle = borderStyle25;
            this.ELLblSendToBack.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle35.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle29.Image")));
            foregroundImageStyle35.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblSendToBack.ForegroundImageStyle = foregroundImageStyle35;
            this.ELLblSendToBack.Location = new System.Drawing.Point(0, 48);
            this.ELLblSendToBack.Name = "ELLblSendToBack";
            this.ELLblSendToBack.Size = new System.Drawing.Size(152, 24);
            this.ELLblSendToBack.TabIndex = 1;
            textStyle33.Text = "Send To Back";
            textStyle33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent33.Left = 18;
            textStyle33.TextIndent = textIndent33;
            this.ELLblSendToBack.TextStyle = textStyle33;
            this.ELLblSendToBack.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblSendToBack.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblSendToBack.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // ELLblBringToFront
            // 
            this.ELLblBringToFront.BackgroundImageStyle = backgroundImageStyle38;
            paintStyle52.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
            this.ELLblBringToFront.BackgroundStyle = paintStyle52;
            borderStyle26.BorderShape = borderShape26;
            borderStyle26.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELLblBringToFront.BorderStyle = borderStyle26;
            this.ELLblBringToFront.Cursor = System.Windows.Forms.Cursors.Hand;
            foregroundImageStyle36.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle30.Image")));
            foregroundImageStyle36.ImageSize = new System.Drawing.Size(16, 16);
            this.ELLblBringToFront.ForegroundImageStyle = foregroundImageStyle36;
            this.ELLblBringToFront.Location = new System.Drawing.Point(0, 24);
            this.ELLblBringToFront.Name = "ELLblBringToFront";
            this.ELLblBringToFront.Size = new System.Drawing.Size(152, 24);
            this.ELLblBringToFront.TabIndex = 0;
            textStyle34.Text = "Bring To Front";
            textStyle34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textIndent34.Left = 18;
            textStyle34.TextIndent = textIndent34;
            this.ELLblBringToFront.TextStyle = textStyle34;
            this.ELLblBringToFront.Click += new System.EventHandler(this.ItemsClick);
            this.ELLblBringToFront.MouseLeave += new System.EventHandler(this.ELLblDefaultStyle_MouseLeave);
            this.ELLblBringToFront.MouseEnter += new System.EventHandler(this.ELLblDefaultStyle_MouseEnter);
            // 
            // elDivider1
            // 
            this.elDivider1.FadeStyle = Draterio.Windows.Forms.EntryLib.v1.DividerFadeStyles.Center;
            this.elDivider1.Location = new System.Drawing.Point(8, 64);
            this.elDivider1.Name = "elDivider1";
            this.elDivider1.Size = new System.Drawing.Size(112, 16);
            this.elDivider1.TabIndex = 7;
            // 
            // elDivider2
            // 
            this.elDivider2.FadeStyle = Draterio.Windows.Forms.EntryLib.v1.DividerFadeStyles.Center;
            this.elDivider2.Location = new System.Drawing.Point(8, 144);
            this.elDivider2.Name = "elDivider2";
            this.elDivider2.Size = new System.Drawing.Size(112, 16);
            this.elDivider2.TabIndex = 11;
            // 
            // elDivider3
            // 
            this.elDivider3.FadeStyle = Draterio.Windows.Forms.EntryLib.v1.DividerFadeStyles.Center;
            this.elDivider3.Location = new System.Drawing.Point(8, 176);
            this.elDivider3.Name = "elDivider3";
            this.elDivider3.Size = new System.Drawing.Size(112, 16);
            this.elDivider3.TabIndex = 13;
            // 
            // elTabPage3
            // 
            this.elTabPage3.BackgroundImageStyle = backgroundImageStyle39;
            paintStyle53.GradientAngle = 45F;
            this.elTabPage3.BackgroundStyle = paintStyle53;
            foregroundImageStyle37.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle34.Image")));
            foregroundImageStyle37.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.elTabPage3.CaptionImageStyle = foregroundImageStyle37;
            textStyle35.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle35.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle35.ForeColor = System.Drawing.SystemColors.Window;
            textStyle35.TextIndent = textIndent35;
            textStyle35.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            this.elTabPage3.CaptionTextStyle = textStyle35;
            this.elTabPage3.Controls.Add(this.ELRPStyleActions);
            this.elTabPage3.ForegroundImageStyle = foregroundImageStyle38;
            this.elTabPage3.Location = new System.Drawing.Point(1, 1);
            this.elTabPage3.Name = "elTabPage3";
            this.elTabPage3.Size = new System.Drawing.Size(129, 222);
            // 
            // elTabPage4
            // 
            this.elTabPage4.BackgroundImageStyle = backgroundImageStyle40;
            paintStyle54.GradientAngle = 45F;
            this.elTabPage4.BackgroundStyle = paintStyle54;
            foregroundImageStyle39.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle36.Image")));
            foregroundImageStyle39.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.elTabPage4.CaptionImageStyle = foregroundImageStyle39;
            textStyle36.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle36.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            textStyle36.ForeColor = System.Drawing.SystemColors.Window;
            textStyle36.TextIndent = textIndent36;
            textStyle36.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            this.elTabPage4.CaptionTextStyle = textStyle36;
            this.elTabPage4.Controls.Add(this.ELRPHelpAbout);
            this.elTabPage4.ForegroundImageStyle = foregroundImageStyle40;
            this.elTabPage4.Location = new System.Drawing.Point(1, 1);
            this.elTabPage4.Name = "elTabPage4";
            this.elTabPage4.Size = new System.Drawing.Size(129, 222);
            // 
            // FrmQAMenu
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(157, 248);
            this.Controls.Add(this.ELRpActions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmQAMenu";
            this.Opacity = 0.9D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Deactivate += new System.EventHandler(this.FrmQAMenu_Deactivate);
            ((System.ComponentModel.ISupportInitialize)(this.ELRpPreDefinedStyles)).EndInit();
            this.ELRpPreDefinedStyles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ELLblLiveGreenStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblBurningRedStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblIceBlueStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblSoftXPStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblJellyBlueStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblWindowsClassicStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblOffice2003Style)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblDefaultStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELRPStyleActions)).EndInit();
            this.ELRPStyleActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ELLblSaveStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblLoadStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblEditStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELRPHelpAbout)).EndInit();
            this.ELRPHelpAbout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ELLblRequestMoreInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblVisitSupportForum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblVisitWebSite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELRpActions)).EndInit();
            this.ELRpActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elTab1)).EndInit();
            this.elTab1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage1)).EndInit();
            this.elTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage2)).EndInit();
            this.elTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ELRpCommonActions)).EndInit();
            this.ELRpCommonActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ELLblLockControls)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblPaste)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblCopy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblCut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblSendToBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELLblBringToFront)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elDivider3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage3)).EndInit();
            this.elTabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elTabPage4)).EndInit();
            this.elTabPage4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Builds a new Font from the current one with Underline as its only style. MouseLeave
        /// reverses it by setting Regular, so any bold set on a label is lost after the first
        /// hover.
        /// </summary>
        private void ELLblDefaultStyle_MouseEnter(object sender, System.EventArgs e) {
            ((Draterio.Windows.Forms.EntryLib.v1.ELLabel)sender).TextStyle.Font = new System.Drawing.Font(((Draterio.Windows.Forms.EntryLib.v1.ELLabel)sender).TextStyle.Font, System.Drawing.FontStyle.Underline);
        }

        /// <summary>
        /// Regular replaces the whole font style, so any other style on the label is dropped as
        /// well.
        /// </summary>
        private void ELLblDefaultStyle_MouseLeave(object sender, System.EventArgs e) {
            ((Draterio.Windows.Forms.EntryLib.v1.ELLabel)sender).TextStyle.Font = new System.Drawing.Font(((Draterio.Windows.Forms.EntryLib.v1.ELLabel)sender).TextStyle.Font, System.Drawing.FontStyle.Regular);
        }

        /// <summary>
        /// Focus leaving the menu hides it. The form is not closed, so it can be shown again.
        /// </summary>
        private void FrmQAMenu_Deactivate(object sender, System.EventArgs e) {
            this.Hide();
        }

        /// <summary>
        /// The outer panel has a single header button, the one added to headerButtonStyle8 in
        /// InitializeComponent. Clicking it hides the menu the same way deactivation does.
        /// </summary>
        private void ELRpActions_HeaderButtonClick(object sender, Draterio.Windows.Forms.EntryLib.v1.ELHeaderButtonClickEventArgs e) {
            this.Hide();
        }

        private void ELRpActions_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            // A drag can start only with a left press inside the header band (24 pixels high), and
            // not over a header button.
            if ((e.Y < ((Draterio.Windows.Forms.EntryLib.v1.ELRichPanel)sender).HeaderStyle.Height) && (e.Button == System.Windows.Forms.MouseButtons.Left)) {
                // Stays true unless some header button's bounds contain the press point.
                System.Boolean iFlag = true;

                // The loop never resets iFlag to true, so a hit on any one button is enough to
                // block the drag.
                foreach (Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton elHeaderButton in ((Draterio.Windows.Forms.EntryLib.v1.ELRichPanel)sender).HeaderStyle.ButtonStyle.Buttons) {
                    if (elHeaderButton.Bounds.Contains(e.X, e.Y))
                        iFlag = false;
                }

                // Point.Empty doubles as "no drag", so a press at exactly (0,0) never starts one.
                if (iFlag)
                    MyMousePosition = new System.Drawing.Point(e.X, e.Y);
                else
                    MyMousePosition = System.Drawing.Point.Empty;
            } else {
                // A press below the header band, or with any button other than left, clears the
                // grab point. MouseMove then ignores motion until a new valid press.
                MyMousePosition = System.Drawing.Point.Empty;
            }
        }

        private void ELRpActions_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Both checks are needed. Without the button test, plain hovering after a drag would
            // still move the form. Without the Empty test, a press that was rejected in MouseDown
            // would drag anyway.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) && (MyMousePosition != System.Drawing.Point.Empty)) {
                // e.X and e.Y stay relative to the panel, which moves with the form, so the form
                // shifts by the offset from the grab point. Grabbed at (40,10) with the mouse now
                // at (45,12), the form moves by (5,2).
                this.Location = new System.Drawing.Point(this.Location.X + (e.X - MyMousePosition.X), this.Location.Y + (e.Y - MyMousePosition.Y));
            }
        }

        private void ELRPStyleActions_HeaderButtonClick(object sender, Draterio.Windows.Forms.EntryLib.v1.ELHeaderButtonClickEventArgs e) {
            // The image is chosen from the state before the toggle: index 0 when the panel was
            // expanded, 1 otherwise. The panel needs at least one header button.
            if (((ELRichPanel)sender).Expanded) {
                ((ELRichPanel)sender).HeaderStyle.ButtonStyle.Buttons[0].ForegroundImageStyle.ImageIndex = 0;
            } else {
                ((ELRichPanel)sender).HeaderStyle.ButtonStyle.Buttons[0].ForegroundImageStyle.ImageIndex = 1;
            }
            ((ELRichPanel)sender).Expanded = !((ELRichPanel)sender).Expanded;
        }

        #region Custom Module Items

        #region Making the ItemClick Event capable

        /// <summary>
        /// Raised for every menu item except the three web and e-mail ones, with the clicked label
        /// as sender.
        /// </summary>
        public event System.EventHandler ItemClick;

        #endregion

        #region OnClick Event Handlers

        /// <summary>
        /// Shared Click handler for every item label on all four tab pages.
        /// </summary>
        private void ItemsClick(object sender, System.EventArgs e) {
            // Routing goes by control Name, so renaming one of these labels moves it to the
            // ItemClick path.
            switch (((System.Windows.Forms.Control)sender).Name) {
                // The three cases below are the only items handled inside this form.
                case "ELLblVisitWebSite":
                    // Hide comes before Process.Start, so the menu is already gone while the shell
                    // opens the target. These items return without raising ItemClick.
                    Hide();
                    System.Diagnostics.Process.Start("http://www.controlsuite.example");
                    return;
                case "ELLblVisitSupportForum":
                    Hide();
                    System.Diagnostics.Process.Start("http://www.controlsuite.example/Forum");
                    return;
                case "ELLblRequestMoreInfo":
                    Hide();
                    System.Diagnostics.Process.Start("mailto:info@controlsuite.example");
                    return;
                // Everything else, including the style and editing items, falls through to
                // ItemClick. These items do not hide the menu here, so a subscriber that wants it
                // gone must hide it.
                default:

                    break;
            }

            // With no subscriber, a click on a non-link item has no effect beyond the hover
            // styling.
            if (ItemClick != null) {
                ItemClick(sender, e);
            }
        }
        #endregion

        #endregion

    }//FrmQAMenu
}//Project Namespace
