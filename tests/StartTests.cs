using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Start()
    {
        string data = TestScene.Build();
        Assert.Empty(Debug.Errors);

        // palette: the default category's bricks shown, hidden ids left out, combined parts added
        BlockBtn[] buttons = GameObject.Find("BlockContent").transform.parent.GetComponentsInChildren<BlockBtn>(true);
        Assert.Contains(buttons, b => b.Row.ID == "3001" && b.gameObject.activeInHierarchy);
        Assert.All(buttons.Where(b => b.gameObject.activeInHierarchy), b => Assert.Equal("砖块", b.Row.Type));
        Assert.DoesNotContain(buttons, b => b.Row.ID == "3005");
        Assert.Contains(buttons, b => b.Row.ID == "3937" && b.Row.Type == "组合");

        // colour buttons sorted by type
        Assert.Equal("21", Program.Find("PaintColors/Solid/21").GetComponent<ColorBtn>().Row.ID);
        Assert.NotNull(Program.Find("PaintColors/Transparent/41"));
        Assert.NotNull(Program.Find("PaintColors/Matallic/131"));

        // grid lines, the select state
        Vectrosity.VectorLine grid = (Vectrosity.VectorLine)typeof(Grid).GetField("vectorLine", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Grid.Instance);
        Assert.NotEmpty(grid.points3);
        Assert.True(Creator.Instance.IsCurrentState<SelectState>());

        // the INI: written with its defaults on the first start, read on the second
        string ini = TestScene.Ini(data);
        Assert.Contains("color=38A5BCFF", File.ReadAllText(ini));
        File.WriteAllText(ini, File.ReadAllText(ini).Replace("color=38A5BCFF", "color=FF0000FF"));
        TestScene.Build(data);
        Assert.Equal(Color.red, Camera.main.backgroundColor);
    }
}
