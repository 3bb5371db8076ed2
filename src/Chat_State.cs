/*
 * Holds process-wide chat state in one instance created on first use: the udid for login, the flag
 * that gates incoming chat packets, and the last successful send time used for the cooldown.
 */
using System;

public class Chat_State
{
    private static Chat_State instance;
    public string udid = null;
    public string ipaddress = null;
    public bool chatState = true;//token链路标志
    public DateTime lastSendChatMessageTime = System.DateTime.Now;

    public static Chat_State Instance()
    {
        if(instance == null)
        {
            instance = new Chat_State();
        }
        return instance;
    }
}
