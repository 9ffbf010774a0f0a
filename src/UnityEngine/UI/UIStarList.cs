/*
 * Shows zero to three star images, found by child name at Awake, by turning on the first _count of
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class UIStarList : MonoBehaviour
    {
        public Image m_imgStar1;
        public Image m_imgStar2;
        public Image m_imgStar3;

        public void Awake()
        {
            // Children named imgStar1, imgStar2 and imgStar3 must each exist and carry an Image.
            m_imgStar1 = transform.Find("imgStar1").GetComponent<Image>();
            m_imgStar2 = transform.Find("imgStar2").GetComponent<Image>();
            m_imgStar3 = transform.Find("imgStar3").GetComponent<Image>();
        }

        public void Refresh(int _count)
        {
            // All three stars are hidden first, so a count outside 0 to 3, such as 4 or -1, leaves
            // them all off, while 2 shows stars 1 and 2.
            m_imgStar1.gameObject.SetActive(false);
            m_imgStar2.gameObject.SetActive(false);
            m_imgStar3.gameObject.SetActive(false);

            if (_count == 0)
            {
                return;
            }

            if (_count == 1)
            {
                m_imgStar1.gameObject.SetActive(true);
                return;
            }

            if (_count == 2)
            {
                m_imgStar1.gameObject.SetActive(true);
                m_imgStar2.gameObject.SetActive(true);
                return;
            }

            if (_count == 3)
            {
                m_imgStar1.gameObject.SetActive(true);
                m_imgStar2.gameObject.SetActive(true);
                m_imgStar3.gameObject.SetActive(true);
                return;
            }


        }


    }


}
