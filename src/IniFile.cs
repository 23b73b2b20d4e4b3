/*
 * Holds an INI file as nested dictionaries keyed by section and then by key. ParseIni replaces the
 * contents from disk, the getters and setters work only in memory, and SaveIni writes everything
 * back, so changes are lost unless SaveIni is called. Writing creates a section on demand; reading
 * never does.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// [Section] key=value 格式的配置文件
/// </summary>
public class IniFile
{
    string path;
    Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

    public IniFile(string path)
    {
        this.path = path;
    }

    /// <summary>
    /// createIfMissing: 文件不存在时创建空文件
    /// </summary>
    public IniFile(string path, bool createIfMissing) : this(path)
    {
        // Writes the still empty section set, giving a zero-length file; SaveIni also creates any
        // missing parent folder.
        if (createIfMissing && !File.Exists(path))
        {
            SaveIni();
        }
    }

    public bool ParseIni()
    {
        if (!File.Exists(path))
        {
            return false;
        }
        sections.Clear();
        Dictionary<string, string> section = null;
        foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
        {
            string line = raw.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                // A repeated header returns the same section, so its keys merge.
                section = GetSection(line.Substring(1, line.Length - 2).Trim());
            }
            else if (section != null && line.IndexOf('=') > 0 && !line.StartsWith(";"))
            {
                // Reached only for lines after a header that do not start with ';' and have a key
                // before '='. Splitting at the first '=' turns "a = b=c" into key "a" and value
                // "b=c", and a later duplicate key overwrites the earlier one.
                int i = line.IndexOf('=');
                section[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }
        return true;
    }

    public string GetString(string section, string key, string defaultValue)
    {
        Dictionary<string, string> s;
        string value;
        if (sections.TryGetValue(section, out s) && s.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// 添加键（已存在则保留原值）
    /// </summary>
    public void AddString(string section, string key, string value)
    {
        Dictionary<string, string> s = GetSection(section);
        if (!s.ContainsKey(key))
        {
            s[key] = value;
        }
    }

    /// <summary>
    /// 设置键值（不存在则添加）
    /// </summary>
    public void SetString(string section, string key, string value)
    {
        GetSection(section)[key] = value;
    }

    public void SaveIni()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, Dictionary<string, string>> s in sections)
        {
            sb.Append('[').Append(s.Key).Append("]\n");
            foreach (KeyValuePair<string, string> kv in s.Value)
            {
                sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
            }
        }
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        // UTF-8 without a byte order mark, with the \n line endings built above.
        File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
    }

    Dictionary<string, string> GetSection(string name)
    {
        Dictionary<string, string> s;
        if (!sections.TryGetValue(name, out s))
        {
            s = new Dictionary<string, string>();
            sections[name] = s;
        }
        return s;
    }
}
