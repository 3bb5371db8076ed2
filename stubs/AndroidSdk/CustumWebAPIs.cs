// Stand-in for the Android SDK: the billing plugin's web view (Java class com.bratedex.uaa.cmbilling.CustumWebAPIs).
using UnityEngine;

namespace com.bratedex.uaa.cmbilling
{
    public class CustumWebAPIs
    {
        static CustumWebAPIs mInstance;

        public static CustumWebAPIs getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CustumWebAPIs();
            }
            return mInstance;
        }

        public void loadView(string page)
        {
            Debug.Log("[cmbilling] loadView " + page);
        }
    }
}
