/*
 * Declares the Button and Buttons COM dispatch interfaces. AddMessageToSheet asks a worksheet for
 * its Buttons collection and calls Add with a cell's Left, Top, Width and Height, so the button
 * covers that cell. It then sets Name, Text, Font color and OnAction on the returned Button.
 * String properties cross the COM boundary as BSTR.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Button object, represents an active x control
    /// </summary>
    [ComImport, Guid("0002087D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier]
    public interface Button
    {

        /// <summary>
        /// AddMessageToSheet sets this to the message node's inner text, which also forms the
        /// OnAction macro name.
        /// </summary>
        [DispId(110)]
        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(110), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(110)]
            set;
        }

        /// <summary>
        /// Holds the macro name Excel runs when the button is clicked; AddMessageToSheet writes the
        /// message text plus "_Click".
        /// </summary>
        [DispId(596)]
        string OnAction
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(596), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(596)]
            set;
        }

        /// <summary>
        /// Getter only: font changes are made on the returned Font object, not by replacing it.
        /// </summary>
        [DispId(146)]
        Font Font
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(146), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// The caption shown on the button; it is first set from the message text and then replaced
        /// by VisibleName when that attribute exists.
        /// </summary>
        [DispId(138)]
        string Text
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(138), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [DispId(138), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
    }
    /// <summary>
    /// Button collection, add a button to the Worksheet
    /// </summary>
    [ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0002087E-0000-0000-C000-000000000046")]
    public interface Buttons : IEnumerable
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0xb5)]
        Button Add([In] double Left, [In] double Top, [In] double Width, [In] double Height);
    }
}
