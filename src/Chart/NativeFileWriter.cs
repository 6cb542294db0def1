/*
 * Declares P/Invoke entry points into winmm.dll and user32.dll for playing sounds and for querying
 * or changing a window's visibility, minimised state and foreground position. The window calls are
 * public and used directly; sound goes through PlaySound, which wraps the private import.
 */
using System;
using System.Runtime.InteropServices;

// Win32 calls of the program (sounds, window state). Under Mono the DllImport throws; the callers catch it.
public static class NativeFileWriter
{
    [DllImport("winmm.dll", EntryPoint = "PlaySound", CharSet = CharSet.Auto)]
    private static extern bool PlaySoundNative(string sound, IntPtr module, int flags);

    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern IntPtr SendMessage(IntPtr window, int message, int wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
    public static extern bool IsWindowVisible(IntPtr window);

    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern bool ShowWindow(IntPtr window, int command);

    [DllImport("user32.dll", EntryPoint = "IsIconic")]
    public static extern bool IsIconic(IntPtr window);

    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    public static extern bool SetForegroundWindow(IntPtr window);

    public static void PlaySound(string file, int module, int flags)
    {
        // The module handle arrives as an int and is widened to IntPtr; the import's success flag
        // is dropped.
        PlaySoundNative(file, new IntPtr(module), flags);
    }
}
