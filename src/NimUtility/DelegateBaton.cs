/*
 * Pairs a delegate with a data object so both can pass as one IntPtr; FromIntPtr returns null when
 * the stored object is not this exact baton type.
 */
using System;

namespace NimUtility
{
    public class DelegateBaton<T>
    {
        public DelegateBaton() { }

        public object Data { get; set; }

        public T Action { get; set; }

        public IntPtr ToIntPtr()
        {
            return DelegateConverter.ConvertToIntPtr(this);
        }

        public static DelegateBaton<T> FromIntPtr(IntPtr ptr)
        {
            return DelegateConverter.ConvertFromIntPtr(ptr) as DelegateBaton<T>;
        }
    }
}
