/* Stand-in for Windows' user32.dll (no Windows on this machine): the player's one window, kept as its title in memory. */
#include <stdint.h>
#include <string.h>

static char title[256] = "Amazing Gift";

intptr_t FindWindow(const char *className, const char *windowName)
{
	(void)className;
	return windowName != NULL && strcmp(windowName, title) == 0 ? 1 : 0;
}

int SetWindowText(intptr_t hwnd, const char *text)
{
	if (hwnd != 1 || text == NULL)
		return 0;
	strncpy(title, text, sizeof title - 1);
	return 1;
}
