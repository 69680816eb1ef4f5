/*
 * Shows one file entry in a list. When its ItemCell reports init, it fills in a thumbnail and a
 * shortened name. When the entry is chosen, it turns the entry's path into a film path and a scene
 * mode message. Thumbnails are first looked up by URL in GameDataManager. On a miss, a coroutine
 * loads the image, resizes it toward maxW by maxH and stores it back under the same URL. Start has
 * to run before init arrives, because Start is where the handlers are attached to ItemCell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Games;
using System.IO;
using U3DFrameWork;
using Garvedex;

public class FileItemCell : MonoBehaviour {

    public Image m_img;
    public Button m_btn;
    public Text m_text;

    /// <summary>
    /// Set by initCall. OnBtnClick, OnButtonClick and clickCall read it, so init has to run before
    /// any of them.
    /// </summary>
    private ItemDataFileVO m_fileItemVO;

    /// <summary>
    /// item帮助实体
    /// </summary>
    private ItemCell m_ic;

    private CanvasGroup m_canvasgroup;

    /// <summary>
    /// When true, every cell shows the same image from streaming assets instead of its own
    /// thumbnail.
    /// </summary>
    public bool isDebug = true;

    private string imgUrl = string.Empty;

    private string imgFileName = "11.png";



    public float maxW = 256f;
    public float maxH = 256f;

    /// <summary>
    /// Reused for each sprite. setSprite sizes it to the whole texture, and the zero pivot puts the
    /// sprite's origin at its bottom-left corner.
    /// </summary>
    private Rect spriteRect = new Rect(0, 0, 0, 0);
    private Vector2 spritePivot = new Vector2(0f, 0f);

    public int maxTextlength = 12;

    private string fileFormat;

    private static Dictionary<string, int> cy;

    private void Start()
    {
        m_ic = this.GetComponent<ItemCell>();
        m_ic.clickCallDelegate += clickCall;
        m_ic.initcallDelegate += initCall;
    }

    private void clickCall()
    {
        print(m_fileItemVO.fileName);
    }

    private void initCall(System.Object args)
    {
        // The init argument has to be an ItemDataFileVO, or this cast throws.
        m_fileItemVO = (ItemDataFileVO)args;
        if (isDebug == true)
        {
            imgUrl = "file:///" + Application.streamingAssetsPath + "/" + imgFileName;
        }
        else
        {
            imgUrl = "file://" + m_fileItemVO.fileThumPath;
        }

        Texture2D text2dtemp = GameDataManager.instance.getTexture2d(imgUrl);
        if (text2dtemp != null)
        {
            setSprite(text2dtemp);
        }
        else {
            // The existence check is on fileThumPath in both modes. With no file, the image is
            // cleared so the sprite of an earlier entry is not left showing.
            if (File.Exists(m_fileItemVO.fileThumPath))
            {
                StartCoroutine(loadImage(imgUrl));
            }
            else if (m_img != null)
            {
                m_img.sprite = null;
            }
        }
        
        m_text.text = CutOutofRangeString(m_fileItemVO.fileName);
    }

    /// <summary>
    /// 截断超长的字符串
    /// </summary>
    /// <param name="str"></param>
    private string CutOutofRangeString(string str)
    {
        // Keeps the first 10 characters and adds "...mp4". With the default limit of 12, a
        // 20-character name becomes 16 characters, and a 12-character name is left as it is.
        if (str.Length > maxTextlength)
        {
            string newstr = str.Substring(0, 10);
            newstr += "...mp4";
            str = newstr;
        }
        return str;
    }

    private void setSprite(Texture2D text2d)
    {
        //清除
        Resources.UnloadUnusedAssets();
        if (m_img != null)
        {
            spriteRect.width = text2d.width;
            spriteRect.height = text2d.height;
            Sprite tempsp = Sprite.Create(text2d, spriteRect, spritePivot);
            // With the material cleared, the Image draws with its default UI material.
            m_img.material = null;
            m_img.sprite = tempsp;
        }
    }

    IEnumerator loadImage(string filePath)
    {
        WWW www = new WWW(filePath);
        yield return www;
        while (!www.isDone)
        {
            yield return null;
        }
        Debug.Log(www.error);
        Texture2D text2d = www.texture;
        // The scale comes from UtilTool.getScale using the texture size and maxW, maxH. Width and
        // height are multiplied by it and turned into ints, and that target size goes to
        // TextureScaleUtil.Bilinear.
        float scale = UtilTool.getScale(text2d.width, text2d.height, maxW, maxH);
        int w = MyMathUtil.floatToInt32(text2d.width * scale);
        int h = MyMathUtil.floatToInt32(text2d.height * scale);
        TextureScaleUtil.Bilinear(text2d, w, h);
        // Stored under filePath, the same URL string that initCall passes to getTexture2d, so a
        // later init with that URL takes the cached branch.
        GameDataManager.instance.setTexture2d(filePath, text2d);                
        Resources.UnloadUnusedAssets();
        www.Dispose();
        www = null;
        this.setSprite(text2d);
        text2d = null;
    }

    private void OnDestroy()
    {
        m_ic = null;
        m_fileItemVO = null;
        if (m_img != null)
        {
            m_img.material = null;
            m_img.sprite = null;
        }
    }

    private void OnDisable()
    {
    }

    public void OnBtnClick()
    {
        if (File.Exists(m_fileItemVO.filePath))
        {
            fileFormat = string.Empty;
            //清除其他界面的数据
            FacadeManager.instance.sendMessage("player_releasemovie_data", null);
            GameDataManager.FilmPath = "file://" + m_fileItemVO.filePath;

            FacadeManager.instance.sendMessage("normalui_control_filmname", m_fileItemVO.fileName);
            // The format tag is the text between the last underscore and the next dot, so
            // "/films/trip_LR3D.mp4" gives "LR3D". With no underscore the search starts at 0, so
            // "/films/trip.mp4" gives "/films/trip" and falls to NONE. If no dot follows, IndexOf
            // returns -1 and Substring throws.
            fileFormat = m_fileItemVO.filePath.Substring(m_fileItemVO.filePath.LastIndexOf("_") + 1);
            fileFormat = fileFormat.Substring(0, fileFormat.IndexOf("."));

            // Tags match exactly and by case. 2DCNM, 3DCNM and FBS all select the panorama mode.
            switch (fileFormat)
            {
                case "2D":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.Imax2DVideoModel);
                    break;
                case "LR3D":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.Imax3DVideoModel);
                    break;
                case "2DCNM":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.PanoramaVideoModel);
                    break;
                case "3DCNM":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.PanoramaVideoModel);
                    break;

                case "FBS":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.PanoramaVideoModel);
                    break;
                case "BS":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.HemishereVideoModel);
                    break;
                default:
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.NONE);
                    break;
            }
        }
        else
        {
            FacadeManager.instance.sendMessage("ui_show_debuginfo", "影片不存在，请重新选择");
        }
    }	

    /// <summary>
    /// Sets the film path and name the same way OnBtnClick does, but sends no release or scene mode
    /// message.
    /// </summary>
    private void OnButtonClick(GameObject go)
    {
        if(File.Exists(m_fileItemVO.filePath))
        {
            GameDataManager.FilmPath ="file://" + m_fileItemVO.filePath;
            FacadeManager.instance.sendMessage("normalui_control_filmname", m_fileItemVO.fileName);	
        }
        else
        {
            FacadeManager.instance.sendMessage("ui_show_debuginfo", "影片不存在，请重新选择");
        }
    }

    public void VRSelected()
    {
        OnBtnClick();
    }

    private void Update ()
    {
	}

}
