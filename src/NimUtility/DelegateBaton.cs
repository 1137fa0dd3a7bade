using System;

namespace NimUtility
{
    public class DelegateBaton<T>
    {
        public DelegateBaton() { }

        public object Data { get; set; }

        public T Action { get; set; }

        /// <summary>
        /// Packs the data and the delegate behind one pointer for native calls.
        /// </summary>
        public IntPtr ToIntPtr()
        {
            IntPtr ptr = DelegateConverter.ConvertToIntPtr(this);
            return ptr;
        }

        public static DelegateBaton<T> FromIntPtr(IntPtr ptr)
        {
            object obj = DelegateConverter.ConvertFromIntPtr(ptr);
            // Returns null when the pointer holds a baton of a different T.
            DelegateBaton<T> baton = obj as DelegateBaton<T>;
            return baton;
        }
    }
}
