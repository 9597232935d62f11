using System;
using System.Collections;
using System.Reflection;

/// <summary>
/// Fills each sheet's static dictionary from the matching array of the set, keyed by the row's
/// first field. Rows already there are replaced, so a second call is harmless.
/// </summary>
public static class Deserializer
{
    public static void Deserialize(SerializableSet set)
    {
        foreach (FieldInfo sheet in typeof(SerializableSet).GetFields())
        {
            Array rows = sheet.GetValue(set) as Array;
            if (rows == null)
                continue;

            Type rowType = sheet.FieldType.GetElementType();
            IDictionary dictionary = (IDictionary)rowType.GetMethod("GetDictionary").Invoke(null, null);
            FieldInfo key = rowType.GetFields(BindingFlags.Public | BindingFlags.Instance)[0];
            foreach (object row in rows)
            {
                dictionary[key.GetValue(row)] = row;
            }
        }
    }
}
