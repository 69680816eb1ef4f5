using U3DFrameWork;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// The gaze of the VR head: while the centre of the view rests on one object its mask value
    /// counts up each frame and it is selected once that reaches DriveInfo.VR_SELECT_TIME, after
    /// which the count starts over; when the view leaves it, the masks are emptied.
    /// </summary>
    public class VRGaze : MonoBehaviour
    {
        private GameObject m_target;

        private float m_maskValue;

        private void Update()
        {
            RaycastHit hit;
            GameObject target = Physics.Raycast(new Ray(this.transform.position, this.transform.forward), out hit) ? hit.transform.gameObject : null;
            if (target != m_target)
            {
                if (m_target != null)
                {
                    FacadeManager.instance.sendMessage("vrpanel_tipmask", new UiVO());
                }
                m_target = target;
                m_maskValue = 0;
            }
            if (target == null)
            {
                return;
            }
            m_maskValue += Time.deltaTime;
            UiVO vo = new UiVO
            {
                gameobjectName = target.name,
                gameobjectPosition = target.transform.position,
                go = target,
                maskValue = m_maskValue,
            };
            if (m_maskValue >= DriveInfo.VR_SELECT_TIME)
            {
                vo.isSelected = true;
                m_maskValue = 0;
            }
            FacadeManager.instance.sendMessage("vrpanel_tipmask", vo);
        }
    }
}
