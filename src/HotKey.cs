/// <summary>
/// Serializable class with no fields or methods, so it carries no data.
/// </summary>
[System.Serializable]
public class HotKey
{
}
