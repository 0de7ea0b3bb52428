/*
 * Reads, writes and deletes text files under Application.persistentDataPath, logging any exception
 * instead of passing it to the caller.
 */
using System.IO;
using UnityEngine;

public class FileManager
{
    public FileManager()
    {
    }

    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create truncates an existing file, so the text replaces earlier content;
            // Encoding.UTF8 writes a byte-order mark, which the UTF-8 reader in ReadFile skips.
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            // False does not mean the file is untouched, because the exception may come after the
            // file was created.
            return false;
        }

        return true;
    }

    public static string ReadFile(string FileName)
    {
        string path = Application.persistentDataPath + "//" + FileName;
        // A missing file, an empty file and a failed read all return string.Empty.
        if (!File.Exists(path)) return string.Empty;
        string str = string.Empty;
        try
        {
            using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8))
                {
                    //把流读取出来
                    str = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            return string.Empty;
        }

        return str;
    }

    public static void DeleteFile(string FileName)
    {
        string path = Application.persistentDataPath + "/" + FileName;
        //判断是否存在
        if (!File.Exists(path)) return;
        try
        {
            File.Delete(path);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }

    }

}
