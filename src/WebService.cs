/*
 * A singleton that makes HTTP requests with Unity's WWW inside coroutines and passes the response
 * text to a callback. SendServerData, the public entry point, serialises LitJson data and POSTs it
 * as UTF-8 bytes. The GET and JSON-header variants follow the same pattern. On an error each
 * coroutine logs it and never invokes the callback, so callers receive no reply when a request
 * fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class WebService : Singleton<WebService>
{

    public WebService()
    {

    }

    /// <summary>
    /// 发送数据给服务器
    /// </summary>
    /// <param name="url"></param>
    /// <param name="data"></param>
    /// <param name="callBack"></param>
    public void SendServerData(string url, JsonData data, Action<string> callBack)
    {
        StartCoroutine(PostRequestData(url, data.ToJson(), callBack));
    }



    IEnumerator GetRequestData(string url, Action<string> resultCallBack = null)
    {
        var www = new WWW(url);

        // Yielding the WWW resumes the coroutine once the request has finished.
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("error is: " + www.error);
            yield return null;
        }
        else
        {
            if (resultCallBack != null)
            {
                resultCallBack(www.text);
            }
        }
    }

    IEnumerator PostRequestData(string url, string content, Action<string> resultCallBack = null)
    {

        var bs = System.Text.Encoding.UTF8.GetBytes(content);

        // Giving WWW a body makes it send a POST instead of a GET.
        WWW www = new WWW(url, bs);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("error is: " + www.error);

            yield return null;
        }
        else
        {
            if (resultCallBack != null)
            {
                resultCallBack(www.text);
            }
        }

    }

    IEnumerator PostRequestJsonHeaderData(string url, string content, Action<string> resultCallBack = null)
    {
        var bs = System.Text.Encoding.UTF8.GetBytes(content);

        var header = new Dictionary<string, string>();

        header.Add("Content-Type", "application/json");

        // Same as PostRequestData, but with an explicit JSON Content-Type header.
        WWW www = new WWW(url, bs, header);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("error is: " + www.error);

            yield return null;
        }
        else
        {
            if (resultCallBack != null)
            {
                resultCallBack(www.text);
            }
        }
    }
}
