/// <summary>
/// 选择模式（顺序即工具切换顺序）
/// </summary>
public enum SelectMode
{
    Normal,
    Connectivity,
    Color,
    Shape,
    ColorAndShape
}
