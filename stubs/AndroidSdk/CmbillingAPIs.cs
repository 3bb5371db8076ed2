// Stand-in for the Android SDK: the carrier billing plugin's "more games" (Java class com.bratedex.uaa.cmbilling.CmbillingAPIs).
using UnityEngine;

namespace com.bratedex.uaa.cmbilling
{
    public class CmbillingAPIs
    {
        static CmbillingAPIs mInstance;

        public static CmbillingAPIs getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CmbillingAPIs();
            }
            return mInstance;
        }

        public void more()
        {
            Debug.Log("[cmbilling] more");
        }
    }
}
