/*
 * Keeps one of four scene groups visible, chosen by the mode in "scene_model_change" messages.
 * Each frame it puts the PlayControl's video texture on the material of that mode's screen, or an
 * idle texture when there is no video. Start takes the screen materials, records the starting
 * textures of the panorama and general screens as the two idle textures, and subscribes to the
 * mode and exit messages. currentMode is the shared state: modelChangeCall sets it and resets the
 * screen to idle, and Update reads it to pick which material to feed. An exit message disposes the
 * PlayControl and destroys the whole object.
 */
using UnityEngine;

namespace Games
{
    public class SceneGropuControl : MonoBehaviour,IDispose
    {
        /// <summary>
        /// These four groups are all hidden at each mode change, before one of them is shown again.
        /// </summary>
        public GameObject imax2D3DSceneResAll;
        public GameObject generalSceneResAll;
        public GameObject panoramaSceneResAll;
        public GameObject hemishereSceneResAll;
        public GameObject panoramaScreen;
        public GameObject generalScreen;
        public GameObject imax2dScreen;
        public GameObject imax3dLeftScreen;
        public GameObject imax3dRightScreen;
        public GameObject hemishereScreen;
        /// <summary>
        /// 播放器控制
        /// </summary>
        private PlayControl m_playcontrol;
        /// <summary>
        /// 一般影伪材质球
        /// </summary>
        private Material generalMaterial;
        /// <summary>
        /// 全景球材质球
        /// </summary>
        private Material panoramaMaterial;

        /// <summary>
        /// 2D转换材质球
        /// </summary>
        private Material imax2dMaterial;
        /// <summary>
        /// 3d转换材质球
        /// </summary>
        private Material imax3dLeftMaterial;
        private Material imax3dRightMaterial;
        /// <summary>
        /// 半球材质
        /// </summary>
        private Material hemishereMaterial;

        /// <summary>
        /// Idle texture for the panorama modes and NONE, taken from the panorama material at Start.
        /// </summary>
        private Texture2D initSceneTexture;

        /// <summary>
        /// Idle texture for the general, IMAX and hemisphere screens, taken from the general
        /// material at Start.
        /// </summary>
        private Texture2D initBlackTexture;
        /// <summary>
        /// 当前场景模式
        /// </summary>
        private SceneModelEnum currentMode;

        private string lastUrl = string.Empty;

        public string _x_x_x_x_x_x_x = "下面每个场景的荧屏引用";

        /// <summary>
        /// Refreshed from PlayControl in every Update. Null means no video frame is available.
        /// </summary>
        private Texture2D m_videoTexture;

        private void Awake()
        {
            // Taken in Awake so it is set before Start and Update run. If this object has no
            // PlayControl, Update does nothing.
            m_playcontrol = this.GetComponent<PlayControl>();
        }

        // Use this for initialization
        void Start()
        {
            if (generalScreen != null){
                // Renderer.material returns this renderer's own material instance, so texture
                // changes made through it affect only this screen.
                generalMaterial = generalScreen.GetComponent<MeshRenderer>().material;
            }
            if (panoramaScreen != null){
                panoramaMaterial = panoramaScreen.GetComponent<MeshRenderer>().material;
            }
            if(imax2dScreen != null) {
                imax2dMaterial = imax2dScreen.GetComponent<MeshRenderer>().material;
            }

            if (imax3dLeftScreen != null) {
                imax3dLeftMaterial = imax3dLeftScreen.GetComponent<MeshRenderer>().material;
            }

            if (imax3dRightScreen != null) {
                imax3dRightMaterial = imax3dRightScreen.GetComponent<MeshRenderer>().material;
            }
            if (hemishereScreen != null)
            {
                hemishereMaterial = hemishereScreen.GetComponent<MeshRenderer>().material;
            }
            // This check only logs. generalScreen and panoramaScreen still have to be assigned,
            // because the next two lines read their materials and would throw on null.
            if (generalMaterial == null || panoramaMaterial == null ||  imax2dMaterial == null || imax3dLeftMaterial == null || hemishereMaterial == null)
            {
                Debug.Log("材质为空  material is nulll");
            }

            initSceneTexture = (Texture2D)panoramaMaterial.mainTexture;
            initBlackTexture = (Texture2D)generalMaterial.mainTexture;

            // Checking hasMessage first stops the same handler from being subscribed a second
            // time.
            if (U3DFrameWork.FacadeManager.instance.hasMessage("scene_model_change", modelChangeCall) == false)
            {
                U3DFrameWork.FacadeManager.instance.subMessage("scene_model_change", modelChangeCall);
            }
            if (U3DFrameWork.FacadeManager.instance.hasMessage("exit_playing_control", exitcall) == false)
            {
                U3DFrameWork.FacadeManager.instance.subMessage("exit_playing_control", exitcall);
            }
        }

