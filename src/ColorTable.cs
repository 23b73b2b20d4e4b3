/*
 * Loads color rows from a CSV asset, skipping the header row, and finds rows by ID, returning null
 * when none matches. ToColor turns a dotted color string into a Unity color.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorTable
{
    public class Row
    {
        public string ID;
        public string Name;
        public string Color;
        public string Type;
    }

    List<Row> rowList = new List<Row>();

    public void Load(TextAsset csv)
    {
        rowList.Clear();
        string[][] grid = CsvParser2.Parse(csv.text);
        for (int i = 1; i < grid.Length; i++)
        {
            string[] g = grid[i];
            rowList.Add(new Row { ID = g[0], Name = g[1], Color = g[2], Type = g[3] });
        }
    }

    public List<Row> GetRowList()
    {
        return rowList;
    }

    public Row Find_ID(string find)
    {
        return rowList.Find(x => x.ID == find);
    }

    /// <summary>
    /// "(r.g.b)" 或 "r.g.b"（0-255）转为颜色
    /// </summary>
    public static UnityEngine.Color ToColor(string color)
    {
        // Parentheses are trimmed from both ends and the rest is split on dots, so "(255.128.0)"
        // gives 1, about 0.502 and 0. float.Parse here follows the current culture.
        string[] item = color.Trim('(', ')').Split('.');
        return new UnityEngine.Color(float.Parse(item[0]) / 255f, float.Parse(item[1]) / 255f, float.Parse(item[2]) / 255f);
    }
}
