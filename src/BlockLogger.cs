/*
 * Builds a CSV bill of materials in memory and writes it to disk. Initialize sets the target path,
 * clears earlier rows and adds the header row, so it must come first. WriteLine appends one row
 * per BlockBOM, and SaveBOM writes the whole text as UTF-8.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 零件清单（BOM）导出为 CSV
/// </summary>
public class BlockLogger : MonoBehaviour
{
    public struct BlockBOM
    {
        public string ID;
        public string Name;
        public string ColorID;
        public int Quantity;
        public float Weight;
    }

    string path;
    StringBuilder csv = new StringBuilder();

    public void Initialize(string path, List<string> titles)
    {
        this.path = path;
        csv.Length = 0;
        csv.Append(string.Join(",", titles.ToArray())).Append("\r\n");
    }

    public void WriteLine(BlockBOM bom)
    {
        // Each row has six columns: the five BOM fields plus the document version. Weight uses the
        // invariant culture so its decimal separator is always a dot.
        csv.Append(bom.ID).Append(',').Append(bom.Name).Append(',').Append(bom.ColorID).Append(',')
            .Append(bom.Quantity).Append(',').Append(bom.Weight.ToString(CultureInfo.InvariantCulture)).Append(',').Append(Creator.Instance.Document.Version).Append("\r\n");
    }

    public void SaveBOM()
    {
        File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
    }
}
