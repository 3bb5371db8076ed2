using UnityEngine;

/// <summary>
/// Story window (UI 31). TaskServer opens it with the story's pages; each next page is asked of
/// the server (1804) and shown when the server answers, so a team pages together. After the last
/// page the window closes and the UI camera is set back.
/// </summary>
public class StoryShow : MonoBehaviour
{
    private const int mySceneId = 31;

    public UILabel contentLabel;
    public UILabel pageLabel;

    private string[] contents;
    private int curPage = 0;
    private bool waitNext = false;

    private static StoryShow mInstance;

    public static StoryShow Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public void StartShowContent(string[] content)
    {
        contents = content;
        curPage = 0;
        ShowPage();
    }

    public void StoryNextPage()
    {
        waitNext = false;
        if (contents == null)
        {
            return;
        }

        curPage++;
        if (curPage >= contents.Length)
        {
            Close();
            return;
        }
        ShowPage();
    }

    /// <summary>
    /// Next-page button; one request at a time.
    /// </summary>
    void ClickNextPage()
    {
        if (waitNext)
        {
            return;
        }
        waitNext = true;
        Task_RequestServer.StoryNextPage();
    }

    void ShowPage()
    {
        contentLabel.text = contents[curPage];
        if (pageLabel != null)
        {
            pageLabel.text = (curPage + 1) + "/" + contents.Length;
        }
    }

    void Close()
    {
        contents = null;
        MyUI_SceneMgr.Instance().ResetUICamera();
        MyUI_SceneMgr.Instance().CloseUI(mySceneId);
    }
}
