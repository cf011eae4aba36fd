/*
 * Shows a progress dialog while a folder tree is copied on a background thread. Load counts the
 * source files to size the bar and starts the thread; the thread copies recursively, stepping the
 * bar through the UI thread, then sets _stopFlag and queues Close. _stopFlag is shared by both
 * threads: Cancel and the first close attempt set it, the copy loops check it between items, and
 * closing is only allowed once it is set. Source and Dest must be set before the form loads.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

using TorvoTix.UdpEvent;

namespace ServiceConfig
{
    public class frmFileCopy : Form
    {
        #region Variables
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private ProgressBar progressBar1;

        private string _dest = string.Empty;
        private string _source = string.Empty;
        private Thread copyThread;
        private int fileCount;
        /// <summary>
        /// Written on the UI thread and read by the copy thread between files and folders; once
        /// true it stays true.
        /// </summary>
        public bool _stopFlag;

        private delegate void VoidDelegate();

        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(95, 109);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(32, 48);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(223, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // frmFileCopy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 165);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmFileCopy";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Copying files";
            this.Load += new System.EventHandler(this.frmFileCopy_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFileCopy_FormClosing);
            this.ResumeLayout(false);

        }
        public string Dest
        {
            set { _dest = value; }
            get { return _dest; }
        }
        public string Source
        {
            set { _source = value; }
            get { return _source; }
        }

        public frmFileCopy()
        {
            InitializeComponent();
        }

        private void Copy()
        {
            try 
            {
                CopyFolder(Source, Dest);
                // Setting the flag before Close lets FormClosing pass; without it the first close
                // would be cancelled and the form would stay open.
                _stopFlag = true;

                // BeginInvoke queues Close on the UI thread without waiting, since this runs on
                // the worker thread.
                BeginInvoke(new VoidDelegate(this.Close));
            }
            catch (Exception oErr)
            {
                LogUtil.Log("frmFileCopy.Copy: {0}"
                    , new object[] { oErr.Message });
            }

        }

        /// <summary>
        /// Recursive copy that overwrites existing files, files first and then subfolders. A file
        /// that fails to copy is logged and the copy goes on; any other exception ends only the
        /// current folder, and the caller goes on with its siblings. Each file steps the bar
        /// through a blocking Invoke.
        /// </summary>
        private void CopyFolder(string sourceFolder, string destFolder)
        {
            try
            {
                if (!System.IO.Directory.Exists(destFolder))
                {
                    System.IO.Directory.CreateDirectory(destFolder);
                }
                string[] files = System.IO.Directory.GetFiles(sourceFolder);

                foreach (string file in files)
                {
                    // After Cancel or a close attempt the current folder stops, and each caller up
                    // the recursion stops at its next check too.
                    if (_stopFlag)
                        return;

                    string name = System.IO.Path.GetFileName(file);
                    string dest = System.IO.Path.Combine(destFolder, name);
                    try
                    {
                        System.IO.File.Copy(file, dest, true);
                    }
                    catch (Exception oErr)
                    {
                        LogUtil.Log("frmFileCopy.CopyFolder: {0}"
                            , new object[] { oErr.Message });
                    }
                    progressBar1.Invoke(new VoidDelegate(progressBar1.PerformStep));
                }
                string[] folders = System.IO.Directory.GetDirectories(sourceFolder);
                foreach (string folder in folders)
                {
                    if (_stopFlag)
                        return;

                    string name = System.IO.Path.GetFileName(folder);
                    string dest = System.IO.Path.Combine(destFolder, name);
                    CopyFolder(folder, dest);
                }
             }
            catch (Exception oErr)
            {
                LogUtil.Log("frmFileCopy.CopyFolder: {0}"
                    , new object[] { oErr.Message });
            }
        }

        private void CountFiles(string sourceFolder)
        {
            try
            {
                string[] files = System.IO.Directory.GetFiles(sourceFolder);
                // fileCount only grows and is never reset, so it matches the tree as counted once
                // at load. A folder that cannot be read is logged and its remaining subfolders are
                // not counted.
                fileCount += files.Length;
                string[] folders = System.IO.Directory.GetDirectories(sourceFolder);
                foreach (string folder in folders)
                {
                    CountFiles(folder);
                }
            }
            catch (Exception oErr)
            {
                LogUtil.Log("frmFileCopy.CountFiles: {0}"
                    , new object[] { oErr.Message });
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try 
            {
                // Only raises the flag and shows a wait cursor; the worker notices at its next
                // check and then closes the form itself.
                _stopFlag = true;
                Cursor = Cursors.WaitCursor;
                Refresh();
            }
             catch (Exception oErr)
            {
                LogUtil.Log("frmFileCopy.btnCancel_Click: {0}"
                    , new object[] { oErr.Message });
            }
        }

        private void frmFileCopy_FormClosing(object sender, FormClosingEventArgs e)
        {
             try 
             {
                // The first close while copying cancels the close and only raises the flag; the
                // worker then stops and calls Close, which passes because the flag is now set.
                if (!_stopFlag)
                {
                    _stopFlag = true;
                    e.Cancel = true;
                }
             }
            catch (Exception oErr)
            {
                LogUtil.Log("frmFileCopy_FormClosing: {0}"
                    , new object[] { oErr.Message });
            }
        }

        private void frmFileCopy_Load(object sender, EventArgs e)
        {
            try 
            {
                CountFiles(_source);
                // Example: 5 files give a range of 1 to 5 starting at 1; each file steps by 1 and
                // the bar stops at 5. An empty source gives 0, and Math.Max keeps Maximum at 1 so
                // it is not below Minimum.
                progressBar1.Minimum = 1;
                progressBar1.Maximum = Math.Max(fileCount, 1);
                progressBar1.Value = 1;
                progressBar1.Step = 1;
                copyThread = new Thread(Copy);
                // A background thread does not keep the process alive if the application exits
                // during a copy.
                copyThread.IsBackground = true;
                copyThread.Start();
           }
           catch (Exception oErr)
           {
               LogUtil.Log("frmFileCopy_Load: {0}"
                   , new object[] { oErr.Message });
           }
        }
    }
}
