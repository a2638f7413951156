/*
 * On Start, posts a form to a store endpoint and waits for the request to finish. The form has a
 * single data field holding a hand-built JSON object of device details: identifier, model, memory
 * and texture sizes, sensor support, operating system and project name. The project name comes
 * from bundleName, with a store suffix appended when scene index 0 is loaded.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using Assets.Scripts.Analytics;

public class SendDeviceIDScript : MonoBehaviour
{
    public string bundleName;
    void Start()
    {
        StartCoroutine(SendDeviceID());
    }

    public string GetProjectName()
    {
        if (Application.loadedLevel == 0)
        {
            bundleName += "_SyranexStore";
        }
        return bundleName;
    }


    IEnumerator SendDeviceID()
    {

        WWWForm form = new WWWForm();

        // Every value is written as a JSON string, numbers and booleans included; booleans appear
        // as True or False from ToString.
        string jsonStr = "{";
        jsonStr += "\"device_id\":\"" + SystemInfo.deviceUniqueIdentifier + "\",";
        jsonStr += "\"device_model\":\"" + SystemInfo.deviceModel + "\",";
        jsonStr += "\"device_graphicMemorySize\":\"" + SystemInfo.graphicsMemorySize + "\",";
        jsonStr += "\"device_maxTextureSize\":\"" + SystemInfo.maxTextureSize + "\",";
        jsonStr += "\"device_supportsAccelerometer\":\"" + SystemInfo.supportsAccelerometer + "\",";
        jsonStr += "\"device_supportsGyroscope\":\"" + SystemInfo.supportsGyroscope + "\",";
        jsonStr += "\"device_operatingSystemInfo\":\"" + SystemInfo.operatingSystem + "\",";
        jsonStr += "\"device_operatingSystem\":\"Android\",";
        jsonStr += "\"application_name\":\"" + GetProjectName() + "\",";
        jsonStr += "\"device_systemMemorySize\":\"" + SystemInfo.systemMemorySize + "\"}";
        form.AddField("data", jsonStr);

        WWW www = new WWW("https://api.vrstore.example/storeauth/auth/deviceinfo", form);
        // Yielding the WWW suspends the coroutine until the request completes.
        yield return www;
    }
 

    void Update()
    {

    }
}
