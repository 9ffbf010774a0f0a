/*
 * Caches the Image on this GameObject at Awake for Refresh. The base Refresh clears the sprite and
 * is virtual, so a subclass can set one instead.
 */
using UnityEngine;
using UnityEngine.UI;


namespace UnityEngine.UI
{
    /// <summary>
    /// 通用的UI 头像控件
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class UIIcon : MonoBehaviour
    {

        public Image m_Img;

        void Awake()
        {
            m_Img = this.gameObject.GetComponent<Image>();
        }

        public  virtual void Refresh(Vector3 _VecInt3)
        {
            m_Img.sprite = null;
        }
    }
}
