/*
 * Turns this object toward a saved rotation of the head camera group. A "look_at_camera" message
 * saves the camera group's current rotation as the target and sets the reset flag. While the flag
 * is set, Update eases this object's local rotation toward the target and clears the flag once the
 * angles are within about half a degree. Init, called from Start, puts this object at the camera
 * group's position and the scene at the negated position.
 */
using UnityEngine;

namespace Garvedex
{
    public class RotationSetting : MonoBehaviour
    {        
        /// <summary>
        /// 实际转动的容器
        /// </summary>
        private GameObject m_cameraGroup;      
        /// <summary>
        /// Has to be assigned before Start, because Init moves it.
        /// </summary>
        [Tooltip("引用场景")]
        public GameObject sceneGameobject;
        /// <summary>
        /// 复位标记
        /// </summary>
        private bool isStartLookAt = false;
        /// <summary>
        /// 目标转动
        /// </summary>
        private Quaternion targetQuaternion;
        /// <summary>
        /// Has to be assigned before Start. Init reads its position, and the look methods read its
        /// rotation.
        /// </summary>
        [Tooltip("头部摄像机组")]
        public GameObject cameraGroup;

        private void Start()
        {
            Init(cameraGroup);
            // The handler ignores the message argument.
            U3DFrameWork.FacadeManager.instance.subMessage("look_at_camera", args => lookAtCamera());
        }

        public void Init(GameObject cameraGroup)
        {
            
            m_cameraGroup = cameraGroup;
            // With the camera group at (1, 2, 3), this object goes to (1, 2, 3) and the scene to
            // (-1, -2, -3).
            this.transform.position = m_cameraGroup.transform.position;
            sceneGameobject.transform.position = -m_cameraGroup.transform.position;
        }

        /// <summary>
        /// 正对场景
        /// </summary>
        public void lookAtScene()
        {         
            // Writes to the camera group itself, not to this object, using whichever target was
            // saved last.
            m_cameraGroup.transform.rotation = targetQuaternion;          
        }

        /// <summary>
        /// 正对摄像机
        /// </summary>
        public void lookAtCamera()
        {
            isStartLookAt = true;

            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@");
            targetQuaternion = m_cameraGroup.transform.rotation;
        }


        public void lookAtCameraForward()
        {
            Quaternion temp =  m_cameraGroup.transform.rotation;
            // Zeroing the x and z components leaves a turn about the up axis only. It is applied
            // at once, with no easing, and does not set the reset flag.
            temp.x = 0;
            temp.z = 0;
            targetQuaternion = temp;
            this.transform.localRotation = temp;
        }

        /// <summary>
        /// 摄像机转动复位
        /// </summary>
        public void reseatSet()
        {
            isStartLookAt = false;
        }

        /// <summary>
        /// True while Update is still easing toward the target.
        /// </summary>
        public bool isReseating
        {
            get
            {
                return isStartLookAt;
            }
        }


        private void Update()
        {
            if (isStartLookAt == false)
            {
                return;
            }
            //是否基本到位，基本到位即复位
            if (m_cameraGroup != null)
            {
                // t is deltaTime times 12, which is 0.2 at 60 frames per second. Each frame then
                // covers a fifth of the remaining gap and never lands exactly on the target, so
                // the tolerance tests below are what end the easing.
                this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, targetQuaternion, Time.deltaTime * 12);
                
                Vector3 tempt_eulerangles = this.transform.rotation.eulerAngles;
                Vector3 tempt_eulerangles2 = targetQuaternion.eulerAngles;

                // Any one of three tests ends the easing: exact equality, every Euler axis within
                // 0.5 degree, or the per-axis tests that allow for wrap-around.
                if(this.transform.rotation == targetQuaternion ||
                   (isDisance(tempt_eulerangles.x, tempt_eulerangles2.x, 0.5f) && isDisance(tempt_eulerangles.y, tempt_eulerangles2.y, 0.5f) && isDisance(tempt_eulerangles.z, tempt_eulerangles2.z, 0.5f)) ||
                   (getX(tempt_eulerangles.x,tempt_eulerangles2.x) && getY(tempt_eulerangles.y, tempt_eulerangles2.y) && getZ(tempt_eulerangles.z, tempt_eulerangles2.z))
                    )
                {
                    MyDebug.msg("基本完成。。。", "red");
                    reseatSet();
                }
            }
        }

        /// <summary>
        /// 判断是否两者达到距离
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        private bool isDisance(float a = 0, float b = 0, float c = 0.5f)
        {
            if (Mathf.Abs(a - b) <= c)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 关于X轴的判断
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <returns></returns>
        private bool getX(float x1,float x2)
        {
            //判断是否在360 和0 的位置
            if (x1 >=359 && x1 <=360 && x2 >= 0 && x2 <= 1)
            {
                // Unity Euler angles run from 0 to 360, so 359.8 and 0.1 are really 0.3 apart.
                // Their raw difference of 359.7 is at least 359.5, so they count as close. 359.2
                // and 0.5, with a raw difference of 358.7, do not.
                return Mathf.Abs(x1-x2) >= 359.5f;
            }
            if (x2 >= 359 && x2 <= 360 && x1 >= 0 && x1 <= 1)
            {
                return Mathf.Abs(x1 - x2) >= 359.5f;
            }

            // 270 and 0 on x are a quarter turn apart, so that pair is never close.
            if (x1 >= 269 && x1 <= 270 && x2 >= 0 && x2 <= 1)
            {              
                return false;
            }
            if (x2 >= 269 && x2 <= 270 && x1 >= 0 && x1 <= 1)
            {
                return false;
            }
            return isDisance(x1, x2, 0.5f);
        }

        private bool getY(float y1, float y2)
        {
            //判断是否在360 和0 的位置
            if (y1 >= 359 && y1 <= 360 && y2 >= 0 && y2 <= 1)
            {
                return Mathf.Abs(y1 - y2) >= 359.5f;
            }
            if (y2 >= 359 && y2 <= 360 && y1 >= 0 && y1 <= 1)
            {
                return Mathf.Abs(y1 - y2) >= 359.5f;
            }
            return isDisance(y1, y2, 0.5f);
        }

        private bool getZ(float z1, float z2)
        {
            //判断是否在360 和0 的位置
            if (z1 >= 359 && z1 <= 360 && z2 >= 0 && z2 <= 1)
            {
                return Mathf.Abs(z1 - z2) >= 359.5f;
            }
            if (z2 >= 359 && z2 <= 360 && z1 >= 0 && z1 <= 1)
            {
                return Mathf.Abs(z1 - z2) >= 359.5f;
            }
            return isDisance(z1, z2, 0.5f);
        }


        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Destroy(this) removes only this component, not its GameObject.
            isStartLookAt = false;
            m_cameraGroup = null;
            sceneGameobject = null;
            Destroy(this);
        }
    }
}
