/*
 * Brings the selected server's local cache folder up to date with that server before login
 * continues. StartUpdate runs as a coroutine: it fetches the server's version list, compares it
 * with the local version.txt, and downloads each file whose version differs or is missing locally,
 * one at a time. The "prototype" entry is a combined table file that UpdateFromBigFile splits into
 * per-table files, and every other entry is an asset written by UpdateLocalAssertFile. After each
 * file is written, its line in the version file is rewritten and curUpdateingFileIndex advances;
 * that index drives the download loop and the progress display in LateUpdate. callFunc runs only
 * when every queued file succeeds, and any failure shows an error tip and stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text.RegularExpressions;

public class AutoUpdate : MonoBehaviour
{
    public GameObject dengluUI;
    public GameObject chooseServerUI;

    public UILabel curUpdateLabel;
    public GameObject sliderView;
    public UISlider curUpdateSlider;
    public UISlider totalUpdateSlider;

    /// <summary>
    /// Names of server entries whose local version differs or is absent, filled by StartUpdate in
    /// server-list order.
    /// </summary>
    List<string> shouldUpdateList = new List<string>();
    int shouldUpdateFileCount = 0;

    List<VersionPrototype> localVersionList;
    List<VersionPrototype> serverVersionList;
    public WWW curWWW = null;
    public static UpdateComplete callFunc = null;

    /// <summary>
    /// Position in shouldUpdateList of the file being fetched, -1 until the download loop starts.
    /// Only a successful write in UpdateLocalAssertFile or UpdateFromBigFile increments it, so the
    /// loop in StartUpdate moves to the next file only after success.
    /// </summary>
    int curUpdateingFileIndex = -1;

    string versionString = string.Empty;//远程版本控制内容

    /// <summary>
    /// Set by StartUpdate for the selected server and read by other classes; they all sit under
    /// UpdateUtils.fileBasePath, in a folder named after the server IP.
    /// </summary>
    public static string tableFilePath;
    public static string baseFilePath;
    public static string versionFilePath;
    public static string assertFilePath;
    public static string bugUrl;
	
	// Use this for initialization
	void Start ()
	{
        curUpdateSlider.sliderValue = 0;
        totalUpdateSlider.sliderValue = 0;
	}

   public  IEnumerator StartUpdate(UpdateComplete updateComplete)
    {
		// Clears Unity's asset bundle cache before this run downloads anything.
		Caching.CleanCache ();
        shouldUpdateList.Clear();

        callFunc = updateComplete;
        string ipName = LoginControl.selectedServer.ip;
        ipName = ipName.Replace(".", CopyReourcesToSandBox.replaceStr);
        baseFilePath = UpdateUtils.fileBasePath + ipName + "/";

        tableFilePath = baseFilePath + "Table/";
        bugUrl = LoginControl.selectedServer.clientLogUrl;
        if (null != UpLoadErrorLog.getInstance())
        {
            UpLoadErrorLog.getInstance().setURL(bugUrl);
        }
        assertFilePath = baseFilePath + "Hz";

        GameObject game = GameObject.FindGameObjectWithTag("Game");
        // LoadAssert reads its asset bundles from this folder.
        LoadAssert loadAssert = game.GetComponent("LoadAssert") as LoadAssert;
        loadAssert.assertFilePath = assertFilePath;

        versionFilePath = baseFilePath + UpdateUtils.versionFileName;

        if(!Directory.Exists(tableFilePath))
        {
            Directory.CreateDirectory(tableFilePath);
        }
        // One timestamp per run is appended as a tick query parameter to every URL fetched in this
        // run, so each run requests distinct URLs.
        long tick = System.DateTime.Now.Ticks;
        string serCheckUrl = LoginControl.selectedServer.versionUrl + "?tick=" + tick;
        curWWW = new WWW(serCheckUrl);
        yield return curWWW;
        
        // A failed request shows a network error tip and ends the coroutine without calling
        // callFunc.
        if (!curWWW.isDone || curWWW.error != null)
        {  
            ServerLog.getInstance().writeLog("Error:"+ curWWW.error+" url:"+ serCheckUrl);
            MyUI_Windows.getInstance().OpenErrorTip("网络异常，请检查网络连接", true);
            yield break;
        }
        versionString =UpdateUtils.ConvertToUtfNOBomHeader(curWWW.bytes);   
        
        // The local list comes from version.txt in the sandbox. A missing file yields an empty
        // list, so every server entry is then queued.
        localVersionList = UpdateUtils.ParseFileToVersionPrototype(versionFilePath);
        serverVersionList = UpdateUtils.ParseStringToVersionPrototype(versionString);

        if (serverVersionList.Count >= 1)
        {
            if (!Directory.Exists(baseFilePath + "Table"))
            {
                Directory.CreateDirectory(baseFilePath + "Table");
            }
            if (!Directory.Exists(baseFilePath + "Hz"))
            {
                Directory.CreateDirectory(baseFilePath + "Hz");
            }

            // Example: local "prototype 3" against server "prototype 4" queues prototype, and a
            // server entry absent locally is also queued. Entries only in the local list are
            // ignored.
            foreach(VersionPrototype serVersion in serverVersionList)
            {
                string serVersionName = serVersion.fileName;
                VersionPrototype localVerionPro = GetVersionPrototypeByFileName(localVersionList, serVersionName);

                if (localVerionPro != null)
                {
                    if (localVerionPro.version != serVersion.version)
                    {
                        shouldUpdateList.Add(serVersionName);
                    }
                }
                else
                {
                    shouldUpdateList.Add(serVersionName);
                }
            }
        }

        

        shouldUpdateFileCount = shouldUpdateList.Count;
        if (shouldUpdateList.Count > 0)
        {
            if (LoginControl.ShareInstance() != null)
            {
                LoginControl.ShareInstance().loading.SetActive(false);
            }
            // Only one panel is animated: the login panel when it is active, otherwise the
            // server-choice panel.
            if(dengluUI.activeSelf)
            {
                UIAnimCtr.AnimPos(dengluUI, new float[]{0.2f}, new Vector3[]{new Vector3(995, 1000, 900)}, false);
            }
            else if(chooseServerUI.activeSelf)
            {
                UIAnimCtr.AnimPos(chooseServerUI, new float[]{0.2f}, new Vector3[]{new Vector3(995, 1000, 900)}, false);
            }
            sliderView.SetActive(true);
            
            Sence_RequestServer.Instance().DisableLoading();

            curUpdateingFileIndex = 0;
            while (curUpdateingFileIndex < shouldUpdateFileCount)
            {
                string fileName = shouldUpdateList[curUpdateingFileIndex];
                // The "prototype" entry comes from prototypeUrl as one combined table file. Any
                // other name is fetched from assetBaseUrl plus a platform folder.
                if (fileName == "prototype")
                {
                    string serDataUrl = LoginControl.selectedServer.prototypeUrl + "?tick=" + tick;
                    curWWW = new WWW(serDataUrl);
                    yield return curWWW;
                    if (!curWWW.isDone || curWWW.error != null)
                    {
                        ServerLog.getInstance().writeLog("Error:"+ curWWW.error+" url:"+ serDataUrl);
                        MyUI_Windows.getInstance().OpenErrorTip("网络异常，请检查网络连接", true);
                        yield break;
                    }

                    // UpdateFromBigFile shows its own error tip before returning false.
                    if(!UpdateFromBigFile(curWWW.bytes))
                    {
                        yield break;
                    }
                }
                else
                {
                    string serDataUrl = string.Empty;
                    // iPhone uses IOS/ and Android uses Android/; Windows and every other platform
                    // use PC/.
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        serDataUrl = LoginControl.selectedServer.assetBaseUrl + "IOS/" + fileName;
                    }
                    else if (Application.platform == RuntimePlatform.Android)
                    {
                        serDataUrl = LoginControl.selectedServer.assetBaseUrl + "Android/" + fileName;
                    }
                    else if (Application.platform == RuntimePlatform.WindowsPlayer)
                    {
                        serDataUrl = LoginControl.selectedServer.assetBaseUrl + "PC/" + fileName;
                    }
                    else
                    {
                        serDataUrl = LoginControl.selectedServer.assetBaseUrl + "PC/" + fileName;
                    }
                    serDataUrl = serDataUrl + "?tick=" + tick;

                    curWWW = new WWW(serDataUrl);
                    yield return curWWW;
                    if (!curWWW.isDone || curWWW.error != null)
                    {
                        ServerLog.getInstance().writeLog("Error:"+ curWWW.error+" url:"+ serDataUrl);
                        MyUI_Windows.getInstance().OpenErrorTip("网络异常，请检查网络连接", true);
                        yield break;
                    }

                    if (!UpdateLocalAssertFile(fileName, curWWW.bytes))
                    {
                        yield break;
                    }
                }
            }
        }
        else
        {
            sliderView.SetActive(false);
        }
        // Reached when nothing was queued or every file succeeded; both sliders are filled and
        // callFunc, stored by this call, is invoked.
        curUpdateSlider.sliderValue = 1f;
        totalUpdateSlider.sliderValue = 1f;

        callFunc();
    }
    /// <summary>
    /// Writes one downloaded asset into the Hz folder and records its new version. It returns false
    /// after showing an error tip when the name resolves outside that folder or any step throws,
    /// and in that case the index does not change.
    /// </summary>
    bool UpdateLocalAssertFile(string fileName,byte[] bytes)
   {

       try
       {
           string filePath = assertFilePath + "/" + fileName;
           // Rejects names such as "../x" whose resolved path leaves assertFilePath.
           if (!IsInsideFolder(assertFilePath, filePath))
           {
               MyUI_Windows.getInstance().OpenErrorTip("UpdateLocalAssertFile:" + fileName, true);
               return false;
           }
           WriteAssertFile(filePath, bytes);
           // The version line is updated right after its file is written. If a later file fails,
           // the next run reads the updated version.txt and queues only the files not yet
           // recorded.
           UpdateVersionFile(versionFilePath, fileName);
           curUpdateingFileIndex++;
           return true;
       }
       catch (Exception erro)
       {

           MyUI_Windows.getInstance().OpenErrorTip("UpdateLocalAssertFile:" + fileName + ":" + erro.Message, true);
           return false;
       }  
   }
  //从小db文件 提取出每个表小文件到沙箱
   bool UpdateFromBigFile(byte[] bytes)
   {
       int index = 0;
       try
       {
           string contents = UpdateUtils.ConvertToUtfNOBomHeader(bytes);

           string[] fileContentList = Regex.Split(contents, UpdateUtils.splitTarget);

           // If splitting on LF gives one piece, the text is split again on CRLF. This also
           // changes UpdateUtils.splitLine and splitTarget for the rest of the process, which
           // affects later ParseStringToVersionPrototype calls.
           if (fileContentList.Length == 1)
           {
               UpdateUtils.splitLine = "\r\n";
               UpdateUtils.splitTarget = "######" + UpdateUtils.splitLine;
               fileContentList = Regex.Split(contents, UpdateUtils.splitTarget);
           }
           TextAsset tempStrings = (TextAsset)Resources.Load(UpdateUtils.fileNameListPath, typeof(TextAsset));
           string[] fileNameList = tempStrings.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
         
           // Pieces and names are paired by position, so the counts must match: 12 pieces need
           // exactly 12 names.
           if (fileContentList.Length < 1||fileNameList.Length != fileContentList.Length)
           {
               MyUI_Windows.getInstance().OpenErrorTip("要更新的文件个数不正确,请保持文件目录与要更新的文件一致！！！", true);
               return false;
           }

           for (int i = 0; i < fileContentList.Length; ++i)
           {
               index = i;
               string fileContent = fileContentList[i];
               // Pieces shorter than three characters are skipped, so no file is written for their
               // name.
               if (fileContent == null || fileContent.Equals(string.Empty) || fileContent.Length < 3)
               {
                   continue;
               }
               string finalString = fileContent;
               // Leading lines that start with noteTarget are removed one at a time. A note line
               // with no line break after it ends the loop, and the piece is then written as it
               // stands.
               while (fileContent.StartsWith(UpdateUtils.noteTarget))
               {
                   int startPos = fileContent.IndexOf(UpdateUtils.splitLine);
                   if (startPos != -1)
                   {
                       string target = fileContent.Substring(0, startPos);
                       fileContent = fileContent.Substring(startPos + UpdateUtils.splitLine.Length, fileContent.Length - startPos - UpdateUtils.splitLine.Length);
                       finalString = fileContent;
                   }
                   else
                   {
                       break;
                   }
               }
               // Stored as EncodeAndDecode.EncodeString output: UTF-8 bytes, XOR-masked, then
               // Base64.
               WriteTableFile(tableFilePath + fileNameList[i],EncodeAndDecode.EncodeString(finalString));
           }
           UpdateVersionFile(versionFilePath, "prototype");
           curUpdateingFileIndex++;
           return true;
       }
       catch (Exception ex)
       {
           // index names the piece being processed when the exception was thrown.
           MyUI_Windows.getInstance().OpenErrorTip("UpdateFromBigFile:" + index + ":" + bytes.Length + ":" + ex.ToString(), true);
           return false;
       }
   }

    /// <summary>
    /// Resolves both paths and checks the file against the base folder plus one trailing separator,
    /// so ".../Hz2/a" does not pass for base ".../Hz". The ordinal comparison is case-sensitive.
    /// </summary>
    static bool IsInsideFolder(string baseFolder, string filePath)
    {
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(filePath);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    //写入小资源
    void WriteAssertFile(string filePath, byte[] bytes)
    {
        // FileMode.Create truncates an existing file before writing.
        FileStream so = new FileStream(filePath, FileMode.Create, FileAccess.Write);

        so.Write(bytes, 0, bytes.Length);
        so.Flush();
        so.Close();
    }
   //写入小表
    void WriteTableFile(string filePath, string updatedString)
    {
        FileInfo fileInfo = new FileInfo(filePath);

        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }

        File.WriteAllText(filePath, updatedString);
    }
  //更新版本文件
    void UpdateVersionFile(string filePath, string protoTypeName)
    {
        FileInfo fileInfo = new FileInfo(filePath);
        string contents = string.Empty;

        if (fileInfo.Exists)
        {
            contents = File.ReadAllText(filePath);
        }

        VersionPrototype local = GetVersionPrototypeByFileName(localVersionList, protoTypeName);
        VersionPrototype server = GetVersionPrototypeByFileName(serverVersionList, protoTypeName);

        if (local != null)
        {
            contents = contents.Replace(local.DescriptionStr(), server.DescriptionStr());
        }
        else
        {
            contents = contents + server.DescriptionStr() + "\n";
        }

        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }

        File.WriteAllText(filePath, contents);
    }

    /// <summary>
    /// Each frame, the current slider follows curWWW.progress once the loop has started. The total
    /// slider shows files done over files queued (2 of 5 gives 0.4), and the label reads "2/5".
    /// </summary>
    void LateUpdate()
    {
        if (curUpdateingFileIndex >= 0 && curWWW != null)
        {
            curUpdateSlider.sliderValue = curWWW.progress;
        }
        if (shouldUpdateFileCount > 0)
        {
            float total = (float)curUpdateingFileIndex / (float)shouldUpdateFileCount;
            totalUpdateSlider.sliderValue = total;
        }
        curUpdateLabel.text = string.Empty + curUpdateingFileIndex + "/" + shouldUpdateFileCount;
    }
    /// <summary>
    /// Linear search that returns the first entry with that file name, or null when none match.
    /// </summary>
    VersionPrototype GetVersionPrototypeByFileName(List<VersionPrototype> proList, string fileName)
    {
        foreach(VersionPrototype version in proList)
        {
            if(version.fileName == fileName)
            {
                return version;
            }
        }
        return null;
    }
}
