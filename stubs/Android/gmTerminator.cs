// Stand-in for the Android host-app bridge: prints and records each message sent to the host app,
// which never answers.
using System;
using System.Collections.Generic;

public class gmTerminator
{
    public static gmTerminator gm = new gmTerminator();

    /// <summary>
    /// Host and tests only: every message sent, as "method arg".
    /// </summary>
    public static List<string> messages = new List<string>();

    public void gmst_sendMsgToAndroid(string method, string arg)
    {
        Console.WriteLine("[android] " + method + " " + arg);
        messages.Add(method + " " + arg);
    }
}
