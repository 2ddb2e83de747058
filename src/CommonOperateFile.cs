/*
 * Static helpers for file and folder access that log each step: existence checks, reading and
 * writing whole text files, building paths and creating folders. Read failures are caught and
 * logged, leaving false or an empty string as the result, while the write helpers let exceptions
 * propagate. Custom folder paths are joined with a backslash, while default paths go under the
 * application's persistent data folder with a forward slash.
 */
using System.IO;
using UnityEngine;

public class CommonOperateFile
{
    public static bool CheckFileExist(string path)
    {
        bool isExists = false;

        Debug.Log("檢查是否存在:" + path);
        try
        {
            // Any exception raised inside the try is logged, and the method returns false.
            isExists = System.IO.File.Exists(path);
            if (!isExists)
            {
                Debug.Log("找不到檔案" + path);
            }
            return isExists;
        }
        catch
        {
            Debug.LogError("Vorlen:讀取檔案時發生預期外的錯誤");
        }

        return false;
    }


    public static void DeleteFile(string foldeprPath, string fileName)
    {
        // The folder and file name are joined with a backslash and passed to the wrapper with its
        // no-confirmation flag.
        FileOperationAPIWrapper.Send(foldeprPath + "\\" + fileName, FileOperationAPIWrapper.FileOperationFlags.FOF_NOCONFIRMATION);
        Debug.Log("Delete Done");
    }
    /// <param name="isCover">要不要全部覆蓋掉</param>
    public static void CreateFile(string foldeprPath, string fileName, string content, bool isCover = false)
    {
      

        string currentPath = foldeprPath + "\\" + fileName;

        // Unless isCover is set, the existing file's lines are appended after the new content,
        // each ending in a newline, and the whole result is written back, so the new text lands at
        // the top.
        if (System.IO.File.Exists(currentPath))
        {
            if (!isCover)
            {
                using (StreamReader streamReader = new StreamReader(currentPath))
                {
                    while (!streamReader.EndOfStream)
                    {
                        content += streamReader.ReadLine() + "\n";

                    }
                }
            }

        }
        else
        {
            Debug.Log("根目錄底下沒有 " + fileName + " 的記事設定哦!!!!!!");
        }
        // StreamWriter creates the file if it is missing and otherwise overwrites it; WriteLine
        // adds one more line break at the end.
        using (StreamWriter streamWriter = new StreamWriter(currentPath))
        {
            streamWriter.WriteLine(content);

        }
        Debug.Log("Text Created");
    }

    public static string LoadContent(string path)
    {
        // A missing file and a read error both yield an empty string, which a caller cannot tell
        // apart from an empty file.
        string content = AllPlatformdLoadContent(path);
        if (string.IsNullOrEmpty(content))
        {
            Debug.Log("根目錄底下沒有 " + path + " 的記事設定哦!!!!!!");
        }
        return content;
    }


    public static string ParseWebFolderPath(string path)
    {
        string newPath = "";

        string currentDir = System.IO.Path.GetFullPath(path);
        Debug.Log(currentDir);
        string[] dirParse = currentDir.Split('\\');
        newPath = "file:///";
        foreach (var dir in dirParse)
        {
            newPath += dir + "/";
        }
        Debug.Log("result:" + newPath);
        return newPath;
    }

    public static string AllPlatformFullPath(string path)
    {
        return System.IO.Path.GetFullPath(path);
    }

    public static string AllPlatformdLoadContent(string path)
    {
        Debug.Log("讀取:" + path);
        string content = string.Empty;
        try
        {
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    content = sr.ReadToEnd();
                    sr.Close();
                }
            }
            else
            {
                Debug.Log("找不到檔案所以創新的" + path);
            }
        }
        catch
        {
            Debug.LogError("Vorlen:讀取檔案時發生預期外的錯誤");
        }
        return content;
    }

    public static void AllPlatformdSaveContent(string content, string path)
    {
        Debug.Log("存取:" + path);
        using (StreamWriter sw = new StreamWriter(path))
        {
            sw.WriteLine(content);
            sw.Close();
        }
    }

    /// <summary>
    /// 取得檔案正確的路徑名稱
    /// </summary>
    public static string AllPlatformdParsePath(string oriPath, bool isCustom = false, string foldeprPath = null)
    {
        if (isCustom)
        {
            // In custom mode with no folder, the name is returned as given; otherwise the folder
            // and name are joined with a backslash.
            if (string.IsNullOrEmpty(foldeprPath))
            {
                return oriPath;
            }
            return foldeprPath + "\\" + oriPath;
        }
        else
        {
            if (oriPath == null)
            {
                Debug.Log("沒給檔名是怎樣");
            }
            // A null name is only logged, and the result is then the persistent data folder
            // followed by a slash.
            return Application.persistentDataPath + "/" + oriPath;
        }
    }

    public static void CreateDirectory(string directoryPath)
    {
        // Directory.CreateDirectory builds any missing parent folders and does nothing when the
        // folder already exists.
        System.IO.Directory.CreateDirectory(directoryPath);
        Debug.Log("The directory created success.");
        if (System.IO.Directory.Exists(directoryPath))
        {
            Debug.Log("The directory already exists.");
        }
        else
        {
            System.IO.Directory.CreateDirectory(directoryPath);
            Debug.Log("The directory was created.");
        }
    }
    public static bool CheckDirectory(string directoryPath)
    {
        if (System.IO.Directory.Exists(directoryPath))
        {
            Debug.Log("The directory already exists.");
            return true;
        }
        else
        {
            Debug.Log("The directory not exists.");
            return false;
        }
    }

    public static string GetCurrentFolderPath()
    {
        // Returns the process working directory, which is not necessarily the executable's folder.
        string currentDir = System.Environment.CurrentDirectory;
        Debug.Log(currentDir);
        return currentDir;
    }
}
