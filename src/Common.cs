/*
 * Static helpers that parse pipe-separated integer lists and turn eSex values into display labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class Common : MonoBehaviour {

    public static List<int> ParseIntList(string _str)
    {
        List<int> _list = new List<int>();
        string[] array_str = _str.Split('|');
        foreach (string str in array_str)
        {           
            // Each piece is trimmed first; an empty or non-numeric piece throws, so "3| 7|12"
            // parses but "3||7" does not.
            int id = System.Convert.ToInt32(str.Trim());
            _list.Add(id);
        }
        return _list;
    }

    public static string TEXT_SEX(eSex _sex)
    {
        switch (_sex)
        {
            case eSex.Male:
                return "男";
            case eSex.Female:
                return "女";
        }
        return "未映射";
    }
}
