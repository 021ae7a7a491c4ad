/*
 * Extension methods that send Hashtable and string dictionary encoding, and string decoding,
 * through MiniJSON's encode and decode calls.
 */
using System.Collections;
using System.Collections.Generic;

/*
 * json解析库
 * 
 */
public static class MiniJsonExtensions
{
    public static string toJson(this Hashtable obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static string toJson(this Dictionary<string, string> obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static ArrayList arrayListFromJson(this string json)
    {
        // The as cast returns null instead of throwing when the decoded value is not an ArrayList.
        return MiniJSON.jsonDecode(json) as ArrayList;
    }

    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}
