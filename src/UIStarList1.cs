/*
 * Extends the base star list to five star images. Awake finds stars 4 and 5 by child name before
 * the base setup runs, and Refresh handles counts of 4 and 5 itself.
 */
using UnityEngine.UI;

public class UIStarList1 : UIStarList
{
    public Image m_imgStar4;
    public Image m_imgStar5;
    void Awake()
    {
        m_imgStar4 = transform.Find("imgStar4").GetComponent<Image>();
        m_imgStar5 = transform.Find("imgStar5").GetComponent<Image>();
        base.Awake();
    }
    public override void Refresh(int _count)
    {
        m_imgStar4.gameObject.SetActive(false);
        m_imgStar5.gameObject.SetActive(false);
        // Stars 4 and 5 are hidden on every call, so a count of 3 or less shows only what the base
        // draws for it.
        if (_count <= 3)
        {
            base.Refresh(_count);
        }
        else if (_count == 4)
        {
            // For a count of 4, star 5 stays hidden from above. A count above 5 changes no star
            // beyond hiding stars 4 and 5.
            m_imgStar1.gameObject.SetActive(true);
            m_imgStar2.gameObject.SetActive(true);
            m_imgStar3.gameObject.SetActive(true);
            m_imgStar4.gameObject.SetActive(true);
        }
        else if (_count == 5)
        {
            m_imgStar1.gameObject.SetActive(true);
            m_imgStar2.gameObject.SetActive(true);
            m_imgStar3.gameObject.SetActive(true);
            m_imgStar4.gameObject.SetActive(true);
            m_imgStar5.gameObject.SetActive(true);
        }
    }
}
