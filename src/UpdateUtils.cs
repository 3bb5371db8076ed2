/*
 * Shared constants and parsers for the copy and update steps. Version data is text with one
 * "fileName<TAB>version" entry per line, and the two parsers build VersionPrototype lists from a
 * file or from a string. splitLine and splitTarget are static and mutable, and
 * AutoUpdate.UpdateFromBigFile switches them to CRLF when LF splitting fails.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using System.Text.RegularExpressions;
using System.Text;

public class UpdateUtils
{
    public static string splitLine = "\n";
    /// <summary>
    /// Built from splitLine once, when the type is initialized. Changing splitLine later leaves it
    /// as it was, so the two are set together.
    /// </summary>
    public static string splitTarget = "######" + splitLine;
	public static string noteTarget = "//***";
	
    public static string fileBasePath
    {
        get
        {
            // Per-server folders live under Unity's temporary cache path.
            return Application.temporaryCachePath + "/";
        }
    }

    public static string fileNameListPath = "FileManager/FileNameList";
    public static string assertNameListPath = "FileManager/AssertNameList";

    public static string versionFileName = "version.txt";

    List<IpPrototype> ipList = new List<IpPrototype>(); 

    /// <summary>
    /// Strips a leading UTF-8 byte order mark (EF BB BF) before decoding, so the text doesn't start
    /// with U+FEFF.
    /// </summary>
    public static string ConvertToUtfNOBomHeader(byte[] bytes)
    {
        string contents = string.Empty;
        //UTF-8 BOM 有3个字节
        if (bytes.Length >= 3 && bytes[0] == 0xef && bytes[1] == 0xbb && bytes[2] == 0xbf)
        {
            byte[] realDatas = new byte[bytes.Length - 3];
            Array.Copy(bytes, 3, realDatas, 0, bytes.Length - 3);
            contents = Encoding.UTF8.GetString(realDatas);
        }
        else
        {
            contents = Encoding.UTF8.GetString(bytes);
        }
        return contents;
    }

    public static List<VersionPrototype> ParseFileToVersionPrototype(string fileAddress)
    {
        List<VersionPrototype> list = new List<VersionPrototype>();
        // OpenOrCreate creates an empty file when none exists, which gives an empty list.
        FileStream fileStream = new FileStream(fileAddress, FileMode.OpenOrCreate, FileAccess.Read);
        StreamReader sr = new StreamReader(fileStream);
        sr.BaseStream.Seek(0, SeekOrigin.Begin);
        string sLine = null;
        while ((sLine = sr.ReadLine()) != null)
        {
            if (sLine != null)
            {
                string[] paramList = sLine.Split(new char[] { '\t' });
                // Only lines with exactly two tab-separated fields are kept, and int.Parse throws
                // on a non-numeric version.
                if (paramList.Length == 2)
                {
                    VersionPrototype pro = new VersionPrototype();
                    pro.fileName = paramList[0];
                    pro.version = int.Parse(paramList[1]);
                    list.Add(pro);
                }
            }
        }
        sr.Close();
        return list;
    }

    public static List<VersionPrototype> ParseStringToVersionPrototype(string content)
    {
        List<VersionPrototype> list = new List<VersionPrototype>();
        // splitLine is used as a regex pattern. With "\n", a CRLF line keeps its "\r", which
        // int.Parse's default style accepts as trailing white space.
        string[] lines = Regex.Split(content, splitLine);
      
        foreach (string line in lines)
        {
            string[] paramList = line.Split(new char[] { '\t' });
            if (paramList.Length == 2)
            {
                VersionPrototype pro = new VersionPrototype();
                pro.fileName = paramList[0];
                pro.version = int.Parse(paramList[1]);
                list.Add(pro);
            }
        }
        return list;
    }
}
