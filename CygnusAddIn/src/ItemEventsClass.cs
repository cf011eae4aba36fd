/*
 * Passes Outlook item events for the item attached through ConnectItem to two appointment events.
 * Most overrides only write a log line, and none of them sets a cancel flag. A write of a
 * connected appointment raises AppointmentSaved and sets Saved. An auto-save raises the same event
 * without setting Saved. A pending delete raises AppointmentDeleted with the item handed to that
 * override. Each ConnectItem call clears Saved, so the flag describes only the current item.
 */
using System;
using Microsoft.Office;
using AddinExpress.MSO;
using TorvoTix.Common;
using TorvoTix.UdpEvent;
using Outlook=Microsoft.Office.Interop.Outlook;

namespace CygnusAddIn
{
    public class ItemEventsClass : ADXOutlookItemEvents
    {
        /// <summary>
        /// Raised by ProcessBeforeDelete with the appointment passed to that method, which need not
        /// be the item attached through ConnectItem.
        /// </summary>
        public event AppointmentEvent AppointmentDeleted;
        /// <summary>
        /// Raised for both an explicit write and an auto-save of the connected appointment; only
        /// the write path sets Saved.
        /// </summary>
        public event AppointmentEvent AppointmentSaved;
        /// <summary>
        /// True once ProcessWrite has handed the connected appointment to AppointmentSaved
        /// handlers; ConnectItem clears it and ProcessBeforeAutoSave never sets it.
        /// </summary>
        private bool m_saved = false;

        public ItemEventsClass(ADXAddinModule module)
            : base(module)
        {
        }

        public void ConnectItem(object item)
        {
            base.ConnectTo(item, false);
            // Cleared after connecting so Saved describes only the item just attached, not one
            // this instance handled earlier.
            m_saved = false;
        }

        public bool Saved
        {
            get
            {
                return m_saved;
            }
        }

        public override void ProcessAttachmentAdd(object attachment)
        {
            LogUtil.Log("ItemEvents.ProcessAttachmentAdd");
        }

        public override void ProcessAttachmentRead(object attachment)
        {
            LogUtil.Log("ItemEvents.ProcessAttachmentRead");
        }

        public override void ProcessBeforeAttachmentSave(object attachment, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentSave");
        }

        public override void ProcessBeforeCheckNames(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeCheckNames");
        }

        public override void ProcessClose(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessClose");
        }

        public override void ProcessCustomAction(object action, object response, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessCustomAction");
        }

        public override void ProcessCustomPropertyChange(string name)
        {
            LogUtil.Log("ItemEvents.ProcessCustomPropertyChange");
        }

        public override void ProcessForward(object forward, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessForward");
        }

        public override void ProcessOpen(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessOpen");
        }

        public override void ProcessPropertyChange(string name)
        {
        }

        public override void ProcessRead()
        {
            LogUtil.Log("ItemEvents.ProcessRead");
        }

        public override void ProcessReply(object response, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessReply");
        }

        public override void ProcessReplyAll(object response, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessReplyAll");
        }

        public override void ProcessSend(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessSend");
        }

        public override void ProcessWrite(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessWrite");
            try
            {
                if (IsConnected)
                {
                    if (ItemObj is Outlook.AppointmentItem)
                    {
                        // With no subscribers nothing is raised or logged, and Saved stays false
                        // even though the item is an appointment.
                        if (AppointmentSaved != null)
                        {
                            Outlook.AppointmentItem appt = (Outlook.AppointmentItem)ItemObj;
                            LogUtil.Log("ItemEvents.ProcessWrite Save appointment " + appt.Subject);
                            AppointmentSaved(appt);
                            // Set only after every handler returns; if one throws, the catch below
                            // logs the message and Saved keeps its previous value.
                            m_saved = true;
                        }
                    }
                    else
                    {
                        LogUtil.Log("ProcessWrite:  Item is not appointment");
                    }
                }
                else
                {
                    LogUtil.Log("ProcessWrite:  Handler is not connected");
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those thrown by AppointmentSaved handlers, are logged and
                // not rethrown, and e is left untouched.
                LogUtil.Log("ItemEvent.ProcessBeforeAutoSave Error: {0}", ex.Message);
            }
        }

        public override void ProcessBeforeDelete(object item, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvent.BeforeDelete");
            // Checks the item argument rather than ItemObj and does not test IsConnected; there is
            // no try/catch here, so an exception from a handler leaves this method.
            if (item is Outlook.AppointmentItem && AppointmentDeleted != null)
            {
                Outlook.AppointmentItem appt = (item as Outlook.AppointmentItem);
                AppointmentDeleted(appt);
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

        public override void ProcessBeforeAutoSave(ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvents.ProcessBeforeAutoSave");
            try
            {
                // Raises the same event as ProcessWrite but leaves m_saved alone, so an auto-save
                // by itself never makes Saved true.
                if (IsConnected && ItemObj is Outlook.AppointmentItem && AppointmentSaved != null)
                {
                    Outlook.AppointmentItem appt = ItemObj as Outlook.AppointmentItem;
                    AppointmentSaved(appt);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("ItemEvent.ProcessBeforeAutoSave Error: {0}", ex.Message);
            }
        }
    }
}
