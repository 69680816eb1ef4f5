using Games;
using U3DFrameWork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全局管理工具UI
/// </summary>
public class UIControl : MonoBehaviour
{
	/// <summary>
	/// The UI control group parent.
	/// </summary>
	public GameObject uiControlGroupParent;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		GameObject newobj = ResourcesCacheManager.instance().CreateWithGameObject(DriveInfo.PATH_UI, "UI_PlayerControlCanvas");
		// Puts the player control canvas under the configured parent so it is placed alongside the
		// other UI groups.
		newobj.transform.parent = this.uiControlGroupParent.transform;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
	}
}
