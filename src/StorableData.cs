using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base for one persisted value under storeKey; setValue saves on every change.
/// </summary>
public class StoredValue
{
    public string storeKey;

    public virtual void save()
    {

    }

    public virtual void load(object val=null)
    {

    }

    public virtual object getValue()
    {
        return null; 
    }

    public virtual void setValue(object obj)
    {
        save();
    }
}

/// <summary>
/// Stored as "key:value" pairs joined by "|", e.g. {3:1.5, 7:2} becomes "3:1.5|7:2".
/// </summary>
public class StoredFloatDictionary : StoredValue
{
    protected Dictionary<int, float> data;

    protected string sep = "|";
    protected string sep2 = ":";

    /// <summary>
    /// A malformed or duplicate entry makes the parse or Add throw and aborts the load.
    /// </summary>
    public override void load(object val)
    {
        string val2 = ObscuredPrefs.GetString(storeKey);

        data = new Dictionary<int, float>();

        char[] sepArr = sep2.ToCharArray();

        if (val2 != null && val2!=string.Empty)
        {
            string[] arr = val2.Split(sep.ToCharArray());

            for (int i = 0; i < arr.Length; i++)
            {
                string[] arr2 = arr[i].Split(sepArr);

                int key = int.Parse(arr2[0]);
                // Parsed with the current culture, matching the culture used when the value was
                // written by ToString.
                float val3 = float.Parse(arr2[1]);

                data.Add(key, val3);
            }
        }        
    }

    public override object getValue()
    {
        return data;
    }

    public override void setValue(object obj)
    {
        data = (Dictionary<int, float>)obj;

        save();
    }

    public override void save()
    {
        Dictionary<int, float>.Enumerator e = data.GetEnumerator();

        string res = string.Empty;

        StringBuilder sb = new StringBuilder();

        int count = 0;

        while (e.MoveNext())
        {
            sb.Append(e.Current.Key.ToString());

            sb.Append(sep2);

            sb.Append(e.Current.Value.ToString());

            // Puts a separator between entries but not after the last one; count only advances
            // while one is appended.
            if (count < data.Keys.Count - 1)
            {
                count++;
                sb.Append(sep);
            }
        }

        ObscuredPrefs.SetString(storeKey, sb.ToString());

        // Only the dictionary types flush prefs to disk here; scalar saves rely on a later Save.
        ObscuredPrefs.Save();
    }
}


/// <summary>
/// Same "key:value|key:value" format as the float dictionary, with int values.
/// </summary>
public class StoredIntDictionary : StoredValue
{
    protected Dictionary<int, int> data;

    protected string sep = "|";
    protected string sep2 = ":";
    
    public override void load(object val)
    {
        string val2 = ObscuredPrefs.GetString(storeKey);

        data = new Dictionary<int, int>();

        char[] sepArr = sep2.ToCharArray();

        if (val2 != null && val2 != string.Empty)
        {
            string[] arr = val2.Split(sep.ToCharArray());

            for (int i = 0; i < arr.Length; i++)
            {
                string[] arr2 = arr[i].Split(sepArr);

                int key = int.Parse(arr2[0]);
                int val3 = int.Parse(arr2[1]);

                data.Add(key, val3);
            }
        }
    }

    public override object getValue()
    {
        return data;
    }

    public override void setValue(object obj)
    {
        data = (Dictionary<int, int>)obj;

        save();
    }

    public override void save()
    {
        Dictionary<int, int>.Enumerator e = data.GetEnumerator();

        string res = string.Empty;

        StringBuilder sb = new StringBuilder();

        int count = 0;

        while (e.MoveNext())
        {
            sb.Append(e.Current.Key.ToString());

            sb.Append(sep2);

            sb.Append(e.Current.Value.ToString());

            if (count < data.Keys.Count - 1)
            {
                count++;
                sb.Append(sep);
            }
        }

        ObscuredPrefs.SetString(storeKey, sb.ToString());

        ObscuredPrefs.Save();
    }
}


public class StoredFloat : StoredValue
{
    protected ObscuredFloat value;
    
    public override void save()
    {
        ObscuredPrefs.SetFloat(storeKey, value);
    }

