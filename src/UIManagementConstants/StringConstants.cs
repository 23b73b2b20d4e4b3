/*
 * String constants shared across the UI: coroutine and method names, scene object and layer names,
 * block categories, file and folder fragments, registry pieces for the template viewer, log text
 * and parts-list titles. Path fragments begin with a slash so they can be appended to a directory,
 * as TagEditor appends TagFile to Application.streamingAssetsPath.
 */
namespace UIManagementConstants
{
    public static class StringConstants
    {
        // BlockUI 的协程名（唯一的协程 RenderBlockIcon）
        public const string RenderBlockIcon = "RenderBlockIcon";
        public const string AutoSaveMethod = "AutoSave";

        // 场景对象名、层名
        public const string Canvas = "Canvas";
        public const string BlockPanel = "BlockPanel";
        public const string UI = "UI";
        public const string ButtonText = "Text";
        public const string ThumbnailCamera = "ThumbnailCamera";

        // 零件分类
        public const string Bricks = "砖块";
        public const string Combine = "组合";

        // 文件夹、文件名
        public const string temp = "/temp";
        public const string AutoSave = "/AutoSave.gor";
        public const string TagFile = "/BlockTags.xml";
        public const string ScreenshotFile = "/Screenshot.png";
        public const string Templates = "/Templates";
        /// <summary>
        /// Same folder as Templates but with a trailing slash, for appending a file name directly.
        /// </summary>
        public const string TemplatesFolder = "/Templates/";
        public const string BlocksPath = "/StreamingAssets/Blocks";
        /// <summary>
        /// A wildcard search pattern; MeshJsonSuffix below is its literal ending.
        /// </summary>
        public const string MeshJsonPattern = "*_mesh.json";
        public const string MeshJsonSuffix = "_mesh.json";

        // 模板查看器的注册表项：数据目录 xxx_Data 换成 TemplateView.exe
        public const string DataFolderSuffix = "_Data";
        public const string ExeExtension = ".exe";
        public const string EditorName = "BrickEditor";
        public const string TemplateViewer = "TemplateView";
        public const string TemplateOpenCommandKey = "HKEY_CURRENT_USER\\Software\\BrickEditor\\shell\\open\\command";
        public const string Quote = "\"";
        /// <summary>
        /// Closes the quoted program path and adds the quoted first argument, so Quote + path +
        /// this gives "path" "%1".
        /// </summary>
        public const string OpenFileArgument = "\" \"%1\"";

        // 提示、日志
        public const string TipsPrefix = "";
        public const string Space = " ";
        public const string IconMissing = " 图标缺失";
        public const string ErrorID = "ErrorID: ";
        public const string BytesLen = "Bytes: ";
        public const string comma = ",";
        public const string NewLine = "\n";

        // 零件清单标题
        public const string Id = "编号";
        public const string Name = "名称";
        public const string ColorId = "颜色";
        public const string Quantity = "数量";
        public const string Version = "版本";

        /// <summary>
        /// Only the exact string "Chinese" gives the Chinese title; any other value gives
        /// "Weight(g)".
        /// </summary>
        public static string Weight(string language)
        {
            return language == "Chinese" ? "重量(g)" : "Weight(g)";
        }
    }
}
