/*
 * Declares a stdcall callback for native code that takes a JSON result string, converted by
 * NimUtility.Utf8StringMarshaler, and an opaque user-data pointer.
 */
using System;
using System.Runtime.InteropServices;
using NIMDataFunc;
using nim_ios;

namespace NIM
{
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    internal delegate void IMMessageArcCallback([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NimUtility.Utf8StringMarshaler))]string jsonArcResult, System.IntPtr userData);
}
