/*
 * Declares the managed view of a COM object that configures PDF output for a printer: digital
 * signature, watermark, embedded fonts, output file or path, document info, paper size, security
 * and notification flags, plus status, error and device-context queries. None of these methods has
 * a managed body; COM interop marshals .NET strings as BSTRs and forwards each call to the COM
 * object this interface is cast from. No call order is enforced on the managed side, so every
 * sequence of calls reaches the COM object unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SkyPDFWriterLibLib
{
    /// <summary>
    /// ComImport makes the runtime treat this as an existing COM interface identified by the GUID,
    /// so instances come from casting a COM object rather than from a managed class, and vtable
    /// slots follow declaration order, so inserting or reordering a member shifts every later slot.
    /// </summary>
    [ComImport, Guid("8EBC2C8F-B827-46E7-A62C-F41DA04F2CC6"), TypeLibType(4160)]
    public interface IPDFProperty
    {
        /// <summary>
        /// DispId is the dispatch number used for late-bound calls through IDispatch, and
        /// InternalCall with a Runtime code type means interop supplies the call itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)]
        void Init([In, MarshalAs(UnmanagedType.BStr)] string printerName);
        /// <summary>
        /// Nineteen arguments are passed by position, so their order and integer widths must match
        /// the COM signature exactly; swapping two arguments of the same type still compiles but
        /// sends each value to the wrong parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(27)]
        void SetSignature([In] short sig, [In] short sig_save_password, [In, MarshalAs(UnmanagedType.BStr)] string sig_password, [In] int sig_pwd_size, [In, MarshalAs(UnmanagedType.BStr)] string sig_cert_file, [In] short sig_graphic, [In, MarshalAs(UnmanagedType.BStr)] string sig_graphic_file, [In] int sig_text_flag, [In] short sig_position, [In] short loc_origin, [In] int loc_vertical, [In] int loc_horizontal, [In] int loc_width, [In] int loc_height, [In] short loc_unit, [In] int page_specify, [In, MarshalAs(UnmanagedType.BStr)] string sig_title, [In, MarshalAs(UnmanagedType.BStr)] string sig_reason, [In, MarshalAs(UnmanagedType.BStr)] string sig_location);
        /// <summary>
        /// Seventeen arguments mixing short and int widths, all sent in one call, so every argument
        /// must be supplied whichever watermark_type is chosen.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(28)]
        void SetWaterMark([In] short watermark_type, [In, MarshalAs(UnmanagedType.BStr)] string watermark_text, [In, MarshalAs(UnmanagedType.BStr)] string watermark_font, [In] short watermark_size, [In] int watermark_color, [In] short watermark_style, [In] int watermark_text_angle, [In, MarshalAs(UnmanagedType.BStr)] string watermark_image, [In] int watermark_image_angle, [In] short watermark_ratio, [In] short watermark_magnification, [In] short watermark_position, [In] int watermark_horizontal, [In] int watermark_vertical, [In] int watermark_width, [In] int watermark_height, [In] short watermark_unit);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(29)]
        void SetEmbedAll([In] short font_all);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(30)]
        void AddEmbedFont([In, MarshalAs(UnmanagedType.BStr)] string fontName, [In] short fflag);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(31)]
        void DeleteEmbedFont([In, MarshalAs(UnmanagedType.BStr)] string fontName, [In] short fflag);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(32)]
        void SetOutputFile([In, MarshalAs(UnmanagedType.BStr)] string outputFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(33)]
        void SetPDFDocInfo([In, MarshalAs(UnmanagedType.BStr)] string title, [In, MarshalAs(UnmanagedType.BStr)] string author, [In, MarshalAs(UnmanagedType.BStr)] string subTitle, [In, MarshalAs(UnmanagedType.BStr)] string keyword);
        /// <summary>
        /// val_hdc is marshaled as a VARIANT passed by reference, so the object must hold a type
        /// interop can convert to a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(38)]
        void SetProperty([In, MarshalAs(UnmanagedType.Struct)] ref object val_hdc);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(58)]
        void SetPaperSize([In] short newSize, [In] short newHeight, [In] short newWidth, [In] short newMargin, [In] short unit);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(62)]
        void SetSecurity([In] short security, [In] short user_password, [In, MarshalAs(UnmanagedType.BStr)] string user_password_str, [In] short master_password, [In, MarshalAs(UnmanagedType.BStr)] string master_password_str, [In] short encrypt_level, [In] int authority_param);
        /// <summary>
        /// The COM side allocates the message as a BSTR; interop converts it to a managed string
        /// and frees the BSTR, so the caller has nothing to release.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(77)]
        void GetStatusMessage([In] int status, [MarshalAs(UnmanagedType.BStr)] out string outBuffer);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(78)]
        void GetErrorMessage([In] int status, [MarshalAs(UnmanagedType.BStr)] out string outBuffer);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(79)]
        void SetNoticeProcess([In] short noticeProcess);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(80)]
        void SetNoticeError([In] short noticeError);
        /// <summary>
        /// The device-context handle is carried as a 32-bit int here, the same form Reset and
        /// setHDC take, so a value from getHDC can be passed straight to them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(83)]
        void getHDC([ComAliasName("SkyPDFWriterLibLib.LONG_PTR")] out int lHDC);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(84)]
        void Reset([In, ComAliasName("SkyPDFWriterLibLib.LONG_PTR")] int lHDC);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(85)]
        void getStatus(out int status);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(86)]
        void SetOutputPath([In, MarshalAs(UnmanagedType.BStr)] string outputPath);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(87)]
        void getErrorStatus(out int err_status);
        /// <summary>
        /// listID is passed both in and out, so the value this call writes can be handed to
        /// EmbedFontNext; each call yields one font name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(138)]
        void EmbedFontFirst([MarshalAs(UnmanagedType.BStr)] out string fontName, [In] short fflag, [In, Out] ref int listID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(140)]
        void EmbedFontNext([MarshalAs(UnmanagedType.BStr)] out string fontName, [In] short fflag, [In, Out] ref int listID);
        /// <summary>
        /// Takes the same seven arguments in the same order as SetSecurity; the two differ in
        /// dispatch ID and vtable slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(141)]
        void SetSecurityEncPass([In] short security, [In] short user_password, [In, MarshalAs(UnmanagedType.BStr)] string user_password_str, [In] short master_password, [In, MarshalAs(UnmanagedType.BStr)] string master_password_str, [In] short encrypt_level, [In] int authority_param);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(143)]
        void DeleteAllFont([In] short fflag);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(144)]
        void setHDC([In, ComAliasName("SkyPDFWriterLibLib.LONG_PTR")] int lHDC);
        /// <summary>
        /// Properties that the document converter sets; they follow the methods above, so the
        /// earlier slots keep their places.
        /// </summary>
        short SaveDialog { set; }
        short Preview { set; }
        short Overwrite { set; }
        short Resolution { set; }
        short Orientation { set; }
        /// <summary>
        /// Devmode is the only readable property; the others are write-only, so their values cannot
        /// be read back through this interface.
        /// </summary>
        int Devmode { get; }
    }
}
