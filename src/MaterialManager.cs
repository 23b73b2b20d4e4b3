/*
 * Creates one Standard-shader material per id on first request and caches it, so an id keeps
 * getting the same Material instance. Colors come from three fixed highlight ids or from a row of
 * the color table, which is loaded from disk once on first use.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// 每个颜色 ID 一个材质（颜色取自 Data/Colors.csv），另有选中、相连、放不下三种提示材质
public static class MaterialManager
{
    private static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
    private static ColorTable colors;

    public static ColorTable Colors
    {
        get
        {
            if (colors == null)
            {
                colors = new ColorTable();
                colors.Load(new TextAsset(File.ReadAllText(Application.dataPath + "/Data/Colors.csv")));
            }
            return colors;
        }
    }

    public static Material Get(string id)
    {
        id = id ?? string.Empty;
        Material material;
        if (!materials.TryGetValue(id, out material))
        {
            material = new Material(Shader.Find("Standard")) { name = id, color = GetColor(id) };
            materials[id] = material;
        }
        return material;
    }

    private static Color GetColor(string id)
    {
        switch (id)
        {
            case "m_selected": return new Color(0.25f, 0.6f, 1f);
            case "m_connected": return new Color(0.3f, 0.9f, 0.3f);
            case "m_fit": return new Color(1f, 0.2f, 0.2f, 0.5f);
        }
        ColorTable.Row row = Colors.Find_ID(id);
        // Ids missing from the table get mid grey instead of failing.
        if (row == null)
            return new Color(0.6f, 0.6f, 0.6f);
        Color color = ColorTable.ToColor(row.Color);
        // Transparent rows keep their color at half alpha.
        if (row.Type == "Transparent")
            color.a = 0.5f;
        return color;
    }
}
