/*
 * Stand-in for Windows' user32.dll, built to libuser32.so beside FC7AWindow.exe where Mono finds
 * it. A window under X has no system menu to edit: GetSystemMenu hands back the window handle as
 * the menu and RemoveMenu reports success.
 */
#include <stdint.h>

intptr_t GetSystemMenu(intptr_t hWnd, int bRevert)
{
    return hWnd;
}

int RemoveMenu(intptr_t hMenu, unsigned int uPosition, unsigned int uFlags)
{
    return hMenu != 0;
}
