/*
 * Static text helpers: one wraps a string into lines, one turns a number into a row of stars, and
 * one builds item property text from a property index and a value.
 */
using UnityEngine;

public class StringCenter : MonoBehaviour
{
    /// <summary>
    /// Both tables are indexed by the property index in converProperty2Chinese, so that index must
    /// be 0 to 4; index 4 adds nothing.
    /// </summary>
    static string[] plusHint = new string[5] { "default", "+", "+", "+", string.Empty };
    static string[] percentHint = new string[5] { "default", "%", "%", "%", string.Empty };
    public const string NEWMAIL = "0";
    // 转换
    public static string convertString2ReturnString(string content, int lineWords = 10, int lineSpace = 2)
    {
        string returnStr = string.Empty;
        int charCount = 0;
        // Adds "\n\n" after every lineWords characters. With the default of 10, "abcdefghijkl"
        // becomes "abcdefghij\n\nkl", and a length that is an exact multiple ends with the break.
        // A lineWords of zero or less breaks after every character.
        for (int i = 0; i < content.Length; i++)
        {
            returnStr += content[i];
            charCount++;
            if (charCount >= lineWords)
            {
                charCount = 0;
                returnStr += "\n\n";
            }
        }
        return returnStr;
    }
    // 星
    public static string converNum2Star(int starValue)
    {
        string star = "*";
        // Values 2 to 5 give that many asterisks; any other value, including 0 or a negative,
        // gives one.
        if (starValue == 2)
        {
            star = "**";
        }
        if (starValue == 3)
        {
            star = "***";
        }
        if (starValue == 4)
        {
            star = "****";
        }
        if (starValue == 5)
        {
            star = "*****";
        }
        return star;
    }
    //道具属性
    public static string converProperty2Chinese(string itemVaue1, string itemValue2)
    {
        string chineseProperty = string.Empty;
        string plusString = string.Empty;
        string percentString = string.Empty;
        string valueString = string.Empty;

        // int.Parse throws on a non-numeric index. For "1" and "20" the result is
        // itemPropertyHint[1] followed by "+", "%" and "20".
        chineseProperty = HintConfig.itemPropertyHint[int.Parse(itemVaue1)];
        plusString = plusHint[int.Parse(itemVaue1)];
        percentString = percentHint[int.Parse(itemVaue1)];
        valueString = converNull2String(itemValue2);

        return chineseProperty + plusString + percentString + valueString;
    }
    static string converNull2String(string str)
    {
        if (str == null)
        {
            return string.Empty;
        }
        return str;
    }
}
