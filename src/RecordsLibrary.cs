/*
 * Stores int records in a tree of libraries addressed by slash-separated paths. Every segment but
 * the last names a child library, and the last names a record in it. Bools are kept as 1 or 0. One
 * static library backs the Global methods, and each Entity holds its own instance. Reading creates
 * any missing library or record, set to 0; the Contains methods pass create as false and turn the
 * resulting exception into false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class RecordsLibrary
{
    static private RecordsLibrary globalRecord = new RecordsLibrary();

    private Dictionary<string, RecordsLibrary> _childLibs = new Dictionary<string, RecordsLibrary>();
    private Dictionary<string, int> _records = new Dictionary<string, int>();


    static public int GlobalValueOfInt(string record)
    {
        return globalRecord.LookUp(record);
    }

    static public bool GlobalValueOfBool(string record)
    {
        // True only for exactly 1, so a record holding 2 reads as false.
        return globalRecord.LookUp(record) == 1;
    }

    /// <summary>
    /// Looks without creating, so a record never set is not there.
    /// </summary>
    static public bool GlobalContains(string record)
    {
        try
        {
            globalRecord.LookUp(record, false);
            return true;
        }
        catch (RecordNotFoundException rnfe)
        {
            return false;
        }
    }

    static public void GlobalSet(string record, int val)
    {
        string finalRecord;
        // LookUpLib creates the path if needed, then SetRecord overwrites the value.
        RecordsLibrary lib = globalRecord.LookUpLib(record, out finalRecord);
        lib.SetRecord(finalRecord, val);
    }

    static public void GlobalSet(string record, bool val)
    {
        globalRecord.Set(record, val ? 1 : 0);
    }

    public int ValueOfInt(string record)
    {
        return LookUp(record);
    }

    public bool ValueOfBool(string record)
    {
        return LookUp(record) == 1;
    }

    public bool Contains(string record)
    {
        try
        {
            LookUp(record, false);
            return true;
        }
        catch (RecordNotFoundException rnfe)
        {
            return false;
        }
    }

    public void Set(string record, int val)
    {
        string finalRecord;
        RecordsLibrary lib = LookUpLib(record, out finalRecord);
        lib.SetRecord(finalRecord, val);
    }

    public void Set(string record, bool val)
    {
        Set(record, val ? 1 : 0);
    }

    protected void SetRecord(string record, int val)
    {
        // Adds or overwrites, so it works whether or not the key exists.
        if (_records.ContainsKey(record))
        {
            _records[record] = val;
        }
        else
        {
            _records.Add(record, val);
        }
    }

    protected int LookUp(string lookUpString, bool create = true)
    {
        string record;
        RecordsLibrary rl = LookUpLib(lookUpString, out record, create);
        return rl.LookUpRecord(record);
    }

    protected int LookUpRecord(string recordName)
    {
        // The indexer throws KeyNotFoundException for a name not in this library.
        return _records[recordName];
    }

    /// <summary>
    /// Creates any missing child library and missing final record (set to 0) on the way, so reading
    /// a path also writes it; without create, a missing one throws RecordNotFoundException.
    /// </summary>
    protected RecordsLibrary LookUpLib(string lookUpString, out string recordByItself, bool create = true)
    {
        // Example: "npc/bob/health" gives firstSlash 3, library "npc" and rest "bob/health";
        // recursion repeats with "bob" and ends in the library holding "health".
        if (lookUpString.Contains('/'))
        {
            int firstSlash = lookUpString.IndexOf('/');
            string thisLibName = lookUpString.Substring(0, firstSlash);
            string restRead = lookUpString.Substring(firstSlash + 1);

            if (_childLibs.ContainsKey(thisLibName))
            {
                try
                {
                    return _childLibs[thisLibName].LookUpLib(restRead, out recordByItself, create);
                }
                catch (RecordNotFoundException rnfe)
                {
                    // Each existing library passed on the way back up adds its name to the
                    // rethrown exception.
                    throw new RecordNotFoundException(rnfe.ToString() + "\\n" + thisLibName + " was okay");
                }
            }
            else
            {
                // Throwing before anything is added keeps a create-false lookup from changing the
                // tree.
                if (!create)
                    throw new RecordNotFoundException(thisLibName + " not found");
                _childLibs.Add(thisLibName, new RecordsLibrary());
                return _childLibs[thisLibName].LookUpLib(restRead, out recordByItself);
            }
        }
        else
        {
            // Final lib
            if (_records.ContainsKey(lookUpString))
            {
                recordByItself = lookUpString;
                return this;
            }
            else
            {
                if (!create)
                    throw new RecordNotFoundException(lookUpString + " not found");
                // A new record starts at 0, so an unknown int reads 0 and an unknown bool reads
                // false.
                _records.Add(lookUpString, 0);
                recordByItself = lookUpString;
                return this;
            }
        }
    }

    

}


/// <summary>
/// Thrown by lookups with create set to false and caught by the Contains methods.
/// </summary>
public class RecordNotFoundException : Exception
{
    public RecordNotFoundException(string exceptionText)
        : base(exceptionText)
    { }
}
