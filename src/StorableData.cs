/*
 * Persists single values and collections under string keys through ObscuredPrefs, with one
 * subclass per data shape behind a common get, set, load and save interface. Collections are
 * flattened to delimited text, with numbers written by ToString and read back with Parse, and they
 * are rebuilt from scratch on load. Each subclass's setValue replaces the held value and saves;
 * the collection saves also call ObscuredPrefs.Save, while the scalar ones only set the key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base slot: save and load do nothing and getValue returns null, so a bare StoredValue holds no
/// data.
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

public class StoredFloatDictionary : StoredValue
{
    protected Dictionary<int, float> data;

    protected string entrySep = "|";
    protected string pairSep = ":";

    /// <summary>
    /// The val argument is ignored; null or empty text yields an empty dictionary, and e.g.
    /// "1:2.5|4:0" loads keys 1 and 4.
    /// </summary>
    public override void load(object val)
    {
        string stored = ObscuredPrefs.GetString(storeKey);

        data = new Dictionary<int, float>();

        char[] sepArr = pairSep.ToCharArray();

        if (stored != null && stored!=string.Empty)
        {
            string[] entries = stored.Split(entrySep.ToCharArray());

            for (int i = 0; i < entries.Length; i++)
            {
                string[] pair = entries[i].Split(sepArr);

                // A malformed entry makes Parse throw FormatException or pair[1] throw
                // IndexOutOfRangeException, and a repeated key makes Add throw.
                int key = int.Parse(pair[0]);
                float entryValue = float.Parse(pair[1]);

                data.Add(key, entryValue);
            }
        }        
    }

    public override object getValue()
    {
        return data;
    }

    public override void setValue(object obj)
    {
        // Takes the caller's dictionary object itself, so later edits to it are what save writes.
        data = (Dictionary<int, float>)obj;

        save();
    }

    public override void save()
    {
        Dictionary<int, float>.Enumerator e = data.GetEnumerator();

        StringBuilder sb = new StringBuilder();

        int count = 0;

        while (e.MoveNext())
        {
            sb.Append(e.Current.Key.ToString());

            sb.Append(pairSep);

            sb.Append(e.Current.Value.ToString());

            // Puts a separator after every entry but the last: with three entries count reaches 2
            // and "|" is appended twice.
            if (count < data.Keys.Count - 1)
            {
                count++;
                sb.Append(entrySep);
            }
        }

        ObscuredPrefs.SetString(storeKey, sb.ToString());

        ObscuredPrefs.Save();
    }
}


public class StoredIntDictionary : StoredValue
{
    protected Dictionary<int, int> data;

    protected string entrySep = "|";
    protected string pairSep = ":";
    
    /// <summary>
    /// Same "key:value|key:value" format as the float dictionary but with int values, e.g.
    /// "7:2|9:1" loads {7:2, 9:1}; bad text throws in the same ways.
    /// </summary>
    public override void load(object val)
    {
        string stored = ObscuredPrefs.GetString(storeKey);

        data = new Dictionary<int, int>();

        char[] sepArr = pairSep.ToCharArray();

        if (stored != null && stored != string.Empty)
        {
            string[] entries = stored.Split(entrySep.ToCharArray());

            for (int i = 0; i < entries.Length; i++)
            {
                string[] pair = entries[i].Split(sepArr);

                int key = int.Parse(pair[0]);
                int entryValue = int.Parse(pair[1]);

                data.Add(key, entryValue);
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

        StringBuilder sb = new StringBuilder();

        int count = 0;

        while (e.MoveNext())
        {
            sb.Append(e.Current.Key.ToString());

            sb.Append(pairSep);

            sb.Append(e.Current.Value.ToString());

            if (count < data.Keys.Count - 1)
            {
                count++;
                sb.Append(entrySep);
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
        // Sets the key without calling ObscuredPrefs.Save, unlike the collection stores.
        ObscuredPrefs.SetFloat(storeKey, value);
    }

    public override void load(object val=null)
    {
        // With no argument the library's own default is used for a missing key; otherwise val,
        // which must box a float, is the default.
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
        // obj must box exactly a float; unboxing any other numeric type throws
        // InvalidCastException.
        value = (float)obj;
        save();
    }
}

//storedint implementation using the PlayerPrefs
public class StoredInt : StoredValue
{
    /// <summary>
    /// Handed out boxed as ObscuredInt, which is why callers unbox to ObscuredInt before converting
    /// to int.
    /// </summary>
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
        // obj must box an int; a boxed ObscuredInt or long here throws InvalidCastException.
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

    protected string entrySep = "|";

    public override void load(object val = null)
    {
        string stored = ObscuredPrefs.GetString(storeKey);

        data = new List<int>();

        // Null or empty text gives an empty list, and saving an empty list writes "", so it
        // round-trips; a non-number entry makes int.Parse throw.
        if (stored != null && stored != string.Empty)
        {
            string[] entries = stored.Split(entrySep.ToCharArray());

            for (int i = 0; i < entries.Length; i++)
            {
                data.Add(int.Parse(entries[i]));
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
        ObscuredPrefs.SetString(storeKey, string.Join(entrySep, data));

        ObscuredPrefs.Save();
    }
}


/// <summary>
/// Each level with its consumed checkpoints, "level:cp,cp" joined by "|", e.g. "0:0,1|1:0".
/// </summary>
public class StoredLevelData : StoredValue
{
    protected Dictionary<int, LevelData> data;

    protected string entrySep = "|";
    protected string pairSep = ":";
    protected string checkpointSep = ",";

    public override void load(object val = null)
    {
        string stored = ObscuredPrefs.GetString(storeKey);

        data = new Dictionary<int, LevelData>();

        if (stored != null && stored != string.Empty)
        {
            string[] entries = stored.Split(entrySep.ToCharArray());

            for (int i = 0; i < entries.Length; i++)
            {
                string[] pair = entries[i].Split(pairSep.ToCharArray());

                LevelData lev = new LevelData(int.Parse(pair[0]));

                // RemoveEmptyEntries lets a level saved with no checkpoints, e.g. "2:", load as an
                // empty level.
                string[] checkpoints = pair[1].Split(checkpointSep.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < checkpoints.Length; j++)
                {
                    lev.addUnlockedCheckpoint(int.Parse(checkpoints[j]));
                }

                // A level number repeated in the text makes Add throw.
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
            parts.Add(e.Key + pairSep + string.Join(checkpointSep, e.Value.consumedCheckpoints));
        }

        ObscuredPrefs.SetString(storeKey, string.Join(entrySep, parts));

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
        // Kept as a string and set without ObscuredPrefs.Save.
        ObscuredPrefs.SetString(storeKey, ((long)value).ToString());
    }

    public override void load(object val = null)
    {
        long l;
        // TryParse sets l to 0 when the text is null, empty or not a number, so an unset key loads
        // as 0.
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
