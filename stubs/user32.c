/* Stand-in for the Windows desktop's user32.dll, which these machines lack. Mono loads it as
   libuser32.so for Module1's [DllImport("user32.dll")]. SystemParametersInfo applies nothing:
   it prints the action, the wallpaper path and the flags on one line and returns TRUE. */
#include <stdio.h>

int SystemParametersInfo(unsigned action, unsigned param, const char *path, unsigned flags)
{
    (void)param;
    printf("SystemParametersInfo %u %s %u\n", action, path ? path : "(null)", flags);
    fflush(stdout);
    return 1;
}
