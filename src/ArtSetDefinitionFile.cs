using System;
using System.Collections.Generic;

/// <summary>
/// Represents a metadata file in the art set. This is a variant on YAML that contains the definition for the art set, including
/// sizes, live effects, etc. 
/// </summary>
public class ArtSetDefinitionFile
{

    private Dictionary<string, string> fileData = new Dictionary<string, string>();

    /// <summary>
    /// Line numbers are 1-based and include skipped blank and comment lines.
    /// </summary>
    public class ParsingException : Exception
    {
        public ParsingException(int line, string message)
            : base("Error parsing on line " + line + " (" + message + ")")
        {

        }
    }

    public ArtSetDefinitionFile(string text)
    {
        Parse(text);
    }

    /// <summary>
    /// Keys are stored lowercased, so lookup ignores case. A missing key gives String.Empty, not
    /// null.
    /// </summary>
    public String GetValue(string key)
    {
        if (fileData.ContainsKey(key.ToLower()))
        {
            return fileData[key.ToLower()];
        }
        else
        {
            return String.Empty;
        }
    }

    private void Parse(string text)
    {
        // The parser for this file is based on YAML. Each line holds a key and a value,
        // separated by the first colon. Empty lines and lines starting with a hash are skipped.
        //
        // For example: ->
        //
        // foo: bar
        //
        // Translates to: 
        //
        // {
        //   "foo" : "bar"
        // }
        //
        // A key with an empty value starts a nested block; the following lines indented by
        // 4 spaces (or a tab) are prefixed with that key.
        //
        // hello:
        //     world: foo
        //     foo: bar
        //
        // Translates to: 
        //
        // {
        //     "hello" : "",
        //     "hello.world" : "foo",
        //     "hello.foo" : "bar"
        // }
        //

        String[] lines = text.Split('\n');
        String currentKey = String.Empty;

        int lineIndex = 0;
        foreach (String lineRaw in lines)
        {
            lineIndex++;
            // Nested only if longer than 4 characters and, with tabs widened to 4 spaces, starting
            // with 4 spaces. For example "\tx: 1" qualifies.
            bool tabbedLine = (lineRaw.Length > 4 && lineRaw.Replace("\t", "    ").StartsWith("    "));
            String trimmedLine = lineRaw.Trim();
            if (trimmedLine.Length == 0 || trimmedLine.StartsWith("#"))
            {
                // comment, skip this line
                continue;
            }
            else if (!trimmedLine.Contains(":"))
            {
                // all lines must include a colon, otherwise we can't sort the data out
                throw new ParsingException(lineIndex, "Malformed line, colon expected");
            }
            else
            {

                // Splits on the first colon only, so "time: 10:30" gives key "time" and value
                // "10:30".
                String[] parts = lineRaw.Split(new char[] { ':' }, 2);
                String entryKey = parts[0].Trim();
                String entryValue = parts[1].Trim();

                // Any unindented line ends the block. An indented empty-valued line makes the
                // combined key the new prefix, so the indented lines after it become "a.b.c" at
                // the same indent.
                if (currentKey.Length > 0 && !tabbedLine)
                {
                    // multilevel key has come to an end, pop off the last entry (the current key)
                    currentKey = String.Empty;
                }

                if (currentKey.Length > 0)
                {
                    entryKey = currentKey + "." + entryKey;
                }

                if (entryValue.Length == 0)
                {
                    // empty value, so assume this entry is the key of a multiline statement
                    currentKey = entryKey;
                }
                // Add throws on a duplicate key, including keys that differ only by case.
                fileData.Add(entryKey.ToLower(), entryValue);
            }

        }
    }
}
