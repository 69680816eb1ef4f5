using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton kept across scene loads: the first instance stays and runs Init once,
/// and any later copy is destroyed.
/// </summary>
public class MonoSingletonDontDestroy<T> : MonoBehaviour where T : MonoSingletonDontDestroy<T>
{
	private static T m_instance;

	private bool m_isInit;

	public static T instance
	{
		get { return m_instance; }
	}

	private void Awake()
	{
		if (m_instance != null && m_instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		m_instance = (T)this;
		DontDestroyOnLoad(this.gameObject);
		if (!m_isInit)
		{
			m_isInit = Init();
		}
	}

	public virtual bool Init()
	{
		return true;
	}
}