        /// <summary>
        /// 模式对调
        /// </summary>
        /// <param name="args"></param>
        private void modelChangeCall(System.Object args)
        {
            // Because all four groups are hidden first, at most one is active after the switch. A
            // value that reaches the default case leaves all four hidden.
            imax2D3DSceneResAll.SetActive(false);
            generalSceneResAll.SetActive(false);
            panoramaSceneResAll.SetActive(false);
            hemishereSceneResAll.SetActive(false);
            // args has to be a boxed SceneModelEnum, or this cast throws.
            currentMode = (SceneModelEnum)args;
            switch (currentMode)
            {
                // Each video case puts its screen back on the idle texture. Update swaps in the
                // video texture once PlayControl reports its first frame.
                case SceneModelEnum.GeneralVidelModel:
                    generalSceneResAll.SetActive(true);
                    generalMaterial.mainTexture = initBlackTexture;
                    // Only the general mode sends this reset message.
                    U3DFrameWork.FacadeManager.instance.sendMessage("reset_screen_size", "chongzhi");
                    break;
                // The IMAX group holds both layouts. 3D shows the left and right screens and hides
                // the single 2D screen, and 2D does the reverse.
                case SceneModelEnum.Imax3DVideoModel:
                    imax2D3DSceneResAll.SetActive(true);
                    imax2dScreen.SetActive(false);
                    imax3dLeftScreen.SetActive(true);
                    imax3dRightScreen.SetActive(true);                  
                    imax3dLeftMaterial.mainTexture = initBlackTexture;
                    imax3dRightMaterial.mainTexture = initBlackTexture;
                    break;
                case SceneModelEnum.Imax2DVideoModel:
                    imax2D3DSceneResAll.SetActive(true);
                    imax3dLeftScreen.SetActive(false);
                    imax3dRightScreen.SetActive(false);
                    imax2dScreen.SetActive(true);
                    imax2dMaterial.mainTexture = initBlackTexture;
                    break;
                case SceneModelEnum.PanoramaVideoModel:
                    panoramaSceneResAll.SetActive(true);                   
                    panoramaMaterial.mainTexture = initSceneTexture;
                    break;
                case SceneModelEnum.PanoramicImageModel:
                    panoramaMaterial.mainTexture = initSceneTexture;
                    panoramaSceneResAll.SetActive(true);
                    break;
                case SceneModelEnum.OpenholePanoramicVideoModel:
                    panoramaSceneResAll.SetActive(true);
                    panoramaMaterial.mainTexture = initSceneTexture;
                    break;
                // Unlike the other panorama cases, this one leaves the panorama texture as it is.
                case SceneModelEnum.OpenholePanoramicImageModel:
                    panoramaSceneResAll.SetActive(true);
                    break;
                case SceneModelEnum.HemishereVideoModel:
                    hemishereSceneResAll.SetActive(true);
                    hemishereMaterial.mainTexture = initBlackTexture;
                    break;
                case SceneModelEnum.NONE:
                    panoramaMaterial.mainTexture = initSceneTexture;
                    panoramaSceneResAll.SetActive(true);
                    break;
                // Shows the same scene as the general mode but sends no reset message. Update has
                // no case for this mode, so the screen keeps the idle texture.
                case SceneModelEnum.InitPlayerMode:
                    generalSceneResAll.SetActive(true);
                    generalMaterial.mainTexture = initBlackTexture;
                    break;
                default:
                    break;
            }
        }

        private void reseatRotaion()
        {
            this.transform.rotation = Quaternion.identity;
        }

