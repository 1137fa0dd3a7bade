/*
 * Produces a new random GUID as a 36-character hyphenated string.
 */
using System;
using UnityEngine;

namespace NimUtility
{
    public class Utilities
    {
        public Utilities() { }

        public static string GenerateGuid()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
