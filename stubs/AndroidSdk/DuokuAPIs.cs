// Stand-in for the Android SDK: the Duoku sign-in and payment plugin (Java class com.bratedex.uaa.duoku.DuokuAPIs).
using System;
using UnityEngine;

namespace com.bratedex.uaa.duoku
{
    /// <summary>
    /// Answers through the object and method the game set (setEventTarget/setEventCallback), as
    /// "event#field#field" text, on the main thread. Sign-in always succeeds for this device; a
    /// payment never goes through unless a test sets PayAsPaid.
    /// </summary>
    public class DuokuAPIs
    {
        // Only a test sets this; nothing in the start, the settings or the stand-ins does.
        public static bool PayAsPaid = false;

        static DuokuAPIs mInstance;

        string eventTarget = string.Empty;
        string eventCallback = string.Empty;
        bool isInit = false;
        // the signed-in session, empty once signed out; each sign-in after a logout gets a new one
        string session = string.Empty;
        int signIns = 0;

        public static DuokuAPIs getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new DuokuAPIs();
            }
            return mInstance;
        }

        public void setEventTarget(string target)
        {
            eventTarget = target;
        }

        public void setEventCallback(string callback)
        {
            eventCallback = callback;
        }

        public void init(string appId, string appKey, string appSecret, bool isLandscape)
        {
            isInit = true;
            Debug.Log("[duoku] init " + appId);
        }

        public void setOrientation(bool isPortrait)
        {
        }

        // The uid comes from this device's id; a signed-in device keeps its session.
        public void login()
        {
            if (!isInit)
            {
                Debug.Log("[duoku] login before init");
                return;
            }
            string device = SystemInfo.deviceUniqueIdentifier;
            long uid = Convert.ToInt64(device.Substring(0, 8), 16);
            if (session == string.Empty)
            {
                signIns++;
                session = "dk" + device.Substring(8, 16) + signIns;
            }
            Debug.Log("[duoku] login: uid " + uid);
            Answer("login_success#" + session + "#" + uid);
        }

        // The user centre is the SDK's own screen; nobody uses it here.
        public void center()
        {
            Debug.Log("[duoku] user centre");
        }

        // Ends the session. The game has already reset itself (PlateformConnect.ChangeAccount), so no
        // "logout" event comes back, which would start that reset again.
        public void logout(bool isLandscape)
        {
            session = string.Empty;
            Debug.Log("[duoku] logout");
        }

        public void pay(string productName, int productCount, string orderId, int price, string userInfo)
        {
            Debug.Log("[duoku] pay " + productName + " x" + productCount + " order " + orderId + " price " + price);
            if (PayAsPaid)
            {
                Answer("pay_success#" + orderId);
            }
            else
            {
                Answer("pay_cancel#" + orderId);
            }
        }

        void Answer(string text)
        {
            string target = eventTarget;
            string method = eventCallback;
            Frames.RunOnMainThread(delegate()
            {
                GameObject go = GameObject.Find(target);
                if (go != null)
                {
                    go.SendMessage(method, text);
                }
            });
        }
    }
}
