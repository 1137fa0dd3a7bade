/*
 * Looks up a key and returns default(Tvalue), such as null or 0, when the key is absent.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{

    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        Tvalue value;
        dict.TryGetValue(key, out value);
        return value;
    }
}
