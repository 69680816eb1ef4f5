using UnityEngine;
using U3DFrameWork;

/// <summary>
/// Spins the icon around z at speed degrees per second while isStopRender is true.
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

    private bool isStopRender = true;

	// Use this for initialization
	void Start () 
    {
        rt = this.GetComponent<RectTransform>();
        defaultEuler = rt.transform.eulerAngles;
        FacadeManager.instance.subMessage("bool_isloadingtip_visable", hundercall);
	}

    /// <summary>
    /// 开关
    /// </summary>
    /// <param name="args"></param>
    private void hundercall(System.Object args)
    {
        // args must be a boxed bool. True lets the spin run and false stops it, which is the
        // reverse of what the field name suggests.
        isStopRender = (bool)args;
    }

	// Update is called once per frame
    void Update()
    {
        if (!isStopRender)
        {
            return;
        }
        defaultEuler.z -= Time.deltaTime * speed;
        transform.localEulerAngles = defaultEuler;
    }
		
}
