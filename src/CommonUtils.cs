/*
 * Static helpers: word wrapping for display text, replacing a fixed set of HTML entities with
 * their characters, and recursively switching renderers and lights under a Unity object. WordWrap
 * relies on Explode, which splits text into tokens but keeps the separators. Joining the tokens
 * back gives the original text, so wrapping only adds line breaks, hyphens for over-long words,
 * and drops whitespace at the start of a wrapped line.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class CommonUtils
{
    public CommonUtils()
    {
    }

    /// <summary>
    /// Only these four characters split words. Other whitespace, such as '\r', stays inside a word.
    /// </summary>
    private static char[] splitChars = { ' ', '-', '\t', '\n' };

    /// <summary>
    /// Greedy wrap. Example with width 5 and "aa bb cc": the tokens are "aa"," ","bb"," ","cc".
    /// After "bb" the line length is 5. The next space would make it 6, so a newline is added and
    /// the space is trimmed to "". The result is "aa bb", a newline, then "cc".
    /// </summary>
    public static string WordWrap(string str, int width)
    {
        string[] words = Explode(str, splitChars);

        // A null input gives null instead of throwing.
        if (words == null)
        {
            return null;
        }

        int curLineLength = 0;
        StringBuilder strBuilder = new StringBuilder();
        for (int i = 0; i < words.Length; i += 1)
        {
            string word = words[i];
            // If adding the new word to the current line would be too long,
            // then put it on a new line (and split it up if it's too long).
            if (curLineLength + word.Length > width)
            {
                // Only move down to a new line if we have text on the current line.
                // Avoids situation where wrapped whitespace causes emptylines in text.
                if (curLineLength > 0)
                {
                    strBuilder.Append(Environment.NewLine);
                    curLineLength = 0;
                }
                // If the current word is too long to fit on a line even on it's own then
                // split the word up.
                while (word.Length > width)
                {
                    // Expects a width of at least 2, because each pass peels off width−1
                    // characters plus a hyphen. With width 4, "abcdefg" becomes "abc-", a newline,
                    // then "defg".
                    strBuilder.Append(word.Substring(0, width - 1) + "-");
                    word = word.Substring(width - 1);
                    strBuilder.Append(Environment.NewLine);
                }
                // Remove leading whitespace from the word so the new line starts flush to the left.
                word = word.TrimStart(new Char[] { });
            }
            strBuilder.Append(word);
            curLineLength += word.Length;

            // A newline token restarts the line count, so text after an explicit break gets the
            // full width.
            if (word == "\n")
            {
                curLineLength = 0;
            }

        }
        return strBuilder.ToString();
    }

    // Splits a string into words, but doesn't remove the splitChars.
    private static string[] Explode(String str, char[] splitChars)
    {
        if (str == null)
        {
            return null;
        }

        // Example: "well-known fact" gives "well-","known"," ","fact". Two separators in a row
        // give an empty token between them, and a trailing separator gives an empty final token.
        List<string> parts = new List<string>();
        int startIndex = 0;
        while (true)
        {
            int index = str.IndexOfAny(splitChars, startIndex);

            if (index == -1)
            {
                parts.Add(str.Substring(startIndex));
                return parts.ToArray();
            }

            string word = str.Substring(startIndex, index - startIndex);
            char nextChar = str.Substring(index, 1)[0];
            // Dashes and the space at the end of a sentence should stay with the previous word, and
            // be part of it.
            if (Char.IsWhiteSpace(nextChar))
            {
                parts.Add(word);
                parts.Add(nextChar.ToString());
            }
            else
            {
                parts.Add(word + nextChar);
            }

            startIndex = index + 1;
        }
    }

    /// <summary>
    /// Only the entities listed here are replaced, in this order, and any others stay as they are.
    /// A null input throws on the first Replace.
    /// </summary>
    public static string HTMLEscapeCharEncode(string str)
    {
        str = str.Replace("&nbsp;", "\u00A0");
        str = str.Replace("&deg;", "°");
        str = str.Replace("&acute;", "´");
        str = str.Replace("&Agrave;", "À");
        str = str.Replace("&Aacute;", "Á");
        str = str.Replace("&Egrave;", "È");
        str = str.Replace("&Eacute;", "É");
        str = str.Replace("&Igrave;", "Ì");
        str = str.Replace("&Iacute;", "Í");
        str = str.Replace("&Ograve;", "Ò");
        str = str.Replace("&Oacute;", "Ó");
        str = str.Replace("&Ugrave;", "Ù");
        str = str.Replace("&Uacute;", "Ú");
        str = str.Replace("&Yacute;", "Ý");
        str = str.Replace("&agrave;", "à");
        str = str.Replace("&aacute;", "á");
        str = str.Replace("&egrave;", "è");
        str = str.Replace("&eacute;", "é");
        str = str.Replace("&igrave;", "ì");
        str = str.Replace("&iacute;", "í");
        str = str.Replace("&ograve;", "ò");
        str = str.Replace("&oacute;", "ó");
        str = str.Replace("&ensp;", "\u2002");
        str = str.Replace("&emsp;", "\u2003");
        str = str.Replace("&apos;", "'");
        str = str.Replace("&br;", "\n\r");
        return str;
    }

    /// <summary>
    /// Switches only the renderer and light components, not the objects' active state. An object
    /// whose name contains SCENEITEM is skipped together with its whole subtree, because the return
    /// comes before the recursion.
    /// </summary>
    public static void RecursiveGameObjectActivate(UnityEngine.GameObject go, bool active)
    {
        // scene item objects are left untouched
        if (go.name.Contains("SCENEITEM"))
            return;

        if (go.renderer != null)
            go.renderer.enabled = active;

        if (go.light != null)
            go.light.enabled = active;

        for (int i = 0; i < go.transform.childCount; i++)
            RecursiveGameObjectActivate(go.transform.GetChild(i).gameObject, active);
    }

    /// <summary>
    /// Only the root is exempt from the name check. Its children go through
    /// RecursiveGameObjectActivate, so SCENEITEM descendants are still left as they are.
    /// </summary>
    public static void RecursiveGameObjectActivateNoFilter(UnityEngine.GameObject go, bool active)
    {
        if (go.renderer != null)
            go.renderer.enabled = active;

        if (go.light != null)
            go.light.enabled = active;

        for (int i = 0; i < go.transform.childCount; i++)
            RecursiveGameObjectActivate(go.transform.GetChild(i).gameObject, active);
    }
}
