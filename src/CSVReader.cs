using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV table: the header row names the columns, every further line is one row. A quoted
/// field stays text, an unquoted integer is an int, an unquoted decimal a float, anything else
/// text; an empty field is "". Empty lines are skipped.
/// </summary>
public class CSVReader
{
    public static List<Dictionary<string, object>> Read(TextAsset data)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        List<string> header = null;

        foreach (string raw in data.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length == 0)
            {
                continue;
            }

            List<object> values = ParseLine(line);
            if (header == null)
            {
                header = new List<string>();
                for (int i = 0; i < values.Count; i++)
                {
                    header.Add(values[i].ToString());
                }
                continue;
            }

            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int i = 0; i < header.Count; i++)
            {
                entry[header[i]] = i < values.Count ? values[i] : "";
            }
            list.Add(entry);
        }

        return list;
    }

    static List<object> ParseLine(string line)
    {
        List<object> values = new List<object>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool inQuotes = false;

        for (int i = 0; i <= line.Length; i++)
        {
            if (i == line.Length || (line[i] == ',' && !inQuotes))
            {
                values.Add(quoted ? field.ToString() : ToValue(field.ToString()));
                field.Clear();
                quoted = false;
            }
            else if (line[i] == '"')
            {
                // "" inside quotes is one quote; a single quote opens or closes the quoted part.
                if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    inQuotes = !inQuotes;
                    quoted = true;
                }
            }
            else
            {
                field.Append(line[i]);
            }
        }

        return values;
    }

    static object ToValue(string text)
    {
        int n;
        float f;
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
        {
            return n;
        }
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        return text;
    }
}
