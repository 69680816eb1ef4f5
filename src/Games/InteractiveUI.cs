using UnityEngine;
using U3DFrameWork;

namespace Games
{
    public class InteractiveUI : MonoBehaviour
    {
        public GameObject btnListView;
        public GameObject oneView;

        public GameObject cameraGroup;

        private float nexty;
    
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Each step turns this UI about world up by the change in the camera group's yaw since
        /// last step, so the panel follows head heading and keeps its own offset; nexty starts at 0,
        /// so the first step turns it by the full yaw.
        /// </summary>
        private void FixedUpdate()
        {
            if(cameraGroup == null)
            {
                return;
            }
            this.transform.RotateAround(this.transform.position, Vector3.up, cameraGroup.transform.eulerAngles.y - nexty);
            nexty = cameraGroup.transform.eulerAngles.y;
        }
    }
}
