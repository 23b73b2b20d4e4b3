namespace UIManagementConstants
{
    public static class StringConstants
    {
        // BlockUI 的协程名（唯一的协程 RenderBlockIcon）
        public const string RenderIcon = "RenderBlockIcon";
        public const string Render = "RenderBlockIcon";
        public const string RenderIconList = "RenderBlockIcon";
        public const string SearchRender = "RenderBlockIcon";
        public const string RenderAgain = "RenderBlockIcon";
        public const string RenderIconAsync = "RenderBlockIcon";
        public const string AutoSaveFilePath = "AutoSave";

        // 场景对象名、层名
        public const string Canvas = "Canvas";
        public const string Path = "BlockPanel";
        public const string UI = "UI";
        public const string ButtonText = "Text";
        public const string Prefabs = "ThumbnailCamera";

        // 零件分类
        public const string jsq = "砖块";
        public const string Gear = "砖块";
        public const string Combine = "组合";

        // 文件夹、文件名
        public const string temp = "/temp";
        public const string AutoSave = "/AutoSave.gor";
        public const string TagFile = "/BlockTags.xml";
        public const string UserCfg = "/Screenshot.png";
        public const string Templates = "/Templates";
        public const string PathName = "/Templates/";
        public const string BlocksPath = "/StreamingAssets/Blocks";
        public const string MeshJson = "*_mesh.json";
        public const string blockName = "_mesh.json";

        // 模板查看器的注册表项：数据目录 xxx_Data 换成 TemplateView.exe
        public const string Assets = "_Data";
        public const string TemplateTOVIEW = ".exe";
        public const string ViewClient = "BrickEditor";
        public const string Template = "TemplateView";
        public const string TemplateDir = "HKEY_CURRENT_USER\\Software\\BrickEditor\\shell\\open\\command";
        public const string DD = "\"";
        public const string WickedEdit = "\" \"%1\"";

        // 提示、日志
        public const string Not = "";
        public const string Strike = " ";
        public const string Texture2D = " 图标缺失";
        public const string ErrorID = "ErrorID: ";
        public const string BytesLen = "Bytes: ";
        public const string comma = ",";
        public const string EHom = "\n";

        // 零件清单标题
        public const string Id = "编号";
        public const string Name = "名称";
        public const string ColorId = "颜色";
        public const string Quantity = "数量";
        public const string Version = "版本";

        public static string Weight(string language)
        {
            return language == "Chinese" ? "重量(g)" : "Weight(g)";
        }
    }
}
