/*
 * Shows a rating of zero to three stars by turning three images on or off, and it starts with none
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarList : MonoBehaviour
{
    public Image m_imgStar1;

    public Image m_imgStar2;

    public Image m_imgStar3;

    public void Awake()
    {
        Refresh(0);
    }

    public virtual void Refresh(int star)
    {
        // All three images are hidden first. Refresh(2) then shows the first two, and any value
        // outside 1 to 3, such as 0 or 4, shows none.
        m_imgStar1.gameObject.SetActive(false);
        m_imgStar2.gameObject.SetActive(false);
        m_imgStar3.gameObject.SetActive(false);

        switch (star)
        {
            case 1:
                m_imgStar1.gameObject.SetActive(true);
                break;
            case 2:
                m_imgStar1.gameObject.SetActive(true);
                m_imgStar2.gameObject.SetActive(true);
                break;
            case 3:
                m_imgStar1.gameObject.SetActive(true);
                m_imgStar2.gameObject.SetActive(true);
                m_imgStar3.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
