using UnityEngine;

namespace Games
{
    public delegate void ItemInitCallDelegate(System.Object args);

    public delegate void ItemClickCallDelegate();

    /// <summary>
    /// One cell of a list: hands its part (FileItemCell) the cell's data and its click.
    /// </summary>
    public class ItemCell : MonoBehaviour
    {
        public ItemInitCallDelegate initcallDelegate;

        public ItemClickCallDelegate clickCallDelegate;

        private System.Object m_data;

        private bool m_hasData;

        /// <summary>
        /// Hands the data on at once when the part has subscribed, else at the cell's next frame.
        /// </summary>
        public void setData(System.Object data)
        {
            m_data = data;
            m_hasData = true;
            Update();
        }

        public void OnClick()
        {
            if (clickCallDelegate != null)
            {
                clickCallDelegate();
            }
        }

        private void Update()
        {
            if (m_hasData && initcallDelegate != null)
            {
                m_hasData = false;
                initcallDelegate(m_data);
            }
        }
    }
}
