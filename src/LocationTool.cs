/*
 * Collects the numbers written in square brackets in a text and returns them to Lua as a table.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using XLua;

/// <summary>
/// 定位工具
/// </summary>
public class LocationTool
{
    //根据模型代码 获取模型编码
    public static LuaTable GetReplaceCode(string text)
    {
        List<int> list = new List<int>();

        string pattern = @"\[(\d+)\]";

        MatchCollection matches = Regex.Matches(text, pattern);

        foreach (Match match in matches)
        {
            // Group 1 holds only the digits. "A[12]B[7]" gives 12 then 7 in order of appearance,
            // and a digit run beyond int range makes int.Parse throw.
            list.Add(int.Parse(match.Groups[1].Value));
        }

        return LuaTable.CreateFromList<int>(list);
    }

}
