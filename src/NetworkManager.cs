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

        string _p1 = _parameter;
        string _p2 = "message";
        string _log = _message;

        UnityWebRequest _request = new UnityWebRequest();
        _request.url = NetworkManager.ERROR_LOG_URI + "&param1=" + System.Uri.EscapeDataString(_p1) + "&param2=" + _p2 + "&event_data=" + System.Uri.EscapeDataString(_log);

        _request.SendWebRequest();
    }

    public void UploadSavedData()
    {
        StartCoroutine(UploadSavedDataFile());
    }

    IEnumerator UploadSavedDataFile() {
        byte[] myData = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "saved_data.json"));

        string _p1 = "saved_data";
        string _p2 = "json_file";
        string _log = NetworkManager.ERROR_LOG_URI + "&param1=" + _p1 + "&param2=" + _p2;

        WWWForm form = new WWWForm();
        form.AddBinaryData("event_data", myData, "filedata");

        using (UnityWebRequest _request = UnityWebRequest.Post(_log, form))
        {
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
