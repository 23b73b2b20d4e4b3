/* Stand-in for Windows' User32.dll (MessageBox, GetSystemMetrics), built into libUser32.so for Mono's DllImport. */
#include <stdio.h>

int MessageBox(void *hWnd, const char *text, const char *caption, unsigned int type)
{
    printf("[%s] %s\n", caption ? caption : "", text ? text : "");
    fflush(stdout);
    return 1; /* IDOK */
}

int GetSystemMetrics(int index)
{
    return 0;
}
