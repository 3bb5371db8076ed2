/*
 * Copies the resource files shipped with the app into the selected server's cache folder, once per
 * client version. GoWithCallBack resolves the destination folder. When version.txt already exists
 * there and the PlayerPrefs flag for this client version is set, it calls the callback at once;
 * otherwise it shows a mask and starts InitCopyList. That coroutine builds the copy list, reads
 * each file through WWW and writes it out, then sets the flag, removes the mask and calls the
 * callback. The static curCopyIndex and copyList expose progress, which MaskShow displays.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;
using System.Collections.Generic;

public class CopyReourcesToSandBox : MonoBehaviour
{
    public GameObject maskPrefeb;
    private GameObject maskObject;




    private CopyComplete copyCallBack = null;

    private string baseSrcPath;
    private string baseDesPath;
    private string versionpath;

    public static string curCopyFileName = string.Empty;
    public static string error = string.Empty;
    public static List<string> copyList = new List<string>();
    public static string replaceStr = "_";

    public static int curCopyIndex = 0;

    /// <summary>
    /// The list holds Table/ entries named by the bundled FileNameList, Hz/ entries from the
    /// packaged version list, and version.txt last. The version file therefore reaches the
    /// destination only after every other file has been copied.
    /// </summary>
    IEnumerator InitCopyList()
    {
        copyList.Clear();
        curCopyIndex = 0;

        TextAsset fileNameList = (TextAsset)Resources.Load(UpdateUtils.fileNameListPath, typeof(TextAsset));

        if (fileNameList != null)
        {
            if (!Directory.Exists(baseDesPath + "Table"))
            {
                Directory.CreateDirectory(baseDesPath + "Table");
            }

            string[] fileNameArr = fileNameList.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string temp in fileNameArr)
            {
                copyList.Add("Table/" + temp);
            }
        }

        string url = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            url = baseSrcPath + UpdateUtils.versionFileName;
        }
        else
        {
            url = "file:///" + baseSrcPath + UpdateUtils.versionFileName;
        }

        WWW www = new WWW(url);

        yield return www;

        // If the packaged version file can't be read, nothing is copied and the flag stays unset,
        // but the mask is removed and the callback still runs.
        if (www.error != null)
        {
            if (maskObject != null)
            {
                Destroy(maskObject);
            }
            if (copyCallBack != null)
            {
                copyCallBack();
            }
            yield break;
        }

        List<VersionPrototype> localVersionList = UpdateUtils.ParseStringToVersionPrototype(www.text);

        if (localVersionList.Count > 1)
        {
            if(!Directory.Exists(baseDesPath + "Hz"))
            {
                Directory.CreateDirectory(baseDesPath + "Hz");
            }

            // Starts at index 1, so the first entry of the packaged version list gets no Hz/ copy.
            for (int i = 1; i < localVersionList.Count; ++i)
            {
                VersionPrototype pro = localVersionList[i];
                copyList.Add("Hz/" + pro.fileName);
            }
        }
        copyList.Add(UpdateUtils.versionFileName);
        curCopyIndex = 0;
        // curCopyIndex advances only after a file is written. A failed read or write shows an
        // error tip and ends the coroutine, with the mask still up and the callback not called.
        while (curCopyIndex < copyList.Count)
        {
            string srcFile = baseSrcPath + copyList[curCopyIndex];
            string desFile = baseDesPath + copyList[curCopyIndex];
            if (null != srcFile)
            {
                curCopyFileName = copyList[curCopyIndex];
                if (Application.platform != RuntimePlatform.Android)
                {
                    srcFile = "file:///" + srcFile;
                }
                www = new WWW(srcFile);
                yield return www;
                if (www.error != null)
                {
                    error = www.error;
                    MyUI_Windows.getInstance().OpenErrorTip("拷贝资源" + srcFile + "出错，请重试" + www.error, true);
                    yield break;
                }
                try
                {
                    FileStream fs = new FileStream(desFile, FileMode.Create, FileAccess.Write);

                    fs.Write(www.bytes, 0, www.bytes.Length);
                    fs.Flush();
                    fs.Close();
                    curCopyIndex++;
                }
                catch (Exception ex)
                {
                    MyUI_Windows.getInstance().OpenErrorTip(ex.Message,true);
                    yield break;
                }
            }
        }
        // The flag key includes the client version, so a new client version has no flag and copies
        // again.
        PlayerPrefs.SetInt("hadCopy" + Server.Instance().clientVersion, 1);
        PlayerPrefs.Save();

        if (null != maskObject)
        {
            Destroy(maskObject);
        }
        if (copyCallBack != null)
        {
            copyCallBack();
        }
    }
    public void GoWithCallBack(CopyComplete callFunc)
    {
        copyCallBack = callFunc;
        string ipName = LoginControl.selectedServer.ip;

        // Uses the same dot replacement as AutoUpdate.StartUpdate, so both classes resolve the
        // same folder.
        ipName = ipName.Replace(".", replaceStr);
        baseDesPath = UpdateUtils.fileBasePath + ipName + "/";
        versionpath = baseDesPath + UpdateUtils.versionFileName;
        FileInfo vField = new FileInfo(versionpath);
        int cvp = PlayerPrefs.GetInt("hadCopy" + Server.Instance().clientVersion, 0);
        // Both conditions are needed: a version file alone, or the flag alone, still triggers a
        // full copy.
        if (vField.Exists && cvp == 1)
        {
            copyCallBack();
            return;
        }
        if (LoginControl.ShareInstance() != null)
        {
            LoginControl.ShareInstance().loading.SetActive(false);
        }
        curCopyFileName = string.Empty;
        maskObject = (GameObject)Instantiate(maskPrefeb) as GameObject;
        baseSrcPath = GetResourcesPath();

        if (!Directory.Exists(baseDesPath))
        {
            Directory.CreateDirectory(baseDesPath);
        }

        StartCoroutine(InitCopyList());
    }

    /// <summary>
    /// iPhone reads from dataPath/Raw/ and Android from streamingAssetsPath; every other platform
    /// reads from dataPath/StreamingAssets/.
    /// </summary>
    public string GetResourcesPath()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.dataPath + "/Raw/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return Application.streamingAssetsPath + "/";
        }
        else
        {
            return Application.dataPath + "/StreamingAssets/";
        }
    }
}
