/*
 * Splits CSV text into rows of string fields in one pass over the characters, tracking whether the
 * cursor is inside a quoted field. Commas end a field and newlines end a row. Inside quotes a
 * doubled quote gives one literal quote, and carriage returns outside quotes are dropped.
 */
using System.Collections.Generic;
using System.Text;

public static class CsvParser2
{
    /// <summary>
    /// 解析 CSV 文本（支持引号字段、字段内逗号与换行、"" 转义），跳过空行
    /// </summary>
    public static string[][] Parse(string text)
    {
        List<string[]> rows = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        // Runs one step past the end, where the loop sees a synthetic newline that flushes the
        // last field and row even without a trailing line break.
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n')
            {
                fields.Add(field.ToString());
                field.Length = 0;
                // Keeps any row with two or more fields or a non-empty first field, so ",," is
                // kept as three empty fields while an empty line (fields [""]) is skipped.
                if (fields.Count > 1 || fields[0].Length > 0)
                {
                    rows.Add(fields.ToArray());
                }
                fields.Clear();
            }
            else if (c != '\r')
            {
                field.Append(c);
            }
        }
        return rows.ToArray();
    }
}
