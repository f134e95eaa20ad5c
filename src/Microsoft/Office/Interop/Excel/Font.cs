/*
 * Declares the COM dispatch interface for reading and writing font settings in Excel. Button.Font
 * returns it. Each getter and setter is bound to the dispatch id in its DispId attribute and moves
 * its value as a VARIANT, which is why every property is typed object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// COM interface for Font
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0002084D-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Font
    {
        /// <summary>
        /// Takes any boxed value, such as the true that the table code assigns to make headers
        /// bold; Excel interprets the VARIANT it receives.
        /// </summary>
        [DispId(0x60)]
        object Bold
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(0x60), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x60)]
            set;
        }

        /// <summary>
        /// AddMessageToSheet sets this on a button's font through the Button.Font getter.
        /// </summary>
        [DispId(0x63)]
        object Color
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x63)]
            get;
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x63)]
            set;
        }

        [DispId(0x65)]
        object Italic
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(0x65), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x65)]
            set;
        }

        /// <summary>
        /// Point size of the font; the table code writes 12 for header and label cells and 16 for
        /// titles.
        /// </summary>
        [DispId(0x68)]
        object Size
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(0x68), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [DispId(0x68), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
    }
}
