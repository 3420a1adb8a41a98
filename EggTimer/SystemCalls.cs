/*
 * Wraps coredll calls that inject keystrokes, reset the idle timer and drive vibration through the
 * notification LED API. VibrateAsync stores the duration in a static field, then starts a worker
 * that turns vibration on, sleeps that long and turns it off; any previous worker is aborted
 * first.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace EggTimer
{
	public class SystemCalls
	{
		[DllImport("coredll", SetLastError = true)]
		private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
		[DllImport("coredll.dll")]
		public static extern void SystemIdleTimerReset();

		public const byte VK_NONAME = 252;
		public const byte VK_ESC = 27;
		public const byte VK_F4 = 115;
		public const byte VK_APP6 = 198;
		public const byte VK_F22 = 133;
		public const byte VK_F16 = 127;
		public const byte VK_OFF = 127;

		public static void SendKey(byte key)
		{
			// Flag 2 marks key release, so the pair sends one full keystroke.
			keybd_event(key, 0, 0, 0); // key down 
			keybd_event(key, 0, 2, 0); // key up 
		}

		private struct NLED_SETTINGS_INFO
		{
			public int LedNum;
			public int OffOnBlink;
			public int TotalCycleTime;
			public int OnTime;
			public int OffTime;
			public int MetaCycleOn;
			public int MetaCycleOff;
		}

		[DllImport("Coredll")]
		private static extern bool NLedSetDevice(int deviceId,
			ref NLED_SETTINGS_INFO info);

		private static int vibrateTime = 0;

		public static void VibrateAsync(int milliseconds)
		{
			vibrateTime = milliseconds;

			// Aborting the old worker stops its pending switch-off from cutting the new vibration
			// short.
			if (vThread != null)
			{
				try
				{
					vThread.Join(10);
					vThread.Abort();
				}
				finally
				{
					vThread = null;
				}
			}

			vThread = new Thread(doVibrate);
			vThread.Start();
		}

		private static void doVibrate()
		{
			SetVibrate(true);
			Thread.Sleep(vibrateTime);
			SetVibrate(false);
		}

		private static void SetVibrate(bool state)
		{
			SystemCalls.NLED_SETTINGS_INFO info = new SystemCalls.NLED_SETTINGS_INFO();
			info.LedNum = 1;
			// 1 switches the LED on and 0 switches it off.
			info.OffOnBlink = (state ? 1 : 0);

			SystemCalls.NLedSetDevice(2 /*NLED_SETTINGS_INFO_ID*/, ref info);
		}

		public static void StopVibrate()
		{
			SetVibrate(false);
		}

		private static Thread vThread;
	}
}
