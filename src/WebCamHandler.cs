/*
 * Holds one WebCamTexture, starts it in Start, and has StartWebCam and StopWebCam to turn it on or
 * off.
 */
using UnityEngine;

public class WebCamHandler : MonoBehaviour
{
    public WebCamTexture webCamTexture = new WebCamTexture();

    // Nothing else starts the camera first.
    void Start()
    {
        StartWebCam();
    }

    public void StartWebCam()
    {
        webCamTexture.Play();
    }

    public void StopWebCam()
    {
        webCamTexture.Stop();
    }
}
