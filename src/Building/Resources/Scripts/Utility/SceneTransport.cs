/*
 * Keeps one static Hashtable of values under string keys, shared by every caller in the process
 * until Initialize clears it. Each setter adds a key or replaces its value. Each getter returns
 * true with the stored value, or false with a default when the key is absent. Values are stored
 * boxed, so the typed getters only succeed when the stored value has exactly the requested type.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransport {
    /// <summary>
    /// Holds one value per key whatever its type, so setInt("k", 1) followed by setString("k", "a")
    /// leaves only the string.
    /// </summary>
    private static Hashtable ht_Variables = new Hashtable();

    public static void Initialize()
    {
        // Removes every key, so every later getter returns false until values are set again.
        ht_Variables.Clear();
    }

    public static bool hasKey(string st_Key)
    {
        return ht_Variables.ContainsKey(st_Key);
    }

    public static void setInt(string st_Key, int it_Value)
    {
        // The check picks replace or add; Hashtable.Add alone would throw on a key that already
        // exists.
        if (ht_Variables.ContainsKey(st_Key))
        {
            ht_Variables[st_Key] = it_Value;
        }
        else
        {
            ht_Variables.Add(st_Key, it_Value);
        }
    }

    public static void setString(string st_Key, string st_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            ht_Variables[st_Key] = st_Value;
        }
        else
        {
            ht_Variables.Add(st_Key, st_Value);
        }
    }

    public static void setFloat(string st_Key, float fl_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            ht_Variables[st_Key] = fl_Value;
        }
        else
        {
            ht_Variables.Add(st_Key, fl_Value);
        }
    }

    public static void setBoolean(string st_Key, bool bl_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            ht_Variables[st_Key] = bl_Value;
        }
        else
        {
            ht_Variables.Add(st_Key, bl_Value);
        }
    }

    public static void setObject(string st_Key, object oj_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            ht_Variables[st_Key] = oj_Value;
        }
        else
        {
            ht_Variables.Add(st_Key, oj_Value);
        }
    }

    public static bool getInt(string st_Key, out int it_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            // Unboxing needs an exact int, so a key filled by setFloat makes this cast throw
            // InvalidCastException.
            it_Value = (int)ht_Variables[st_Key];
            return true;
        }
        // The miss value -1 can also be a stored value, so only the return value tells the cases
        // apart.
        it_Value = -1;
        return false;
    }

    public static bool getString(string st_Key, out string st_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            // ToString accepts any stored type, e.g. setInt("k", 7) reads back as "7"; a stored
            // null would throw here.
            st_Value = ht_Variables[st_Key].ToString();
            return true;
        }
        st_Value = null;
        return false;
    }

    public static bool getFloat(string st_Key, out float fl_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            // Needs an exact float, so a key filled by setInt throws rather than converting.
            fl_Value = (float)ht_Variables[st_Key];
            return true;
        }
        fl_Value = -1;
        return false;
    }

    public static bool getBoolean(string st_Key, out bool bl_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            bl_Value = (bool)ht_Variables[st_Key];
            return true;
        }
        bl_Value = false;
        return false;
    }

    public static bool getObject(string st_Key, out object oj_Value)
    {
        if (ht_Variables.ContainsKey(st_Key))
        {
            oj_Value = ht_Variables[st_Key];
            return true;
        }
        oj_Value = null;
        return false;
    }

}