        private void Update()
        {
            // With no video texture, the else-if branches below reset the screen to its idle texture.
            if(m_playcontrol != null)
            {
                m_videoTexture = m_playcontrol.GetVideoTexture();
                switch (currentMode)
                {
                    case SceneModelEnum.GeneralVidelModel:
                        // The swap needs four things: the material already has a texture, that
                        // texture is not the video texture yet, a video texture exists, and
                        // PlayControl reports its first frame. Because of the second test, the
                        // assignment happens once per new texture rather than every frame. A
                        // material whose main texture is null never gets video here.
                        if (generalMaterial.mainTexture != null && generalMaterial.mainTexture != m_videoTexture && m_videoTexture != null && m_playcontrol.isFirstframe == true)
                        {
                            generalMaterial.mainTexture = m_videoTexture;
                        }
                        else if (m_videoTexture == null && generalMaterial.mainTexture != null && generalMaterial.mainTexture != initBlackTexture)
                        {
                            generalMaterial.mainTexture = initBlackTexture;
                        }
                        break;
                    case SceneModelEnum.Imax3DVideoModel:
                        // Only the left material is tested, but both the left and right screens
                        // take the same texture.
                        if (imax3dLeftMaterial.mainTexture != null && imax3dLeftMaterial.mainTexture != m_videoTexture && m_videoTexture != null && m_playcontrol.isFirstframe == true)
                        {
                            imax3dLeftMaterial.mainTexture = m_videoTexture;
                            imax3dRightMaterial.mainTexture = m_videoTexture;
                        }else if(m_videoTexture == null && imax3dLeftMaterial.mainTexture != null && imax3dLeftMaterial.mainTexture != initBlackTexture)
                        {
                            imax3dLeftMaterial.mainTexture = initBlackTexture;
                            imax3dRightMaterial.mainTexture = initBlackTexture;
                        }
                        break;
                    case SceneModelEnum.Imax2DVideoModel:
                        if (imax2dMaterial.mainTexture != null && imax2dMaterial.mainTexture != m_videoTexture && m_videoTexture != null && m_playcontrol.isFirstframe == true)
                        {
                            imax2dMaterial.mainTexture = m_videoTexture;
                        }else if(m_videoTexture == null && imax2dMaterial.mainTexture != null && imax2dMaterial.mainTexture != initBlackTexture)
                        {
                            imax2dMaterial.mainTexture = initBlackTexture;
                        }
                        break;
                    // NONE shows the panorama scene, so it plays there too.
                    case SceneModelEnum.NONE:
                    case SceneModelEnum.PanoramaVideoModel:
                        // These two modes skip the check for an existing texture, so the video is
                        // applied even when the material has none.
                        if (m_videoTexture != null && panoramaMaterial.mainTexture != m_videoTexture && m_playcontrol.isFirstframe == true)
                        {
                            panoramaMaterial.mainTexture = m_videoTexture;
                        }else if(m_videoTexture == null && panoramaMaterial.mainTexture != null && panoramaMaterial.mainTexture != initSceneTexture)
                        {
                            panoramaMaterial.mainTexture = initSceneTexture;
                        }
                        break;
                    // Image modes leave the texture untouched on every frame.
                    case SceneModelEnum.PanoramicImageModel:
                        break;
                    case SceneModelEnum.OpenholePanoramicVideoModel:
                        // There is no comparison with the current texture here, so the video
                        // texture is assigned on every frame while the conditions hold.
                        if (panoramaMaterial.mainTexture != null && m_videoTexture != null && m_playcontrol.isFirstframe == true)
                        {
                            panoramaMaterial.mainTexture = m_videoTexture;
                        }else if(m_videoTexture == null && panoramaMaterial.mainTexture != null && panoramaMaterial.mainTexture != initSceneTexture)
                        {
                            panoramaMaterial.mainTexture = initSceneTexture;
                        }
                        break;
                    case SceneModelEnum.OpenholePanoramicImageModel:
                        break;

                    case SceneModelEnum.HemishereVideoModel:
                        if (hemishereMaterial.mainTexture != null && hemishereMaterial.mainTexture != m_videoTexture && m_videoTexture != null && m_playcontrol.isFirstframe == true)
                        {
                            hemishereMaterial.mainTexture = m_videoTexture;
                        }else if(m_videoTexture == null && hemishereMaterial.mainTexture != null && hemishereMaterial.mainTexture != initBlackTexture)
                        {
                            hemishereMaterial.mainTexture = initBlackTexture;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 关闭播放器控制
        /// </summary>
        /// <param name="args"></param>
        private void exitcall(System.Object args)
        {
            Dispose();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // m_playcontrol must not be null here, so Dispose can run only once. Destroy takes
            // effect at the end of the frame, and until then Update skips its work because
            // m_playcontrol is null.
            m_playcontrol.Dispose();
            m_playcontrol = null;
            imax2D3DSceneResAll = null;
            generalSceneResAll = null;
            panoramaSceneResAll = null;
            hemishereSceneResAll = null;
            panoramaScreen = null;
            generalScreen = null;
            imax2dScreen = null;
            imax3dLeftScreen = null;
            imax3dRightScreen = null;
            hemishereScreen = null;
            m_playcontrol =null;
            generalMaterial  =null;
            Destroy(this.gameObject);
        }
    }
}
