/*
 * Static project-wide settings: unit sizes, plus mode flags and current color ids that any code
 * can read and write. It also has small helpers for the cursor, the main camera's viewport and the
 * current time.
 */
using System;
using UnityEngine;

// 全局设置与工具
public static class Global
{
    public const float UnitSize = 0.4f;
    public const float HalfUnitSize = 0.2f;
    public const float FullUnitSize = 0.8f;

    public static bool DebugMode;
    public static bool ShowOutline;
    public static bool ShowCollider;
    public static bool TouchMode;
    public static bool HoldMode;
    public static bool GuideMode;
    public static bool ContestMode;
    public static bool ShowWelcome;
    public static bool OpenOrSaveFile;
    public static string SaveFilePath = string.Empty;
    public static string CurrentColor = "21";
    public static string CurrentPaintColor = "21";
    public static int BlockCount;

    // .gor 存档（zip）的密码
    public const string PW = "q7Xk2Lm9Vr4Tz8Wc";

    public static void SetCursor(Texture2D texture, Vector2 hotspot)
    {
        Cursor.SetCursor(texture, hotspot, CursorMode.Auto);
    }

    // 像素边距 → 主相机视口
    public static void SetViewSize(float top, float bottom, float left, float right)
    {
        // Converts pixel margins to a normalized viewport rect; e.g. on a 1000×500 screen with
        // left 100 and top 50, x = 0.1 and height = 1 - 50/500 = 0.9.
        Camera.main.rect = new Rect(left / Screen.width, bottom / Screen.height, 1f - (left + right) / Screen.width, 1f - (top + bottom) / Screen.height);
    }

    public static long GetCurrentTime()
    {
        // Whole seconds since the Unix epoch, in UTC.
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
