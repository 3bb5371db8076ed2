using UnityEngine;
using System.Collections;

public class LoadAssert : MonoBehaviour
{
    public string assertFilePath = string.Empty;

	// Use this for initialization
	void Start () {
	   
	}
	
    // Update is called once per frame
    void Update()
    {
       
    }

    public IEnumerator LoadTestAsset(string filename, LoadAssertSuccess callBackFunc)
    { 
        // No path set: nothing is loaded and the callback is not called.
        if(assertFilePath==string.Empty)
        {
            yield break;
        }
        // The filename must begin with a separator, because assertFilePath has no trailing slash.
        WWW bundle = new WWW("file:///" + assertFilePath + filename);
        yield return bundle;
        callBackFunc(bundle);
    }
}
