/*
 * Reads and writes small one-line text files under a given folder. CreateFile replaces the whole
 * file with one line. The three loaders read only the first line and fall back to a default when
 * the file cannot be opened, is empty or does not fit the expected form. MainProgram pairs each
 * saved value with the matching loader.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

public class DataStore {

    private float num = 0f;
    private int manual;

    //创建文档
    public void CreateFile(string path,string name,string info)
    {
       StreamWriter sw;
       FileInfo t = new FileInfo(path + "/" + name);
       //不存在则创建文档,存在则覆盖
       sw = t.CreateText();
       //数据写入
       sw.WriteLine(info);
       //关闭流
       sw.Close();
       //销毁流
       sw.Dispose();
    }

    public float LoadFile(string path,string name)//.txt
    {
        StreamReader sr = null;
        try
        {
            sr = System.IO.File.OpenText(path + "/" + name);
        }
        catch
        {
            return 0f;
        }

        string line = sr.ReadLine();
        // The pattern accepts an optional minus, digits, an optional dot and more digits, so
        // "12.5" and "-3" pass the check, while "1e5" or " 3" fall through to 0.
        if (line != null && System.Text.RegularExpressions.Regex.IsMatch(line, @"^[-]?\d+[.]?\d*$"))
        {
            num = float.Parse(line);
        }
        else
        {
            num = 0f;
        }
        sr.Close();
        sr.Dispose();

        if (line == null) return 0f;
        else return num;
    }

    //读取时间
    public System.DateTime LoadTime(string path, string name)//.txt
    {
        StreamReader sr = null;
        try
        {
            sr = System.IO.File.OpenText(path + "/" + name);
        }
        catch
        {
            { return DateTime.Now.ToLocalTime(); }
        }

        string line = sr.ReadLine();
        sr.Close();
        sr.Dispose();

        // A missing file, an empty first line and unparseable text all return the current local
        // time, so the elapsed time computed from it by the caller is zero.
        if (line == null) return DateTime.Now.ToLocalTime();
        try
        { DateTime.Parse(line); }
        catch 
        {
            return System.DateTime.Now.ToLocalTime();
        }
        return DateTime.Parse(line);
    }

    //读取血能值
    public int LoadManual(string path, string name)//.txt
    {
        // -1 marks that no value was read; MainProgram replaces any negative result with its
        // starting amount of 50.
        StreamReader sr = null;
        try
        {
            sr = System.IO.File.OpenText(path + "/" + name);
        }
        catch
        {
            { return -1; }
        }

        string line = sr.ReadLine();
        if (line != null && Regex.IsMatch(line, @"^[-]?\d+[.]?\d*$"))
        {
            manual = int.Parse(line);
        }
        else
            manual = -1;
        sr.Close();
        sr.Dispose();

        if (line == null) return -1;
        else return manual;
    }
}
