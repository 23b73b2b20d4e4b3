/*
 * Loads the part list from a CSV asset into rows and looks rows up by ID. Load treats the first
 * grid row as a header and reads six columns from each later row. Find_ID returns the first row
 * with that ID, or null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlocksTable
{
    public class Row
    {
        public string ID;
        public string Name;
        public string LegoID;
        public string Key;
        public string Type;
        public string Weight;
    }

    List<Row> rowList = new List<Row>();

    public void Load(TextAsset csv)
    {
        rowList.Clear();
        string[][] grid = CsvParser2.Parse(csv.text);
        for (int i = 1; i < grid.Length; i++)
        {
            string[] g = grid[i];
            rowList.Add(new Row { ID = g[0], Name = g[1], LegoID = g[2], Key = g[3], Type = g[4], Weight = g[5] });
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
}
