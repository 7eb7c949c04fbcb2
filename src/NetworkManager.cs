/*
 * Sends diagnostics to a fixed logging endpoint. SendError fires a request with the escaped
 * parameter and message in the query string, and UploadSavedData posts the local saved_data.json
 * as a form file from a coroutine and logs the outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkManager : MonoBehaviour {

    public static NetworkManager instance;

    const string ERROR_LOG_URI = "https://api.example/v3/insert/temp_event" + "?title=" + "test" + "&bundle_id=" + "com.example.app.smolsiesmycutepethouse.free";

    private void Awake()
    {       
        instance = this;
    }

    public void SendError(string _parameter,string _message) {

        // A UnityWebRequest with only a URL set sends a GET; nothing waits on or checks this
        // request.
        UnityWebRequest _request = new UnityWebRequest();
        _request.url = NetworkManager.ERROR_LOG_URI + "&param1=" + System.Uri.EscapeDataString(_parameter) + "&param2=" + "message" + "&event_data=" + System.Uri.EscapeDataString(_message);

        _request.SendWebRequest();
    }

    public void UploadSavedData()
    {
        StartCoroutine(UploadSavedDataFile());
    }

    IEnumerator UploadSavedDataFile() {
        // Reads the whole file synchronously, so a missing file throws before any request is made.
        byte[] myData = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "saved_data.json"));

        string url = NetworkManager.ERROR_LOG_URI + "&param1=" + "saved_data" + "&param2=" + "json_file";

        WWWForm form = new WWWForm();
        form.AddBinaryData("event_data", myData, "filedata");

        using (UnityWebRequest _request = UnityWebRequest.Post(url, form))
        {
            // Waits for the POST to finish before checking for network or HTTP errors; the using
            // block disposes the request afterwards.
            yield return _request.SendWebRequest();
            if (_request.isNetworkError || _request.isHttpError)
            {
                Debug.LogError(_request.error);
            }
            else
            {
                Debug.Log("Finished Uploading JSON");
            }
        }
    }
}
