/*
 * Declares managed wrappers for two creatable COM classes and one COM event interface of a PDF
 * printer component, so that .NET code can create the native objects and call them. Both classes
 * carry ComImport with a class Guid, so constructing one with new asks COM to create the native
 * object. The runtime forwards every extern member through the implemented interfaces to that
 * object; none of them runs as managed code. PDFPropertyClass takes settings, answers status
 * queries and raises two events. The native object calls the _IPDFPropertyEvents dispatch
 * interface, and the runtime routes those calls to the delegate types declared at the end.
 */
namespace SkyPDFWriterLibLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The ComSourceInterfaces string names the event source interface, and the double null at its
    /// end terminates the list as that attribute expects. ClassInterfaceType.None means no class
    /// interface is generated, so calls go through the implemented interfaces.
    /// </summary>
    [ComImport, Guid("FD7BAFE6-7E6F-4128-A143-018400785510"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("SkyPDFWriterLibLib._IPDFPropertyEvents\0\0")]
    public class PDFPropertyClass : IPDFProperty, PDFProperty, _IPDFPropertyEvents_Event
    {
        /// <summary>
        /// Each DispId fixes the member number used when the call is made late-bound through
        /// IDispatch. Strings cross as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
        public virtual extern void Init([In, MarshalAs(UnmanagedType.BStr)] string printerName);
        /// <summary>
        /// Flags and positions cross as shorts or ints exactly as given. sig_pwd_size travels
        /// separately from sig_password, so the native side receives both values unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern void SetSignature([In] short sig, [In] short sig_save_password, [In, MarshalAs(UnmanagedType.BStr)] string sig_password, [In] int sig_pwd_size, [In, MarshalAs(UnmanagedType.BStr)] string sig_cert_file, [In] short sig_graphic, [In, MarshalAs(UnmanagedType.BStr)] string sig_graphic_file, [In] int sig_text_flag, [In] short sig_position, [In] short loc_origin, [In] int loc_vertical, [In] int loc_horizontal, [In] int loc_width, [In] int loc_height, [In] short loc_unit, [In] int page_specify, [In, MarshalAs(UnmanagedType.BStr)] string sig_title, [In, MarshalAs(UnmanagedType.BStr)] string sig_reason, [In, MarshalAs(UnmanagedType.BStr)] string sig_location);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern void SetWaterMark([In] short watermark_type, [In, MarshalAs(UnmanagedType.BStr)] string watermark_text, [In, MarshalAs(UnmanagedType.BStr)] string watermark_font, [In] short watermark_size, [In] int watermark_color, [In] short watermark_style, [In] int watermark_text_angle, [In, MarshalAs(UnmanagedType.BStr)] string watermark_image, [In] int watermark_image_angle, [In] short watermark_ratio, [In] short watermark_magnification, [In] short watermark_position, [In] int watermark_horizontal, [In] int watermark_vertical, [In] int watermark_width, [In] int watermark_height, [In] short watermark_unit);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)]
        public virtual extern void SetEmbedAll([In] short font_all);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        public virtual extern void AddEmbedFont([In, MarshalAs(UnmanagedType.BStr)] string fontName, [In] short fflag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        public virtual extern void DeleteEmbedFont([In, MarshalAs(UnmanagedType.BStr)] string fontName, [In] short fflag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x20)]
        public virtual extern void SetOutputFile([In, MarshalAs(UnmanagedType.BStr)] string outputFile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x21)]
        public virtual extern void SetPDFDocInfo([In, MarshalAs(UnmanagedType.BStr)] string title, [In, MarshalAs(UnmanagedType.BStr)] string author, [In, MarshalAs(UnmanagedType.BStr)] string subTitle, [In, MarshalAs(UnmanagedType.BStr)] string keyword);
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT. Because it is ref,
        /// the native side can replace the value, and the caller sees that change after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x26)]
        public virtual extern void SetProperty([In, MarshalAs(UnmanagedType.Struct)] ref object val_hdc);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3a)]
        public virtual extern void SetPaperSize([In] short newSize, [In] short newHeight, [In] short newWidth, [In] short newMargin, [In] short unit);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3e)]
        public virtual extern void SetSecurity([In] short security, [In] short user_password, [In, MarshalAs(UnmanagedType.BStr)] string user_password_str, [In] short master_password, [In, MarshalAs(UnmanagedType.BStr)] string master_password_str, [In] short encrypt_level, [In] int authority_param);
        /// <summary>
        /// The status code goes in and the text comes back as an out BSTR. The marshaller turns
        /// that BSTR into a managed string and frees the native copy. GetErrorMessage below follows
        /// the same pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4d)]
        public virtual extern void GetStatusMessage([In] int status, [Out, MarshalAs(UnmanagedType.BStr)] out string outBuffer);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4e)]
        public virtual extern void GetErrorMessage([In] int status, [Out, MarshalAs(UnmanagedType.BStr)] out string outBuffer);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4f)]
        public virtual extern void SetNoticeProcess([In] short noticeProcess);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(80)]
        public virtual extern void SetNoticeError([In] short noticeError);
        /// <summary>
        /// The handle value returned here has the same declared form that Reset and setHDC accept,
        /// so a value read from getHDC can be passed straight back to them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x53)]
        public virtual extern void getHDC([ComAliasName("SkyPDFWriterLibLib.LONG_PTR")] out int lHDC);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x54)]
        public virtual extern void Reset([ComAliasName("SkyPDFWriterLibLib.LONG_PTR"), In] int lHDC);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x55)]
        public virtual extern void getStatus(out int status);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x56)]
        public virtual extern void SetOutputPath([In, MarshalAs(UnmanagedType.BStr)] string outputPath);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x57)]
        public virtual extern void getErrorStatus(out int err_status);
        /// <summary>
        /// listID is passed both ways, so the value left in it by EmbedFontFirst can be handed to
        /// EmbedFontNext on the following call. fflag is declared in both methods in the same
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x8a)]
        public virtual extern void EmbedFontFirst([MarshalAs(UnmanagedType.BStr)] out string fontName, [In] short fflag, [In, Out] ref int listID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x8c)]
        public virtual extern void EmbedFontNext([MarshalAs(UnmanagedType.BStr)] out string fontName, [In] short fflag, [In, Out] ref int listID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x8d)]
        public virtual extern void SetSecurityEncPass([In] short security, [In] short user_password, [In, MarshalAs(UnmanagedType.BStr)] string user_password_str, [In] short master_password, [In, MarshalAs(UnmanagedType.BStr)] string master_password_str, [In] short encrypt_level, [In] int authority_param);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x8f)]
        public virtual extern void DeleteAllFont([In] short fflag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x90)]
        public virtual extern void setHDC([ComAliasName("SkyPDFWriterLibLib.LONG_PTR"), In] int lHDC);
        /// <summary>
        /// These properties are write-only and Devmode is read-only. Values assigned here go
        /// straight to the native object and cannot be read back through this class.
        /// </summary>
        public virtual extern short SaveDialog { [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern short Preview { [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern short Overwrite { [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern short Resolution { [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern short Orientation { [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Devmode { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The add and remove accessors are extern. Subscribing makes the runtime connect to the
        /// native object's event source for _IPDFPropertyEvents, and handlers then receive the
        /// jobId and status the native object reports.
        /// </summary>
        public virtual extern event _IPDFPropertyEvents_ProcessingEventHandler Processing;
        public virtual extern event _IPDFPropertyEvents_ErrorEventHandler Error;
    }

    /// <summary>
    /// A second creatable COM class that exposes only Init and declares no event source, so it
    /// raises no events.
    /// </summary>
    [ComImport, Guid("F91B4E76-A6F0-4EA9-B665-92B6986A721F"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class PDFRegistryClass : IPDFRegistry, PDFRegistry
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern void Init([In, MarshalAs(UnmanagedType.BStr)] string setPrinterName);
    }

    /// <summary>
    /// This is a dispatch-only interface, so the native object raises events by invoking DispId 1
    /// and 2 late-bound rather than through a vtable.
    /// </summary>
    [ComImport, Guid("206600AD-C721-4F72-862A-CF04A129FC90"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IPDFPropertyEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Processing(int jobId, int status);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Error(int jobId, int status);
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of COM exposure. Their (int, int) signatures
    /// mirror the event interface methods, so each handler gets the same jobId and status values.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IPDFPropertyEvents_ErrorEventHandler(int jobId, int status);
    [ComVisible(false)]
    public delegate void _IPDFPropertyEvents_ProcessingEventHandler(int jobId, int status);
}
