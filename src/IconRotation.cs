using UnityEngine;
using U3DFrameWork;

/// <summary>
/// Spins the icon around z at speed degrees per second while isRotating is true.
/// </summary>
public class IconRotation : MonoBehaviour {
    /// <summary>
    /// 选择的角度
    /// </summary>
    private Vector3 defaultEuler;
    /// <summary>
    /// 转动速度
    /// </summary>
    public float speed = 200;

    private RectTransform rt;

    private bool isRotating = true;

	// Use this for initialization
	void Start () 
    {
        rt = this.GetComponent<RectTransform>();
        defaultEuler = rt.transform.eulerAngles;
        FacadeManager.instance.subMessage("bool_isloadingtip_visable", loadingTipVisibleCall);
	}

    /// <summary>
    /// 开关
    /// </summary>
    /// <param name="args"></param>
    private void loadingTipVisibleCall(System.Object args)
    {
        // args must be a boxed bool. True lets the spin run and false stops it.
        isRotating = (bool)args;
    }

	// Update is called once per frame
    void Update()
    {
        if (!isRotating)
        {
            return;
        }
        defaultEuler.z -= Time.deltaTime * speed;
        transform.localEulerAngles = defaultEuler;
    }
		
}
