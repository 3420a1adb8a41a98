/* Stand-in for coredll, the Windows CE system library of the Windows Mobile device, which is
   not rebuilt: it takes the calls of EggTimer's SystemCalls and says on stderr which it got. */
#include <stdio.h>

void keybd_event(unsigned char bVk, unsigned char bScan, int dwFlags, int dwExtraInfo)
{
	fprintf(stderr, "coredll: keybd_event(%d, %d, %d, %d)\n", bVk, bScan, dwFlags, dwExtraInfo);
}

void SystemIdleTimerReset(void)
{
	fprintf(stderr, "coredll: SystemIdleTimerReset()\n");
}

int NLedSetDevice(int deviceId, const int *info)
{
	fprintf(stderr, "coredll: NLedSetDevice(%d, LedNum %d, OffOnBlink %d)\n", deviceId, info[0], info[1]);
	return 1;
}
