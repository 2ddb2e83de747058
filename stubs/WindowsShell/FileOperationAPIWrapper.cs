// Stand-in for FileOperationAPIWrapper (global namespace), a Windows shell helper that sends a file or folder to the recycle bin: here it deletes it.
using System;
using System.IO;

public static class FileOperationAPIWrapper
{
    [Flags]
    public enum FileOperationFlags : ushort
    {
        FOF_NOCONFIRMATION = 0x0010
    }

    // True when the file or folder was removed. A path written with Windows backslashes is also tried with this system's separator.
    public static bool Send(string path, FileOperationFlags flags)
    {
        try
        {
            if (!File.Exists(path) && !Directory.Exists(path) && Path.DirectorySeparatorChar != '\\')
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (File.Exists(path))
            {
                File.Delete(path);
                return true;
            }
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
                return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
