/*
 * Creates one TypeConverter in a static field when the class is first used.
 */
using UnityEngine;
using System.ComponentModel;

namespace NimUtility
{
    public class AotTypes : MonoBehaviour
    {
        static TypeConverter _unused = new TypeConverter();
    }
}
