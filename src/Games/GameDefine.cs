using UnityEngine;

namespace Games
{
    public static class DriveInfo
    {
        /// <summary>
        /// The Resources folder of the UI prefabs.
        /// </summary>
        public const string PATH_UI = "UI/";

        /// <summary>
        /// Seconds of the re-centre countdown.
        /// </summary>
        public const float VR_FOCUS_TIME = 3f;

        /// <summary>
        /// Seconds the gaze rests on a VR button before it is selected.
        /// </summary>
        public const float VR_SELECT_TIME = 2f;
    }

    public enum SceneModelEnum
    {
        NONE,
        GeneralVidelModel,
        Imax2DVideoModel,
        Imax3DVideoModel,
        PanoramaVideoModel,
        PanoramicImageModel,
        OpenholePanoramicVideoModel,
        OpenholePanoramicImageModel,
        HemishereVideoModel,
        InitPlayerMode,
        EXIT_RELEASE
    }

    public enum VRPanelState
    {
        VRCONTROL_PANEL,
        VRMODESELETE_PANEL,
        VROPENFILE_PANEL,
        VRSETTING_PANEL,
        VRPANEL_CLOSE,
        VRPANEL_OPEN,
        VREXIT_PANEL
    }

    public interface IDispose
    {
        void Dispose();
    }

    /// <summary>
    /// What the gaze rests on, and for how long.
    /// </summary>
    public class UiVO
    {
        public string gameobjectName = string.Empty;
        public Vector3 gameobjectPosition;
        public GameObject go;
        public float maskValue;
        public bool isSelected;
    }

    /// <summary>
    /// One film of the list.
    /// </summary>
    public class ItemDataFileVO
    {
        public string fileName;
        public string filePath;
        public string fileThumPath;
    }

    /// <summary>
    /// Holds the Unity player activity's Java object.
    /// </summary>
    public class AndroidJavaInterNet
    {
        private static AndroidJavaInterNet m_instance;

        public AndroidJavaObject androidJavaObject;

        private AndroidJavaInterNet()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            androidJavaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public static AndroidJavaInterNet instance()
        {
            if (m_instance == null)
            {
                m_instance = new AndroidJavaInterNet();
            }
            return m_instance;
        }
    }
}
