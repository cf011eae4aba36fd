/*
 * Listens to events of one Outlook item through Add-in Express and passes appointment saves and
 * deletes on to subscribers. ConnectItem attaches to an item and clears the saved flag. An
 * explicit write raises AppointmentSaved and sets Saved. An autosave raises the same event but
 * leaves Saved alone, and a delete raises AppointmentDeleted. Most other overrides only write a
 * trace line.
 */
using System;
using AddinExpress.MSO;
using System.Windows.Forms;
using TorvoTix.UdpEvent;
using Outlook = Microsoft.Office.Interop.Outlook;


namespace CygnusAddIn
{
    // Delegate for Write, BeforeAutoSave and BeforeDelete events
    public delegate void AppointmentEvent(Outlook.AppointmentItem item);

    /// <summary>
    /// One instance follows one connected item. ItemObj and IsConnected, inherited from the base
    /// class, decide whether write and autosave events are forwarded.
    /// </summary>
    public class ItemEventsClass : ADXOutlookItemEvents
    {
        ///////////////////
        // Event hooks
        ///////////////////
        // Process deletion of an appointment in Outlook
        public event AppointmentEvent AppointmentDeleted;
        // Process save of an appointment in Outlook
        public event AppointmentEvent AppointmentSaved;

        /// <summary>
        /// Set by ProcessWrite and cleared by ConnectItem. Autosave never sets it.
        /// </summary>
        private bool m_saved;

        // Ctor
        public ItemEventsClass(ADXAddinModule module) : base(module) {}

        // Initialize the item and member variables
        // Item is connected, and we are not in the middle of a save
        public void ConnectItem(object item)
        {
            base.ConnectTo(item, false);
            // Cleared after connecting, so Saved reports only explicit writes made since this item
            // was attached.
            m_saved = false;
        }

        // Flag indicating that the appointment has been saved
        public bool Saved
        {
            get { return m_saved; }
        }

        #region overrides
        /// <summary>
        /// The overrides in this region only write a trace line and leave the cancel argument
        /// untouched.
        /// </summary>
        public override void ProcessAttachmentAdd(object attachment)
        {
            LogUtil.Log("ItemEvents.ProcessAttachmentAdd");
        }

        public override void ProcessAttachmentRead(object attachment)
        {
            LogUtil.Log("ItemEvents.ProcessAttachmentRead");
        }

        public override void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentSave");
        }

        public override void ProcessBeforeCheckNames(ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeCheckNames");
        }

        public override void ProcessClose(ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessClose");
        }

        public override void ProcessCustomAction(object action, object response, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessCustomAction");
        }

        public override void ProcessCustomPropertyChange(string name)
        {
            LogUtil.Log("ItemEvents.ProcessCustomPropertyChange");
        }

        public override void ProcessForward(object forward, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessForward");
        }

        public override void ProcessOpen(ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessOpen");
        }

        /// <summary>
        /// Unlike the other overrides, property changes write nothing to the log.
        /// </summary>
        public override void ProcessPropertyChange(string name)
        {
        }

        public override void ProcessRead()
        {
            LogUtil.Log("ItemEvents.ProcessRead");
        }

        public override void ProcessReply(object response, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessReply");
        }

        public override void ProcessReplyAll(object response, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessReplyAll");
        }

        public override void ProcessSend(ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessSend");
        }

        // Called when Save is explicitly called by the user
        public override void ProcessWrite (ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessWrite");
            try
            {
                // Checks run in order: connected, then an appointment, then a subscriber. Failing
                // the first two writes a log line, while a missing subscriber does nothing, and
                // Saved stays false.
                if (IsConnected)
                {
                    if (ItemObj is Outlook.AppointmentItem)
                    {
                        if (AppointmentSaved != null)
                        {
                            Outlook.AppointmentItem item = ItemObj as Outlook.AppointmentItem;

                            LogUtil.Log("ItemEvents.ProcessWrite Save appointment " + item.Subject);
                            // Save the appointment
                            AppointmentSaved(item);
                            // Set only after the handler returns. If it throws, the catch below
                            // logs the message and Saved keeps its old value.
                            m_saved = true;
                        }
                    }
                    else
                    {
                        LogUtil.Log("ProcessWrite:  Item is not appointment");
                    }
                } else {
                    LogUtil.Log("ProcessWrite:  Handler is not connected");
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged and not rethrown, and e is never touched, so nothing here
                // cancels Outlook's write.
                LogUtil.Log("ItemEvent.ProcessBeforeAutoSave Error: {0}", exc.Message);
            }
        }

        /// <summary>
        /// Uses the item argument rather than ItemObj and needs no connection check. It has no
        /// catch, so a handler exception reaches the caller.
        /// </summary>
        public override void ProcessBeforeDelete(object item, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvent.BeforeDelete");
            // Delete the appointment
            if (item is Outlook.AppointmentItem && AppointmentDeleted != null)
            {
                Outlook.AppointmentItem applItem = item as Outlook.AppointmentItem;
                AppointmentDeleted(applItem);
            }
        }
        public override void ProcessAttachmentRemove(object attachment)
        {
            LogUtil.Log("ItemEvents.ProcessAttachmentRemove");
        }

        public override void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentAdd");
        }

        public override void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentPreview");
        }

        public override void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentRead");
        }

        public override void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentWriteToTempFile");
        }

        public override void ProcessUnload()
        {
            LogUtil.Log("ItemEvents.ProcessUnload");
        }
        #endregion overrides

        // Called from Outlook when the autosave timer expires
        public override void ProcessBeforeAutoSave(ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAutoSave");
            try
            {
                // The same forwarding as ProcessWrite with the checks combined, but Saved is not
                // set, so it still tells explicit writes apart from autosaves.
                if (IsConnected && ItemObj is Outlook.AppointmentItem && AppointmentSaved != null)
                {
                    Outlook.AppointmentItem item = ItemObj as Outlook.AppointmentItem;

                    AppointmentSaved(item);
                }
            }
            catch (Exception exc)
            {
                LogUtil.Log("ItemEvent.ProcessBeforeAutoSave Error: {0}", exc.Message);
            }
        } // End of ProcessBeforeAutoSave()
    } // End of ItemEventsClass
} // End of namespace
