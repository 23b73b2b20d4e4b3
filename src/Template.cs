/*
 * Compose replaces the stored data with each given block's Save result, in the order given.
 */
using System.Collections.Generic;

/// <summary>
/// 模板 / 剪贴板：一组零件的数据
/// </summary>
public class Template
{
    public List<BlockNode> Blocks = new List<BlockNode>();

    public void Compose(IEnumerable<BlockInstance> blocks)
    {
        Blocks.Clear();
        foreach (BlockInstance block in blocks)
            Blocks.Add(block.Save());
    }
}
