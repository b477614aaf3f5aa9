/*
 * Converts between objects and JSON-style text. EscapeString rewrites one string using JSON escape
 * sequences. Encode walks an object graph recursively and calls EscapeString for every key and
 * text value. Decode scans a string one character at a time and rebuilds nested Dictionary<string,
 * object> and List<object> containers, in which every leaf is a string. Encode and Decode share no
 * state, and every member is static.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class JSON
{
/// <summary>
/// Each input character becomes at most six output characters. A null input returns null, not an
/// empty string.
/// </summary>
public static string EscapeString(string s)
    {
        if(s == null)
        {
            return null;
        }
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        for (int i = 0; i < s.Length; ++i)
        {
            var x = s[i];
            switch (x)
            {
                case '"':
                    result.Append("\\\"");
                    break;
                case '\\':
                    result.Append("\\\\");
                    break;
                case '\b':
                    result.Append("\\b");
                    break;
                case '\f':
                    result.Append("\\f");
                    break;
                case '\n':
                    result.Append("\\n");
                    break;
                case '\r':
                    result.Append("\\r");
                    break;
                case '\t':
                    result.Append("\\t");
                    break;
                // Forward slashes are escaped too, so a/b becomes a\/b.
                case '/':
                    result.Append("\\/");
                    break;
                default:
                    if (x >= '\0' && x <= (char)31)
                    {
                        int c = (int)x;
                        string y = c.ToString("X");
                        result.Append("\\u");
                        for (int j = 0; j < 4 - y.Length; j++)
                        {
                            result.Append('0');
                        }
                        result.Append(y.ToUpper());
                    }
                    else
                    {
                        result.Append(x);
                    }
                    break;
            }
        }
        return result.ToString();
    }

    /// <summary>
    /// Tests the value in a fixed order: IJSONEncodeable output is used as is, then dictionaries,
    /// strings, other enumerables, and finally any other non-null value, which is written as its
    /// quoted ToString text. The integer 5 encodes as "5", and null yields an empty string.
    /// </summary>
    public static string Encode(object ob)
    {
        string r = string.Empty;
        
        if (ob is IJSONEncodeable)
        {
            IJSONEncodeable encoder = ob as IJSONEncodeable;
            r = encoder.ToJSON();
        }
        else
        {
            // Dictionaries are enumerable too, so this test must come before the IEnumerable
            // branch or they would be written as arrays.
            if(ob is IDictionary)
            {
                IDictionary entry = ob as IDictionary;
                IDictionaryEnumerator it = entry.GetEnumerator();
                while(it.MoveNext())
                {
                    if(r != string.Empty)
                    {
                        r += ", ";
                    }
                    r += "\"" + JSON.EscapeString((it.Key as object).ToString()) + "\": " + JSON.Encode(it.Value);
                }
                
                // Braces are padded with spaces. A dictionary mapping a to 1 gives { "a": "1" },
                // and an empty dictionary gives {  }.
                r = "{ " + r + " }";
            }
            else if(ob is string)
            {
                // Strings are tested before IEnumerable because a string enumerates its characters
                // and would otherwise become an array of one-character strings.
                r = "\"" + EscapeString(ob as string) + "\"";
            }
            else if(ob is IEnumerable)
            {
                IEnumerable enumerable = ob as IEnumerable;
                IEnumerator it = enumerable.GetEnumerator();
                while(it.MoveNext())
                {
                    if(r != string.Empty)
                    {
                        r += ", ";
                    }
                    r += JSON.Encode(it.Current);
                }
                
                r = "[ " + r + " ]";
            }
            else if(ob != null)
            {
                r = "\"" + EscapeString((ob as object).ToString()) + "\"";
            }
        }        
        return r;
    }

    /// <summary>
    /// Returns the top-level object. Nested objects become Dictionary&lt;string, object&gt;, arrays
    /// become List&lt;object&gt;, and every scalar, quoted or not, becomes a string. The first and
    /// last characters are taken to be the outer braces and are never read, so input of two
    /// characters or fewer returns an empty dictionary.
    /// </summary>
    public static IDictionary<string, object> Decode(string json)
    {
        IDictionary<string, object> root = new Dictionary<string, object>();
        // root is the object being filled and list is the current array; isList says which of the
        // two receives the next value. stack keeps the enclosing container for each open bracket
        // so that the closing bracket can restore it.
        List<object> stack = new List<object>();
        List<object> list = new List<object>();
        
        char quote = '"';
        bool inquotes = false;
        bool waitnextvalue = false;
        string value = string.Empty;
        string name = string.Empty;
        bool isList = false;
        
        char escape = '\\';
        // prev is true right after a single backslash, and the next character is then taken
        // literally, so \n decodes to the letter n.
        bool prev = false;
        
        for(int i = 1; i < json.Length - 1; ++i)
        {
            char c = json[i];
            
            if (c == escape)
            {
                if(prev == true)
                {
                    prev = false;
                }
                else
                {
                    prev = true;
                    continue;
                }
            }
            
            // An escaped quote inside a string adds a literal quote, and an unescaped one ends the
            // string and sets waitnextvalue. An opening quote clears value.
            if (c == quote)
            {
                if (inquotes == true)
                {
                    if(prev == true)
                    {
                        value += quote;
                    }
                    else
                    {
                        inquotes = false;
                        waitnextvalue = true;
                    }
                }
                else
                {
                    if (prev == false)
                    {
                        inquotes = true;
                        value = string.Empty;
                    }
                }
            }
            else if (inquotes == true || prev == true)
            {
                value += c;
            }
            else if (c == '{')
            {
                // Inside an object, a nested object is stored under the pending key and becomes
                // root. Inside an array, it is appended to list instead, and the array is pushed
                // so the closing brace returns to it.
                if(isList == false)
                {
                    root[name] = new Dictionary<string, object>();
                    stack.Add(root);
                    root = root[name] as IDictionary<string, object>;
                    name = string.Empty;
                }
                else
                {
                    IDictionary<string, object> newRoot = new Dictionary<string, object>();
                    list.Add(newRoot);
                    stack.Add(list);
                    root = newRoot;
                }
                
                isList = false;
            }
			else if (c == '[')
            {
                // Inside an object, a new array is stored under the pending key. Inside another
                // array, it is appended, and the outer array is pushed.
                if(isList == false)
                {
                    list = new List<object>();
                    stack.Add(root);
                    root[name] = list;
                    name = string.Empty;
                }
                else
                {
                    List<object> newList = new List<object>();
                    list.Add(newList);
                    stack.Add(list);
                    list = newList;
                }
                
                isList = true;
            }
            else if (c == ']' || c == '}')
            {
                // A value still pending when a container closes, such as the 2 in [1,2], is stored
                // before the container is left.
                if (waitnextvalue == true || value != string.Empty)
                {
                    if (isList == false)
                    {
                        root[name] = value;
                        name = string.Empty;
                    }
                    else
                    {
                        list.Add(value);
                    }
                    
                    waitnextvalue = false;
                    value = string.Empty;
                }
                
                object top = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                
                if (top is IDictionary)
                {
                    root = top as IDictionary<string, object>;
                    isList = false;
                }
                else
                {
                    list = top as List<object>;
                    isList = true;
                }
            }
            else if (c == ':')
            {
                name = value;
                waitnextvalue = false;
                value = string.Empty;
            }
            else if (c == ',')
            {
                if (waitnextvalue == true || value != string.Empty)
                {
                    if (isList == false)
                    {
                        root[name] = value;
                        name = string.Empty;
                    }
                    else
                    {
                        list.Add(value);
                    }
                    
                    waitnextvalue = false;
                    value = string.Empty;
                }
            }
            else if (waitnextvalue == false)
            {
                // Unquoted text such as a number is gathered character by character, including any
                // spaces around it, and kept as a string.
                value += c;
            }
            
            prev = false;
        }
        
        // The top-level closing brace is never read, so a value still pending at the end, such as
        // "x" in {"a":"x"}, is stored here.
        if (waitnextvalue == true || value != string.Empty)
        {
            if (isList == false)
            {
                root[name] = value;
                name = string.Empty;
            }
            else
            {
                list.Add(value);
            }
            
            waitnextvalue = false;
        }

        return root;
    }
}
