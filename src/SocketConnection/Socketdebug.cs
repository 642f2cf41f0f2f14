/*
 * Base class that gives the socket classes Log and LogError wrappers, which prefix each message
 * and print only while debugLog is true.
 */
using UnityEngine;


namespace SocketConnection
{
    public class Socketdebug
    {
        protected bool debugLog = true;
        protected void Log(object str)
        {
            if (debugLog)
            {
                debug.Log("SocketDebug == " + str);
            }
        }

        protected void LogError(object str)
        {
            if (debugLog)
            {
                debug.LogError("SocketDebug == " + str);
            }
        }
    }
}
