using UnityEngine;

/// <summary>
/// The scene's two cameras: the main camera (tagged MainCamera) that sees the game, and the GUI
/// camera (named GUICamera) that sees the interface; each falls back to the other.
/// </summary>
public class CameraManager : MonoSingleton<CameraManager>
{
    public const string GUI_CAMERA_NAME = "GUICamera";

    private Camera m_MainCamera;
    private Camera m_GUICamera;

    public static void Init()
    {
        Instance.FindCameras();
    }

    public Camera MainCamera
    {
        get
        {
            FindCameras();
            return m_MainCamera;
        }
    }

    public Camera GUICamera
    {
        get
        {
            FindCameras();
            return m_GUICamera;
        }
    }

    private void FindCameras()
    {
        if (m_MainCamera == null)
            m_MainCamera = Camera.main;

        if (m_GUICamera == null)
        {
            GameObject guiCamera = GameObject.Find(GUI_CAMERA_NAME);
            m_GUICamera = guiCamera != null ? guiCamera.GetComponent<Camera>() : m_MainCamera;
        }

        if (m_MainCamera == null)
            m_MainCamera = m_GUICamera;
    }
}
