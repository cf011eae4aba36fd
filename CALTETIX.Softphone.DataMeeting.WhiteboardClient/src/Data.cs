/*
 * Event argument classes that carry whiteboard document, cache, page, drawing, operation, erase,
 * error and document-registration data to event handlers. Every field is public and starts as a
 * fresh empty instance, so a handler reading an args object whose fields were never set gets a
 * non-null value rather than null.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    public class DocumentListEventArgs : EventArgs
    {
	    /// <summary>
	    /// Starts as an empty array, not null, so a handler can loop over it when no documents were
	    /// set.
	    /// </summary>
	    public DocumentInfo[] DocumentList = new DocumentInfo[0];
    }

    public class DocumentEventArgs : EventArgs
    {
	    public DocumentInfo DocInfo = new DocumentInfo();
    }

    public class CacheEventArgs : EventArgs
    {
	    public CacheInfo CacheInfo = new CacheInfo();
    }

    public class PageEventArgs : EventArgs
    {
	    public PageInfo PageInfo = new PageInfo();
    }

    public class DrawEventArgs : EventArgs
    {
        public PageInfo PageInfo = new PageInfo();
	    public DrawInfo DrawInfo = new DrawInfo();
    }

    public class OperationEventArgs : EventArgs
    {
	    public PageInfo PageInfo = new PageInfo();
	    public OperationInfo OperationInfo = new OperationInfo();
    }

    public class EraseEventArgs : EventArgs
    {
	    public PageInfo PageInfo= new PageInfo();
	    public CALTETIX.Softphone.DataMeeting.Common.UserInfo UserInfo= new CALTETIX.Softphone.DataMeeting.Common.UserInfo();
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorInfo errorInfo = new ErrorInfo();
    }
    public enum RegisterDocumentStatus
    {
	    Start,		            // 事前登録処理開始
	    Translating,	        // ODFで事前登録中
	    Registering,	        // 事前登録処理中
	    Registered,	            // ODF事前登録処理完了
	    Handouting,             // 資料配布中
	    Stop			        // 事前登録中止
    }
    
    public class RegisterDocumentEventArgs : EventArgs
    {
	    /// <summary>
	    /// Has no initializer, so it defaults to Start, the first enum member.
	    /// </summary>
	    public RegisterDocumentStatus Status;
	    public DocumentInfo RegisteringDocument = new DocumentInfo();
    }
}