    public override void load(object val=null)
    {
        if (val == null)
        {
            value = (ObscuredFloat)ObscuredPrefs.GetFloat(storeKey);
        }
        else
        {
            value = (ObscuredFloat)ObscuredPrefs.GetFloat(storeKey, (float)val);
        }
    }

    public override object getValue()
    {
        return value;
    }

    public override void setValue(object obj)
    {
        // obj must be a boxed float; a boxed int or double makes this cast throw.
        value = (float)obj;
        save();
    }
}

//storedint implementation using the PlayerPrefs
public class StoredInt : StoredValue
{
    protected ObscuredInt value;

    public override void save()
    {
        ObscuredPrefs.SetInt(storeKey, value);
    }

    public override void load(object val=null)
    {
        if (val == null)
        {
            value = (ObscuredInt)ObscuredPrefs.GetInt(storeKey);
        }
        else
        {
            value = (ObscuredInt)ObscuredPrefs.GetInt(storeKey, (int)val);
        }
    }

    public override object getValue()
    {
        return value;
    }

    public override void setValue(object obj)
    {
        // obj must be a boxed int, which is why callers cast ObscuredInt values to int before
        // passing them.
        value = (int)obj;

        save();
    }
}


/// <summary>
/// Stored as values joined by "|", e.g. [3, 7] becomes "3|7".
/// </summary>
public class StoredIntList : StoredValue
{
    protected List<int> data;

    protected string sep = "|";

    public override void load(object val = null)
    {
        string val2 = ObscuredPrefs.GetString(storeKey);

        data = new List<int>();

        if (val2 != null && val2 != string.Empty)
        {
            string[] arr = val2.Split(sep.ToCharArray());

            for (int i = 0; i < arr.Length; i++)
            {
                data.Add(int.Parse(arr[i]));
            }
        }
    }

    public override object getValue()
    {
        return data;
    }

    public override void setValue(object obj)
    {
        data = (List<int>)obj;

        save();
    }

    public override void save()
    {
        ObscuredPrefs.SetString(storeKey, string.Join(sep, data));

        ObscuredPrefs.Save();
    }
}


/// <summary>
/// Each level with its consumed checkpoints, "level:cp,cp" joined by "|", e.g. "0:0,1|1:0".
/// </summary>
public class StoredLevelData : StoredValue
{
    protected Dictionary<int, LevelData> data;

    protected string sep = "|";
    protected string sep2 = ":";
    protected string sep3 = ",";

    public override void load(object val = null)
    {
        string val2 = ObscuredPrefs.GetString(storeKey);

        data = new Dictionary<int, LevelData>();

        if (val2 != null && val2 != string.Empty)
        {
            string[] arr = val2.Split(sep.ToCharArray());

            for (int i = 0; i < arr.Length; i++)
            {
                string[] arr2 = arr[i].Split(sep2.ToCharArray());

                LevelData lev = new LevelData(int.Parse(arr2[0]));

                string[] arr3 = arr2[1].Split(sep3.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < arr3.Length; j++)
                {
                    lev.addUnlockedCheckpoint(int.Parse(arr3[j]));
                }

                data.Add(lev.level, lev);
            }
        }
    }

    public override object getValue()
    {
        return data;
    }

    public override void setValue(object obj)
    {
        data = (Dictionary<int, LevelData>)obj;

        save();
    }

    public override void save()
    {
        List<string> parts = new List<string>();

        foreach (KeyValuePair<int, LevelData> e in data)
        {
            parts.Add(e.Key + sep2 + string.Join(sep3, e.Value.consumedCheckpoints));
        }

        ObscuredPrefs.SetString(storeKey, string.Join(sep, parts));

        ObscuredPrefs.Save();
    }
}


/// <summary>
/// A long kept as its decimal string; getValue gives a boxed ObscuredLong, setValue takes a boxed long.
/// </summary>
public class StoredLong : StoredValue
{
    protected ObscuredLong value;

    public override void save()
    {
        ObscuredPrefs.SetString(storeKey, ((long)value).ToString());
    }

    public override void load(object val = null)
    {
        long l;
        long.TryParse(ObscuredPrefs.GetString(storeKey), out l);
        value = l;
    }

    public override object getValue()
    {
        return value;
    }

    public override void setValue(object obj)
    {
        value = (long)obj;
        save();
    }
}
